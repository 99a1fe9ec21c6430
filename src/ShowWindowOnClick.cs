using UnityEngine;

/// <summary>
/// Показать окно по нажатию кнопки.
/// </summary>
public class ShowWindowOnClick : MonoBehaviour
{
    public ME.Windows.WindowType windowType;
	
	void OnClick()
	{
        ME.Windows.Show(windowType);
	}
}
