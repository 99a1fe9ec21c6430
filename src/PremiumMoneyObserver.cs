/*
 * Shows the player's premium gold in a label and refreshes it on MoneyChanged. It unsubscribes on
 * destroy only while DataModel is initialized. A context-menu test action adds 50 premium gold.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class PremiumMoneyObserver : MonoBehaviour
{
    public UILabel label;

    void Start()
    {
        var playerInfo = DataModel.PlayerInfo;
        // Every MoneyChanged event refreshes this label, including events raised for regular gold.
        playerInfo.MoneyChanged += PlayerInfoOnMoneyChanged;
        label.text = playerInfo.PremiumGold.ToString();
    }

    private void PlayerInfoOnMoneyChanged(PlayerInfo playerInfo)
    {
        label.text = playerInfo.PremiumGold.ToString();
    }

    void OnDestroy()
    {
        if (!DataModel.IsInitialized) return;
        var playerInfo = DataModel.PlayerInfo;
        if(playerInfo != null)
            playerInfo.MoneyChanged -= PlayerInfoOnMoneyChanged;
    }
    [ContextMenu("test")]
    public void test()
    {
        var playerInfo = DataModel.PlayerInfo;
        if (playerInfo != null)
            playerInfo.PremiumGold = (ObscuredInt)playerInfo.PremiumGold + 50;
    }
}
