// Stand-in for UnityEngine.GUIStyle, GUIStyleState, GUIContent, GUISkin and the GUI enums (Unity engine, not rebuilt): style values and a plain text measure.
using System;

namespace UnityEngine
{
	public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }
	public enum TextAnchor { UpperLeft = 0, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum ScaleMode { StretchToFill = 0, ScaleAndCrop = 1, ScaleToFit = 2 }
	public enum FocusType { Native = 0, Keyboard = 1, Passive = 2 }

	/// <summary>One state of a style: background image and text colour.</summary>
	[Serializable]
	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.black;
		internal GUIStyleState Copy() { return (GUIStyleState)MemberwiseClone(); }
	}

	/// <summary>The look of a GUI control; CalcSize/CalcHeight measure text from the font size alone.</summary>
	[Serializable]
	public class GUIStyle
	{
		public string name = "";
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState(), onHover = new GUIStyleState();
		public RectOffset padding = new RectOffset();
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public bool wordWrap;
		public float fixedWidth, fixedHeight;

		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			name = other.name;
			normal = other.normal.Copy();
			hover = other.hover.Copy();
			active = other.active.Copy();
			onHover = other.onHover.Copy();
			padding = new RectOffset(other.padding.left, other.padding.right, other.padding.top, other.padding.bottom);
			fontSize = other.fontSize;
			fontStyle = other.fontStyle;
			alignment = other.alignment;
			wordWrap = other.wordWrap;
			fixedWidth = other.fixedWidth;
			fixedHeight = other.fixedHeight;
		}

		// A character is 0.55 of the font size wide, a line 1.2 of it high (font size 0 means 13).
		float CharWidth { get { return 0.55f * (fontSize > 0 ? fontSize : 13); } }
		float LineHeight { get { return 1.2f * (fontSize > 0 ? fontSize : 13); } }

		public Vector2 CalcSize(GUIContent content)
		{
			string[] lines = (content.text ?? "").Split('\n');
			int longest = 0;
			foreach (string l in lines) longest = Math.Max(longest, l.Length);
			float w = longest * CharWidth, h = lines.Length * LineHeight;
			if (content.image != null)
			{
				w += content.image.width;
				h = Math.Max(h, content.image.height);
			}
			w += padding.left + padding.right;
			h += padding.top + padding.bottom;
			return new Vector2(fixedWidth > 0f ? fixedWidth : w, fixedHeight > 0f ? fixedHeight : h);
		}

		// With wordWrap the text breaks between words to fit the width (inside the padding).
		public float CalcHeight(GUIContent content, float width)
		{
			if (fixedHeight > 0f) return fixedHeight;
			int perLine = Math.Max(1, (int)((width - padding.left - padding.right) / CharWidth));
			int count = 0;
			foreach (string line in (content.text ?? "").Split('\n'))
			{
				if (!wordWrap) { count++; continue; }
				int used = 0;
				count++;
				foreach (string word in line.Split(' '))
				{
					int need = used == 0 ? word.Length : used + 1 + word.Length;
					if (need <= perLine || used == 0) used = need;
					else { count++; used = word.Length; }
					while (used > perLine) { count++; used -= perLine; }
				}
			}
			float h = count * LineHeight;
			if (content.image != null) h = Math.Max(h, content.image.height);
			return h + padding.top + padding.bottom;
		}
	}

	/// <summary>What a control shows: text, image and tooltip.</summary>
	[Serializable]
	public class GUIContent
	{
		public string text = "";
		public Texture image;
		public string tooltip = "";
		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
		public GUIContent(GUIContent src) { text = src.text; image = src.image; tooltip = src.tooltip; }
	}

	/// <summary>A set of styles for GUI controls (an asset a scene assigns).</summary>
	[Serializable]
	public class GUISkin : Object
	{
		public GUIStyle label = new GUIStyle(), horizontalSlider = new GUIStyle(), horizontalSliderThumb = new GUIStyle(), verticalScrollbar = new GUIStyle();
	}
}
