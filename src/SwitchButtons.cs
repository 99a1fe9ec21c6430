/*
 * Button that asks scrollViewLoader to move to the next or previous item, depending on forward.
 */
using UnityEngine;

public class SwitchButtons : MonoBehaviour
{
    public bool forward;
    public ScrollViewLoader scrollViewLoader;

    void OnClick()
    {
        scrollViewLoader.MoveNext(forward);
    }
}
