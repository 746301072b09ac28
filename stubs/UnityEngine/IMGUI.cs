// Stand-in for Unity's immediate-mode GUI loop (Unity engine, not rebuilt): the events of a frame, the group/clip stack, mouse and keyboard focus, and the record of drawn controls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Drives the OnGUI passes of a frame and records what the Repaint pass draws.</summary>
	public static class IMGUI
	{
		public class Control { public string Kind; public string Text; public Rect Rect; }

		// Controls drawn in the last Repaint pass, with their visible rect in screen pixels.
		public static List<Control> LastRepaint = new List<Control>();
		static List<Control> record = new List<Control>();
		internal static readonly Queue<Event> Pending = new Queue<Event>();

		struct Clip { public Vector2 origin; public Rect visible; }
		static readonly List<Clip> clips = new List<Clip>();
		internal static int lastId, hotControl;
		internal static Rect? hotRect, focusRect;
		internal static string nextName, focusName;

		// Layout, then each input event queued since the last frame, then Repaint.
		public static IEnumerable<Event> EventsForFrame()
		{
			yield return new Event(EventType.Layout, InputState.mouse);
			while (Pending.Count > 0) yield return Pending.Dequeue();
			yield return new Event(EventType.Repaint, InputState.mouse);
		}

		public static void BeginEvent(Event e)
		{
			Event.current = e;
			GUI.color = Color.white;
			GUI.enabled = true;
			GUI.depth = 0;
			GUI.tooltip = "";
			clips.Clear();
			lastId = 0;
			nextName = null;
			if (e.rawType == EventType.Repaint) record = new List<Control>();
		}

		public static void EndEvent(Event e)
		{
			if (e.rawType == EventType.Repaint) LastRepaint = record;
			if (e.rawType == EventType.MouseUp) { hotControl = 0; hotRect = null; }
			// A click that no control took ends the keyboard focus.
			if (e.rawType == EventType.MouseDown && e.type != EventType.Used) Focus(null, null);
			Event.current = null;
		}

		internal static Vector2 Origin { get { return clips.Count > 0 ? clips[clips.Count - 1].origin : Vector2.zero; } }
		static Rect ClipRect { get { return clips.Count > 0 ? clips[clips.Count - 1].visible : new Rect(0, 0, Screen.width, Screen.height); } }

		internal static Rect ToScreen(Rect r) { Vector2 o = Origin; return new Rect(r.x + o.x, r.y + o.y, r.width, r.height); }

		// The part of a screen rect left by the enclosing groups and scroll views (and the screen).
		internal static Rect Visible(Rect s)
		{
			Rect c = ClipRect;
			float x0 = Math.Max(s.xMin, c.xMin), y0 = Math.Max(s.yMin, c.yMin);
			return new Rect(x0, y0, Math.Max(0f, Math.Min(s.xMax, c.xMax) - x0), Math.Max(0f, Math.Min(s.yMax, c.yMax) - y0));
		}

		// Children are placed from origin (screen pixels) and clipped to the screen rect area.
		internal static void Push(Rect area, Vector2 origin) { clips.Add(new Clip { origin = origin, visible = Visible(area) }); }
		internal static void Pop() { if (clips.Count > 0) clips.RemoveAt(clips.Count - 1); }

		internal static bool MouseIn(Rect visible)
		{
			return visible.width > 0f && visible.height > 0f && visible.Contains(Event.current.screenMouse);
		}

		internal static void Record(string kind, string text, Rect visible)
		{
			if (Event.current.rawType == EventType.Repaint && visible.width > 0f && visible.height > 0f)
				record.Add(new Control { Kind = kind, Text = text, Rect = visible });
		}

		internal static string TakeName() { string n = nextName; nextName = null; return n; }

		// Keyboard focus: a named control by name, an unnamed one by its screen rect.
		internal static void Focus(string name, Rect? screenRect)
		{
			focusName = string.IsNullOrEmpty(name) ? null : name;
			focusRect = focusName == null ? screenRect : null;
		}
		internal static bool Focused(string name, Rect screenRect)
		{
			return focusName != null ? name == focusName : focusRect == screenRect;
		}
	}
}
