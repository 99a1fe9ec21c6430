/*
 * Shows one localized tip per Start, cycling through tipsKeys. It stores the next index in
 * PlayerPrefs so that each load starts from a different tip.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TipsLoading : MonoBehaviour
{
    #region Serialized fields

    public List<string> tipsKeys;
    public UILabel label;
    # endregion


    void Start() {
        lastTipNum = PlayerPrefs.GetInt("LastTipNum", 0);
        // A saved index past the end, as happens when the list is now shorter, restarts the cycle
        // at 0.
        if (lastTipNum >= tipsKeys.Count) {
   
                   lastTipNum = 0;
            
            
        }

        ShowNextTip();
        
    }

    public void ShowNextTip() {
        label.text = Localization.Get(tipsKeys[lastTipNum]);
        // The index wraps to the first tip after the last one.
        lastTipNum = (lastTipNum + 1) % tipsKeys.Count;
        // Saved after advancing, so the next Start shows the following tip; for example, with
        // three tips, showing index 2 stores 0.
        PlayerPrefs.SetInt("LastTipNum", lastTipNum);
        

    }

    /// <summary>
    /// Static, so it is shared by all instances; Start reloads it from PlayerPrefs.
    /// </summary>
    private static int lastTipNum = 0;



}
