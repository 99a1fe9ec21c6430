using UnityEngine;
using System.Collections.Generic;

#region StaticBatching

// ========== STATIC BATCHING ==========

public static class StaticBatching
{
	/// <summary>
	/// Combined objects are placed under the source root itself.
	/// </summary>
	public static void Batch(GameObject objectsRoot)
	{
		Batch(objectsRoot, objectsRoot.transform);
	}
	
	public static void Batch(GameObject objectsRoot, Transform storageObjectsRoot)
	{
		StaticBatchingItem item = new StaticBatchingItem();
        // A minimum of 0 means every mesh with at least one vertex is combined, and the grid is
        // turned off, so all meshes with the same material land in one cell.
        item.minVertexCount = 0;
        item.withGrid = false;
        item.Batch(objectsRoot, storageObjectsRoot);
    }
	
	public static void BatchAndSave(GameObject root)
	{
	}
}
#endregion

/// <summary>
/// Utility to static bathing
/// </summary>
[System.Serializable]
public class StaticBatchingItem
{
    /// <summary>
    /// Parent to static bathing
    /// </summary>
	public GameObject root;
	/// <summary>
	/// Bind to parent transform directive
	/// </summary>
	public Transform storeRoot;
    /// <summary>
    /// Do you want see gizmos?
    /// </summary>
	public bool showGizmos = false;
    /// <summary>
    /// Offset direcive
    /// </summary>
	public Vector3 offset = new Vector3();
    /// <summary>
    /// Minimum vertices count
    /// </summary>
	public int minVertexCount = 180;
	
	// Data
    private Dictionary<Material, BatchItem> batchItems = new Dictionary<Material, BatchItem>();
	
	// Settings
    /// <summary>
    /// Apply grid to center mesh position?
    /// </summary>
    public bool withGrid = true;
    /// <summary>
    /// Size grid along X axis
    /// </summary>
    public int sizeX = 200;
    /// <summary>
    /// Size grid along Y axis
    /// </summary>
    public int sizeY = 200;
    /// <summary>
    /// Step grid along X axis
    /// </summary>
    public int stepX = 40;
    /// <summary>
    /// Step grid along Y axis
    /// </summary>
    public int stepY = 40;
    /// <summary>
    /// Height position
    /// </summary>
    public int height = 100;
	
	public void Batch(GameObject batchObjectsRoot, Transform storeRoot)
	{
        this.root = batchObjectsRoot;
		Batch(storeRoot);
	}
	
	public void Batch(Transform storeRoot)
	{
		this.storeRoot = storeRoot;
		Batch();
	}
	
	/// <summary>
	/// Groups single-material renderers by material and then by grid cell, and builds one combined
	/// mesh per group. The batchItems field is set to null at the end, so a second call on the same
	/// instance throws.
	/// </summary>
	public List<Mesh> Batch()
	{
		// Get mesh renderers
		MeshRenderer[] renderers = root.GetComponentsInChildren<MeshRenderer>(true);
		
		// Process mesh renderers
		foreach (MeshRenderer renderer in renderers)
		{
			// Check materials count
			if (renderer.sharedMaterials.Length != 1)
			{
				continue;
			}
			
			// Get shared material
			Material material = renderer.sharedMaterial;
			
			// Get position
			Vector3 position = renderer.bounds.center;
			
			// Create grid
			Vector2 grid = withGrid ? new Vector2(Mathf.RoundToInt(position.x / stepX) * stepX, Mathf.RoundToInt(position.z / stepY) * stepY) : Vector2.zero;

			
			// Get mesh filter component
			MeshFilter filter = renderer.GetComponent<MeshFilter>();
			
			// Check filter is not null
			if (filter != null)
			{
				// Check static batching not applied
				if (FindInParents<StaticBatchingIgnore>(filter.gameObject) != null)
				{
					continue;
				}
				
				// Check vertex count
				if (filter.sharedMesh.vertexCount > minVertexCount)
				{
                    // Add mesh to mesh item
                    if (batchItems.ContainsKey(material))
					{
						batchItems[material].Add(grid, renderer.transform, filter.sharedMesh);
					}
					else
					{
                        batchItems.Add(material, new BatchItem(material.name, storeRoot, grid, renderer.transform, filter.sharedMesh));
					}
					
					// Check is playing
					if (Application.isPlaying)
					{
						// Remove mesh renderer
						GameObject.Destroy(renderer);
						
						// Remove mesh filter
                        GameObject.Destroy(filter);
					}
				}
			}
		}
		
		// Process batch items
		List<Mesh> result = new List<Mesh>();
        foreach (KeyValuePair<Material, BatchItem> pair in batchItems)
		{
			// Get pair components
			var key = pair.Key;
			var value = pair.Value;

            result.AddRange(value.Batch(key));
        }

		// Clear batch items
		batchItems.Clear();
        batchItems = null;
		
		// Return result meshes
		return result;
	}
	
	// Utilities
	public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null)
        {
            return null;
        }

        T component = go.GetComponent<T>();
        
        if (component == null)
        {
            Transform transform = go.transform.parent;
            
            while (transform != null && component == null)
            {
                component = transform.gameObject.GetComponent<T>();
                
                transform = transform.parent;
            }
        }
        
		return component;
    }

	/// <summary>
	/// Holds every mesh for one material, keyed by grid cell. In play mode the combined objects are
	/// placed under a new root.
	/// </summary>
	public class BatchItem
	{
        private Transform baseRoot;
		public GameObject root;
		public Dictionary<string, CombineItem> items = new Dictionary<string, CombineItem>();
		public BatchItem(string key, Transform baseRoot, Vector2 coords, Transform meshRoot, Mesh mesh)
		{
            this.baseRoot = baseRoot;
            if (Application.isPlaying)
            {
                root = new GameObject("StaticBatchingBy_" + key);
                root.transform.parent = baseRoot;
                root.transform.localRotation = Quaternion.identity;
                root.transform.localPosition = Vector3.zero;
                root.transform.localScale = Vector3.one;
            }

			items = new Dictionary<string, CombineItem>();
            Add(coords, meshRoot, mesh);
		}
		
		public void Add(Vector2 coords, Transform meshRoot, Mesh mesh)
		{
			// Get position coords
			int x = (int)coords.x;
			int y = (int)coords.y;
			string strKey = "x" + x + "_y" + y;
			
			// Add or append to existing mesh (max mesh vertcies is 65535)
			if (items.ContainsKey(strKey))
			{
				items[strKey].Add(meshRoot, mesh);
			}
			else
			{
                items.Add(strKey, new CombineItem(meshRoot, mesh));
			}
		}
		
		public List<Mesh> Batch(Material key)
		{
			// Result meshes
			List<Mesh> result = new List<Mesh>();

            foreach (var cell in items)
            {
                // In edit mode a null parent is passed, and no GameObjects are created.
                result.AddRange(cell.Value.Batch(Application.isPlaying ? root.transform : null, key, cell.Key));
            }
			
			// Apply layers
			if (Application.isPlaying)
			{
				// Combined objects take the layer of the storage root, not the layer of their
				// sources.
				root.SetLayers(baseRoot.gameObject.layer);
			}
			
			// Clear items
			items.Clear();
            items = null;
			
			// Return result
			return result;
		}

		/// <summary>
		/// Splits its instances into lists that each stay under the 16-bit index limit of 65535
		/// vertices.
		/// </summary>
		public class CombineItem
		{
			public int vertexCount;
			public List<List<CombineInstance>> items = new List<List<CombineInstance>>();
			public CombineItem(Transform root, Mesh mesh)
			{
                items = new List<List<CombineInstance>> { new List<CombineInstance>() };
				vertexCount = 0;
				Add(root, mesh);
			}
			
			public void Add(Transform root, Mesh mesh)
			{
				// Create combine instance
                CombineInstance instance;
                instance = new CombineInstance();
				instance.mesh = mesh;
				// World-space matrices are used, so the combined mesh must sit under an
				// identity-transform parent to stay in place.
				instance.transform = root.localToWorldMatrix;
				
				// Update vertex count
				int vertexCount = mesh.vertexCount + this.vertexCount;
				
				// Check is less than 65535
				if (vertexCount >= 65535)
				{
                    items.Add(new List<CombineInstance> { instance });
					vertexCount = mesh.vertexCount;
				}
				else
				{
					items[items.Count - 1].Add(instance);
				}
				this.vertexCount = vertexCount;
			}

            public List<Mesh> Batch(Transform root, Material key, string itemKey)
            {
                int count = 0;

                List<Mesh> meshes = new List<Mesh>();
                
                foreach (var instances in items)
                {
                    MeshFilter filter = null;
                    if (Application.isPlaying)
                    {
                        GameObject batchObject = new GameObject("BatchingItem_" + itemKey + "_" + count);
                        batchObject.transform.parent = root;
                        batchObject.transform.localScale = Vector3.one;
                        filter = batchObject.AddComponent<MeshFilter>();
                        MeshRenderer renderer = batchObject.AddComponent<MeshRenderer>();
                        renderer.sharedMaterial = key;
                    }

                    Mesh mesh = new Mesh();
                    mesh.CombineMeshes(instances.ToArray());
                    mesh.RecalculateBounds();
                    // Normals are recalculated from the geometry, which replaces the normals from
                    // the source meshes.
                    mesh.RecalculateNormals();

                    if (Application.isPlaying)
                    {
                        filter.sharedMesh = mesh;
                    }

                    meshes.Add(mesh);

                    count++;
                }

                // Clear items
                items.Clear();
                items = null;
				
				// Return result
				return meshes;
			}
		}
	}
}
