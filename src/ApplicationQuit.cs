using UnityEngine;

/// <summary>
/// Выход из приложения.
/// </summary>
public class ApplicationQuit : MonoBehaviour 
{	
	void OnClick()
	{			
        // Has no effect in the editor.
        Application.Quit();
	}
}
