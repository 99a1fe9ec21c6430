using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Utility to dynamic bathing
/// </summary>
[System.Serializable]
public class DynamicBatchingItem
{
    /// <summary>
    /// Parent to dynamic bathing
    /// </summary>
    public GameObject root;
    /// <summary>
    /// Max vertices count
    /// </summary>
    public int maxVertices = 180;

    /// <summary>
    /// One bit per vertex stream found in the source mesh, so only streams that exist are rebuilt.
    /// </summary>
    [System.Flags]
    private enum AttributeMask
    {
        Positions = 1 << 0,
        Colors = 1 << 1,
        UVs = 1 << 2,
        UV2s = 1 << 3,
        Normals = 1 << 4,
        Tangents = 1 << 5,
        BoneWeights = 1 << 6,
        Bindposes = 1 << 7,
    }
	
	/// <summary>
	/// Returns null when root is unset. Only single-material renderers are split, and their source
	/// components are destroyed.
	/// </summary>
	public List<GameObject> Batch(bool markAsStaticAfterBatch = false)
	{
		// Check root game object is exists
		if (root == null)
		{
			return null;
		}
		
		// Get mesh filter components
		MeshFilter[] filters = root.GetComponentsInChildren<MeshFilter>(true);
		
		// Returned result game object
		List<GameObject> result = new List<GameObject>();
		
		// Process all founded mesh filter components
		foreach (MeshFilter filter in filters)
		{
			// Get current mesh
			Mesh mesh = filter.sharedMesh;
			
			// Check mesh is null
			if (mesh == null)
			{
				continue;
			}
			
			// Get mesh renderer component
			Renderer renderer = filter.GetComponent<MeshRenderer>();
			
			// Check vertex count and sclae
			if (mesh.vertexCount <= maxVertices && filter.transform.localScale == Vector3.one)
			{
				// Small meshes at unit scale are left as they are. Larger or scaled ones continue
				// to the split.
				continue;
			}
			
			// Check stored materials count
            if (renderer.sharedMaterials.Length == 1)
			{
				// Split by streaks with limit
                result.AddRange(Split(filter.gameObject, mesh, renderer.sharedMaterial, markAsStaticAfterBatch));
				
				// Remove src mesh filter component
				GameObject.DestroyImmediate(filter);
				
				// Remove src mesh renderer component
				GameObject.DestroyImmediate(renderer);
			}
		}
		
		// Return result game objects
		return result;
	}
	
	/// <summary>
	/// Cuts the index buffer into consecutive chunks that each hold at most maxVertices distinct
	/// vertices. Each chunk becomes a child object.
	/// </summary>
	private List<GameObject> Split(GameObject root, Mesh mesh, Material material, bool markAsStaticAfterBatch)
	{
		// Fill attributes mask
		int attributes = 0;
            attributes |= (mesh.vertices.Length > 0  ) ? ((int)AttributeMask.Positions  ) : 0;
            attributes |= (mesh.colors32.Length > 0  ) ? ((int)AttributeMask.Colors     ) : 0;
            attributes |= (mesh.uv.Length > 0        ) ? ((int)AttributeMask.UVs        ) : 0;
            attributes |= (mesh.uv2.Length > 0       ) ? ((int)AttributeMask.UV2s       ) : 0;
            attributes |= (mesh.normals.Length > 0   ) ? ((int)AttributeMask.Normals    ) : 0;
            attributes |= (mesh.tangents.Length > 0  ) ? ((int)AttributeMask.Tangents   ) : 0;
            attributes |= (mesh.boneWeights.Length > 0 ) ? ((int)AttributeMask.BoneWeights) : 0;
            attributes |= (mesh.bindposes.Length > 0 ) ? ((int)AttributeMask.Bindposes ) : 0;
		
		// Check stopped
		bool stopped = false;
		
		// Triangle index
		int triangle = 0;
		
		// Save scale
		Vector3 scale = root.transform.localScale;
		
		// Reset parent game object scale
		root.transform.localScale = Vector3.one;
		
		// Result game objects
		List<GameObject> result = new List<GameObject>();
		
		// While not stopped
		int counter = 0;
		while (!stopped)
		{
			// Create new game object for streak
			GameObject child = new GameObject("DynamicBatching" + counter);
			
			// Default transform directive
			child.transform.parent = root.transform;
			child.transform.localPosition = Vector3.zero;
			child.transform.localRotation = Quaternion.identity;
			child.transform.localScale = Vector3.one;
			
			// Mark as static
			if (markAsStaticAfterBatch)
			{
				child.isStatic = true;
			}
			
			// Add mesh filter component
			MeshFilter filter = child.AddComponent<MeshFilter>();
			
			// Add mesh renderer component
			MeshRenderer renderer = child.AddComponent<MeshRenderer>();
			
			// Create new mesh
			Mesh childMesh = new Mesh();
			
			// Create remap table
			Dictionary<int, int> remap = new Dictionary<int, int>();
			
			// Create indices
			List<int> indices = new List<int>();
			
			// Increment vertex count
			int vertex = 0;
			
			// While not stopped
			while (!stopped)
			{
				// Check vertex limit for save triangle
				if (vertex > maxVertices - 3)
				{
					break;
				}

				// Fill indices and increment vertex counter
				for (int i = 0; i < 3; ++i)
				{
					// Get source index
					int index = mesh.triangles[triangle + i];
					
					// Declare cache
					int cachedIndex;
					
					// Check this index is cached
					if (!remap.TryGetValue(index, out cachedIndex))
					{
						// Set destination index
						cachedIndex = vertex++;
						
						// Cache source index
						remap.Add(index, cachedIndex);
					}
					
					// Save destination index
					indices.Add(cachedIndex);
				}
				
				// Increment triangle
				triangle += 3;
				
				// Check stop condition
				if (triangle == mesh.triangles.Length)
				{
					stopped = true;
				}
			}

			// Create vertices
			Vector3[] vertices = (attributes & (int)AttributeMask.Positions) == 0 ? null : new Vector3[vertex];
			
			// Create colors
			Color32[] colors32 = (attributes & (int)AttributeMask.Colors) == 0 ? null : new Color32[vertex];
			
			// Create UVs
			Vector2[] uvs = (attributes & (int)AttributeMask.UVs) == 0 ? null : new Vector2[vertex];
			
			// Create UV2s
			Vector2[] uv2s = (attributes & (int)AttributeMask.UV2s) == 0 ? null : new Vector2[vertex];
			
			// Create normals
			Vector3[] normals = (attributes & (int)AttributeMask.Normals) == 0 ? null : new Vector3[vertex];
			
			// Create tangents
			Vector4[] tangents = (attributes & (int)AttributeMask.Tangents) == 0 ? null : new Vector4[vertex];
			
			// Create bone weights
            BoneWeight[] boneWeights = (attributes & (int)AttributeMask.BoneWeights) == 0 ? null : new BoneWeight[vertex];
			
			// Create bind posesM
			Matrix4x4[] bindPoses = (attributes & (int)AttributeMask.Bindposes) == 0 ? null : new Matrix4x4[vertex];
			
			// Copy data
			foreach (KeyValuePair<int, int> pair in remap)
			{
				// Vertices
				if ((attributes & (int)AttributeMask.Positions) != 0)
				{
					Vector3 ver = mesh.vertices[pair.Key];
					// Multiplies by the saved scale component-wise; normals and tangents are not
					// adjusted.
					vertices[pair.Value] = new Vector3(ver.x * scale.x, ver.y * scale.y, ver.z * scale.z);
				}
				
				// Colors
				if ((attributes & (int)AttributeMask.Colors) != 0)
				{
					colors32[pair.Value] = mesh.colors32[pair.Key];
				}
				
				// UVs
				if ((attributes & (int)AttributeMask.UVs) != 0)
				{
					uvs[pair.Value] = mesh.uv[pair.Key];
				}
				
				// UV2s
				if ((attributes & (int)AttributeMask.UV2s) != 0)
				{
					uv2s[pair.Value] = mesh.uv2[pair.Key];
				}
				
				// Normals
				if ((attributes & (int)AttributeMask.Normals) != 0)
				{
					normals[pair.Value] = mesh.normals[pair.Key];
				}
				
				// Tangents
				if ((attributes & (int)AttributeMask.Tangents) != 0)
				{
					tangents[pair.Value] = mesh.tangents[pair.Key];
				}
				
				// Bone weights
				if ((attributes & (int)AttributeMask.BoneWeights) != 0)
				{
					boneWeights[pair.Value] = mesh.boneWeights[pair.Key];
				}
				
				// Bind poses
				if ((attributes & (int)AttributeMask.Bindposes) != 0)
				{
					bindPoses[pair.Value] = mesh.bindposes[pair.Key];
				}
			}
			
			// Attach vertices to mesh
			if ((attributes & (int)AttributeMask.Positions) != 0)
			{
				childMesh.vertices = vertices;
			}
			
			// Attach colors to mesh
			if ((attributes & (int)AttributeMask.Colors) != 0)
			{
				childMesh.colors32 = colors32;
			}
			
			// Attach UVs to mesh
			if ((attributes & (int)AttributeMask.UVs) != 0)
			{
				childMesh.uv = uvs;
			}
			
			// Attach UV2s to mesh
			if ((attributes & (int)AttributeMask.UV2s) != 0)
			{
				childMesh.uv2 = uv2s;
			}
			
			// Attach normals
			if ((attributes & (int)AttributeMask.Normals) != 0)
			{
				childMesh.normals = normals;
			}
			
			// Attach tangents to mesh
			if ((attributes & (int)AttributeMask.Tangents) != 0)
			{
				childMesh.tangents = tangents;
			}
			
			// Attach bone weights to mesh
			if ((attributes & (int)AttributeMask.BoneWeights) != 0)
			{
				childMesh.boneWeights = boneWeights;
			}
			
			// Attach bind poses to mesh
			if ((attributes & (int)AttributeMask.Bindposes) != 0)
			{
				childMesh.bindposes = bindPoses;
			}
			
			// Attach indices to mesh
			childMesh.triangles = indices.ToArray();
			
			// Recalculate bounds
			childMesh.RecalculateBounds();
            // Passing true frees the CPU-side copy, so the mesh can no longer be read from scripts
            // afterwards.
            childMesh.UploadMeshData(true);

			// Attach mesh to mesh filter component
			filter.sharedMesh = childMesh;
			
			// Attach material to mesh renderer component
			renderer.sharedMaterial = material;
			
			// Add game object to result
			result.Add(child);
			
			counter++;
		}
		
		// Return result game objects
		return result;
	}
}
