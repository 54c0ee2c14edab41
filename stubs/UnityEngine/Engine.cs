// Stand-in for the Unity engine (version 4 API, only the members this game calls): objects, components,
// behaviours with their messages, coroutines and timers, and the frame loop that the example and the tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Tests")]
[assembly: InternalsVisibleTo("Example")]

namespace UnityEngine {

public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
public class RPC : Attribute {}
public class ContextMenu : Attribute { public ContextMenu(string name) {} }
public class SerializeField : Attribute {}

/// <summary>
/// The frame loop. Each Step: time; network messages; Start; FixedUpdate, then Update; OnCollisionEnter;
/// coroutines; Invoke timers and tweens; Destroy; a level asked for with Application.LoadLevel.
/// </summary>
public static class Engine {
	public const float fixedStep = 0.02f;
	/// <summary>Scene builders by level name; the example registers them.</summary>
	public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
	internal static List<GameObject> objects = new List<GameObject>();
	internal static List<GameObject> destroyQueue = new List<GameObject>();
	internal static string levelToLoad;
	internal static int frame;
	internal static double now;
	static List<Component> awakeLater;
	static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

	public static void Run(float seconds) {
		for (int i = (int)Math.Round(seconds / fixedStep); i > 0; i--) Step();
	}

	public static void Step(float dt = fixedStep) {
		frame++;
		now += dt;
		Time.time = (float)now;
		Time.deltaTime = dt;
		Network.Poll();
		foreach (var b in Behaviours()) if (!b.started) { b.started = true; b.Receive("Start", null); }
		foreach (var b in Behaviours()) if (b.started) b.Receive("FixedUpdate", null);
		foreach (var b in Behaviours()) if (b.started) b.Receive("Update", null);
		Collide();
		foreach (var b in Behaviours()) b.Resume();
		foreach (var b in Behaviours()) b.Timers();
		Holoville.HOTween.HOTween.Step(dt);
		Input.touches = Input.touches.Where(t => t.phase != TouchPhase.Ended).ToArray();
		foreach (var o in destroyQueue.ToArray()) o.Kill();
		destroyQueue.Clear();
		if (levelToLoad != null) {
			string name = levelToLoad;
			levelToLoad = null;
			foreach (var o in objects.ToArray()) if (o.transform.parent == null && !o.persistent) o.Kill();
			Application.loadedLevelName = name;
			Build(scenes.ContainsKey(name) ? scenes[name] : () => Debug.Log("No scene is built for " + name + ": it is empty."));
		}
	}

	/// <summary>Runs a scene builder; the Awake of what it adds waits until it is done, as a loaded scene's does.</summary>
	public static void Build(Action builder) {
		awakeLater = new List<Component>();
		try { builder(); }
		finally {
			var list = awakeLater;
			awakeLater = null;
			foreach (var c in list) if (c.gameObject.activeInHierarchy) Wake(c);
		}
	}

	/// <summary>Marks an object as a prefab: it stays out of the scene, and its clones are scene objects.</summary>
	public static GameObject Prefab(GameObject g) { g.prefab = true; return g; }

	/// <summary>Empties the scene and the clock, for tests.</summary>
	public static void Reset() {
		foreach (var o in objects.ToArray()) o.Kill();
		destroyQueue.Clear();
		touching.Clear();
		levelToLoad = null;
		now = frame = 0;
		Time.time = 0;
		Input.touches = new Touch[0];
		Application.quit = false;
		Holoville.HOTween.HOTween.sequences.Clear();
		Network.Reset();
	}

	internal static IEnumerable<GameObject> Live() { return objects.Where(g => g.activeInHierarchy).ToList(); }

	static List<MonoBehaviour> Behaviours() {
		return Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
	}

	internal static void Wake(Component c) {
		var b = c as MonoBehaviour;
		if (awakeLater != null) awakeLater.Add(c);
		else if (b != null && !b.awoken) { b.awoken = true; b.Receive("Awake", null); }
	}

	internal static void WakeTree(GameObject g) {
		foreach (var c in g.components.ToArray()) Wake(c);
		foreach (Transform t in g.transform) if (t.gameObject.activeSelf) WakeTree(t.gameObject);
	}

	// Colliders that begin to overlap (touching faces do not count), one of them with a Rigidbody, get
	// OnCollisionEnter on both objects.
	static void Collide() {
		var cs = Physics.All().ToArray();
		var body = cs.Select(c => c.HasBody()).ToArray();
		var lo = new Vector3[cs.Length];
		var hi = new Vector3[cs.Length];
		for (int i = 0; i < cs.Length; i++) cs[i].Bounds(out lo[i], out hi[i]);
		var found = new HashSet<(Collider, Collider)>();
		var enter = new List<(Collider, Collider)>();
		for (int i = 0; i < cs.Length; i++)
			for (int j = i + 1; j < cs.Length; j++) {
				bool overlap = true;
				for (int k = 0; k < 3 && overlap; k++) overlap = hi[i][k] > lo[j][k] + 1e-4f && hi[j][k] > lo[i][k] + 1e-4f;
				if (!overlap || !(body[i] || body[j])) continue;
				found.Add((cs[i], cs[j]));
				if (!touching.Contains((cs[i], cs[j]))) enter.Add((cs[i], cs[j]));
			}
		touching = found;
		foreach (var (a, b) in enter) {
			// Only OnCollisionEnter is sent here; Unity also sends OnCollisionStay,
			// OnCollisionExit and the OnTrigger messages.
			a.gameObject.SendMessage("OnCollisionEnter", new Collision(b), SendMessageOptions.DontRequireReceiver);
			b.gameObject.SendMessage("OnCollisionEnter", new Collision(a), SendMessageOptions.DontRequireReceiver);
		}
	}
}

public class Object {
	internal string objName;
	internal bool destroyed;
	public virtual string name { get { return objName; } set { objName = value; } }

	static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
	// A destroyed object equals null, as in Unity.
	public static bool operator ==(Object a, Object b) { return Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b); }
	public static bool operator !=(Object a, Object b) { return !(a == b); }
	public static implicit operator bool(Object o) { return !Dead(o); }

	/// <summary>The object goes at the end of the step.</summary>
	public static void Destroy(Object o) {
		var g = o as GameObject ?? (o as Component)?.gameObject;
		// A component passed in takes its whole GameObject with it here, while Unity removes just
		// that component.
		if (g) Engine.destroyQueue.Add(g);
	}
	public static void DontDestroyOnLoad(Object o) { ((o as GameObject) ?? ((Component)o).gameObject).persistent = true; }
	public static Object[] FindObjectsOfType(Type type) {
		return Engine.Live().SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
	}
	/// <summary>Clones the object with its children; references into the clone's hierarchy point at its own parts.</summary>
	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
		var map = new Dictionary<Object, Object>();
		// Only a GameObject can be cloned here; Unity also takes a component and returns the
		// matching component of the clone.
		var clone = Copy((GameObject)original, null, map);
		foreach (var pair in map)
			if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
		clone.name = original.name + "(Clone)";
		clone.transform.position = position;
		clone.transform.rotation = rotation;
		if (clone.activeInHierarchy) Engine.WakeTree(clone);
		return clone;
	}
	static GameObject Copy(GameObject from, Transform parent, Dictionary<Object, Object> map) {
		var g = new GameObject(from.name) { tag = from.tag, active = from.active };
		g.transform.parent = parent;
		g.transform.localPosition = from.transform.localPosition;
		g.transform.localRotation = from.transform.localRotation;
		g.transform.localScale = from.transform.localScale;
		map[from] = g;
		map[from.transform] = g.transform;
		foreach (var c in from.components.Where(c => !(c is Transform))) {
			var copy = (Component)Activator.CreateInstance(c.GetType());
			copy.go = g;
			g.components.Add(copy);
			map[c] = copy;
		}
		foreach (Transform t in from.transform) Copy(t.gameObject, g.transform, map);
		return g;
	}
	// Public and [SerializeField] fields are copied; arrays are copied anew.
	static void CopyFields(Component from, Component to, Dictionary<Object, Object> map) {
		for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
			foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
				object v = f.GetValue(from);
				// Only arrays are made anew; a List or other reference field is shared with the
				// original here, while Unity serializes a List of serializable items into a new
				// one for the clone.
				if (v is Array) {
					var a = (Array)((Array)v).Clone();
					for (int i = 0; i < a.Length; i++) if (a.GetValue(i) is Object o && map.ContainsKey(o)) a.SetValue(map[o], i);
					v = a;
				}
				else if (v is Object o && map.ContainsKey(o)) v = map[o];
				f.SetValue(to, v);
			}
	}
}

/// <summary>What GameObject and Component share: the component shortcuts and SendMessage.</summary>
public abstract class Holder : Object {
	internal abstract GameObject Go { get; }
	public Collider collider { get { return GetComponent<Collider>(); } }
	public Renderer renderer { get { return GetComponent<Renderer>(); } }
	public AudioSource audio { get { return GetComponent<AudioSource>(); } }
	public Animation animation { get { return GetComponent<Animation>(); } }
	public NetworkView networkView { get { return GetComponent<NetworkView>(); } }
	public T GetComponent<T>() { return Go.components.OfType<T>().FirstOrDefault(); }
	public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
	/// <summary>The object itself, then its active descendants depth-first in child order.</summary>
	public T[] GetComponentsInChildren<T>() {
		var list = new List<T>(Go.components.OfType<T>());
		foreach (Transform t in Go.transform) if (t.gameObject.activeSelf) list.AddRange(t.GetComponentsInChildren<T>());
		return list.ToArray();
	}
	/// <summary>Calls every method of that name on the behaviours of an active object.</summary>
	public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
		bool found = false;
		if (Go.activeInHierarchy) foreach (var b in Go.components.OfType<MonoBehaviour>().ToArray()) found |= b.Receive(method, value);
		if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + method + " has no receiver!");
	}
	public void SendMessage(string method, SendMessageOptions options) { SendMessage(method, null, options); }
}

public sealed class GameObject : Holder {
	internal List<Component> components = new List<Component>();
	internal bool active = true, prefab, persistent;
	/// <summary>
	/// Any string is taken as a tag here, while Unity throws when a tag is not defined in the
	/// project.
	/// </summary>
	public string tag = "Untagged";
	public Transform transform { get; }
	internal override GameObject Go { get { return this; } }

	public GameObject(string name = "New Game Object") {
		this.name = name;
		transform = new Transform { go = this };
		components.Add(transform);
		Engine.objects.Add(this);
	}
	public GameObject gameObject { get { return this; } }
	public bool activeSelf { get { return active; } }
	public bool activeInHierarchy {
		get { return !destroyed && active && (transform.parent == null ? !prefab : transform.parent.gameObject.activeInHierarchy); }
	}
	public void SetActive(bool value) {
		bool was = activeInHierarchy;
		active = value;
		// OnEnable and OnDisable are never sent in this stub, while Unity sends them as objects
		// and scripts turn on and off.
		if (!was && activeInHierarchy) Engine.WakeTree(this);
	}
	public T AddComponent<T>() where T : Component, new() {
		var c = new T { go = this };
		components.Add(c);
		if (activeInHierarchy) Engine.Wake(c);
		return c;
	}
	/// <summary>
	/// The name is matched whole here; Unity also reads a name with slashes as a path through the
	/// hierarchy.
	/// </summary>
	public static GameObject Find(string name) { return Engine.Live().FirstOrDefault(g => g.name == name); }
	public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.Live().Where(g => g.tag == tag).ToArray(); }

	internal void Kill() {
		if (destroyed) return;
		foreach (Transform t in transform) t.gameObject.Kill();
		destroyed = true;
		foreach (var c in components) c.destroyed = true;
		transform.parent?.children.Remove(transform);
		Engine.objects.Remove(this);
	}
}

public class Component : Holder {
	internal GameObject go;
	internal override GameObject Go { get { return go; } }
	public GameObject gameObject { get { return go; } }
	public Transform transform { get { return go.transform; } }
	public string tag { get { return go.tag; } }
	public override string name { get { return go.name; } set { go.name = value; } }
}

public class Behaviour : Component {
	public bool enabled = true;
}

public class MonoBehaviour : Behaviour {
	internal bool awoken, started;
	class Routine { public string name; public IEnumerator it; public double until; public int frame; public bool stopped; }
	class Timer { public string name; public double due; public float repeat; }
	List<Routine> routines = new List<Routine>();
	List<Timer> timers = new List<Timer>();
	static Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

	// Methods of any visibility, declared on the script's own classes.
	internal static MethodInfo[] Methods(Type type, string name) {
		if (!methods.TryGetValue((type, name), out var found)) {
			var list = new List<MethodInfo>();
			for (var t = type; t != typeof(MonoBehaviour); t = t.BaseType)
				list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name));
			methods[(type, name)] = found = list.ToArray();
		}
		return found;
	}

	// An exception in a script is logged and play goes on, as in Unity.
	internal object Call(MethodInfo m, object[] args) {
		try { return m.Invoke(this, args); }
		catch (TargetInvocationException e) { Debug.LogError(e.InnerException); return null; }
	}

	internal bool Receive(string name, object value) {
		var found = Methods(GetType(), name);
		foreach (var m in found) {
			var ps = m.GetParameters();
			if (ps.Length > 1) continue;
			object arg = value ?? (ps.Length == 1 && ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null);
			if (Call(m, ps.Length == 0 ? null : new[] { arg }) is IEnumerator e) Begin(name, e);
		}
		return found.Length > 0;
	}

	void Begin(string name, IEnumerator it) {
		var r = new Routine { name = name, it = it };
		if (Advance(r) && !r.stopped) routines.Add(r);
	}
	bool Advance(Routine r) {
		try { if (!r.it.MoveNext()) return false; }
		catch (Exception e) { Debug.LogError(e); return false; }
		r.frame = Engine.frame;
		// Anything yielded besides WaitForSeconds waits one frame here, so WaitForFixedUpdate or
		// WaitForEndOfFrame get no timing of their own, unlike in Unity.
		r.until = Engine.now + (r.it.Current is WaitForSeconds w ? w.seconds : 0);
		return true;
	}
	internal void Resume() {
		foreach (var r in routines.ToArray())
			if (!r.stopped && Engine.frame > r.frame && Engine.now >= r.until - 1e-4 && !Advance(r)) routines.Remove(r);
	}
	internal void Timers() {
		foreach (var t in timers.ToArray()) {
			if (Engine.now < t.due - 1e-4) continue;
			if (t.repeat > 0) t.due += t.repeat;
			else timers.Remove(t);
			Receive(t.name, null);
		}
	}

	/// <summary>
	/// Returns nothing here, while Unity's returns a Coroutine that another coroutine can yield to
	/// wait for it to end.
	/// </summary>
	public void StartCoroutine(string methodName, object value = null) {
		if (!Receive(methodName, value)) Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
	}
	public void StopCoroutine(string methodName) {
		foreach (var r in routines.Where(r => r.name == methodName)) r.stopped = true;
		routines.RemoveAll(r => r.stopped);
	}
	public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0); }
	public void InvokeRepeating(string methodName, float time, float repeatRate) {
		timers.Add(new Timer { name = methodName, due = Engine.now + time, repeat = repeatRate });
	}
}

public class Transform : Component, IEnumerable {
	Transform parentT;
	internal List<Transform> children = new List<Transform>();
	public Vector3 localPosition;
	public Quaternion localRotation = Quaternion.identity;
	public Vector3 localScale = Vector3.one;

	/// <summary>Setting it keeps the local values.</summary>
	public Transform parent {
		get { return parentT; }
		// Unity instead keeps the world position, rotation and scale and changes the local values.
		set { parentT?.children.Remove(this); parentT = value; value?.children.Add(this); }
	}
	public int childCount { get { return children.Count; } }
	public Transform GetChild(int index) { return children[index]; }
	/// <summary>
	/// Matches a direct child's whole name only; Unity's also follows a path with slashes.
	/// </summary>
	public Transform FindChild(string name) { return children.FirstOrDefault(c => c.name == name); }
	public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

	public Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }
	public Quaternion rotation {
		get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
		set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
	}
	public Vector3 position {
		get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
		set {
			if (parentT == null) { localPosition = value; return; }
			Vector3 l = Quaternion.Inverse(parentT.rotation) * (value - parentT.position), s = parentT.lossyScale;
			localPosition = new Vector3(l.x / s.x, l.y / s.y, l.z / s.z);
		}
	}
	public Vector3 TransformPoint(Vector3 v) { return position + rotation * Vector3.Scale(lossyScale, v); }
	/// <summary>Moves along the object's own axes.</summary>
	public void Translate(Vector3 v) { position += rotation * v; }
}
}
