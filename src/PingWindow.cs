/*
 * On start, takes the next reward off the queue and shows its value and, if present, its reason.
 * Its icon is gold or cash and is visible only for money rewards. With no rewards queued, the
 * labels keep their defaults.
 */
using UnityEngine;

public class PingWindow : MonoBehaviour
{
public UILabel label;
public UILabel reasonLabel;
public UITexture moneySprite;
public Texture cashTexture;
public Texture goldTexture;

void Start()
{
    if (PromocodeManager.rewards.Count == 0)
    {
        return;
    }
    var reward = PromocodeManager.rewards.Dequeue();

    label.text = reward.value;
    if (!string.IsNullOrEmpty(reward.reason))
    {
        reasonLabel.text = reward.reason;
    }
    moneySprite.mainTexture = reward.isPremium ? goldTexture : cashTexture;
    moneySprite.gameObject.SetActive(reward.isMoney);
}
}
