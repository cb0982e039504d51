// Stand-in for iTween, the tweening plug-in: RotateBy and ValueTo, tweened frame by frame by a
// component on the target, with a delay, an ease and a loop type.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInOutQuad }
	public enum LoopType { none, loop, pingPong }

	bool rotate, backwards;
	Vector3 start, amount;
	float from, to, time, delay, elapsed;
	EaseType ease;
	LoopType loop;
	string onupdate, oncomplete;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	/// <summary>Turns the target by x, y and z whole turns.</summary>
	public static void RotateBy(GameObject target, Hashtable args) => Launch(target, args, true);

	/// <summary>Sends onupdate the value going from "from" to "to" each frame, then oncomplete.</summary>
	public static void ValueTo(GameObject target, Hashtable args) => Launch(target, args, false);

	static void Launch(GameObject target, Hashtable args, bool rotate)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.rotate = rotate;
		tween.start = target.transform.eulerAngles;
		tween.amount = new Vector3(Number(args, "x"), Number(args, "y"), Number(args, "z")) * 360;
		tween.from = Number(args, "from");
		tween.to = Number(args, "to");
		tween.time = args.ContainsKey("time") ? Number(args, "time") : 1;
		tween.delay = Number(args, "delay");
		tween.ease = args["easeType"] is EaseType e ? e : EaseType.linear;
		tween.loop = args["loopType"] is string name ? Enum.Parse<LoopType>(name) : args["loopType"] is LoopType l ? l : LoopType.none;
		tween.onupdate = args["onupdate"] as string;
		tween.oncomplete = args["oncomplete"] as string;
	}

	static float Number(Hashtable args, string key) => args[key] == null ? 0 : Convert.ToSingle(args[key]);

	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		float p = Math.Min((elapsed - delay) / time, 1);
		Apply(backwards ? 1 - p : p);
		if (p < 1) return;
		if (loop == LoopType.none)
		{
			Destroy(this);
			if (oncomplete != null) gameObject.SendMessage(oncomplete);
			return;
		}
		elapsed -= time;
		if (loop == LoopType.pingPong) backwards = !backwards;
	}

	void Apply(float p)
	{
		float eased = ease == EaseType.easeInOutQuad ? (p < 0.5f ? 2 * p * p : 1 - 2 * (1 - p) * (1 - p)) : p;
		if (rotate) transform.eulerAngles = start + amount * eased;
		else if (onupdate != null) gameObject.SendMessage(onupdate, from + (to - from) * eased);
	}
}
