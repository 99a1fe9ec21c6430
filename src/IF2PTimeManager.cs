/// <summary>
/// The refill timer of the fuel picks, as the race buttons use it.
/// </summary>
public interface IF2PTimeManager
{
	bool CanUse(int count);
	bool Use(int count);
}
