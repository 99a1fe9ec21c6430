using ObreDor.Social;
using UnityEngine;

public class SocialUpdateName : MonoBehaviour
{
    public UILabel label;
    private ISocialNetwork currentNetwork;

    private void Start()
    {
        currentNetwork = SocialNetworkManager.CurrentSocial;
        // Handlers are bound to the network current at Start, and OnDestroy removes them from it.
        currentNetwork.LoggedIn += OnUserLoaded;
    }

    private void OnDestroy()
    {
        currentNetwork.LoggedIn -= OnUserLoaded;
    }

    private void OnUserLoaded(ISocialNetwork network)
    {
        label.text = DataModel.PlayerInfo.PlayerName;

        // The name is fetched only while the network reports logged in, passing false as the
        // last argument to GetMe.
        if (network.IsLoggedIn)
        {
            network.GetMe(result =>
            {
                if (result.HasError) return; //Return if error
                DataModel.PlayerInfo.PlayerName = label.text = result.value.DisplayName;
            }, false);
        }
    }
}
