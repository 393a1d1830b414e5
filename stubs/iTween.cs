// Stand-in for the iTween tweening library: each tween is an iTween component on the tweened GameObject, advanced
// frame by frame in its own Update, with iTween's Hashtable keys, easing curves and SendMessage callbacks.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		/// <summary>
		/// Only nine of iTween's easing names are defined, so an easing string naming any other one
		/// makes Enum.Parse throw.
		/// </summary>
		easeInCubic, easeOutCubic, easeInSine, easeOutSine, easeInOutSine, easeOutExpo, linear, easeInBack, easeOutBack
	}

	enum Kind { Value, MoveTo, MoveFrom, MoveBy, ScaleTo, ScaleFrom, RotateBy, Shake }

	[System.NonSerialized] Kind kind;
	[System.NonSerialized] Hashtable args;
	[System.NonSerialized] EaseType ease;
	[System.NonSerialized] float time, delay, elapsed;
	[System.NonSerialized] bool realTime, started, isFloat;
	[System.NonSerialized] Vector3 from, to, done;

	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveTo); }
	public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveFrom); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveBy); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.ScaleTo); }
	public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.ScaleFrom); }
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, Kind.RotateBy); }
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, Kind.Shake); }

	public static void Stop(GameObject target)
	{
		if (target != null)
		{
			foreach (iTween tween in target.GetComponents<iTween>())
			{
				DestroyImmediate(tween);
			}
		}
	}

	static void Launch(GameObject target, Hashtable args, Kind kind)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		// The caller may clear and reuse its Hashtable at once, so the settings are copied now.
		tween.args = new Hashtable();
		foreach (DictionaryEntry e in args)
		{
			tween.args[e.Key.ToString().ToLowerInvariant()] = e.Value;
		}
		// Keys such as "speed", "looptype" and "islocal" are read nowhere, unlike iTween, which
		// uses them for duration by speed, looping and local coordinates.
		tween.time = tween.Float("time", 1f);
		tween.delay = tween.Float("delay", 0f);
		tween.realTime = tween.args["ignoretimescale"] is bool && (bool)tween.args["ignoretimescale"];
		object easing = tween.args["easetype"];
		tween.ease = easing is EaseType ? (EaseType)easing : easing is string ? (EaseType)System.Enum.Parse(typeof(EaseType), (string)easing, true) : EaseType.easeOutExpo;
	}

	float Float(string key, float otherwise)
	{
		object v = args[key];
		return v is System.IConvertible ? System.Convert.ToSingle(v) : otherwise;
	}

	/// <summary>A point from "position"/"scale"/"amount" (Vector3 or Transform) or from "x","y","z" over basis.</summary>
	Vector3 Point(string key, Vector3 basis, bool scale)
	{
		object v = args[key];
		if (v is Vector3)
		{
			return (Vector3)v;
		}
		if (v is Transform)
		{
			return scale ? ((Transform)v).localScale : ((Transform)v).position;
		}
		return new Vector3(Float("x", basis.x), Float("y", basis.y), Float("z", basis.z));
	}

	void Update()
	{
		elapsed += realTime ? Time.unscaledDeltaTime : Time.deltaTime;
		if (elapsed < delay - 0.0001f)
		{
			return;
		}
		if (!started)
		{
			Begin();
			if (this == null)
			{
				return;
			}
		}
		bool last = elapsed >= delay + time - 0.0001f;
		float t = last ? 1f : (elapsed - delay) / time;
		Apply(t, Ease(ease, t));
		if (last)
		{
			Call("oncomplete", args["oncompleteparams"]);
			DestroyImmediate(this);
		}
	}

	void Begin()
	{
		started = true;
		if (kind != Kind.Value)
		{
			foreach (iTween other in GetComponents<iTween>())
			{
				if (other != this && other.started && Group(other.kind) == Group(kind))
				{
					DestroyImmediate(other);
				}
			}
		}
		Transform tr = transform;
		switch (kind)
		{
			case Kind.Value:
				isFloat = !(args["from"] is Vector3);
				from = isFloat ? new Vector3(Float("from", 0f), 0, 0) : (Vector3)args["from"];
				to = isFloat ? new Vector3(Float("to", 0f), 0, 0) : (Vector3)args["to"];
				break;
			case Kind.MoveTo:
			case Kind.MoveFrom:
				from = tr.position;
				to = Point("position", from, false);
				break;
			case Kind.ScaleTo:
			case Kind.ScaleFrom:
				from = tr.localScale;
				to = Point("scale", from, true);
				break;
			case Kind.RotateBy:
				from = tr.localEulerAngles;
				to = Point("amount", Vector3.zero, false) * 360f;
				break;
			default:
				from = tr.position;
				to = Point("amount", Vector3.zero, false);
				break;
		}
		if (kind == Kind.MoveFrom || kind == Kind.ScaleFrom)
		{
			Vector3 swap = from;
			from = to;
			to = swap;
			Apply(0f, 0f);
		}
		Call("onstart", args["onstartparams"]);
	}

	static int Group(Kind k)
	{
		return k == Kind.Value ? 0 : k <= Kind.MoveBy ? 1 : k <= Kind.ScaleFrom ? 2 : (int)k;
	}

	void Apply(float t, float e)
	{
		Vector3 v = from + (to - from) * e;
		Transform tr = transform;
		switch (kind)
		{
			case Kind.Value:
				Call("onupdate", isFloat ? (object)v.x : v);
				break;
			case Kind.MoveTo:
			case Kind.MoveFrom:
				tr.position = v;
				break;
			case Kind.ScaleTo:
			case Kind.ScaleFrom:
				tr.localScale = v;
				break;
			case Kind.RotateBy:
				tr.localEulerAngles = from + to * e;
				break;
			case Kind.MoveBy:
				// Moved by the change since last frame, so other motion of the object is kept.
				tr.Translate(to * e - done, args["space"] is Space ? (Space)args["space"] : Space.Self);
				done = to * e;
				break;
			case Kind.Shake:
				float k = 1f - t;
				tr.position = from + new Vector3(Random.Range(-1f, 1f) * to.x * k, Random.Range(-1f, 1f) * to.y * k, Random.Range(-1f, 1f) * to.z * k);
				break;
		}
	}

	void Call(string callback, object value)
	{
		string method = args[callback] as string;
		GameObject target = args[callback + "target"] as GameObject ?? gameObject;
		if (!string.IsNullOrEmpty(method) && target != null)
		{
			target.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
		}
	}

	public static float Ease(EaseType type, float t)
	{
		const float s = 1.70158f, pi = Mathf.PI;
		switch (type)
		{
			case EaseType.easeInCubic: return t * t * t;
			case EaseType.easeOutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
			case EaseType.easeInSine: return 1 - Mathf.Cos(t * pi / 2);
			case EaseType.easeOutSine: return Mathf.Sin(t * pi / 2);
			case EaseType.easeInOutSine: return (1 - Mathf.Cos(t * pi)) / 2;
			case EaseType.easeOutExpo: return t >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * t);
			case EaseType.easeInBack: return t * t * ((s + 1) * t - s);
			case EaseType.easeOutBack: t -= 1; return 1 + t * t * ((s + 1) * t + s);
			default: return t;
		}
	}
}
