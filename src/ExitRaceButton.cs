/*
 * Click handler that ends the current race through the race manager.
 */
using UnityEngine;

public class ExitRaceButton : MonoBehaviour
{
void OnClick()
{
    DataModel.RaceManager.ExitRace();
}
}
