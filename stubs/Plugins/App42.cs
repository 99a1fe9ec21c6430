// Stand-in for the App42 SDK's App42.Scripts.Utils namespace, which the game imports but does not use.
namespace App42.Scripts.Utils
{
	internal class Util { }
}
