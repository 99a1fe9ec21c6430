using UnityEngine;

/// <summary>The loaded model of a car: its body material and the mounts of its wheel disks.</summary>
public class CarResources : MonoBehaviour
{
	public Material bodyMaterial;
	public Transform[] frontDisks;
	public Transform[] rearDisks;

	/// <summary>Puts a copy of the disk on every mount, sized by the car's DisksSizeParams if it has one.</summary>
	public void UpdateDisks (Transform prefab)
	{
		var sizes = GetComponent<DisksSizeParams> ();
		PlaceDisks (prefab, frontDisks, sizes == null ? 1f : sizes.frontSize);
		PlaceDisks (prefab, rearDisks, sizes == null ? 1f : sizes.rearSize);
	}

	void PlaceDisks (Transform prefab, Transform[] mounts, float size)
	{
		foreach (var mount in mounts) {
			mount.RemoveChildren ();
			var disk = (Transform)Instantiate (prefab);
			disk.parent = mount;
			disk.localPosition = Vector3.zero;
			disk.localRotation = Quaternion.identity;
			disk.localScale = Vector3.one * size;
		}
	}
}
