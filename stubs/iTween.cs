// Stand-in for iTween, the tweening library from the Asset Store: MoveTo and RotateTo really tween
// over game time, frame by frame, loop when asked, and send oncomplete to the object at the end.
// Only what src/ calls.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Each MoveTo or RotateTo adds an iTween component that captures its start value and eases toward
/// the target in Update.
/// </summary>
public class iTween : MonoBehaviour {
	public enum EaseType { linear, easeOutQuad }
	public enum LoopType { none, loop }

	private Hashtable args;
	private bool rotate;
	private Vector3 from;
	private Vector3 to;
	private float elapsed;

	public static Hashtable Hash(params object[] pairs) {
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < pairs.Length; i += 2) {
			hash[pairs[i]] = pairs[i + 1];
		}
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) {
		iTween tween = Launch(target, args, false);
		tween.to = (Vector3)args["position"];
	}

	public static void RotateTo(GameObject target, Hashtable args) {
		iTween tween = Launch(target, args, true);
		tween.to = new Vector3(tween.from.x, tween.from.y, Convert.ToSingle(args["z"]));
	}

	public static void Stop(GameObject target) {
		iTween tween;
		while ((tween = target.GetComponent<iTween>()) != null) {
			target.Remove(tween);
		}
	}

	private static iTween Launch(GameObject target, Hashtable args, bool rotate) {
		iTween tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.rotate = rotate;
		tween.from = tween.Now();
		return tween;
	}

	private Vector3 Now() {
		Quaternion r = transform.rotation;
		// Rotation starts from the quaternion's x, y and z components, where iTween starts from
		// the current Euler angles.
		return rotate ? new Vector3(r.x, r.y, r.z) : Local() ? transform.localPosition : transform.position;
	}

	private bool Local() {
		return args.ContainsKey("islocal") && (bool)args["islocal"];
	}

	void Update() {
		float time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		elapsed += Time.deltaTime;
		float t = Math.Min(elapsed / time, 1f);
		object ease = args["easetype"];
		if (ease == null) {
			t = t == 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);	// iTween's default, easeOutExpo
		} else if ((EaseType)ease == EaseType.easeOutQuad) {
			t = -t * (t - 2);
		}
		Vector3 v = from + (to - from) * t;
		if (rotate) {
			transform.rotation = Quaternion.Euler(v);
		} else if (Local()) {
			transform.localPosition = v;
		} else {
			transform.position = v;
		}
		if (elapsed < time) {
			return;
		}
		if (args["looptype"] != null && (LoopType)args["looptype"] == LoopType.loop) {
			elapsed = 0;
			return;
		}
		gameObject.Remove(this);
		if (args["oncomplete"] != null) {
			gameObject.SendMessage((string)args["oncomplete"]);
		}
	}
}
