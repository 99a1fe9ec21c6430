/*
 * Slides its transform between the world positions of showGO and hideGO using HOTween. showed
 * tracks the most recently requested state. HideImmediate jumps to the hidden position without a
 * tween.
 */
using Holoville.HOTween;
using UnityEngine;

public class Showable : MonoBehaviourExt
{
    #region Serialized fields
    public GameObject showGO;
    public GameObject hideGO;
    public bool showed = true;
    public EaseType easeType = EaseType.EaseInOutSine;
    public float time = 0.3f;
    #endregion

    #region Public methods

    [ContextMenu("Show")]
    public void Show()
    {
        // The target position is read when the call is made, and showed flips at once, before the
        // tween ends.
        HOTween.To(transform, time, new TweenParms().Prop("position", showGO.transform.position).Ease(easeType));
        showed = true;
    }

    [ContextMenu("Hide")]
    public void Hide()
    {
        HOTween.To(transform, time, new TweenParms().Prop("position", hideGO.transform.position).Ease(easeType));
        showed = false;
    }

    public void HideImmediate()
    {
        // Sets the position directly in the same frame, without an ease.
        transform.position = hideGO.transform.position;
        showed = false;
    }

    public void SetState(bool newState)
    {
        if (newState)
        {
            Show();
        }
        else
        {
            Hide();
        }
    }

    #endregion
}
