using Facebook.MiniJSON;
using System.Collections.Generic;
using System.Linq;
using Parse;
using UnityEngine;

public class FBUsersViewDelegate : ScrollViewDelegate
{
    public FBUser prefab;
    public DynamicScrollView scrollView;
    List<ParseUser> parseUsers = new List<ParseUser>();
    
    public override int Count
    {
        get { return parseUsers.Count; }
    }
 
    /// <summary>
    /// The query result replaces the whole list; a failed query keeps it. The callback is queued to
    /// the main thread because what follows touches Unity objects.
    /// </summary>
    void FindUsers(System.Action callback)
    {
        ParseUser.Query.FindAsync().ContinueWith(t => {
            if (!t.IsFaulted && !t.IsCanceled) parseUsers = t.Result.ToList();
            
            Loom.QueueOnMainThread(callback);  
        });
    }
    
    public override GameObject ObjectAtIndex(int index)
    {
        FBUser userView = (Instantiate(this.prefab) as FBUser);
        ParseUser user =this.parseUsers[index];
        // Ranks shown are one-based, so index 0 is shown as 1.
        userView.Init(user, index + 1);
        return userView.gameObject;
    }
    
    /// <summary>
    /// The loading overlay stays up until the query returns and the scroll view is rebuilt.
    /// </summary>
    public void TryToLoad()
    {
        GUIWaiter.Instance.ShowLoading();
        
       FindUsers(new System.Action(() => {
            GUIWaiter.Instance.CloseLoading();
            scrollView.Init();
       }));

    }

    
    void Start()
    {
        TryToLoad();
    }
}
