/*
 * Starts a quick multiplayer game on click after showing an optional waiting popup. In the macOS
 * editor it instead hides the last window, assigns a clone of the player's race combos to the
 * race, starts the race and loads the network level directly.
 */
using UnityEngine;

public class TryQuickConnection : MonoBehaviour {

    public UnityEngine.GameObject waitingPopupObj;

	void Start ()
    {
	
	}

    void OnEnable()
    {

    }

    void Update ()
    {

	}

    void OnClick()
    {
        if (waitingPopupObj != null)
        {
            waitingPopupObj.SetActive(true);
        }

        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            var window = ME.Windows.GetLastWindow();
            if (window != null)
            {
                window.Hide(0f);
            }

            Loading.sceneName = "network_level";
            Race.raceCombos = DataModel.PlayerInfo.raceCombos.Clone();
            DataModel.RaceManager.StartRace();

            Loading.LoadScene("network_level");
            
            return;
        }
        
        DataModel.Multiplayer.CreateQuickGame(MultiplayerType.DEFAULT);
    }
}
