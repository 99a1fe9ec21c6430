/*
 * Holds the reusable upgrade entries that ScrollViewLoader moves into its grid and back.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScrollItemViewCollection : MonoBehaviour
{
    public List<ScrollItemUpgrade> scrollItemViews = new List<ScrollItemUpgrade>();
}
