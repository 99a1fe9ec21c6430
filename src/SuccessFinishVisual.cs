/*
 * Plays the finish screen. It sets the Finished or Failed title; on success it also enables the
 * flag and its camera, reveals the earned stars one per second, and raises AnimationFinished once.
 */
using UnityEngine;

/// <summary>
/// Отображение финиша
/// </summary>
public class SuccessFinishVisual : IAnimation 
{
	public Camera flagCamera;
	public GameObject flagObject;
	public FinishWindowManager finishManager;
	
	public UILabel title;
	public GameObject starsRoot;
	
	public int starsEarned
	{
		get;
		private set;
	}
	
	public override event System.Action<IAnimation> AnimationFinished;
			
	private void Activate(int starsCount, bool starMission)
	{
		flagObject.SetActive(true);
		
		// Включаем камеру флага
		flagCamera.enabled = true;
		
		// Star missions hide the stars row, so no stars are revealed for them.
		starsEarned = starMission ? 0 : starsCount;
		
		// Простая инициализация
		timer = 0;
		starsShown = 0;
		calledFinish = false;
		
		FinishCameraEnabler.Instance.Activate();
	}
	
	bool started;
	public override void StartAnimation ()
	{
		bool starMission = Race.pickRaceMode.starMission;
		// Текст "Финиш"/"Провал"
		int stars = RaceMode.Stars;
		// A star mission counts as finished only with all three stars. With zero stars Activate is
		// skipped, starsEarned stays 0, and the finish event fires on the first update.
		if (starMission && stars < 3) {
			stars = 0;
		}
		starsRoot.SetActive(!starMission);
		title.text = Localization.Get(stars > 0 ? "FinishedKey" : "FailedKey");
		if (stars > 0) {
		    Activate(stars, starMission);
		}
		
		started = true;
	}
	
	float timer;
	int starsShown = 0;
	bool calledFinish;
	void Update()
	{
		if (!started) return;
		
		// Unscaled time keeps the reveal running while the game is paused. With 3 stars they
		// appear at about 1, 2 and 3 seconds, and the finish event fires on the next frame.
		timer += Time.unscaledDeltaTime;
		if (starsShown < starsEarned) {
			if (timer >= 1) {
				finishManager.SetStar(starsShown);
				
				// Сброс таймера
				timer = 0;
				starsShown++;
			}
		}
		else if (!calledFinish) {
			calledFinish = true;
			
			AnimationFinished.CallCallback(this);
		}
	}
}
