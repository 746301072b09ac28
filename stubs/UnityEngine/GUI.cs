// Stand-in for UnityEngine.GUI and GUIUtility (Unity engine, not rebuilt): immediate-mode controls that react to the current event and are recorded, not drawn.
using System.Globalization;

namespace UnityEngine
{
	/// <summary>Unity's immediate-mode GUI controls.</summary>
	public static class GUI
	{
		static GUISkin defaultSkin, currentSkin;
		public static GUISkin skin
		{
			get { return currentSkin ?? (defaultSkin ?? (defaultSkin = new GUISkin())); }
			set { currentSkin = value; }
		}
		public static Color color { get; set; } = Color.white;
		public static bool enabled { get; set; } = true;
		public static int depth { get; set; }
		public static string tooltip { get; set; } = "";

		public static void Label(Rect position, string text) { Passive("Label", position, new GUIContent(text), skin.label); }
		public static void Label(Rect position, GUIContent content) { Passive("Label", position, content, skin.label); }
		public static void Label(Rect position, string text, GUIStyle style) { Passive("Label", position, new GUIContent(text), style); }
		public static void Label(Rect position, GUIContent content, GUIStyle style) { Passive("Label", position, content, style); }
		public static void Box(Rect position, string text, GUIStyle style) { Passive("Box", position, new GUIContent(text), style); }

		public static void DrawTexture(Rect position, Texture image) { DrawTexture(position, image, ScaleMode.StretchToFill); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
		{
			if (image == null) { Debug.LogWarning("null texture passed to GUI.DrawTexture"); return; }
			Passive("Texture", position, new GUIContent(image), null);
		}

		public static bool Button(Rect position, string text, GUIStyle style) { return DoButton("Button", position, new GUIContent(text), style); }
		public static bool Button(Rect position, GUIContent content, GUIStyle style) { return DoButton("Button", position, content, style); }
		public static bool RepeatButton(Rect position, string text, GUIStyle style) { return DoButton("RepeatButton", position, new GUIContent(text), style); }

		public static string TextField(Rect position, string text, GUIStyle style) { return TextField(position, text, -1, style); }
		// Takes keyboard focus on a click inside; while focused, typed characters are added (up to maxLength) and Backspace deletes.
		public static string TextField(Rect position, string text, int maxLength, GUIStyle style)
		{
			int id = GUIUtility.GetControlID(FocusType.Keyboard);
			string name = IMGUI.TakeName();
			Rect scr = IMGUI.ToScreen(position), vis = IMGUI.Visible(scr);
			Event e = Event.current;
			text = text ?? "";
			switch (e.type)
			{
				case EventType.MouseDown:
					if (enabled && IMGUI.MouseIn(vis)) { IMGUI.Focus(name, scr); e.Use(); }
					break;
				case EventType.KeyDown:
					if (!enabled || !IMGUI.Focused(name, scr)) break;
					if (e.keyCode == KeyCode.Backspace)
					{
						if (text.Length > 0) text = text.Substring(0, text.Length - 1);
						e.Use();
					}
					else if (e.character >= ' ' && e.character != (char)127)
					{
						if (maxLength < 0 || text.Length < maxLength) text += e.character;
						e.Use();
					}
					break;
				case EventType.Repaint:
					IMGUI.Record("TextField", text.Length > 0 ? text : name ?? TextOf(null, style), vis);
					break;
			}
			return text;
		}

		// The value follows the mouse x over the track while the slider holds the mouse.
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
		{
			int id = GUIUtility.GetControlID(FocusType.Passive);
			Rect scr = IMGUI.ToScreen(position), vis = IMGUI.Visible(scr);
			Event e = Event.current;
			switch (e.type)
			{
				case EventType.MouseDown:
					if (!enabled || !IMGUI.MouseIn(vis)) break;
					IMGUI.hotControl = id;
					IMGUI.hotRect = scr;
					goto case EventType.MouseDrag;
				case EventType.MouseDrag:
					if (IMGUI.hotRect != scr) break;
					float t = thumb.fixedWidth;
					value = leftValue + (rightValue - leftValue) * Mathf.Clamp01((e.screenMouse.x - scr.x - t / 2f) / Mathf.Max(1f, scr.width - t));
					e.Use();
					break;
				case EventType.MouseUp:
					if (IMGUI.hotRect != scr) break;
					IMGUI.hotControl = 0;
					IMGUI.hotRect = null;
					e.Use();
					break;
				case EventType.Repaint:
					IMGUI.Record("Slider", value.ToString("0.##", CultureInfo.InvariantCulture), vis);
					break;
			}
			return value;
		}

		public static void BeginGroup(Rect position)
		{
			Rect scr = IMGUI.ToScreen(position);
			IMGUI.Push(scr, new Vector2(scr.x, scr.y));
		}
		public static void EndGroup() { IMGUI.Pop(); }

		// The view's contents are placed at -scrollPosition - viewRect.position inside the clip of position.
		// A view taller than its place gets a vertical scrollbar at its right edge: a click on its track above or below
		// the thumb scrolls a page up or down.
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			Rect scr = IMGUI.ToScreen(position);
			float maxY = Mathf.Max(0f, viewRect.height - position.height);
			Rect bar = IMGUI.Visible(new Rect(scr.xMax - 15f, scr.y, 15f, scr.height));
			Event e = Event.current;
			if (maxY > 0f && e.type == EventType.MouseDown && enabled && IMGUI.MouseIn(bar))
			{
				float thumbY = scr.y + scr.height * scrollPosition.y / viewRect.height;
				scrollPosition.y += e.screenMouse.y < thumbY ? -position.height : position.height;
				e.Use();
			}
			scrollPosition.x = Mathf.Clamp(scrollPosition.x, 0f, Mathf.Max(0f, viewRect.width - position.width));
			scrollPosition.y = Mathf.Clamp(scrollPosition.y, 0f, maxY);
			if (maxY > 0f && e.type == EventType.Repaint)
			{
				IMGUI.Record("Scrollbar", scrollPosition.y.ToString("0", CultureInfo.InvariantCulture) + "/" + maxY.ToString("0", CultureInfo.InvariantCulture), bar);
			}
			IMGUI.Push(scr, new Vector2(scr.x - scrollPosition.x - viewRect.x, scr.y - scrollPosition.y - viewRect.y));
			return scrollPosition;
		}
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar)
		{
			return BeginScrollView(position, scrollPosition, viewRect);
		}
		public static void EndScrollView() { IMGUI.Pop(); }

		public static void SetNextControlName(string name) { IMGUI.nextName = name; }
		public static string GetNameOfFocusedControl() { return IMGUI.focusName ?? ""; }
		public static void FocusControl(string name) { IMGUI.Focus(name, null); }

		static void Passive(string kind, Rect position, GUIContent content, GUIStyle style)
		{
			Rect vis = IMGUI.Visible(IMGUI.ToScreen(position));
			Hover(content, vis);
			IMGUI.Record(kind, TextOf(content, style), vis);
		}

		// Button: true on the MouseUp over it after a MouseDown on it. RepeatButton: also true in Repaint while held over it.
		static bool DoButton(string kind, Rect position, GUIContent content, GUIStyle style)
		{
			int id = GUIUtility.GetControlID(FocusType.Passive);
			IMGUI.TakeName();
			Rect scr = IMGUI.ToScreen(position), vis = IMGUI.Visible(scr);
			Event e = Event.current;
			Hover(content, vis);
			switch (e.type)
			{
				case EventType.MouseDown:
					if (enabled && IMGUI.MouseIn(vis))
					{
						IMGUI.hotControl = id;
						IMGUI.hotRect = scr;
						e.Use();
					}
					break;
				case EventType.MouseDrag:
					if (IMGUI.hotRect == scr) e.Use();
					break;
				case EventType.MouseUp:
					if (IMGUI.hotRect != scr) break;
					IMGUI.hotControl = 0;
					IMGUI.hotRect = null;
					e.Use();
					return IMGUI.MouseIn(vis);
				case EventType.Repaint:
					IMGUI.Record(kind, TextOf(content, style), vis);
					return kind == "RepeatButton" && IMGUI.hotRect == scr && IMGUI.MouseIn(vis);
			}
			return false;
		}

		static void Hover(GUIContent content, Rect visible)
		{
			if (!string.IsNullOrEmpty(content.tooltip) && IMGUI.MouseIn(visible)) tooltip = content.tooltip;
		}

		// What the record shows: the text, else the image's name, the tooltip, the style's name or its background's name.
		static string TextOf(GUIContent c, GUIStyle s)
		{
			if (c != null && !string.IsNullOrEmpty(c.text)) return c.text;
			if (c != null && c.image != null) return c.image.name;
			if (c != null && !string.IsNullOrEmpty(c.tooltip)) return c.tooltip;
			if (s != null && !string.IsNullOrEmpty(s.name)) return s.name;
			return s != null && s.normal.background != null ? s.normal.background.name : "";
		}
	}

	/// <summary>Control ids for immediate-mode controls.</summary>
	public static class GUIUtility
	{
		// Ids count up from 1 in call order within each event.
		public static int GetControlID(FocusType focus) { return ++IMGUI.lastId; }
	}
}
