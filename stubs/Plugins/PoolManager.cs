// Stand-in for Path-o-logical PoolManager (no plug-in here): spawning clones a prefab or reuses a despawned instance; despawning deactivates it.
using System.Collections.Generic;
using UnityEngine;

public static class PoolManager
{
	public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
}

public class SpawnPoolsDict
{
	readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();
	// A pool missing (or destroyed with its scene) is made on first access, under a new root object of that name.
	public SpawnPool this[string poolName]
	{
		get => pools.TryGetValue(poolName, out var p) && p != null ? p : new GameObject(poolName).AddComponent<SpawnPool>();
		internal set => pools[poolName] = value;
	}
	public bool ContainsKey(string poolName) => pools.TryGetValue(poolName, out var p) && p != null;
}

public class SpawnPool : MonoBehaviour
{
	public string poolName = "";
	readonly List<KeyValuePair<Transform, Transform>> despawned = new List<KeyValuePair<Transform, Transform>>();
	readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();

	void Awake()
	{
		if (poolName == "") poolName = gameObject.name;
		PoolManager.Pools[poolName] = this;
	}

	public Transform Spawn(Transform prefab) => Spawn(prefab, prefab.position, prefab.rotation);

	public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
	{
		int i = despawned.FindIndex(p => p.Key == prefab && p.Value != null);
		Transform inst;
		if (i >= 0)
		{
			inst = despawned[i].Value;
			despawned.RemoveAt(i);
			inst.position = pos;
			inst.rotation = rot;
		}
		else
		{
			inst = (Transform)Instantiate(prefab, pos, rot);
			inst.parent = transform;
			prefabOf[inst] = prefab;
		}
		inst.gameObject.SetActive(true);
		return inst;
	}

	public void Despawn(Transform instance)
	{
		instance.gameObject.SetActive(false);
		if (prefabOf.TryGetValue(instance, out var prefab)) despawned.Add(new KeyValuePair<Transform, Transform>(prefab, instance));
	}
}
