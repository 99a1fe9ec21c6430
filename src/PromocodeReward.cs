/// <summary>A reward the server granted, waiting to be shown in the reward window.</summary>
public class PromocodeReward
{
	public bool isMoney;
	public bool isPremium;
	public string reason;
	public string value;
}
