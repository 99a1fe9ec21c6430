/*
 * The two control schemes; set Constants.Default.controllType KEYS picks one.
 */
namespace Constants
{
	public enum ControllType
	{
		WHEEL,
		KEYS
	}
}
