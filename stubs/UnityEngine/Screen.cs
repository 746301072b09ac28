// Stand-in for UnityEngine.Screen, Resolution and Cursor (Unity engine, not rebuilt): a 1280x800 screen unless set; nothing is shown.
namespace UnityEngine
{
	/// <summary>A display mode.</summary>
	public struct Resolution
	{
		public int width, height;
	}

	/// <summary>The screen size and display modes.</summary>
	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 800;
		public static bool fullScreen { get; set; }
		public static bool lockCursor { get; set; }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}

		// A fixed list of common modes, ascending, with the current size added when it is not among them.
		public static Resolution[] resolutions
		{
			get
			{
				int[] modes = { 800, 600, 1024, 768, 1280, 720, 1280, 800, 1366, 768, 1600, 900, 1920, 1080 };
				var list = new System.Collections.Generic.List<Resolution>();
				for (int i = 0; i < modes.Length; i += 2) list.Add(new Resolution { width = modes[i], height = modes[i + 1] });
				if (!list.Exists(r => r.width == width && r.height == height)) list.Add(new Resolution { width = width, height = height });
				list.Sort((a, b) => a.width != b.width ? a.width.CompareTo(b.width) : a.height.CompareTo(b.height));
				return list.ToArray();
			}
		}
	}

	/// <summary>How a cursor image is drawn.</summary>
	public enum CursorMode { Auto = 0 }

	/// <summary>The mouse cursor.</summary>
	public static class Cursor
	{
		// Nothing is drawn here, so the cursor image has no effect.
		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
	}
}
