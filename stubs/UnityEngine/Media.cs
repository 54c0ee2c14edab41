// Stand-in for Unity's look and sound components (version 4 API, only the members this game calls): they keep
// what they are told, so that it can be read back; no picture or sound is produced.
using System.Collections.Generic;

namespace UnityEngine {

public class Renderer : Component {
	public bool enabled = true;
	public Material material = new Material { color = Color.white };
}
public class SpriteRenderer : Renderer {}

/// <summary>A value here, so that each renderer holds its own, as Unity's renderer.material does.</summary>
public struct Material {
	public Color color;
	public Shader shader;
}
public class Shader : Object {}

public class Light : Behaviour {
	public float intensity = 1;
}

public class Animator : Behaviour {
	internal Dictionary<string, object> values = new Dictionary<string, object>();
	internal string state;
	public float speed = 1;
	public void SetFloat(string name, float value) { values[name] = value; }
	public void SetBool(string name, bool value) { values[name] = value; }
	public void SetLayerWeight(int layer, float weight) { values["layer " + layer] = weight; }
	public float GetFloat(string name) { return values.ContainsKey(name) ? (float)values[name] : 0; }
	public bool GetBool(string name) { return values.ContainsKey(name) && (bool)values[name]; }
	public void Play(string stateName) { state = stateName; }
}

public class Animation : Behaviour {
	public bool isPlaying { get; private set; }
	public bool Play() { isPlaying = true; return true; }
}

public class AudioClip : Object {}

public class AudioSource : Behaviour {
	public AudioClip clip;
	internal int plays, shots, stops;
	public void Play() { plays++; }
	public void Stop() { stops++; }
	public void PlayOneShot(AudioClip c) { shots++; }
}
}
