using UnityEngine;


/// <summary>
/// Данная кнопка открывает туториал
/// </summary>
public class ButtonShowTutorial : MonoBehaviour {    
		
    private void OnClick() {
		HideIfLoginedToSocial.ShowTutorial();
    }
}
