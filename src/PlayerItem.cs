/*
 * Fills one leaderboard row from a player model, showing the rank followed by a dot, then name,
 * score, cash, level and car count, and can tint every label of the row with one color to mark the
 * local player.
 */
using UnityEngine;

public class PlayerItem : MonoBehaviour
{
    
    public UILabel numberLabel;
    public UILabel nameLabel;
    public UILabel pointsLabel;
    public UILabel cashLabel;
    public UILabel levelLabel;
    public UILabel carsCountLabel;
    
    public void Init(PlayerModel model)
    {
        this.numberLabel.text = model.rank + ".";
        this.nameLabel.text = model.uid;
        
        this.pointsLabel.text = model.highScore;
        this.cashLabel.text = model.cash;
        this.levelLabel.text = model.level;
        this.carsCountLabel.text = model.carsCount;
    }
    
    public void SetColor(Color color)
    {
        this.numberLabel.color = color;
        this.nameLabel.color = color;
        this.pointsLabel.color = color;
        this.cashLabel.color = color;
        this.levelLabel.color = color;
        this.carsCountLabel.color = color;
    }

}
