using UnityEngine;


/// <summary>
/// Данная кнопка сохраняет значение в ПлайерПрефс чтоб не показывалось это диалоговое окно
/// </summary>
public class ButtonShowNever : MonoBehaviour {    
	/// <summary>
	/// Storing 1 under this key is what suppresses the dialog later.
	/// </summary>
	public string prefsKey = "loginToGP";
	
    private void OnClick() {
		PlayerPrefs.SetInt(prefsKey,1);
    }
}
