// Stand-in for UnityEngine.Time, Application, PlayerPrefs, Resources and Debug (Unity engine, not rebuilt): fixed time steps, level requests, a prefs file, data files under Resources/, a log file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>Frame time: a fixed 0.02 s step per frame, scaled by timeScale.</summary>
	public static class Time
	{
		internal static double now;
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float time { get { return (float)now; } }
		/// <summary>
		/// Always a fixed 0.02 s per frame times timeScale in this stub, unlike Unity, which
		/// measures the real time since the last frame. With timeScale 1, PlayerNavMesh moves 30 ×
		/// 0.02 = 0.6 units a frame.
		/// </summary>
		public static float deltaTime { get { return 0.02f * timeScale; } }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsEditor = 7, LinuxPlayer = 13 }

	/// <summary>The running player: level name, platform, data folder, level loads and quit.</summary>
	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		/// <summary>
		/// Always LinuxPlayer in this stub, unlike Unity, which reports the platform actually
		/// running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
		public static void LoadLevel(string name) { Engine.RequestLevel(name, null); }
		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			AsyncOperation op = new AsyncOperation();
			Engine.RequestLevel(levelName, op);
			return op;
		}
		public static void Quit() { Engine.QuitRequested = true; }
	}

	/// <summary>Stored settings: one "key=value" line each (URI-escaped) in Engine.DataFolder/prefs, written on each change.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string from;

		static Dictionary<string, string> Values
		{
			get
			{
				string file = Path.Combine(Engine.DataFolder, "prefs");
				if (values != null && from == file) return values;
				from = file;
				values = new Dictionary<string, string>();
				if (File.Exists(file))
				{
					foreach (string line in File.ReadAllLines(file))
					{
						int i = line.IndexOf('=');
						if (i > 0) values[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
					}
				}
				return values;
			}
		}

		public static string GetString(string key) { string v; return Values.TryGetValue(key, out v) ? v : ""; }
		public static void SetString(string key, string value)
		{
			Values[key] = value;
			// The prefs file is rewritten on every SetString in this stub, unlike Unity, which
			// writes to disk only on Save or quit.
			Save();
		}
		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}
		public static void Save()
		{
			Dictionary<string, string> v = Values;
			Directory.CreateDirectory(Engine.DataFolder);
			File.WriteAllLines(from, v.Select(kv => Uri.EscapeDataString(kv.Key) + "=" + Uri.EscapeDataString(kv.Value)));
		}
	}

	/// <summary>Assets by path under AppContext.BaseDirectory/Resources (names matched without case, extension left out).</summary>
	public static class Resources
	{
		static readonly Dictionary<string, string[]> files = new Dictionary<string, string[]>();
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			string[] found;
			if (!files.TryGetValue(path, out found)) files[path] = found = Find(path);
			foreach (string file in found)
			{
				Object o;
				if (!loaded.TryGetValue(file, out o) || o.destroyed) loaded[file] = o = Read(file);
				if (o != null && systemTypeInstance.IsInstanceOfType(o)) return o;
			}
			return null;
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (string key in loaded.Where(kv => ReferenceEquals(kv.Value, assetToUnload)).Select(kv => kv.Key).ToList()) loaded.Remove(key);
		}

		static string[] Find(string path)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
			string[] parts = path.Split('/');
			for (int i = 0; i < parts.Length - 1 && dir != null; i++)
				dir = Directory.Exists(dir) ? Directory.EnumerateDirectories(dir).FirstOrDefault(d => string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase)) : null;
			if (dir == null || !Directory.Exists(dir)) return new string[0];
			return Directory.GetFiles(dir).Where(f => string.Equals(Path.GetFileNameWithoutExtension(f), parts[parts.Length - 1], StringComparison.OrdinalIgnoreCase)).OrderBy(f => f).ToArray();
		}

		// Images become blank textures, sounds and movies silent clips of length 0; other files are text.
		static Object Read(string file)
		{
			string name = Path.GetFileNameWithoutExtension(file);
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".png": case ".jpg": case ".jpeg": case ".tga": case ".psd": case ".bmp": case ".gif": case ".tif":
					return new Texture2D(64, 64) { name = name };
				case ".wav": case ".ogg": case ".mp3": case ".aif": case ".aiff":
					return new AudioClip { name = name };
				case ".ogv": case ".mov": case ".mp4":
					return new MovieTexture { name = name, audioClip = new AudioClip { name = name } };
				case ".prefab": case ".mat": case ".fbx": case ".asset": case ".anim":
					return null;
			}
			return new TextAsset(File.ReadAllText(file)) { name = name };
		}
	}

	/// <summary>Log lines go to Player.log in the process's data folder; errors and exceptions also to stderr.</summary>
	public static class Debug
	{
		static StreamWriter log;

		static void Write(string kind, object message, bool error)
		{
			string text = kind + (message == null ? "Null" : message.ToString());
			if (log == null) log = new StreamWriter(new FileStream(Path.Combine(Directory.CreateDirectory(Engine.DataFolder).FullName, "Player.log"), FileMode.Create, FileAccess.Write, FileShare.ReadWrite)) { AutoFlush = true };
			log.WriteLine(text);
			if (error) Console.Error.WriteLine(text);
		}

		public static void Log(object message) { Write("", message, false); }
		public static void LogWarning(object message) { Write("Warning: ", message, false); }
		public static void LogError(object message) { Write("Error: ", message, true); }
		public static void LogException(Exception exception) { Write("Exception: ", exception, true); }
		/// <summary>
		/// These draw nothing in this stub, unlike Unity, which shows the line in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}
}
