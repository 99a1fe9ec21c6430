/*
 * Fills the caption, value and optional money labels of a scroll-list row from an ItemProperty.
 */
using UnityEngine;

public class ScrollItemPropertyView : MonoBehaviour {

    #region Public variables

    public UILabel captionLabel;
    public UILabel valueLabel;
    public UILabel moneyLabel;
    public GameObject moneyGO;

    #endregion

    #region Used methods

    public void Init(ItemProperty model)
    {
        captionLabel.text = model.caption;
        valueLabel.text = model.value;
        // Without moneyGO, the row shows only caption and value and moneyLabel is left untouched.
        if (moneyGO == null)
        {
            return;
        }
        // Empty money hides moneyGO; otherwise only the text is set and moneyGO's active state is
        // left unchanged.
        if (string.IsNullOrEmpty(model.money))
        {
            moneyGO.SetActive(false);
        }
        else
        {
            moneyLabel.text = model.money;
        }
    }
    #endregion
}
