// Replacement for iTween: the tweens src starts, each run by an iTween component on its target on the engine's frames; oncomplete is sent to oncompletetarget.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeOutExpo, linear, spring }
	public enum LoopType { none, loop }

	enum Kind { PunchScale, ShakePosition, MoveTo, ScaleTo, RotateTo, RotateBy, FadeTo }

	Kind kind;
	Hashtable args;
	float duration;
	float elapsed;
	EaseType ease;
	LoopType loop;
	Vector3 from;
	Vector3 to;
	bool stopped;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			hash[((string)args[i]).ToLower()] = args[i + 1];
		}
		return hash;
	}

	public static void PunchScale(GameObject target, Vector3 amount, float time)
	{
		Launch(target, Kind.PunchScale, Hash("amount", amount, "time", time));
	}

	public static void ShakePosition(GameObject target, Hashtable args)
	{
		Launch(target, Kind.ShakePosition, args);
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.MoveTo, args);
	}

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		Launch(target, Kind.MoveTo, Hash("position", position, "time", time));
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.ScaleTo, args);
	}

	public static void RotateTo(GameObject target, Vector3 rotation, float time)
	{
		Launch(target, Kind.RotateTo, Hash("rotation", rotation, "time", time));
	}

	public static void RotateBy(GameObject target, Hashtable args)
	{
		Launch(target, Kind.RotateBy, args);
	}

	public static void FadeTo(GameObject target, float alpha, float time)
	{
		Launch(target, Kind.FadeTo, Hash("alpha", alpha, "time", time));
	}

	// A new tween of a kind stops the one of the same kind already running on the target.
	static void Launch(GameObject target, Kind kind, Hashtable args)
	{
		foreach (iTween running in target.GetComponents<iTween>())
		{
			if (running.kind == kind && !running.stopped)
			{
				running.Stop();
			}
		}
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.duration = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween.ease = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutExpo;
		tween.loop = args.ContainsKey("looptype") ? (LoopType)args["looptype"] : LoopType.none;
	}

	static float Number(Hashtable args, string key)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : 0f;
	}

	void Stop()
	{
		stopped = true;
		Destroy(this);
	}

	// The start values are taken when the tween first runs, as the target stands then.
	void Start()
	{
		switch (kind)
		{
		case Kind.PunchScale:
			from = transform.localScale;
			to = (Vector3)args["amount"];
			break;
		case Kind.ShakePosition:
			from = transform.position;
			to = new Vector3(Number(args, "x"), Number(args, "y"), Number(args, "z"));
			break;
		case Kind.MoveTo:
			from = transform.position;
			to = (Vector3)args["position"];
			break;
		case Kind.ScaleTo:
			from = transform.localScale;
			to = (Vector3)args["scale"];
			break;
		case Kind.RotateTo:
			from = transform.eulerAngles;
			Vector3 target = (Vector3)args["rotation"];
			to = from + new Vector3(Turn(from.x, target.x), Turn(from.y, target.y), Turn(from.z, target.z));
			break;
		case Kind.RotateBy:
			from = transform.localEulerAngles;
			to = from + new Vector3(Number(args, "x"), Number(args, "y"), Number(args, "z")) * 360f;
			break;
		case Kind.FadeTo:
			if (renderer != null)
			{
				from = new Vector3(renderer.material.color.a, 0f, 0f);
			}
			to = new Vector3(Number(args, "alpha"), 0f, 0f);
			break;
		}
	}

	// The shortest turn from one angle to another, in degrees.
	static float Turn(float from, float to)
	{
		float d = (to - from) % 360f;
		if (d > 180f) d -= 360f;
		if (d < -180f) d += 360f;
		return d;
	}

	void Update()
	{
		if (stopped)
		{
			return;
		}
		elapsed += Time.deltaTime;
		float t = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
		Apply(t);
		if (t < 1f)
		{
			return;
		}
		if (loop == LoopType.loop)
		{
			elapsed = 0f;
			return;
		}
		Stop();
		if (args.ContainsKey("oncomplete"))
		{
			GameObject receiver = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
			receiver.SendMessage((string)args["oncomplete"], args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
		}
	}

	void Apply(float t)
	{
		float e = Ease(t);
		switch (kind)
		{
		case Kind.PunchScale:
			transform.localScale = from + to * (Mathf.Sin(t * Mathf.PI * 6f) * (1f - t));
			break;
		case Kind.ShakePosition:
			Vector3 shake = new Vector3(UnityEngine.Random.Range(-to.x, to.x), UnityEngine.Random.Range(-to.y, to.y), UnityEngine.Random.Range(-to.z, to.z));
			transform.position = t < 1f ? from + shake * (1f - t) : from;
			break;
		case Kind.MoveTo:
			transform.position = from + (to - from) * e;
			break;
		case Kind.ScaleTo:
			transform.localScale = from + (to - from) * e;
			break;
		case Kind.RotateTo:
			transform.eulerAngles = from + (to - from) * e;
			break;
		case Kind.RotateBy:
			transform.localEulerAngles = from + (to - from) * e;
			break;
		case Kind.FadeTo:
			if (renderer != null)
			{
				Color color = renderer.material.color;
				color.a = from.x + (to.x - from.x) * e;
				renderer.material.color = color;
			}
			break;
		}
	}

	float Ease(float t)
	{
		switch (ease)
		{
		case EaseType.linear:
			return t;
		case EaseType.spring:
			// Overshoots the end and settles on it.
			return 1f - Mathf.Cos(t * Mathf.PI * 2.5f) * (1f - t) * (1f - t);
		default:
			return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
		}
	}
}
