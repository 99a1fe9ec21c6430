/*
 * Loads the highscore table from the game server and lists at most 50 rows in a scroll view,
 * tinting the local player's row. Each load destroys the previous rows and shows a loading
 * indicator, then parses the JSON reply into the top list plus the player's own rank and score; a
 * server error or any parse exception shows the error dialog. LoginAndLoadTops logs in through the
 * social player first and loads only if that succeeds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Facebook.MiniJSON;


public class RaceStatisticsWindow : MonoBehaviour
{
    
    public UIPanel scrollPanel;
    public UIScrollView scrollView;
    public UIGrid grid;
    public GameObject prefab;
    public Color playerTopColor;

    /// <summary>
    /// Holds rows in build order, so the player at rank r sits at index r - 1; this relies on Clear
    /// emptying it first.
    /// </summary>
    private readonly List<PlayerItem> currentItems = new List<PlayerItem>();

    void Start()
    {
        this.scrollPanel = this.scrollView.GetComponent<UIPanel>();

        LoadTops();
    }

    public void LoginAndLoadTops()
    {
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
        // Zero or below means unranked; rank count + 1 sends the player to an appended row.
        if (rank <= 0)
        {
            rank = count + 1;
        }

        bool isUserInTops = rank <= count;

        for (int i = 0; i < count; i++)
        {
            var item = data[i] as Dictionary<string, object>; 
            // The player's own row comes from local user data instead of the server item.
            PlayerModel model = rank == i + 1 ? new PlayerModel(DataModel.PersonalizationManager.UserDictionary, rank, highScore)
                                              : new PlayerModel(item);
            var go = NGUITools.AddChild(this.grid.gameObject, this.prefab);
            var playerItem = go.GetComponent<PlayerItem>();
            playerItem.Init(model);
            this.currentItems.Add(playerItem);

            // Each row spans the panel's view width minus 50 and is 100 high.
            go.GetComponent<UIWidget>().SetDimensions((int)this.scrollPanel.GetViewSize().x - 50, 100);
        }

        // Example: 80 entries and rank 120 give count 50 and add a 51st row; rank 3 instead tints
        // the third row.
        if (!isUserInTops)
        {
            var go = NGUITools.AddChild(this.grid.gameObject, this.prefab);
            var playerItem = go.GetComponent<PlayerItem>();
            PlayerModel model = new PlayerModel(DataModel.PersonalizationManager.UserDictionary, rank, highScore);
            playerItem.Init(model);
            playerItem.SetColor(playerTopColor);
            this.currentItems.Add(playerItem);

            go.GetComponent<UIWidget>().SetDimensions((int)this.scrollPanel.GetViewSize().x - 50, 100);
        } else {
            this.currentItems[rank - 1].SetColor(playerTopColor);
        }

        this.grid.Reposition();
        this.scrollView.ResetPosition();

    }

}
