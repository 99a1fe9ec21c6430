/*
 * Singleton that tracks one wait window and one OK dialog. Each show closes the previously tracked
 * window of that kind first, and ShowDialog also closes the wait window.
 */
using UnityEngine;

public class GUIWaiter : MonoBehaviour
{
	public static GUIWaiter Instance
	{
		get;
		private set;
	}
	
	private Window waitWindow;
	private Window errorWindow;
	
	void Awake()
	{
		Instance = this;
	}
	
	protected virtual void OnDestroy()
	{
		Instance = null;
	}

	// Окно ожидания
	public void ShowLoading()
	{
		CloseLoading();
		waitWindow = ME.Windows.Show(ME.Windows.WindowType.WaitWindow);
	}

	// Скрыть окно ожидания
	public void CloseLoading() {
		if (waitWindow != null) waitWindow.Hide();
	}
	
	// Показать диалог
	public void ShowDialog()
	{
		CloseLoading();
		CloseDialog();
		errorWindow = ME.Windows.Show(ME.Windows.WindowType.OkWindow);        		 		        
	}

	// Закрыть диалог
	public void CloseDialog() {
		if (errorWindow != null) errorWindow.Hide();
	}
}
