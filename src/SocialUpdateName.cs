using ObreDor.Social;
using UnityEngine;

public class SocialUpdateName : MonoBehaviour
{
    public UILabel label;

    private void Start()
    {
        var currentNetwork = SocialNetworkManager.CurrentSocial;
        // Handlers are bound to the network current at Start; after a switch, OnDestroy removes
        // them from whichever network is current then.
        currentNetwork.LoggedIn += OnUserLoaded;
    }

    private void OnDestroy()
    {
        var currentNetwork = SocialNetworkManager.CurrentSocial;
        currentNetwork.LoggedIn -= OnUserLoaded;
    }

    private void OnUserLoaded(ISocialNetwork network)
    {
        label.text = DataModel.PlayerInfo.PlayerName;

        // The name is fetched only while the network reports not logged in, passing false as the
        // last argument to GetMe.
        if (!network.IsLoggedIn)
        {
            network.GetMe(result =>
            {
                if (result.HasError) return; //Return if error
                DataModel.PlayerInfo.PlayerName = label.text = result.value.DisplayName;
            }, false);
        }
    }
}
