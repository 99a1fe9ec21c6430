/*
 * Fills an NGUI scroll view with items that a ScrollViewDelegate creates, and keeps them in
 * currentItems so the next rebuild can destroy them. Init clears the old items and asks the
 * delegate for Count objects by index. It then parents each object under the grid, repositions the
 * grid and resets the scroll position. Count and GetObjectAt build the list on first use when it
 * is empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class DynamicScrollView : MonoBehaviour
{
    #region Public variables

    public UIScrollView scrollView;
    public UIGrid grid;
    public ScrollViewDelegate scrollDelegate;
    public bool initOnStart;
    /// <summary>
    /// readonly only fixes the list reference; Clear and Init still change its contents.
    /// </summary>
    public readonly List<GameObject> currentItems = new List<GameObject>();

    #endregion

    #region Interface for ScrollViewDelegate class

    void Start()
    {
        if (initOnStart){Init();}
    }

    public void Clear()
    {
        foreach (var currentItem in currentItems)
        {
            Destroy(currentItem.gameObject);
        }
        currentItems.Clear();
    }

    [ContextMenu("Init scroll")]
    public void Init()
    {
        // Without a delegate the existing items are left in place and a dialog is shown instead.
        if (scrollDelegate == null)
        {
            GUIWaiter.Instance.ShowDialog();
            return;
        }
        Clear();
        var count = scrollDelegate.Count;
        for (var i = 0; i < count; i++)
        {
            var item = scrollDelegate.ObjectAtIndex(i);
            // With no grid, each item keeps whatever parent the delegate gave it but is still
            // tracked for Clear.
            if (grid != null) item.SetParent(grid.gameObject);
            currentItems.Add(item);
        }
        if (grid != null)
        {
            grid.Reposition();
        }
        if (scrollView != null)
        {
            scrollView.ResetPosition();
        }
    }

    public GameObject GetObjectAt(int index)
    {
        if (currentItems == null || currentItems.Count == 0)
        {
            // If the delegate reports zero items, the list stays empty after Init and any index is
            // out of range.
            Init();
        }
        return currentItems[index];
    }

    public int Count{
        get
        {
            if (currentItems == null || currentItems.Count == 0)
            {
                // With a zero-count delegate, every read of Count runs Init again.
                Init();
            }
            return currentItems.Count;
        }
    }

    #endregion
}
