/// <summary>
/// How a revive is paid: for nothing, with gold, or by a watched video.
/// </summary>
public enum ReviveReason
{
	Ok,
	Gold,
	Video
}
