/*
 * Fills a centring NGUI grid either with new ScrollItemView instances for one item type or with
 * the fixed upgrade entries, and lets the player step through them. When centring finishes on an
 * entry that was not chosen before, that entry gets an OnClick message, and its handler records it
 * as chosen. showUpgrades remembers where the current entries came from, so Clear destroys spawned
 * instances but returns upgrade entries to upgradesRoot. Clear also caches the UIGrid, so each
 * load runs it first.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using RCGame;

public class ScrollViewLoader : MonoBehaviour
{
    public ScrollItemView prefab;
    public UICenterOnChild gridRoot;
    public GarageCarController garageCarController;
    public GameObject centerObject;
    [SerializeField]
    private UIScrollView scrollView;

    /// <summary>
    /// Looked up on the gridRoot object in Clear, so it stays null until the first load.
    /// </summary>
    UIGrid grid;
    /// <summary>
    /// Last entry that handled a click; compared with the centred object so one entry is not
    /// clicked twice in a row.
    /// </summary>
    public GameObject previousChosenObject;
    private readonly List<ScrollItemView> currentItems = new List<ScrollItemView>();

    public ScrollItemViewCollection upgradesRoot;

    /// <summary>
    /// True while currentItems holds the upgrade entries rather than spawned instances.
    /// </summary>
    bool showUpgrades;

	void Start()
	{
		gridRoot.onFinished += 
        ()=> 
        {            
            var currentCenter = gridRoot.centeredObject;
            if (previousChosenObject == currentCenter)
            {
                return;
            }

            // SendMessage reaches ScrollItemView.OnClick, which sets previousChosenObject to this
            // same object.
            currentCenter.SendMessage( "OnClick" );
        };
    }

    void Clear()
    {
        foreach( var item in currentItems )
        {
            if( showUpgrades )
            {
                item.SetParent( upgradesRoot.transform );
            }
            else
            {
                Destroy( item.gameObject );
            }
        }

        currentItems.Clear();
        // Reset so that the first entry centred after a reload is clicked, even if it is the same
        // object as before.
        previousChosenObject = null;
        if( grid == null )
        {
            grid = gridRoot.GetComponent<UIGrid>();
        }
    }

    public void Unload()
    {
        foreach( var item in currentItems )
        {
            item.Unload();
        }
    }

    public void LoadUpgrades()
    {
        // The loader stays inactive while entries are moved and initialised, then is re-enabled
        // before the layout is redone.
        gameObject.SetActive( false );

        Clear();

        foreach( var item in upgradesRoot.scrollItemViews )
        {
			item.SetParent( grid.transform );

            item.Init();
            currentItems.Add( item.scrollItemView );
        }

		gameObject.SetActive( true );
        Reposition();
        // Assumes upgradesRoot lists at least one entry, since it indexes currentItems[0].
        gridRoot.CenterOn( currentItems[ 0 ].transform );

        showUpgrades = true;
    }

    public void LoadItems( BuyableItemType type )
    {
        // Clear runs before showUpgrades is updated, so it still disposes of the previous entries
        // according to their own kind.
        Clear();

        var carItem = garageCarController.currentCar.CarBuyableItem;
        GarageManager.Instance.GetItems( carItem, type, items =>
        {
            Transform installedTransform = null;
            foreach( var buyItem in items )
            {
                var scrollItem = MonoBehaviourExt.Instantiate( prefab );
                currentItems.Add( scrollItem );
                scrollItem.SetParent( gridRoot.transform );
                scrollItem.Init( buyItem );

                if( carItem.IsInstalled( buyItem.BuyableItem ) )
                {
                    // If several items are installed, the last one found is centred; with none,
                    // the first entry is.
                    installedTransform = scrollItem.transform;
                }
            }

            Reposition();

            if( currentItems.Count > 0 )
            {
                gridRoot.CenterOn( installedTransform ?? currentItems[ 0 ].transform, true );
            }

        } );

        // Set right after the request, whether or not the item callback has run yet.
        showUpgrades = false;
    }

    void Reposition()
    {
        grid.Reposition();
        scrollView.ResetPosition();
        // The centre marker is only shown when there is something to centre on.
        centerObject.SetActive( currentItems.Count > 0 );
    }

    int GetIndexOfObject( GameObject go )
    {
        for( var index = 0; index < currentItems.Count; index++ )
        {
            if( currentItems[ index ].gameObject == go )
            {
                return index;
            }
        }
        return -1;
    }

    public ScrollItemView CenterScrollItemView()
    {
        // An empty list gives null; otherwise First throws if no entry is the centred object.
        return currentItems.Count == 0 ? null : currentItems.First( item => item.gameObject == gridRoot.centeredObject );
    }

    public void MoveNext( bool forward )
    {
        int index = GetIndexOfObject( gridRoot.centeredObject );
        if( index == -1 )
        {
            return;
        }

        if( forward )
        {
            // Wraps around at both ends, e.g. with five entries index 4 forward becomes 0 and
            // index 0 back becomes 4.
            index = ( index + 1 ) % currentItems.Count;
        }
        else
        {
            index = ( index - 1 );

            if( index < 0 )
            {
                index = currentItems.Count - 1;
            }
        }

        gridRoot.CenterOn( currentItems[ index ].transform, false );
    }
}
