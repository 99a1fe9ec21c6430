/*
 * Moves a target transform away from a rest position and back, using eased position tweens. The
 * rest position is read once, on the first Start, and every tween aims at rest, rest plus the
 * hover offset, or rest plus the pressed offset. Finger down and up go to OnPress, and highlight
 * changes go to OnHover, which also records the highlight. OnEnable brings the hover state back,
 * and OnDisable stops the tween at rest.
 */
using UnityEngine;

public class TBButtonOffset : TBButton {

    public Transform tweenTarget;
    public Vector3 hover     = Vector3.zero;
    public Vector3 pressed   = new Vector3(2f, -2f);
    public float duration    = 0.2f;

    /// <summary>
    /// Rest position that the hover and pressed offsets are added to; it is captured only once.
    /// </summary>
    private Vector3 mPos;
    private bool mStarted;
    private bool mHighlighted;

    // Use this for initialization
    protected override void Start () {
        // The guard lets OnPress and OnHover call Start early, so mPos is set before any tween.
        if (!mStarted)
        {
            mStarted = true;

            if (tweenTarget == null)
            {
                tweenTarget = transform;
            }

            mPos = tweenTarget.localPosition;
        }
    }

    void Awake () { }
	
	public override bool RaiseFingerDown(int fingerIndex, Vector2 fingerPos)
    {
        OnPress(true);        
        return true;
    }

    public override bool RaiseFingerUp(int fingerIndex, Vector2 fingerPos)
    {
        OnPress(false);
        return true; 
    }
	
    void OnEnable()
    {
        if (mStarted && mHighlighted)
        {
            OnHover(UICamera.IsHighlighted(gameObject));
        }
    }

    void OnDisable()
    {
        if (mStarted && tweenTarget != null)
        {
            TweenPosition tp = tweenTarget.GetComponent<TweenPosition>();

            if (tp != null)
            {
                // Putting the tween back at rest and disabling it stops a later enable from
                // starting from an offset.
                tp.value = mPos;
                tp.enabled = false;
            }
        }
    }

    void OnPress(bool isPressed)
    {
        if (enabled)
        {
            if (!mStarted)
            {
                Start();
            }

            // With mPos (10,0), a press aims at (12,-2); on release it aims at mPos+hover while
            // still highlighted, otherwise at mPos.
            TweenPosition.Begin(tweenTarget.gameObject, duration, isPressed ? (mPos + pressed) : UICamera.IsHighlighted(gameObject) ? (mPos + hover) : mPos).method = UITweener.Method.EaseInOut;
        }
    }

    void OnHover (bool isOver)
    {
        if (enabled)
        {
            if (!mStarted)
            {
                Start();
            }

            TweenPosition.Begin(tweenTarget.gameObject, duration, isOver ? (mPos + hover) : mPos).method = UITweener.Method.EaseInOut;
            mHighlighted = isOver;
        }
    }

}
