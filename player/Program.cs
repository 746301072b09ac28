// The start program: loads the first level and drives frames from commands typed on stdin (see README).
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

static class Program
{
	static void Main()
	{
		// Assigned before any level is loaded.
		Engine.BuildLevel = Scenes.Build;
		Engine.LoadFirstLevel("LogoScreen");
		Frames(2);
		string line;
		while (!Engine.QuitRequested && (line = System.Console.ReadLine()) != null)
		{
			// At most two parts, so the argument keeps its inner spaces: "type hello world" gives
			// the argument "hello world".
			string[] w = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			string arg = w.Length > 1 ? w[1] : "";
			// Only parse and index errors from a bad argument are reported here; any other
			// exception ends the loop.
			try
			{
				switch (w[0])
				{
					case "screen": Screen(); break;
					case "click": Click(arg); break;
					case "world": World(arg); break;
					case "key": Key(arg); break;
					case "type": InputState.TypeText(arg); Frames(2); break;
					case "wait": Frames(arg == "" ? 1 : int.Parse(arg)); break;
					case "level": System.Console.WriteLine(Application.loadedLevelName); break;
					case "quit": return;
					default: System.Console.WriteLine("unknown command: " + w[0]); break;
				}
			}
			catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
			{
				System.Console.WriteLine("bad argument: " + line);
			}
		}
		if (Engine.QuitRequested) System.Console.WriteLine("application quit");
	}

	static void Frames(int n)
	{
		// Stops early once the game asks to quit.
		for (int i = 0; i < n && !Engine.QuitRequested; i++) Engine.Frame();
	}

	static void Screen()
	{
		var list = IMGUI.LastRepaint;
		for (int i = 0; i < list.Count; i++)
		{
			Rect r = list[i].Rect;
			// The leading index is what "click N" takes. "{3:0}" rounds each coordinate to a whole
			// pixel.
			System.Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0}: {1} \"{2}\" ({3:0},{4:0},{5:0},{6:0})", i, list[i].Kind, list[i].Text, r.x, r.y, r.width, r.height));
		}
	}

	static void Click(string arg)
	{
		string[] a = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 1)
		{
			// Clicks the centre of a control from the last repaint: a rect of (100,50,80,20) is
			// clicked at (140,60).
			Rect r = IMGUI.LastRepaint[int.Parse(a[0])].Rect;
			ClickAt(r.x + r.width / 2, r.y + r.height / 2);
		}
		else ClickAt(Num(a[0]), Num(a[1]));
	}

	static void World(string arg)
	{
		string[] a = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		Vector3 p = Camera.main.WorldToScreenPoint(new Vector3(Num(a[0]), Num(a[1]), Num(a[2])));
		// Screen points count y up from the bottom and GUI points count down from the top. With a
		// height of 600, a p.y of 100 becomes 500.
		ClickAt(p.x, UnityEngine.Screen.height - p.y);
	}

	static void ClickAt(float x, float y)
	{
		// The pointer rests over the point for a frame before the press, as a hand moves the mouse there first.
		InputState.SetMousePosition(x, y);
		Frames(1);
		InputState.PressMouse(0);
		Frames(1);
		InputState.ReleaseMouse(0);
		Frames(2);
	}

	static void Key(string name)
	{
		// "LeftAlt+Return" holds the keys together, as a chord.
		KeyCode[] keys = Array.ConvertAll(name.Split('+'), k => (KeyCode)Enum.Parse(typeof(KeyCode), k, true));
		foreach (KeyCode key in keys) InputState.PressKey(key);
		Frames(1);
		foreach (KeyCode key in keys) InputState.ReleaseKey(key);
		Frames(2);
	}

	static float Num(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}
}
