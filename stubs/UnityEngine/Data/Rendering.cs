// Stand-in for Unity 4's renderers, materials, shaders and textures (no renderer here): materials are property tables, textures are blank images of a size.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material[] sharedMaterials { get; set; } = new Material[0];
		public Material sharedMaterial
		{
			get => sharedMaterials.Length > 0 ? sharedMaterials[0] : null;
			set { if (sharedMaterials.Length == 0) sharedMaterials = new[] { value }; else sharedMaterials[0] = value; }
		}
		// As in Unity, the first access gives this renderer its own copy of each shared material.
		public Material material { get => materials.Length > 0 ? materials[0] : null; set => sharedMaterial = value; }
		public Material[] materials
		{
			get
			{
				var m = sharedMaterials;
				for (int i = 0; i < m.Length; i++) if (m[i] != null && m[i].owner != this) m[i] = new Material(m[i]) { owner = this, name = m[i].name + " (Instance)" };
				return m;
			}
			set => sharedMaterials = value;
		}
		public Bounds bounds
		{
			get
			{
				var f = GetComponent<MeshFilter>();
				Mesh mesh = f != null ? f.sharedMesh : null;
				if (mesh == null) return new Bounds(transform.position, Vector3.zero);
				Matrix4x4 m = transform.localToWorldMatrix; Vector3 a = mesh.bounds.min, b = mesh.bounds.max;
				var r = new Bounds(m.MultiplyPoint3x4(a), Vector3.zero);
				for (int i = 1; i < 8; i++) r.Encapsulate(m.MultiplyPoint3x4(new Vector3((i & 1) != 0 ? b.x : a.x, (i & 2) != 0 ? b.y : a.y, (i & 4) != 0 ? b.z : a.z)));
				return r;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
	}

	public class Material : Object
	{
		public Dictionary<string, object> properties = new Dictionary<string, object>();
		public Shader shader;
		public Vector2 mainTextureOffset, mainTextureScale = Vector2.one;
		internal Renderer owner;
		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
		public Material(Material source)
		{
			shader = source.shader; name = source.name; properties = new Dictionary<string, object>(source.properties);
			mainTextureOffset = source.mainTextureOffset; mainTextureScale = source.mainTextureScale;
		}
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public bool HasProperty(string n) => properties.ContainsKey(n);
		T Get<T>(string n) => properties.TryGetValue(n, out object v) && v is T t ? t : default;
		public Color GetColor(string n) => Get<Color>(n);
		public void SetColor(string n, Color c) => properties[n] = c;
		public float GetFloat(string n) => Get<float>(n);
		public void SetFloat(string n, float f) => properties[n] = f;
		public Texture GetTexture(string n) => Get<Texture>(n);
		public void SetTexture(string n, Texture t) => properties[n] = t;
	}

	public class Shader : Object
	{
		public static int globalMaximumLOD = int.MaxValue;
		public int maximumLOD = int.MaxValue;
		/// <summary>
		/// Any name gives a new shader here, never null; Unity returns null for a shader it cannot
		/// find.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		// Reads the size from a PNG header; the pixels themselves are not kept.
		public bool LoadImage(byte[] data)
		{
			// JPG data, which Unity also loads, returns false in this stub.
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19]; height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			return true;
		}

		// A valid PNG of this size with every pixel transparent black.
		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true)) { var row = new byte[1 + width * 4]; for (int y = 0; y < height; y++) z.Write(row, 0, row.Length); }
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			Chunk(png, "IHDR", new byte[] { (byte)(width >> 24), (byte)(width >> 16), (byte)(width >> 8), (byte)width, (byte)(height >> 24), (byte)(height >> 16), (byte)(height >> 8), (byte)height, 8, 6, 0, 0, 0 });
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static void Chunk(Stream s, string type, byte[] data)
		{
			var body = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
			data.CopyTo(body, 4);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body) { crc ^= b; for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1; }
			crc = ~crc;
			s.Write(new[] { (byte)(data.Length >> 24), (byte)(data.Length >> 16), (byte)(data.Length >> 8), (byte)data.Length });
			s.Write(body);
			s.Write(new[] { (byte)(crc >> 24), (byte)(crc >> 16), (byte)(crc >> 8), (byte)crc });
		}
	}
}
