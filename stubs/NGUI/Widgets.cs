// Stand-in for NGUI 3.x's widgets and controls (no renderer here): they keep the values the game sets and reads.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	public Color color = Color.white;
	public int width = 100, height = 100, depth;
	public override float alpha { get => color.a; set => color.a = value; }
	public void SetDimensions(int w, int h) { width = w; height = h; }
	// Sizes come from atlas art, which is absent here.
	public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	public string text = "";
}

public abstract class UIBasicSprite : UIWidget
{
	[SerializeField] float mFillAmount = 1f;
	public float fillAmount { get => mFillAmount; set => mFillAmount = Mathf.Clamp01(value); }
}

public class UISprite : UIBasicSprite
{
	public string spriteName;
}

public class UITexture : UIBasicSprite
{
	public Texture mainTexture;
}

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	// Clipping region (centre x, y, size x, y); no size means the panel shows the whole screen.
	public Vector4 baseClipRegion;
	public override float alpha { get => mAlpha; set => mAlpha = Mathf.Clamp01(value); }
	public Vector2 GetViewSize() => baseClipRegion.z > 0f ? new Vector2(baseClipRegion.z, baseClipRegion.w) : new Vector2(Screen.width, Screen.height);
}

public class UIWidgetContainer : MonoBehaviour { }

public class UIProgressBar : UIWidgetContainer
{
	[SerializeField] float mValue = 1f, mAlpha = 1f;
	public float value { get => mValue; set => mValue = Mathf.Clamp01(value); }
	public float alpha { get => mAlpha; set => mAlpha = value; }
}

public class UISlider : UIProgressBar { }

// A click flips the value; a change is sent as functionName(bool) to eventReceiver (or this object), as a scene wires it.
public class UIToggle : UIWidgetContainer
{
	public bool startsActive;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	[SerializeField] bool mSet, mValue;
	public bool value
	{
		get => mSet ? mValue : startsActive;
		set
		{
			bool old = this.value;
			mSet = true;
			mValue = value;
			if (old != value) (eventReceiver != null ? eventReceiver : gameObject).SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
		}
	}
	void OnClick() => value = !value;
}

// Submit sends functionName(value) to eventReceiver (or this object), as a scene wires it.
public class UIInput : MonoBehaviour
{
	public string value = "";
	public GameObject eventReceiver;
	public string functionName = "OnSubmit";
	public void Submit() => (eventReceiver != null ? eventReceiver : gameObject).SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
}

// Disabling a UICamera (enabled) stops its window taking UI events; the host sets hoveredObject.
public class UICamera : MonoBehaviour
{
	public static GameObject hoveredObject;
	public static bool IsHighlighted(GameObject go) => go != null && hoveredObject == go;
}
