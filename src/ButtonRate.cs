using UnityEngine;


/// <summary>
/// Кнопка перехода на рейт.
/// </summary>
public class ButtonRate : MonoBehaviour {    	
    private void OnClick() {
        RateMeController.Instance.OpenURL();
    }
}
