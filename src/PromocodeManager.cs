using System;
using System.Collections.Generic;

/// <summary>
/// Applies the server's messages: "money" and "premium" credit {"value": n} gold or premium gold
/// ({"reason": text} optional) and queue the reward for the reward window. Other actions are ignored.
/// </summary>
public class PromocodeManager
{
	public static Queue<PromocodeReward> rewards = new Queue<PromocodeReward> ();

	public static void ApplyAction (string action, Dictionary<string, object> data)
	{
		bool premium = action == "premium";
		if (!premium && action != "money") {
			return;
		}
		int value = Convert.ToInt32 (data ["value"]);
		object reason;
		data.TryGetValue ("reason", out reason);

		PlayerInfo info = DataModel.PlayerInfo;
		if (premium) {
			info.PremiumGold += value;
		} else {
			info.Gold += value;
		}
		info.MarkAsChanged ();

		rewards.Enqueue (new PromocodeReward {
			isMoney = true,
			isPremium = premium,
			reason = reason as string,
			value = value.ToString ()
		});
	}
}
