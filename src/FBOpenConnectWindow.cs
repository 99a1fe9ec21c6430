/*
 * Opens the social login window for a chosen Parse user, shows that user's full name and picture,
 * and sets the session names of the host and join buttons: the host button gets the current user's
 * name, the join button the chosen user's.
 */
using System.Collections;
using Facebook.MiniJSON;
using Parse;
using UnityEngine;
using System.Collections.Generic;

public class FBOpenConnectWindow : MonoBehaviourExt
{
    public UILabel             nameLabel;
    public UITexture           texture;
    public HostServerFastFB    hostFBbutton;
    public JoinFastFB          joinFBbutton;

    public static void ShowWindow(ParseUser user)
    {
      Window window = ME.Windows.Show(ME.Windows.WindowType.SocialNetworkLoginWindow);
      window.GetComponent<FBOpenConnectWindow>().Init(user);
    }
    
    void Init(ParseUser user)
    {
        nameLabel.text = user["fullName"].ToString(); 
        hostFBbutton.sessionName = ParseUser.CurrentUser["fullName"].ToString();
        joinFBbutton.sessionName = user["fullName"].ToString();
        // The picture URL comes from the user's image field and loads asynchronously.
        StartCoroutine(LoadPicture(user["image"].ToString())); 
    }
    
    /// <summary>
    /// The texture is assigned only after the download finishes without an error.
    /// </summary>
    IEnumerator LoadPicture(string url) {
        Debug.LogWarning("url "+url);
        using (WWW www = new WWW(url)) {
            yield return www; 
            if (www.error == null) texture.mainTexture = www.texture;
        }
    }
    
}
