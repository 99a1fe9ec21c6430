/*
 * Hides the assigned window after the configured delay, when the optional tap component reports a
 * tap or the object receives a click.
 */
using UnityEngine;

/// <summary>
/// Скрыть окно по нажатию кнопки.
/// </summary>
public class ButtonHideWindow : MonoBehaviour
{
	public Window window;
	public TBTap tbTap;
	public float delay;
	
	public void Hide()
	{
		window.Hide(delay);
	}
	
	void OnEnable()
	{
		if (tbTap != null) {
			tbTap.OnTap += OnTap;
		}
	}
	
	void OnDisable()
	{
		if (tbTap != null) {
			tbTap.OnTap -= OnTap;
		}
	}
	
	void OnTap(TBTap sender)
	{
		Hide();
	}
	
	void OnClick() {
		Hide();
	}
}
