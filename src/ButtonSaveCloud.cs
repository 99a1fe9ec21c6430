using UnityEngine;

/// <summary>
/// Сохранить в облако.
/// </summary>
public class ButtonSaveCloud : MonoBehaviour 
{   
    public void OnClick() {
        DataModel.SyncWithCloud();
    }
}
