// Stand-in for the iTween tweening library: a tween adds an iTween component that removes itself after its time; nothing moves or changes colour.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	float life;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void ColorFrom(GameObject target, Hashtable args) { Launch(target, args); }
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args); }

	// "time" (既定 1 秒) + "delay" の後に消える
	static void Launch(GameObject target, Hashtable args)
	{
		iTween t = target.AddComponent<iTween>();
		t.life = (args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f)
			+ (args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f);
	}

	void Update()
	{
		life -= Time.deltaTime;
		if (life <= 0f) Destroy(this);
	}
}
