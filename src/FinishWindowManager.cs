using UnityEngine;

/// <summary>
/// Контроллер финишного окна. Для отображения одной-трех звезд и явления левел апа
/// </summary>
public class FinishWindowManager : MonoBehaviour {

    public static FinishWindowManager instance;
    public UISprite[] stars;
    public Transform background;
    public AudioSource soundSource;
    public GameObject StarVfx;
    public GameObject LevelUpVfx;

    public LevelUpGUI LevelUpManager;
	
    /// <summary>
    /// Subscribes to level-ups here and unsubscribes in OnDestroy, so a destroyed window receives
    /// no events.
    /// </summary>
    void Awake() {
        instance = this;
        
        // Подписываемся на левелАп
        if (LevelUpManager != null) {
            LevelUpManager.levelUpEvent += LevelUpVFX;
        }
    }

    void OnDestroy()
    {        
        // Отписываемся от левелАпа
        if (LevelUpManager != null) {
            LevelUpManager.levelUpEvent -= LevelUpVFX;
        }
		
		instance = null;
    }   

	/// <summary>
	/// index must be in range of the stars array; each call also spawns an effect,
	/// plays a sound and shakes the background.
	/// </summary>
	public void SetStar(int index)
	{
		stars [index].spriteName = "Star";
		Instantiate(StarVfx, stars[index].transform.position, Quaternion.identity);
		soundSource.Play();
		// Shake ignores time scale so it still plays while the game is paused.
		iTween.ShakePosition(background.gameObject,iTween.Hash("x",0.03f,"y",0.03f,"time",0.2f,"ignoretimescale",true));
	}
	
	/// <summary>
	/// Левелап как красивое явление.
	/// </summary>
	/// <param name="level">Level.</param>
	private void LevelUpVFX(int level)
	{
		LevelUpVfx.SetActive(true);
		UserLevel userLevel = LevelManager.Instance.GetLevel(level);
		GoldForLevelupAmount.Show(0,userLevel.premiumReward,GoldForLevelupAmount.RewardType.LEVELUP);
	}
}
