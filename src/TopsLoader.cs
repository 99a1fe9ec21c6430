/*
 * Fetches highscores from the game server and fills a scroll grid with up to 50 rows, marking the
 * local player with a tint. Loading first destroys earlier rows and shows a waiting indicator; the
 * JSON reply gives the top entries and the player's own rank and score, and a server error or any
 * exception while parsing or building shows the error dialog instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Facebook.MiniJSON;


public class TopsLoader : MonoBehaviour
{
    
    public UIPanel scrollPanel;
    public UIScrollView scrollView;
    public UIGrid grid;
    public GameObject prefab;
    public Color playerTopColor;

    /// <summary>
    /// Rows in the order added; after Clear, the row for rank r is element r - 1, which the tint
    /// for a ranked player uses.
    /// </summary>
    private readonly List<PlayerItem> currentItems = new List<PlayerItem>();

    void Start()
    {
        this.scrollPanel = this.scrollView.GetComponent<UIPanel>();

        LoadTops();
    }

    public void LoginAndLoadTops()
    {
        // Loads only after a successful social login; a failed login shows the error dialog.
        SocialPlayer.Login(result => {
            if (result)
                LoadTops();
            else
                ShowError();
        });
    }

    [ContextMenu("Load tops")]
    void LoadTops()
    {
        Clear();
        
        GUIWaiter.Instance.ShowLoading();
        
        GameServerClient.LoadHighscores(result => {
            if (result.HasError)
            {
                this.ShowError();
            } else {
                try {
                Dictionary<string, object> dict = Json.Deserialize(result.value) as Dictionary<string, object>;

                var tops = dict["highscores"] as List<object>;
                var playerScore = dict["highscore"] as Dictionary<string, object>;
                int rank = Convert.ToInt32(playerScore["rank"]);
                string highScore = playerScore["highscore"].ToString();

                InitScrollView(tops, rank, highScore);

                    GUIWaiter.Instance.CloseLoading();
                } catch (Exception e) {
                    Debug.LogWarning(e); 
                    this.ShowError();
                }
            }
        });
    }

    void ShowError()
    {
        GUIWaiter.Instance.ShowDialog();
    }
    
    void Clear()
    {
        foreach (var item in this.currentItems)
        {
            GameObject.Destroy(item.gameObject);
        }

        this.currentItems.Clear();
    }

    void InitScrollView(List<object> data, int rank, string highScore)
    {
        int count = Math.Min(data.Count, 50);
        if (rank <= 0)
        {
            // An unranked player, sent as 0 or less, gets the rank just past the shown rows, which
            // forces the extra row below.
            rank = count + 1;
        }

        bool isUserInTops = rank <= count;

        for (int i = 0; i < count; i++)
        {
            var item = data[i] as Dictionary<string, object>; 
            // The row at the player's rank is filled from local user data, not from the server
            // entry.
            PlayerModel model = rank == i + 1 ? new PlayerModel(DataModel.PersonalizationManager.UserDictionary, rank, highScore)
                                              : new PlayerModel(item);
            var go = NGUITools.AddChild(this.grid.gameObject, this.prefab);
            var playerItem = go.GetComponent<PlayerItem>();
            playerItem.Init(model);
            this.currentItems.Add(playerItem);

            go.GetComponent<UIWidget>().SetDimensions((int)this.scrollPanel.GetViewSize().x - 50, 100);
        }

        // Example: with 30 entries and rank 0, count is 30 and rank becomes 31, so a 31st tinted
        // row is added.
        if (!isUserInTops)
        {
            var go = NGUITools.AddChild(this.grid.gameObject, this.prefab);
            var playerItem = go.GetComponent<PlayerItem>();
            PlayerModel model = new PlayerModel(DataModel.PersonalizationManager.UserDictionary, rank, highScore);
            playerItem.Init(model);
            playerItem.SetColor(playerTopColor);
            this.currentItems.Add(playerItem);

            // Width follows the panel's view minus 50; height is fixed at 100.
            go.GetComponent<UIWidget>().SetDimensions((int)this.scrollPanel.GetViewSize().x - 50, 100);
        } else {
            this.currentItems[rank - 1].SetColor(playerTopColor);
        }

        this.grid.Reposition();
        this.scrollView.ResetPosition();

    }

}
