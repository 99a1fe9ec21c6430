/*
 * Fills the name, level, gold and owned-car count labels once at Start from DataModel; unlike the
 * money observers, it does not refresh them later.
 */
using UnityEngine;
public class PlayerView : MonoBehaviour
{
    #region Public variables

    public UILabel nameLabel;
    public UILabel levelLabel;
    public UILabel goldLabel;
    public UILabel carsLabel;

    #endregion

    #region Public methods

    void Start()
    {
        var info = DataModel.PlayerInfo;
        nameLabel.text = info.PlayerName;
        levelLabel.text = info.Level.ToString();
        goldLabel.text = info.Gold.ToString();
        carsLabel.text = DataModel.Inventory.boughtCars.Count.ToString();
    }

    #endregion
}
