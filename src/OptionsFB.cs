/*
 * Shows the current social network's login state in the options panel: login or logout buttons,
 * player name, avatar and network-specific logout buttons. It moves its LoggedIn and LoggedOut
 * handlers onto each newly current network, and redraws on every login or logout.
 */
using ObreDor.Social;
using UnityEngine;

public class OptionsFB : MonoBehaviour 
{
    public Texture2D defaultAvatar;
    public UITexture avatar;

    public GameObject logInButton;
    public GameObject logOutButton;
    public UILabel userName;

    private ISocialNetwork currentSocial;
    public GameObject vkLogoutbutton;
    public GameObject fbLogoutButton;

    private void Start()
    {
        SocialNetworkManager.SocialNetworkChanged += Subscribe;
        Subscribe();

        UpdateViews(SocialNetworkManager.CurrentSocial);
    }

    private void OnDestroy()
    {
        Unsubscribe();
        SocialNetworkManager.SocialNetworkChanged -= Subscribe;
    }

    private void Subscribe()
    {
        // Detaching from the previous network first keeps handlers from piling up or staying on a
        // network that is no longer current.
        Unsubscribe();

        currentSocial = SocialNetworkManager.CurrentSocial;
        currentSocial.LoggedIn += UpdateViews;
        currentSocial.LoggedOut += UpdateViews;
    }

    private void Unsubscribe()
    {
        if (currentSocial != null)
        {
            currentSocial.LoggedIn -= UpdateViews;
            currentSocial.LoggedOut -= UpdateViews;
        }
    }

    private void UpdateViews(ISocialNetwork currentSocial)
    {
        //Check if currentSocial is logged in
        bool isLoggedIn = currentSocial.IsLoggedIn;

        //Show the button matching the login state
        logInButton.SetActive(!isLoggedIn);
        logOutButton.SetActive(isLoggedIn);

        //Show the stored player name
        userName.text = DataModel.PlayerInfo.PlayerName;

        if (isLoggedIn)
        {
            //Get the user
            currentSocial.GetMe(result =>
            {
                if (result.HasError) { return; } //Return if error

                // The network's display name replaces the stored name only while it is still the
                // literal "Player", so a name set earlier is kept.
                if (DataModel.PlayerInfo.PlayerName == "Player")
                {
                    var name = result.value.DisplayName;
                    DataModel.PlayerInfo.PlayerName = name;
                    userName.text = name;
                }

                result.value.GetTexture(texture =>
                {
                    avatar.mainTexture = texture;
                });
            }, true);
        }
        else
        {
            // Logging out resets the avatar to defaultAvatar; the network-specific logout buttons
            // below keep their last state.
            avatar.mainTexture = defaultAvatar;
        }

        if (isLoggedIn)
        {
            vkLogoutbutton.SetActive(currentSocial is VKSocialNetwork);
            fbLogoutButton.SetActive(currentSocial is FBSocialNetwork);
        }
    }
}
