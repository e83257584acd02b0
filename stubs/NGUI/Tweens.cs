// Replacement for the NGUI plug-in: tweens, run on the engine's Update frames; at the end they sit on their target value and call the finish handler.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear = 0, EaseIn = 1, EaseOut = 2, EaseInOut = 3, BounceIn = 4 }

	/// <summary>
	/// Update never reads method, so every tween here moves at an even rate, unlike NGUI's tweener,
	/// which eases its factor by this method.
	/// </summary>
	public Method method;
	public float delay;
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;

	float factor;
	float waiting;
	bool forward = true;

	// Plays towards "to" (forward) or back towards "from", from where the tween stands now.
	public void Play(bool forward)
	{
		this.forward = forward;
		waiting = delay;
		enabled = true;
	}

	public void Reset()
	{
		factor = forward ? 0f : 1f;
		waiting = delay;
	}

	/// <summary>
	/// Each Play or Begin runs one pass and then stops. NGUI's tweener also offers loop and
	/// ping-pong styles, which this stub lacks.
	/// </summary>
	void Update()
	{
		if (waiting > 0f)
		{
			waiting -= Time.deltaTime;
			return;
		}
		// This uses the scaled Time.deltaTime, so a time scale of 0 freezes tweens here. NGUI's
		// tweener ignores the time scale by default.
		float step = duration > 0f ? Time.deltaTime / duration : 1f;
		factor = Mathf.Clamp01(factor + (forward ? step : -step));
		Apply(factor);
		if (factor == (forward ? 1f : 0f)) Finish();
	}

	void Finish()
	{
		enabled = false;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
	}

	// Sets the tweened value at f (0 = from, 1 = to).
	protected abstract void Apply(float f);

	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T tween = go.GetComponent<T>();
		if (tween == null) tween = go.AddComponent<T>();
		tween.duration = duration;
		tween.forward = true;
		tween.factor = 0f;
		tween.waiting = tween.delay;
		tween.enabled = true;
		return tween;
	}

	// A zero duration ends at once, before Begin returns.
	protected void EndNowIfInstant()
	{
		if (duration > 0f) return;
		factor = 1f;
		Apply(1f);
		Finish();
	}

	protected static Vector3 Lerp(Vector3 a, Vector3 b, float f)
	{
		return a + (b - a) * f;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	// The alpha of the object's panel, else of its widget.
	public float alpha
	{
		get
		{
			UIPanel panel = GetComponent<UIPanel>();
			if (panel != null) return panel.alpha;
			UIWidget widget = GetComponent<UIWidget>();
			return widget != null ? widget.alpha : 1f;
		}
		set
		{
			UIPanel panel = GetComponent<UIPanel>();
			if (panel != null) panel.alpha = value;
			UIWidget widget = GetComponent<UIWidget>();
			if (widget != null) widget.alpha = value;
		}
	}

	protected override void Apply(float f) { alpha = from + (to - from) * f; }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tween = Begin<TweenAlpha>(go, duration);
		tween.from = tween.alpha;
		tween.to = alpha;
		tween.EndNowIfInstant();
		return tween;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void Apply(float f) { transform.localScale = Lerp(from, to, f); }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale tween = Begin<TweenScale>(go, duration);
		tween.from = go.transform.localScale;
		tween.to = scale;
		tween.EndNowIfInstant();
		return tween;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Apply(float f) { transform.localPosition = Lerp(from, to, f); }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition tween = Begin<TweenPosition>(go, duration);
		tween.from = go.transform.localPosition;
		tween.to = pos;
		tween.EndNowIfInstant();
		return tween;
	}
}

// from/to are Euler angles in degrees.
public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Apply(float f)
	{
		Vector3 e = Lerp(from, to, f);
		transform.localRotation = Quaternion.Euler(e.x, e.y, e.z);
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void Apply(float f)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
			widget.color = new Color(from.r + (to.r - from.r) * f, from.g + (to.g - from.g) * f,
				from.b + (to.b - from.b) * f, from.a + (to.a - from.a) * f);
	}
}
