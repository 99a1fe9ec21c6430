// Stand-in for NGUI 3.x's grid, scroll view and centring (no renderer or dragging here).
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
	public enum Arrangement { Horizontal, Vertical }
	public Arrangement arrangement;
	public int maxPerLine;
	public float cellWidth = 200f, cellHeight = 200f;
	public bool hideInactive = true;

	// Lays the children out in cells, rows (or columns) of maxPerLine, in child order.
	public void Reposition()
	{
		int x = 0, y = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (hideInactive && !t.gameObject.activeSelf) continue;
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * x, cellHeight * -y, z) : new Vector3(cellWidth * y, cellHeight * -x, z);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; y++; }
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	// Nothing is dragged here, so the view is always at its start.
	public void ResetPosition() { }
}

// Centring settles on the next frame and then calls onFinished.
public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnFinished();
	public OnFinished onFinished;
	public GameObject centeredObject { get; private set; }
	bool pending;

	public void CenterOn(Transform target) => CenterOn(target, false);
	public void CenterOn(Transform target, bool instant) { centeredObject = target != null ? target.gameObject : null; pending = true; }

	void Update()
	{
		if (!pending) return;
		pending = false;
		if (onFinished != null) onFinished();
	}
}

// A clicked child centres in the UICenterOnChild above it.
public class UICenterOnClick : MonoBehaviour
{
	void OnClick()
	{
		UICenterOnChild center = GetComponentInParent<UICenterOnChild>();
		if (center != null) center.CenterOn(transform);
	}
}
