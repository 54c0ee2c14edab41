using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The engine's statics are shared: each test starts from an empty scene and its own data folder.</summary>
public abstract class TestBase : IDisposable {
	protected readonly string data = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"), "data");

	protected TestBase() {
		Engine.Reset();
		Scenes.Register();
		Directory.CreateDirectory(data);
		Application.dataPath = data;
		UnityEngine.Random.seed = 7;
	}

	public void Dispose() {
		Engine.Reset();
		Directory.Delete(Path.GetDirectoryName(data), true);
	}

	protected static void Load(string scene) {
		Application.LoadLevel(scene);
		Engine.Step();
	}
	// A press of the bomb button, let go one step later.
	protected static void Druecke(Player player) {
		player.steuerung.SendMessage("input_bomb");
		Engine.Step();
		player.steuerung.SendMessage("input_bomb_");
		Engine.Step();
	}
	protected static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
}
