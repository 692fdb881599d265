// Stand-in for the LeanTween asset: moves and scales that reach their end value after their time
// as frames pass (scaled time), with easing and ping-pong loops.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only three ease types exist here; LeanTween's own LeanTweenType has many more, such as
/// easeOutQuad and easeInOutSine.
/// </summary>
public enum LeanTweenType { linear, easeInQuad, easeInOutBounce }

/// <summary>
/// Only setEase and setLoopPingPong are offered here, while LeanTween's LTDescr also has setters
/// such as setDelay and setOnComplete.
/// </summary>
public class LTDescr {
	internal UnityEngine.Object target;
	internal Action<float> apply;
	internal float time, elapsed;
	internal LeanTweenType ease;
	internal bool pingPong;

	public LTDescr setEase (LeanTweenType easeType) {
		ease = easeType;
		return this;
	}
	public LTDescr setLoopPingPong () {
		pingPong = true;
		return this;
	}
}

public static class LeanTween {
	static readonly List<LTDescr> tweens = new ();

	static LTDescr Add (UnityEngine.Object target, float time, Action<float> apply) {
		var tween = new LTDescr { target = target, time = time, apply = apply };
		tweens.Add (tween);
		return tween;
	}

	// A RectTransform's anchoredPosition is its local x and y, so all four moves change localPosition.
	public static LTDescr moveX (RectTransform rect, float to, float time) { return Move (rect, 0, to, time); }
	public static LTDescr moveY (RectTransform rect, float to, float time) { return Move (rect, 1, to, time); }
	public static LTDescr moveLocalX (GameObject obj, float to, float time) { return Move (obj.transform, 0, to, time); }
	public static LTDescr moveLocalY (GameObject obj, float to, float time) { return Move (obj.transform, 1, to, time); }

	static LTDescr Move (Transform tr, int axis, float to, float time) {
		float from = axis == 0 ? tr.localPosition.x : tr.localPosition.y;
		return Add (tr, time, t => {
			var p = tr.localPosition;
			if (axis == 0) p.x = from + (to - from) * t; else p.y = from + (to - from) * t;
			tr.localPosition = p;
		});
	}
	public static LTDescr scale (GameObject obj, Vector3 to, float time) { return scale (obj.transform, to, time); }
	public static LTDescr scale (Transform tr, Vector3 to, float time) {
		var from = tr.localScale;
		return Add (tr, time, t => tr.localScale = from + (to - from) * t);
	}

	/// <summary>Called by the engine stand-in once a frame.</summary>
	internal static void Update () {
		foreach (var tween in tweens.ToArray ()) {
			if (tween.target == null) {
				tweens.Remove (tween);
				continue;
			}
			tween.elapsed += Time.deltaTime;
			float t = tween.time > 0 ? Math.Min (1, tween.elapsed / tween.time) : 1;
			if (tween.pingPong) {
				float cycle = tween.time > 0 ? tween.elapsed / tween.time % 2 : 0;
				t = cycle <= 1 ? cycle : 2 - cycle;
			} else if (t >= 1) {
				tweens.Remove (tween);
			}
			tween.apply (Ease (tween.ease, t));
		}
	}

	static float Ease (LeanTweenType ease, float t) {
		if (ease == LeanTweenType.easeInQuad) return t * t;
		if (ease == LeanTweenType.easeInOutBounce) return t < 0.5f ? (1 - Bounce (1 - 2 * t)) / 2 : (1 + Bounce (2 * t - 1)) / 2;
		return t;
	}

	static float Bounce (float t) {
		if (t < 1 / 2.75f) return 7.5625f * t * t;
		if (t < 2 / 2.75f) return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
		if (t < 2.5f / 2.75f) return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
		return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
	}
}
