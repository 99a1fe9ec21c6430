// Stand-in for Unity 4's UnityEngine.Mesh, CombineInstance and BoneWeight (no renderer here): vertex data arrays with real bounds, normals and combining.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Serializable]
	public struct BoneWeight
	{
		public int boneIndex0, boneIndex1, boneIndex2, boneIndex3;
		public float weight0, weight1, weight2, weight3;
	}

	public struct CombineInstance
	{
		public Mesh mesh;
		public int subMeshIndex;
		public Matrix4x4 transform;
	}

	public class Mesh : Object
	{
		int[] tris = new int[0];
		/// <summary>
		/// These getters hand back the stored array itself, so editing its elements changes this
		/// mesh at once; Unity's mesh properties return copies that must be assigned back.
		/// </summary>
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Vector4[] tangents { get; set; } = new Vector4[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Vector2[] uv2 { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		public Color32[] colors32 { get => Array.ConvertAll(colors, c => (Color32)c); set => colors = Array.ConvertAll(value, c => (Color)c); }
		public BoneWeight[] boneWeights { get; set; } = new BoneWeight[0];
		public Matrix4x4[] bindposes { get; set; } = new Matrix4x4[0];
		public Bounds bounds { get; set; }
		public int[] triangles { get => tris; set { tris = value; RecalculateBounds(); } }
		public int vertexCount => vertices.Length;

		public void Clear()
		{
			vertices = normals = new Vector3[0]; tangents = new Vector4[0]; uv = uv2 = new Vector2[0]; colors = new Color[0];
			boneWeights = new BoneWeight[0]; bindposes = new Matrix4x4[0]; tris = new int[0]; bounds = default;
		}
		public void RecalculateBounds()
		{
			if (vertices.Length == 0) { bounds = default; return; }
			var b = new Bounds(vertices[0], Vector3.zero);
			foreach (var v in vertices) b.Encapsulate(v);
			bounds = b;
		}
		// Each vertex gets the normalised sum of the (area-weighted) normals of the triangles using it.
		public void RecalculateNormals()
		{
			var n = new Vector3[vertices.Length];
			for (int i = 0; i + 2 < tris.Length; i += 3)
			{
				Vector3 f = Vector3.Cross(vertices[tris[i + 1]] - vertices[tris[i]], vertices[tris[i + 2]] - vertices[tris[i]]);
				n[tris[i]] += f; n[tris[i + 1]] += f; n[tris[i + 2]] += f;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			normals = n;
		}
		/// <summary>
		/// Does nothing in this stub; in Unity it sends the data to the graphics card and, given
		/// true, frees the readable copy.
		/// </summary>
		public void UploadMeshData(bool markNoLongerReadable) { }

		// Merges the instances into this mesh (one sub-mesh), positions and normals moved by each instance's matrix.
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes = true, bool useMatrices = true)
		{
			Clear();
			vertices = Cat(combine, m => m.vertices, (v, t) => useMatrices ? t.MultiplyPoint3x4(v) : v);
			normals = Cat(combine, m => m.normals, (v, t) => useMatrices ? t.MultiplyVector(v).normalized : v);
			tangents = Cat(combine, m => m.tangents, (v, t) => { Vector3 d = useMatrices ? t.MultiplyVector(v).normalized : (Vector3)v; return new Vector4(d.x, d.y, d.z, v.w); });
			uv = Cat(combine, m => m.uv, (v, t) => v);
			uv2 = Cat(combine, m => m.uv2, (v, t) => v);
			colors = Cat(combine, m => m.colors, (v, t) => v);
			var t = new List<int>(); int offset = 0;
			foreach (var c in combine) { if (c.mesh == null) continue; foreach (int i in c.mesh.tris) t.Add(i + offset); offset += c.mesh.vertexCount; }
			triangles = t.ToArray();
		}
		// Concatenates one vertex attribute; meshes lacking it get default values when any other mesh has it.
		static T[] Cat<T>(CombineInstance[] combine, Func<Mesh, T[]> get, Func<T, Matrix4x4, T> map)
		{
			if (!Array.Exists(combine, c => c.mesh != null && get(c.mesh).Length > 0)) return new T[0];
			var r = new List<T>();
			foreach (var c in combine)
			{
				if (c.mesh == null) continue;
				T[] a = get(c.mesh); Matrix4x4 m = c.transform;
				for (int i = 0; i < c.mesh.vertexCount; i++) r.Add(i < a.Length ? map(a[i], m) : default);
			}
			return r.ToArray();
		}
	}
}
