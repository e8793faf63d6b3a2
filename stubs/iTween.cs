// Stand-in for iTween: ValueTo tweens a float over time and sends it to the "onupdate" method each frame.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	private float from, to, time, elapsed;
	private string onupdate;
	private bool stopped;

	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		var tween = target.AddComponent<iTween>();
		tween.from = args.ContainsKey("from") ? System.Convert.ToSingle(args["from"]) : 0f;
		tween.to = args.ContainsKey("to") ? System.Convert.ToSingle(args["to"]) : 0f;
		tween.time = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
		tween.onupdate = args["onupdate"] as string;
	}

	public static void Stop(GameObject target)
	{
		foreach (var tween in target.GetComponentsInChildren<iTween>(true))
		{
			if (tween.gameObject != target) continue;
			tween.stopped = true;
			Destroy(tween);
		}
	}

	private void Update()
	{
		if (stopped) return;
		elapsed += Time.deltaTime;
		float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		if (t >= 1f) stopped = true;
		// Values move linearly here, with no easing, whereas iTween eases by default.
		if (onupdate != null) gameObject.SendMessage(onupdate, from + (to - from) * t, SendMessageOptions.DontRequireReceiver);
		if (stopped) Destroy(this);
	}
}
