// Stand-in for Unity's built-in components: audio, renderers, lights, animation, particles, GUITexture, Camera, QualitySettings, Terrain (Unity engine, not rebuilt): value holders; sounds and animations have length 0.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }
	public enum LightShadows { None = 0, Hard = 1, Soft = 2 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
	public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2 }

	/// <summary>A sound player; clips have length 0, so nothing is ever playing.</summary>
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, time;
		public bool loop;
		public int priority = 128;
		public AudioRolloffMode rolloffMode;
		public bool isPlaying { get { return false; } }
		public void Play() { }
		public void Play(ulong delay) { }
		public void Stop() { }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	/// <summary>Draws nothing; its material is its own copy once read, as in Unity.</summary>
	public class Renderer : Component
	{
		public bool enabled = true, castShadows = true, receiveShadows = true;
		Material[] shared;
		[NonSerialized] bool own;

		Material[] Own()
		{
			if (!own) shared = shared == null ? new[] { new Material { name = go.name } } : Array.ConvertAll(shared, m => m == null ? null : new Material(m));
			own = true;
			return shared;
		}
		public Material material { get { return Own()[0]; } set { shared = new[] { value }; own = false; } }
		public Material[] materials { get { return Own(); } set { shared = value; own = false; } }
		// The mesh's box (a unit cube without one) through the transform.
		public Bounds bounds
		{
			get
			{
				MeshFilter f = GetComponent<MeshFilter>();
				bool mesh = f != null && f.m != null && f.m.vertices.Length > 0;
				return Physics.WorldBox(transform, mesh ? f.m.bounds.center : Vector3.zero, mesh ? f.m.bounds.size : Vector3.one);
			}
		}
	}

	public sealed class MeshRenderer : Renderer { }

	public sealed class MeshFilter : Component
	{
		internal Mesh m;
		public Mesh mesh { get { return m ?? (m = new Mesh()); } set { m = value; } }
	}

	public sealed class Light : Behaviour
	{
		public float intensity = 1f;
		public LightShadows shadows;
	}

	/// <summary>A clip's playback values; clips have length 0.</summary>
	public sealed class AnimationState
	{
		public string name;
		public float speed = 1f, time;
		internal AnimationClip clip;
		public float length { get { return 0f; } }
	}

	/// <summary>Legacy animation: states by clip name, made on first use; no motion, nothing stays playing.</summary>
	public sealed class Animation : Behaviour
	{
		[NonSerialized] readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		AnimationState State(string name)
		{
			AnimationState s;
			if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState { name = name };
			return s;
		}
		public AnimationState this[string name] { get { return State(name); } }
		public bool isPlaying { get { return false; } }
		public bool IsPlaying(string name) { return false; }
		public bool Play() { return true; }
		public bool Play(string animation) { State(animation); return true; }
		public void CrossFade(string animation) { State(animation); }
		public void CrossFade(string animation, float fadeLength) { State(animation); }
		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue)
		{
			AnimationState s = State(animation);
			return new AnimationState { name = s.name + " - Queued Clone", speed = s.speed, clip = s.clip };
		}
		public void AddClip(AnimationClip clip, string newName) { State(newName).clip = clip; }
	}

	public sealed class Animator : Behaviour
	{
		public float speed = 1f;
	}

	/// <summary>Plays for its duration once started (no particles are made).</summary>
	public sealed class ParticleSystem : Component
	{
		public float duration = 5f;
		public bool enableEmission = true;
		[NonSerialized] double started = double.NaN;
		public bool isPlaying { get { return Time.now < started + duration; } }
		public void Play() { started = Time.now; }
		public void Stop() { started = double.NaN; }
	}

	public sealed class ParticleEmitter : Component
	{
		public bool emit = true;
	}

	public sealed class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;
	}

	/// <summary>A perspective view from its transform (vertical fieldOfView, Screen size); screen y=0 is the bottom.</summary>
	public sealed class Camera : Behaviour
	{
		internal static readonly List<Camera> all = new List<Camera>();
		public float fieldOfView = 60f;
		public DepthTextureMode depthTextureMode;
		// Values only: the view is always the perspective one below.
		public bool orthographic;
		public float orthographicSize = 5f, depth;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		public static Camera main
		{
			get
			{
				foreach (Camera c in all) if (!c.destroyed && c.on && c.go.tag == "MainCamera" && c.go.activeInHierarchy) return c;
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }

		float Focal { get { return Screen.height / 2f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f); } }
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float f = Focal / l.z;
			return new Vector3(Screen.width / 2f + l.x * f, Screen.height / 2f + l.y * f, l.z);
		}
		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(transform.position, transform.rotation * new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, Focal));
		}
	}

	/// <summary>Quality values as set; Unity's six default levels, "Good" at start.</summary>
	public static class QualitySettings
	{
		static int level = 3;
		public static string[] names { get { return new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; } }
		public static int antiAliasing, shadowCascades = 2, masterTextureLimit;
		public static float shadowDistance = 40f;
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index) { level = index; }
	}

	/// <summary>A flat terrain at its transform's height; a TerrainCollider comes with it.</summary>
	[RequireComponent(typeof(TerrainCollider))]
	public sealed class Terrain : Behaviour
	{
		internal static readonly List<Terrain> all = new List<Terrain>();
		public TerrainData terrainData = new TerrainData();
		public int heightmapMaximumLOD;
		public float heightmapPixelError = 5f;

		public static Terrain activeTerrain
		{
			get
			{
				foreach (Terrain t in all) if (!t.destroyed && t.on && t.go.activeInHierarchy) return t;
				return null;
			}
		}
		public float SampleHeight(Vector3 worldPosition) { return 0f; }
		public void SetNeighbors(Terrain left, Terrain top, Terrain right, Terrain bottom) { }
	}
}
