using UnityEngine;

/// <summary>
/// Builds each scene that the game loads by name, in its plainest form (the scene files are not part of the code).
/// </summary>
public static class Scenes {
	public static void Register() {
		Engine.scenes["splash"] = Splash;
		Engine.scenes["demo"] = () => O("Demo").AddComponent<demo_wait>();
	}

	// An object at a local position under a parent.
	static GameObject O(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged") {
		var g = new GameObject(name) { tag = tag };
		if (parent) g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	static void Splash() {
		var logo = O("Logo");
		logo.AddComponent<SpriteRenderer>();
		logo.AddComponent<SplashLogoResize>();
	}
}
