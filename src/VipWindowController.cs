/*
 * Counts races in a static counter and compares it with a threshold that starts at 10; after the
 * VIP window is shown to a player who has never paid, the counter resets and a new threshold is
 * drawn. Start runs the check when this component starts.
 */
using UnityEngine;

public class VipWindowController : MonoBehaviour
{
    public static int racesCount;
    static int nextRaceCount = 10;
    public static void TryToShow()
    {
        var needShow = !DataModel.PlayerInfo.PaidOnce && racesCount >= nextRaceCount;
		needShow=false;
        if (needShow)
        {
			ME.Windows.Show (ME.Windows.WindowType.VipWindow);

            GameAnalyticsEvents.ShowVip();
            GenerateNextCount();
        }
    }

    public static void GenerateNextCount()
    {
        racesCount = 0;
        // Integer Random.Range excludes the upper bound, so it returns 2 to 4 and the next
        // threshold is 5 to 7 races.
        nextRaceCount = 3 + UnityEngine.Random.Range( 2, 5 );
    }

    void Start()
    {
        TryToShow();
    }
}
