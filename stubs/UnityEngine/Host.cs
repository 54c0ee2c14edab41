// Stand-in for Unity's host services (version 4 API, only the members this game calls): resources read from
// the Resources folder beside the program, PlayerPrefs kept in a file, scene loading, touches, screen, log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

public class TextAsset : Object {
	public string text { get; internal set; }
}

public static class Resources {
	/// <summary>The file Resources/&lt;path&gt;.txt beside the program, or null.</summary>
	public static Object Load(string path, Type type) {
		string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
		return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
	}
	/// <summary>Every live component of that type, inactive ones included, in an array of that type.</summary>
	public static Object[] FindObjectsOfTypeAll(Type type) {
		var found = Engine.objects.SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
		var array = Array.CreateInstance(type, found.Length);
		Array.Copy(found, array, found.Length);
		return (Object[])array;
	}
}

/// <summary>Kept in the file PlayerPrefs.txt in Application.dataPath by Save, and read from it at first use.</summary>
public static class PlayerPrefs {
	static Dictionary<string, int> prefs;
	static string file;
	static Dictionary<string, int> Prefs {
		get {
			string f = Path.Combine(Application.dataPath, "PlayerPrefs.txt");
			if (prefs == null || f != file) {
				file = f;
				prefs = File.Exists(f) ? File.ReadAllLines(f).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
			}
			return prefs;
		}
	}
	public static void SetInt(string key, int value) { Prefs[key] = value; }
	public static int GetInt(string key, int defaultValue = 0) { return Prefs.TryGetValue(key, out var v) ? v : defaultValue; }
	public static void Save() {
		Directory.CreateDirectory(Application.dataPath);
		File.WriteAllLines(file, Prefs.Select(p => p.Key + "=" + p.Value));
	}
}

public static class Application {
	/// <summary>A setting: the example's --data option. levels/ is its sibling.</summary>
	public static string dataPath = Path.GetFullPath("data");
	public static string loadedLevelName { get; internal set; } = string.Empty;
	internal static bool quit;
	/// <summary>The level loads at the end of the step, through the builder registered for its name.</summary>
	public static void LoadLevel(string name) { Engine.levelToLoad = name; }
	public static void Quit() { quit = true; }
}

public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
public struct Touch {
	public Vector3 position;
	public TouchPhase phase;
}
/// <summary>The touches are set by the example or a test; an ended touch goes after one step.</summary>
public static class Input {
	public static Touch[] touches = new Touch[0];
	public static int touchCount { get { return touches.Length; } }
	public static Touch GetTouch(int index) { return touches[index]; }
}

public static class Screen {
	public static int width = 1280, height = 720;
}

public static class Debug {
	internal static int errors;
	public static void Log(object message) { Console.WriteLine(message); }
	public static void LogError(object message) { errors++; Console.WriteLine("Error: " + message); }
}
}
