using UnityEngine;

/// <summary>
/// Изменение имени в инпуте.
/// </summary>
public class InputChangeName : MonoBehaviour {    
	
	public UIInput input;
	
    private void Start() {
		// Fills the field with the current name; the name changes only on submit.
		input.value = DataModel.PlayerInfo.PlayerName;
    }
	
	public void SubmitFinished(string value) {
		DataModel.PlayerInfo.PlayerName = value;
	}
}
