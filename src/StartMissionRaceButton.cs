/*
 * Shows the picked track's map image and sets the sibling StartRaceButton's scene for that track.
 */
using UnityEngine;

[RequireComponent(typeof(StartRaceButton))]
public class StartMissionRaceButton : MonoBehaviour
{
    public UITexture texture;
    public Texture[] mapTextures;

    private void Start()
    {
        PickRaceMode race = Race.pickRaceMode;

        if (texture != null)
        {
            // mapTextures must be ordered by the track enum's integer values.
            texture.mainTexture = mapTextures[(int) race.track];
        }

        GetComponent<StartRaceButton>().scene = RaceManager.MapForResult(race.track);
    }
}
