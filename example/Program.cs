/*
 * Drives the game from a console. It reads the options, registers the scene builders, queues the
 * first scene, and then reads typed commands on a background thread into a blocking queue. The
 * main loop steps the engine and sleeps so that engine time keeps pace with wall time. A command
 * is taken only once the game time set by the previous command has passed. Run turns each command
 * into what player input would cause, and Show prints the live objects.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;

/// <summary>
/// The start: does the host's part. It builds each scene's objects in code (Scenes), runs the frame loop in
/// real time, and turns typed commands into what a player does.
/// </summary>
static class Program {
	const string Usage = "options: --data DIR (Application.dataPath; levels/ is its sibling), --ip 127.0.0.x (this peer), --scene NAME (first scene, default splash)";

	static int Main(string[] args) {
		string scene = "splash";
		// Options come in name and value pairs. An unknown name, a missing value, or an --ip that
		// does not start with 127. prints the usage and exits with 2.
		for (int i = 0; i < args.Length; i += 2) {
			string value = i + 1 < args.Length ? args[i + 1] : null;
			if (args[i] == "--data" && value != null) Application.dataPath = Path.GetFullPath(value);
			else if (args[i] == "--ip" && value != null && value.StartsWith("127.")) Network.ownAddress = value;
			else if (args[i] == "--scene" && value != null) scene = value;
			else { Console.WriteLine(Usage); return 2; }
		}
		// The lobby's preset host address is this machine.
		Client_UserHandling.SERVER_IP = "127.0.0.1";
		Scenes.Register();
		// This only records the name; the scene is built at the end of an engine step.
		Application.LoadLevel(scene);
		var lines = new BlockingCollection<string>();
		// Console.ReadLine blocks, so it runs on its own background thread to keep the frame loop
		// going. CompleteAdding at end of input lets the loop stop once the last wait is over.
		new Thread(() => {
			string line;
			while ((line = Console.ReadLine()) != null) lines.Add(line);
			lines.CompleteAdding();
		}) { IsBackground = true }.Start();
		var clock = Stopwatch.StartNew();
		// No command runs before 0.1 s of game time, so the first scene is built before a command
		// looks for its objects.
		double busyUntil = 0.1;
		while (!Application.quit) {
			// For example, "wait 2" taken at 1.0 s holds the next command until 3.0 s. Any other
			// command holds it for 0.5 s.
			if (Time.time >= busyUntil && lines.TryTake(out var command)) busyUntil = Time.time + Run(command);
			else if (Time.time >= busyUntil && lines.IsCompleted) break;
			Engine.Step();
			// This is how far engine time is ahead of the wall clock, in milliseconds. When the
			// engine is behind, there is no sleep, so it catches up.
			long ahead = (long)(Engine.now * 1000) - clock.ElapsedMilliseconds;
			if (ahead > 0) Thread.Sleep((int)ahead);
		}
		return 0;
	}

	/// <summary>Runs one typed command; returns how many seconds the game runs before the next one.</summary>
	static float Run(string command) {
		Console.WriteLine("> " + command);
		var w = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return 0;
		// The target is null when the object is missing or there is no second word. Such commands
		// then fall through to the "No active object" case.
		GameObject target = w.Length > 1 ? GameObject.Find(w[1]) : null;
		switch (w[0]) {
			case "click" when target:
				// The third word names the method, with OnMouseUp as the default. A fourth word is
				// passed as a facing direction.
				target.SendMessage(w.Length > 2 ? w[2] : "OnMouseUp", w.Length > 3 ? (object)Richtung(w[3]) : null);
				break;
			case "type" when target:
				target.GetComponent<tk2dUITextInput>().Text = string.Join(" ", w.Skip(2));
				break;
			case "toggle" when target:
				var t = target.GetComponent<tk2dUIToggleButton>();
				t.IsOn = !t.IsOn;
				// A toggle with no target only flips.
				if (t.sendMessageTarget) t.sendMessageTarget.SendMessage(t.SendMessageOnToggleMethodName, t);
				break;
			case "pick" when target:
				var menu = target.GetComponent<tk2dUIDropDownMenu>();
				string item = string.Join(" ", w.Skip(2));
				if (menu.ItemList.Contains(item)) menu.SelectedItem = item;
				else Console.WriteLine("Items of " + w[1] + ": " + string.Join(", ", menu.ItemList));
				break;
			case "slide" when target && w.Length == 3:
				target.GetComponent<tk2dUIScrollbar>().Value = Zahl(w[2]);
				break;
			case "touch" when w.Length == 3:
				// The new touch replaces every current touch.
				Input.touches = new[] { new Touch { position = new Vector3(Zahl(w[1]), Zahl(w[2]), 0), phase = TouchPhase.Stationary } };
				break;
			case "lift":
				// Each touch becomes Ended; ended touches are dropped after one step.
				Input.touches = Input.touches.Select(x => new Touch { position = x.position, phase = TouchPhase.Ended }).ToArray();
				break;
			case "wait" when w.Length == 2:
				return Zahl(w[1]);
			case "show":
				Show(w.Length > 1 ? w[1] : string.Empty);
				break;
			case "quit":
				Application.Quit();
				break;
			case "click": case "type": case "toggle": case "pick": case "slide":
				Console.WriteLine("No active object is named " + (w.Length > 1 ? w[1] : "(none)") + ".");
				break;
			default:
				Console.WriteLine("Commands: click OBJECT [METHOD [up|down|left|right]], type OBJECT TEXT, toggle OBJECT, pick OBJECT ITEM, slide OBJECT 0..1, touch X Y, lift, wait SECONDS, show [NAME], quit");
				break;
		}
		return 0.5f;
	}

	/// <summary>
	/// The invariant culture reads "0.5" the same way in every locale.
	/// </summary>
	static float Zahl(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	// A direction as the player faces it, for kick_bomb and poke_bomb.
	static Quaternion Richtung(string s) {
		// Any word other than up, left or right gives 0. These are the same turns that Player
		// gives its four moves.
		return Quaternion.Euler(0, s == "up" ? 180 : s == "left" ? 90 : s == "right" ? 270 : 0, 0);
	}

	/// <summary>The active objects whose name starts so, with their positions and the texts of their text meshes.</summary>
	static void Show(string prefix) {
		Console.WriteLine("scene " + Application.loadedLevelName + " at " + Time.time.ToString("F1", CultureInfo.InvariantCulture) + " s");
		// An empty prefix matches every live object.
		foreach (var g in Engine.Live().Where(g => g.name.StartsWith(prefix))) {
			var text = g.GetComponent<tk2dTextMesh>();
			var look = g.renderer;
			// The line adds "hidden" for a disabled renderer, "faded" for alpha below 1, and
			// "banner" while an ad banner shows.
			Console.WriteLine("  " + g.name + " " + g.transform.position + (text ? " \"" + text.text + "\"" : "")
				+ (look && !look.enabled ? " hidden" : "") + (look && look.material.color.a < 1 ? " faded" : "")
				+ (g.GetComponent<AdmobVNTIS>() is AdmobVNTIS ad && ad.bannerShown ? " banner" : ""));
		}
	}
}
