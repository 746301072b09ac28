// Stand-in for cInput (third-party key-remapping asset, not rebuilt): named inputs bound to two keys each, rebindable, kept in PlayerPrefs.
using System;
using System.Collections.Generic;
using UnityEngine;

/// Named inputs; its hidden object scans for the next key while a rebind is pending.
public class cInput : MonoBehaviour
{
	// Per input: name, primary, secondary, default primary, default secondary.
	private static List<string[]> inputs;
	private static Dictionary<string, string[]> saved;
	private static cInput scanner;
	private static int scanIndex = -1;
	private static int scanColumn;

	public static int length
	{
		get { Load(); return inputs.Count; }
	}

	public static bool scanning
	{
		get { return scanIndex >= 0; }
	}

	// The first SetKey of a name sets its defaults; a binding saved earlier wins over them.
	public static void SetKey(string name, string primary, string secondary = "None")
	{
		Load();
		if (Find(name) != null)
		{
			return;
		}
		string[] old;
		saved.TryGetValue(name, out old);
		inputs.Add(new string[] { name, old != null ? old[0] : primary, old != null ? old[1] : secondary, primary, secondary });
	}

	public static bool GetKey(string name)
	{
		return Check(name, 0);
	}

	public static bool GetKeyDown(string name)
	{
		return Check(name, 1);
	}

	public static bool GetKeyUp(string name)
	{
		return Check(name, 2);
	}

	public static string GetText(string name)
	{
		string[] input = Find(name);
		return input != null ? input[1] : "None";
	}

	// Column 0 is the input's name, 1 its primary key, 2 its secondary key.
	public static string GetText(int index, int column)
	{
		Load();
		return inputs[index][column];
	}

	public static void ChangeKey(int index, int column)
	{
		if (scanner == null)
		{
			GameObject go = new GameObject("cInput");
			DontDestroyOnLoad(go);
			scanner = go.AddComponent<cInput>();
		}
		scanIndex = index;
		scanColumn = column;
	}

	public static void ResetInputs()
	{
		Load();
		foreach (string[] input in inputs)
		{
			input[1] = input[3];
			input[2] = input[4];
		}
		Save();
	}

	// Runs after every Update, so a script that reads scanning in Update still sees the key that ends the scan.
	void LateUpdate()
	{
		if (scanIndex < 0)
		{
			return;
		}
		string key = null;
		float wheel = Input.GetAxis("Mouse ScrollWheel");
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			key = "None";
		}
		else if (wheel != 0f)
		{
			key = wheel > 0f ? Keys.MouseWheelUp : Keys.MouseWheelDown;
		}
		else
		{
			foreach (KeyCode code in Enum.GetValues(typeof(KeyCode)))
			{
				if (code != KeyCode.None && Input.GetKeyDown(code))
				{
					key = code.ToString();
					break;
				}
			}
		}
		if (key == null)
		{
			return;
		}
		inputs[scanIndex][scanColumn] = key;
		scanIndex = -1;
		Save();
	}

	private static string[] Find(string name)
	{
		Load();
		return inputs.Find(i => i[0] == name);
	}

	// mode 0: held, 1: pressed this frame, 2: released this frame.
	private static bool Check(string name, int mode)
	{
		string[] input = Find(name);
		return input != null && (Pressed(input[1], mode) || Pressed(input[2], mode));
	}

	private static bool Pressed(string key, int mode)
	{
		if (key == Keys.MouseWheelUp || key == Keys.MouseWheelDown)
		{
			float wheel = Input.GetAxis("Mouse ScrollWheel");
			return mode != 2 && (key == Keys.MouseWheelUp ? wheel > 0f : wheel < 0f);
		}
		KeyCode code;
		if (!Enum.TryParse(key, out code) || code == KeyCode.None)
		{
			return false;
		}
		return mode == 0 ? Input.GetKey(code) : mode == 1 ? Input.GetKeyDown(code) : Input.GetKeyUp(code);
	}

	// Saved as "name=primary,secondary;..." under one PlayerPrefs key.
	private static void Load()
	{
		if (inputs != null)
		{
			return;
		}
		inputs = new List<string[]>();
		saved = new Dictionary<string, string[]>();
		foreach (string entry in PlayerPrefs.GetString("cInput").Split(';'))
		{
			string[] parts = entry.Split('=');
			if (parts.Length == 2 && parts[1].Split(',').Length == 2)
			{
				saved[parts[0]] = parts[1].Split(',');
			}
		}
	}

	private static void Save()
	{
		List<string> entries = new List<string>();
		foreach (string[] input in inputs)
		{
			entries.Add(input[0] + "=" + input[1] + "," + input[2]);
		}
		PlayerPrefs.SetString("cInput", string.Join(";", entries.ToArray()));
		PlayerPrefs.Save();
	}
}

/// Key names as cInput spells them (KeyCode names, plus the mouse wheel).
public static class Keys
{
	public const string A = "A", C = "C", D = "D", E = "E", I = "I", L = "L", M = "M", O = "O", P = "P", Q = "Q", R = "R", S = "S", W = "W";
	public const string LeftArrow = "LeftArrow", RightArrow = "RightArrow", UpArrow = "UpArrow", DownArrow = "DownArrow";
	public const string MouseWheelUp = "Mouse Wheel Up", MouseWheelDown = "Mouse Wheel Down";
	public const string LeftAlt = "LeftAlt", LeftShift = "LeftShift", Backspace = "Backspace", Space = "Space", Return = "Return", Tab = "Tab";
	public const string F1 = "F1", F2 = "F2", F3 = "F3", F4 = "F4", F5 = "F5", F6 = "F6", F10 = "F10";
	public const string Alpha1 = "Alpha1", Alpha2 = "Alpha2", Alpha3 = "Alpha3", Alpha4 = "Alpha4", Alpha5 = "Alpha5";
	public const string Alpha6 = "Alpha6", Alpha7 = "Alpha7", Alpha8 = "Alpha8", Alpha9 = "Alpha9", Alpha0 = "Alpha0", EqualSign = "Equals";
}
