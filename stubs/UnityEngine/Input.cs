// Stand-in for UnityEngine.Input (Unity engine, not rebuilt): mouse, keys and axes, fed by InputState from the player's commands.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Unity's input queries; the state comes from InputState.</summary>
	public static class Input
	{
		// Unity's mouse position has y from the bottom of the screen.
		public static Vector3 mousePosition { get { return new Vector3(InputState.mouse.x, Screen.height - InputState.mouse.y, 0f); } }

		public static bool GetMouseButton(int button) { return InputState.held.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return InputState.down.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return InputState.up.Contains(KeyCode.Mouse0 + button); }

		public static bool GetKey(KeyCode key) { return InputState.held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return InputState.down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return InputState.up.Contains(key); }

		// Unity's default axes: keys for Horizontal/Vertical, mouse motion since the last frame for Mouse X/Y.
		public static float GetAxis(string axisName)
		{
			switch (axisName)
			{
				case "Horizontal": return Keys(KeyCode.RightArrow, KeyCode.D) - Keys(KeyCode.LeftArrow, KeyCode.A);
				case "Vertical": return Keys(KeyCode.UpArrow, KeyCode.W) - Keys(KeyCode.DownArrow, KeyCode.S);
				case "Mouse X": return (InputState.mouse.x - InputState.lastMouse.x) * 0.1f;
				case "Mouse Y": return (InputState.lastMouse.y - InputState.mouse.y) * 0.1f;
				case "Mouse ScrollWheel": return 0f;
			}
			throw new ArgumentException("Input Axis " + axisName + " is not setup.");
		}
		static float Keys(KeyCode a, KeyCode b) { return GetKey(a) || GetKey(b) ? 1f : 0f; }
	}

	/// <summary>The input the player feeds in: held keys and buttons, this frame's presses and releases, and the GUI events they make.</summary>
	public static class InputState
	{
		internal static Vector2 mouse = new Vector2(Screen.width / 2f, Screen.height / 2f), lastMouse = mouse;
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

		// GUI coordinates: (0,0) is the top-left corner. Moving with a button held makes a MouseDrag event.
		public static void SetMousePosition(float x, float y)
		{
			Vector2 p = new Vector2(x, y);
			for (int b = 0; b < 7; b++)
			{
				if (held.Contains(KeyCode.Mouse0 + b) && (x != mouse.x || y != mouse.y))
				{
					Queue(EventType.MouseDrag, p).button = b;
					break;
				}
			}
			mouse = p;
		}

		public static void PressMouse(int button)
		{
			if (held.Add(KeyCode.Mouse0 + button)) down.Add(KeyCode.Mouse0 + button);
			Queue(EventType.MouseDown, mouse).button = button;
		}

		public static void ReleaseMouse(int button)
		{
			if (held.Remove(KeyCode.Mouse0 + button)) up.Add(KeyCode.Mouse0 + button);
			Queue(EventType.MouseUp, mouse).button = button;
		}

		public static void PressKey(KeyCode key)
		{
			if (held.Add(key)) down.Add(key);
			Event e = Queue(EventType.KeyDown, mouse);
			e.keyCode = key;
			e.character = CharOf(key);
		}

		public static void ReleaseKey(KeyCode key)
		{
			if (held.Remove(key)) up.Add(key);
			Queue(EventType.KeyUp, mouse).keyCode = key;
		}

		public static void TypeText(string text)
		{
			foreach (char c in text) Queue(EventType.KeyDown, mouse).character = c;
		}

		public static void EndFrame()
		{
			down.Clear();
			up.Clear();
			lastMouse = mouse;
		}

		static Event Queue(EventType type, Vector2 at)
		{
			Event e = new Event(type, at);
			IMGUI.Pending.Enqueue(e);
			return e;
		}

		// The character a key types without shift.
		static char CharOf(KeyCode k)
		{
			if (k >= KeyCode.A && k <= KeyCode.Z || k >= KeyCode.Alpha0 && k <= KeyCode.Alpha9 || k == KeyCode.Space) return (char)k;
			if (k >= KeyCode.Keypad0 && k <= KeyCode.Keypad9) return (char)('0' + (k - KeyCode.Keypad0));
			return '\0';
		}
	}
}
