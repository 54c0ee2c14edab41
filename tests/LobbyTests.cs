/*
 * Runs several copies of the example as separate dotnet processes, each with its own data folder
 * and loopback address. Each process is driven through its standard input, and its printed lines
 * are searched with regular expressions. The first test shares a level file and runs connection,
 * avatar choice, a round with bomb weather and the host's leaving. The second test loads the lobby
 * scene in this process and calls ClientInit and Server_UserHandling directly. It checks level
 * names, the freeing of avatars, and that no round starts while a player is not ready.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using Xunit;

public class LobbyTests : TestBase {
	/// <summary>An example process on its own loopback address, started at the lobby.</summary>
	sealed class Peer : IDisposable {
		readonly Process process;
		readonly StringBuilder output = new StringBuilder();
		/// <summary>
		/// Offset into output just past the last match, so each Lies sees only text printed after
		/// it.
		/// </summary>
		int gelesen;
		public Peer(string ordner, string ip) {
			// Each process starts in the PlayerDef scene with the given data folder and IP.
			var start = new ProcessStartInfo("dotnet", $"\"{Path.Combine(AppContext.BaseDirectory, "Example.dll")}\" --data \"{ordner}\" --ip {ip} --scene PlayerDef") {
				RedirectStandardInput = true, RedirectStandardOutput = true };
			process = Process.Start(start);
			// Output arrives on another thread, so appends and the reads in Lies both lock output.
			process.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
			process.BeginOutputReadLine();
		}
		public void Tippe(params string[] befehle) { foreach (var b in befehle) process.StandardInput.WriteLine(b); }
		public void Erwarte(string text, string befehl = null) { Lies(Regex.Escape(text), befehl); }
		// Waits for a match in what the process printed since the last match and returns it; the command, where
		// one is given, is typed every second until then.
		public string Lies(string muster, string befehl = null) {
			// Polls every 50 ms and gives up after 30 seconds.
			for (var uhr = Stopwatch.StartNew(); uhr.Elapsed.TotalSeconds < 30; Thread.Sleep(50)) {
				// The remainder is below 50 only in the first 50 ms of each second, so the command
				// is typed about once a second, for example at 1010 ms.
				if (befehl != null && uhr.ElapsedMilliseconds % 1000 < 50) Tippe(befehl);
				lock (output) {
					var m = new Regex(muster).Match(output.ToString(), gelesen);
					// The match starts at gelesen, and the offset moves past it, so a repeated
					// pattern needs fresh output.
					if (m.Success) { gelesen = m.Index + m.Length; return m.Value; }
				}
			}
			// On timeout the failure shows the pattern and everything the process printed.
			lock (output) Assert.Fail("not seen: " + muster + "\n" + output);
			return null;
		}
		/// <summary>
		/// The using blocks call this, so a process that is still running is killed when its scope
		/// ends.
		/// </summary>
		public void Dispose() { if (!process.HasExited) process.Kill(); }
	}

	[Fact]
	public void HostAndClientProcessesShareLevelsPlayersAndTheStartAndLeave() {
		string wurzel = Path.GetDirectoryName(data);
		Directory.CreateDirectory(Path.Combine(wurzel, "host", "levels"));
		// The host's level file uses \r\n line ends, which must reach the client byte for byte.
		File.WriteAllText(Path.Combine(wurzel, "host", "levels", "arena.txt"), "xxxx\r\nx  x\r\nxxxx");
		using var host = new Peer(Path.Combine(wurzel, "host", "data"), "127.0.0.1");
		using var client = new Peer(Path.Combine(wurzel, "client", "data"), "127.0.0.2");
		host.Tippe("type Nick Anna", "click Controller starteServer", "click MicroMale");
		host.Erwarte("Adresse (0.00, 0.00, 0.00) \"127.0.0.1\"", "show Adresse");
		// Two guests from one address share an entry, and each gets the level.
		using (var gast = new Peer(Path.Combine(wurzel, "gast", "data"), "127.0.0.3"))
		using (var zweiter = new Peer(Path.Combine(wurzel, "zweiter", "data"), "127.0.0.3")) {
			gast.Tippe("click Controller verbindeZuServer", "wait 3", "quit");
			zweiter.Tippe("click Controller verbindeZuServer", "wait 3", "quit");
			host.Erwarte("Verbunden (0.00, 0.00, 0.00) \"2\"", "show Verbunden");
			host.Erwarte("Verbunden (0.00, 0.00, 0.00) \"0\"", "show Verbunden");
		}
		// Each guest's own levels folder received the host's file.
		Assert.All(new[] { "gast", "zweiter" }, n => Assert.True(File.Exists(Path.Combine(wurzel, n, "levels", "arena.txt"))));
		client.Tippe("type Nick Bert", "click Controller verbindeZuServer", "wait 1", "click Controller verbindeZuServer", "click MicroFemale", "toggle CheckboxControl");
		// The first connect prints a refusal; the second connect, a second later, goes through.
		client.Erwarte("Error: Connect refused");
		// The host picked MicroMale, so the client shows that avatar faded.
		client.Erwarte("MicroMale (-2.00, 0.00, 0.00) faded", "show MicroMale");
		client.Erwarte("TextMesh (-1.80, -0.30, 0.00) \"Anna\"", "show TextMesh");
		client.Erwarte("Sprite (2.20, -0.30, 0.00)\n", "show Sprite");
		Assert.Equal("xxxx\r\nx  x\r\nxxxx", File.ReadAllText(Path.Combine(wurzel, "client", "levels", "arena.txt")));

		// The host turns on bomb weather, starts the round and presses the bomb button for its
		// player.
		host.Tippe("toggle BombenWetter", "click Controller starteSpiel", "wait 1.5", "click Steuerung input_bomb", "click Steuerung input_bomb_");
		client.Erwarte("Zeit (0.00, 5.00, 0.00) \"29", "show Zeit");
		client.Erwarte("Bombe(Clone) (-8.50, 0.50, -5.50)", "show Bombe");
		client.Erwarte("Feuer(Clone) (-7.50, 0.50, -5.50)", "show Feuer");
		// Weather bombs from the host land on cells here and go when they explode; of two, one at least, as a
		// hero on the host may take one, which then goes there only.
		var gelandet = Regex.Matches(client.Lies(@"(BombeWetter\(Clone\) \(-?\d+\.50, 0\.50, -?\d+\.50\)\s+){2}", "show BombeWetter"), @"BombeWetter[^\n]+");
		client.Tippe("wait 3", "show BombeWetter", "show Zeit");
		// Takes the output from the echo of "wait 3" up to the next Zeit line, so it holds only
		// the BombeWetter lines printed after the wait.
		string danach = client.Lies(@"> wait 3(?s:.*?)Zeit \(");
		Assert.Contains(gelandet, l => !danach.Contains(l.Value));
		host.Tippe("quit");
		// Once the host quits, the client is back in the PlayerDef scene.
		client.Erwarte("scene PlayerDef", "show Adresse");
	}

	[Fact]
	public void LevelNamesThatLeaveTheFolderAreRefusedAGivenUpAvatarIsFreeAndNoStartWhileSomeoneIsNotReady() {
		Load("PlayerDef");
		Engine.Step();
		var client = Find<ClientInit>("Controller");
		client.erhalteLevel("gut", "gut.txt");
		// A name with ../ would write outside the levels folder, so no file may appear there.
		client.erhalteLevel("boese", "../boese.txt");
		Assert.True(File.Exists(Path.Combine(data, "..", "levels", "gut.txt")));
		Assert.False(File.Exists(Path.Combine(data, "..", "boese.txt")));

		// An avatar given up is free again: its fade is cleared and it can be picked.
		client.avatareAuswahlen.SetActive(true);
		// No avatar is picked at first. While Bert holds MicroMale, a click on it leaves AVATAR
		// empty; after Bert moves to MicroFemale, the same click picks it.
		Client_UserHandling.AVATAR = string.Empty;
		client.aktualisiereSpieler("Bert,MicroMale,N", new NetworkMessageInfo());
		GameObject.Find("MicroMale").SendMessage("OnMouseUp");
		Assert.Equal(string.Empty, Client_UserHandling.AVATAR);
		client.aktualisiereSpieler("Bert,MicroFemale,N", new NetworkMessageInfo());
		GameObject.Find("MicroMale").SendMessage("OnMouseUp");
		Assert.Equal("MicroMale", Client_UserHandling.AVATAR);

		Network.ownAddress = "127.0.0.5";
		try {
			Load("PlayerDef");
			Engine.Step();
			Client_UserHandling.PLAYMODE_BOMBWEATHER = false;
			GameObject.Find("BombenWetter").GetComponent<tk2dUIToggleButton>().IsOn = true;
			GameObject.Find("Controller").SendMessage("starteServer");
			GameObject.Find("MicroMale").SendMessage("OnMouseUp");
			var tabelle = Find<Server_UserHandling>("spielerVerwaltung");
			// Bert's ready flag is "N", so the first start leaves the scene at PlayerDef; after
			// updatePlayer sets it to "J", the start loads main.
			tabelle.addPlayer("127.0.0.9", "Bert", "MicroFemale", "N", "N");
			GameObject.Find("Controller").SendMessage("starteSpiel");
			Engine.Step();
			Assert.Equal("PlayerDef", Application.loadedLevelName);
			tabelle.updatePlayer("127.0.0.9", "Bert", "MicroFemale", "J", "N");
			GameObject.Find("Controller").SendMessage("starteSpiel");
			Engine.Step();
			Assert.Equal("main", Application.loadedLevelName);
			Assert.Equal("gut.txt", Client_UserHandling.CURRENT_LEVEL);
			// Each other player is listed as name,avatar,address.
			Assert.Contains("Bert,MicroFemale,127.0.0.9", Client_UserHandling.MITSPIELER);
			Assert.True(Client_UserHandling.PLAYMODE_BOMBWEATHER);
			Assert.Equal("main_schloss", Client_UserHandling.SPIEL_LEVEL);
			// A host with no client left counts the lobby's time down once a second.
			Engine.Run(2.5f);
			// In 2.5 seconds two one-second ticks have passed.
			Assert.Equal("298", Find<tk2dTextMesh>("Zeit").text);
		}
		finally {
			Client_UserHandling.PLAYMODE_BOMBWEATHER = false;
			Network.ownAddress = "127.0.0.1";
		}
	}
}
