/*
 * Keeps a label showing the player's gold. It fills the label at Start and again on each
 * MoneyChanged event, and unsubscribes on destroy.
 */
using UnityEngine;

public class MoneyObserver : MonoBehaviour {
    public UILabel goldLabel;

    void Start()
    {
        PlayerInfo playerInfo = DataModel.PlayerInfo;
        playerInfo.MoneyChanged += PlayerInfoOnMoneyChanged;
        goldLabel.text = playerInfo.Gold.ToString();
    }

    private void PlayerInfoOnMoneyChanged(PlayerInfo playerInfo)
    {
        goldLabel.text = playerInfo.Gold.ToString();
    }

    void OnDestroy()
    {
        // Unsubscribes only while DataModel is initialized and still has a player.
        if (!DataModel.IsInitialized) return;
        PlayerInfo playerInfo = DataModel.PlayerInfo;
        if ( playerInfo != null)
        {
            playerInfo.MoneyChanged -= PlayerInfoOnMoneyChanged;
        }
    }
}
