/*
 * Changes the sprite name of a UISprite to match the button's state. The enabled state is the
 * collider's enabled flag, and UpdateImage chooses the disabled, hover or normal sprite. A finger
 * down shows the pressed sprite, and a finger up picks the sprite again.
 */
using UnityEngine;

/// <summary>
/// NGUI Button, UIPanel and UISprite interaction will be performed right here.
/// </summary>
[AddComponentMenu("NGUI/UI/TB Image Button")]
[ExecuteInEditMode]
public class TBImageButton : TBButton {
    
	public UISprite		   target;
	public string		   normalSprite;
	public string		   hoverSprite;
	public string		   pressedSprite;
	public string		   disabledSprite;

    /// <summary>
    /// True only when a collider exists and is enabled; the setter does nothing without a collider
    /// and redraws only when the value changes.
    /// </summary>
    public bool isEnabled { 
        get 
        { 
            Collider col = collider; 
            return col && col.enabled; 
        } 
        set 
        { 
            Collider col = collider; 
            
            if (!col) 
                return; 

            if (col.enabled != value) 
            { 
                col.enabled = value; 
                UpdateImage(); 
            } 
        } 
    }

    void Awake()
    {
		if (target == null)
		{
			target = GetComponentInChildren<UISprite>();
		}
    }
	
	void OnEnable()
	{
		UpdateImage();
    }

	void OnDisable()
	{
	}

	void UpdateImage()
	{
		if (target != null)
        {
            if (isEnabled)
                target.spriteName = UICamera.IsHighlighted(gameObject) ? hoverSprite : normalSprite;
            else
                target.spriteName = disabledSprite;

			// Resizes the sprite to match the size of the newly chosen image.
			target.MakePixelPerfect();
		}
	}
	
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
	
	void OnPress( bool pressed )
	{
		if (pressed)
        	{
			// The pressed sprite is shown even when disabled; on release UpdateImage picks the
			// sprite again.
			target.spriteName = pressedSprite;
			target.MakePixelPerfect();
		} else
		{
			UpdateImage();
		}
    }
}
