// Stand-in for UnityEngine.Event and EventType (Unity engine, not rebuilt): the GUI event being handled by OnGUI.
namespace UnityEngine
{
	/// <summary>Unity's GUI event types with their numeric values, including the lower-case Unity 3 names.</summary>
	public enum EventType
	{
		MouseDown = 0, MouseUp = 1, MouseDrag = 3, KeyDown = 4, KeyUp = 5, Repaint = 7, Layout = 8, Ignore = 11, Used = 12,
		mouseDown = 0, mouseUp = 1, keyUp = 5
	}

	/// <summary>A GUI event; Event.current is set by IMGUI while OnGUI runs.</summary>
	public class Event
	{
		public static Event current { get; set; }
		public EventType type;
		internal EventType rawType;
		internal Vector2 screenMouse;
		public int button;
		public KeyCode keyCode;
		public char character;

		internal Event(EventType t, Vector2 mouse) { type = rawType = t; screenMouse = mouse; }

		// In the current event the position is local to the innermost group or scroll view, as in Unity.
		public Vector2 mousePosition
		{
			get { return this == current ? screenMouse - IMGUI.Origin : screenMouse; }
			set { screenMouse = this == current ? value + IMGUI.Origin : value; }
		}

		public void Use() { type = EventType.Used; }

		// While another control holds the mouse, mouse events are Ignore for this one.
		public EventType GetTypeForControl(int controlID)
		{
			bool mouse = type == EventType.MouseDown || type == EventType.MouseUp || type == EventType.MouseDrag;
			return mouse && IMGUI.hotControl != 0 && IMGUI.hotControl != controlID ? EventType.Ignore : type;
		}
	}
}
