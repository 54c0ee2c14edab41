// Stand-in for the HOTween tween add-on (Holoville.HOTween; only the members this game calls). A sequence runs
// its tweens one after another with engine time; each moves a Vector3 property of its target linearly from
// its value when the tween starts to the end value, then calls its callback.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween {

public class TweenDelegate {
	public delegate void TweenCallback();
}

public class TweenParms {
	internal string property;
	internal Vector3 end;
	internal TweenDelegate.TweenCallback done;
	public TweenParms Prop(string name, Vector3 endValue) { property = name; end = endValue; return this; }
	public TweenParms OnStepComplete(TweenDelegate.TweenCallback callback) { done = callback; return this; }
}

public class Tweener {
	internal object target;
	internal float duration, elapsed;
	internal TweenParms parms;
	internal Vector3 from;
}

public class Sequence {
	List<Tweener> tweens = new List<Tweener>();
	public void Append(Tweener t) { tweens.Add(t); }
	public void Play() { if (!HOTween.sequences.Contains(this)) HOTween.sequences.Add(this); }
	public void Pause() { HOTween.sequences.Remove(this); }

	// False once nothing is left to play, or the target is gone.
	internal bool Advance(float dt) {
		if (tweens.Count == 0 || (tweens[0].target is UnityEngine.Object o && !o)) return false;
		var t = tweens[0];
		var prop = t.target.GetType().GetProperty(t.parms.property);
		if (t.elapsed == 0) t.from = (Vector3)prop.GetValue(t.target);
		t.elapsed += dt;
		bool done = t.elapsed >= t.duration - 1e-4f;
		prop.SetValue(t.target, Vector3.Lerp(t.from, t.parms.end, done ? 1 : t.elapsed / t.duration));
		if (!done) return true;
		tweens.RemoveAt(0);
		try { t.parms.done?.Invoke(); }
		catch (Exception e) { Debug.LogError(e); }
		return tweens.Count > 0;
	}
}

public static class HOTween {
	internal static List<Sequence> sequences = new List<Sequence>();
	public static Tweener To(object target, float duration, TweenParms parms) {
		return new Tweener { target = target, duration = duration, parms = parms };
	}
	internal static void Step(float dt) {
		foreach (var s in sequences.ToArray()) if (sequences.Contains(s) && !s.Advance(dt)) sequences.Remove(s);
	}
}
}
