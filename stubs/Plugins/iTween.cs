// Stand-in for the iTween tween library: a real small tweener for scale, alpha and rotation, on
// scaled game time, with delays, two ease types and an oncomplete message.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeOutCubic
	}

	enum Kind
	{
		Scale,
		Fade,
		Rotate
	}

	private Kind kind;
	private Vector3 from, to;
	private float time = 1f, delay, elapsed;
	private bool isLocal, running, finished, fromCurrent;
	private EaseType ease = EaseType.linear;
	private string onComplete;
	private GameObject onCompleteTarget;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(System.StringComparer.OrdinalIgnoreCase);
		// An odd trailing argument is dropped silently here, while iTween's Hash logs an error and
		// returns null.
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	public static void ScaleFrom(GameObject target, Vector3 scale, float time)
	{
		ScaleFrom(target, Hash("scale", scale, "time", time));
	}

	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		Vector3 current = target.transform.localScale;
		target.transform.localScale = (Vector3)args["scale"];
		Launch(target, Kind.Scale, args, (Vector3)args["scale"], current);
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time)
	{
		ScaleTo(target, Hash("scale", scale, "time", time));
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Scale, args, null, (Vector3)args["scale"]);
	}

	public static void FadeFrom(GameObject target, Hashtable args)
	{
		float current = Alpha(target);
		SetAlpha(target, System.Convert.ToSingle(args["amount"]));
		Launch(target, Kind.Fade, args, new Vector3(System.Convert.ToSingle(args["amount"]), 0f, 0f), new Vector3(current, 0f, 0f));
	}

	public static void FadeTo(GameObject target, float alpha, float time)
	{
		FadeTo(target, Hash("amount", alpha, "time", time));
	}

	public static void FadeTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Fade, args, null, new Vector3(System.Convert.ToSingle(args["amount"]), 0f, 0f));
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Rotate, args, null, (Vector3)args["rotation"]);
	}

	/// <summary>
	/// Stops every tween on the object.
	/// </summary>
	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween.Finish(false);
		}
	}

	/// <summary>
	/// A null from is read from the object when the tween starts.
	/// </summary>
	private static void Launch(GameObject target, Kind kind, Hashtable args, Vector3? from, Vector3 to)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.fromCurrent = !from.HasValue;
		tween.from = from ?? Vector3.zero;
		tween.to = to;
		if (args.ContainsKey("time")) tween.time = System.Convert.ToSingle(args["time"]);
		if (args.ContainsKey("delay")) tween.delay = System.Convert.ToSingle(args["delay"]);
		if (args.ContainsKey("islocal")) tween.isLocal = (bool)args["islocal"];
		// Only linear and easeOutCubic parse here; any other iTween ease name makes Enum.Parse
		// throw. Without an easetype the tween is linear, while iTween defaults to easeOutExpo.
		if (args.ContainsKey("easetype")) tween.ease = (EaseType)System.Enum.Parse(typeof(EaseType), args["easetype"].ToString());
		// Only oncomplete and oncompletetarget are read; iTween also passes oncompleteparams as
		// the message argument, which this stub ignores.
		tween.onComplete = args["oncomplete"] as string;
		tween.onCompleteTarget = args["oncompletetarget"] as GameObject ?? target;
	}

	/// <summary>
	/// A tween that starts (after its delay) stops the running one of the same kind.
	/// </summary>
	private void Begin()
	{
		running = true;
		foreach (iTween other in GetComponents<iTween>())
		{
			if (other != this && other.running && !other.finished && other.kind == kind)
			{
				other.Finish(false);
			}
		}
		if (fromCurrent)
		{
			from = kind == Kind.Scale ? transform.localScale
				: kind == Kind.Fade ? new Vector3(Alpha(gameObject), 0f, 0f)
				: isLocal ? transform.localEulerAngles : transform.eulerAngles;
		}
	}

	private void Update()
	{
		if (finished) return;
		if (delay > 0f)
		{
			delay -= Time.deltaTime;
			return;
		}
		if (!running) Begin();
		elapsed += Time.deltaTime;
		float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		Apply(ease == EaseType.easeOutCubic ? 1f - Mathf.Pow(1f - t, 3f) : t);
		if (t >= 1f) Finish(true);
	}

	private void Apply(float t)
	{
		switch (kind)
		{
			case Kind.Scale:
				transform.localScale = from + (to - from) * t;
				break;
			case Kind.Fade:
				SetAlpha(gameObject, from.x + (to.x - from.x) * t);
				break;
			case Kind.Rotate:
				Vector3 angles = new Vector3(Mathf.LerpAngle(from.x, to.x, t), Mathf.LerpAngle(from.y, to.y, t), Mathf.LerpAngle(from.z, to.z, t));
				if (isLocal) transform.localEulerAngles = angles;
				else transform.eulerAngles = angles;
				break;
		}
	}

	private void Finish(bool complete)
	{
		if (finished) return;
		finished = true;
		Destroy(this);
		if (complete && onComplete != null && onCompleteTarget)
		{
			onCompleteTarget.SendMessage(onComplete);
		}
	}

	private static float Alpha(GameObject target)
	{
		Renderer r = target.GetComponentInChildren<Renderer>();
		return r != null ? r.material.color.a : 1f;
	}

	private static void SetAlpha(GameObject target, float alpha)
	{
		foreach (Renderer r in target.GetComponentsInChildren<Renderer>())
		{
			Color c = r.material.color;
			c.a = alpha;
			r.material.color = c;
		}
	}
}
