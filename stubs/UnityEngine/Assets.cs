// Stand-in for Unity's asset classes: Texture, Texture2D, MovieTexture, AudioClip, Material, Font, Mesh, TextAsset, AnimationClip, TerrainData (Unity engine, not rebuilt): values only, nothing is drawn or played.
using System;

namespace UnityEngine
{
	/// <summary>An image; placeholders are 64x64.</summary>
	public class Texture : Object
	{
		internal int w = 64, h = 64;
		public int width { get { return w; } }
		public int height { get { return h; } }
	}

	/// <summary>A texture with a pixel buffer (kept so saved images round-trip).</summary>
	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height)
		{
			w = width;
			h = height;
		}
		Color[] Pixels { get { return pixels ?? (pixels = new Color[w * h]); } }
		public Color[] GetPixels() { return (Color[])Pixels.Clone(); }
		public void SetPixels(Color[] colors) { Array.Copy(colors, Pixels, Math.Min(colors.Length, w * h)); }
		public Color GetPixel(int x, int y) { return Pixels[y * w + x]; }
		public void SetPixel(int x, int y, Color color) { Pixels[y * w + x] = color; }
		public void Apply() { }
	}

	/// <summary>A movie of length 0: it has ended as soon as it plays.</summary>
	public class MovieTexture : Texture
	{
		public AudioClip audioClip { get; internal set; }
		public void Play() { }
		public void Stop() { }
	}

	/// <summary>A sound of length 0.</summary>
	public sealed class AudioClip : Object
	{
		public float length { get { return 0f; } }
		public int frequency { get { return 44100; } }
		public int samples { get { return 0; } }
	}

	/// <summary>Colour and texture of a surface (a default diffuse shader: _Color and _MainTex).</summary>
	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Material() { }
		internal Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
		}
		public bool HasProperty(string propertyName) { return propertyName == "_Color" || propertyName == "_MainTex"; }
	}

	public sealed class Font : Object { }

	public sealed class AnimationClip : Object { }

	/// <summary>Geometry arrays; bounds follow the vertices, normals are computed from the triangles.</summary>
	public sealed class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		internal Bounds bounds;
		public int[] triangles = new int[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];

		public Vector3[] vertices
		{
			get { return verts; }
			set
			{
				verts = value;
				RecalculateBounds();
			}
		}

		public void Clear()
		{
			verts = new Vector3[0];
			triangles = new int[0];
			normals = new Vector3[0];
			uv = new Vector2[0];
			colors = new Color[0];
			bounds = new Bounds();
		}

		public void RecalculateBounds()
		{
			if (verts.Length == 0)
			{
				bounds = new Bounds();
				return;
			}
			Vector3 lo = verts[0], hi = verts[0];
			foreach (Vector3 v in verts)
			{
				lo = new Vector3(Math.Min(lo.x, v.x), Math.Min(lo.y, v.y), Math.Min(lo.z, v.z));
				hi = new Vector3(Math.Max(hi.x, v.x), Math.Max(hi.y, v.y), Math.Max(hi.z, v.z));
			}
			bounds = new Bounds((lo + hi) * 0.5f, hi - lo);
		}

		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[verts.Length];
			for (int i = 0; i + 2 < triangles.Length; i += 3)
			{
				Vector3 a = verts[triangles[i]], f = Vector3.Cross(verts[triangles[i + 1]] - a, verts[triangles[i + 2]] - a);
				for (int k = 0; k < 3; k++) n[triangles[i + k]] += f;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			normals = n;
		}
	}

	/// <summary>A text file asset.</summary>
	public class TextAsset : Object
	{
		readonly string content;
		public TextAsset(string text) { content = text; }
		public string text { get { return content; } }
	}

	/// <summary>A flat terrain's data: Unity's default 2000x600x2000 size, 513x513 heightmap, normals straight up.</summary>
	public sealed class TerrainData : Object
	{
		public Vector3 size = new Vector3(2000f, 600f, 2000f);
		internal int resolution = 513;
		public int heightmapWidth { get { return resolution; } }
		public int heightmapHeight { get { return resolution; } }
		public Vector3 GetInterpolatedNormal(float x, float y) { return Vector3.up; }
	}
}
