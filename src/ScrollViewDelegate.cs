/*
 * Abstract item source for DynamicScrollView, which reads Count and then requests each object by
 * index from 0 to Count minus one.
 */
using UnityEngine;

public abstract class ScrollViewDelegate : MonoBehaviour
{
    #region Public methods

    public abstract int Count { get; }
    public abstract  GameObject ObjectAtIndex(int index);

    #endregion
}
