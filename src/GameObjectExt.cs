/*
 * Extension helpers for Unity hierarchies: setting layers on an object or a whole subtree,
 * destroying all children, and re-parenting with an optional reset of local position, rotation and
 * scale.
 */
using UnityEngine;

public static class GameObjectExt
{
	public static void SetLayers( this GameObject parent, int layer )
	{
		// Passing true also returns inactive descendants and the parent's own Transform, so the
		// whole subtree gets the layer.
		foreach( var child in parent.transform.GetComponentsInChildren<Transform>( true ) )
		{
			child.gameObject.layer = layer;
		}
	}

    public static void SetLayer( this GameObject go, string name)
    {
        go.layer = LayerMask.NameToLayer( name );
    }

	public static void RemoveChildren( this Transform transform )
	{
		// Counts down from the last child; Destroy is deferred to the end of the frame, so
		// childCount does not shrink during the loop.
		for( var i = transform.childCount - 1; i >= 0; i-- )
		{
			Object.Destroy( transform.GetChild( i ).gameObject );
		}
	}

	public static void SetParent( this GameObject go, GameObject parent )
	{
		// A null parent leaves the object where it is rather than detaching it; only the object
		// itself, not its children, takes the parent's layer.
		if( parent != null )
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;

			go.layer = parent.layer;
		}
	}

	public static void SetParent(this MonoBehaviour mb, Transform parent, MonoBehaviourExt.ParentType parentType = 0)
	{
		mb.transform.parent = parent;

		// Each flag set in parentType skips one reset, e.g. NoPosition | NoScale keeps those two
		// and resets only the local rotation; the default 0 resets all three.
		if (parentType == 0 || (parentType & MonoBehaviourExt.ParentType.NoPosition) == 0)
		{
			mb.transform.localPosition = Vector3.zero;
		}

		if (parentType == 0 || (parentType & MonoBehaviourExt.ParentType.NoRotation) == 0)
		{
			mb.transform.localRotation = Quaternion.identity;
		}

		if (parentType == 0 || (parentType & MonoBehaviourExt.ParentType.NoScale) == 0)
		{
			mb.transform.localScale = Vector3.one;
		}

	}
}
