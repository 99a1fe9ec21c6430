/*
 * One list row for a Parse user showing name and rank; clicking it opens the connect window for
 * that user.
 */
using Facebook.MiniJSON;
using Parse;
using UnityEngine;

public class FBUser : MonoBehaviour
{
    public UILabel nameLabel;
    public UILabel numberLabel;
    
    private ParseUser user;

    public void Init(ParseUser user, int rank)
    {
        this.user = user;
        this.nameLabel.text = user["fullName"].ToString();
        this.numberLabel.text = rank.ToString();
    }

    void OnClick()
    {
        FBOpenConnectWindow.ShowWindow(this.user);
    }
}
