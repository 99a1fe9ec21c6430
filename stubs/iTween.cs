// Stand-in for the iTween plug-in: ShakePosition really shakes the object's position for "time" seconds, then puts it back.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Vector3 start, amount;
	float time, elapsed;
	bool realTime;

	public static Hashtable Hash(params object[] args)
	{
		var hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	// Keys used: x, y, z (amounts), time (seconds, 1 by default), ignoretimescale.
	public static void ShakePosition(GameObject target, Hashtable args)
	{
		iTween shake = target.GetComponent<iTween>();
		if (shake == null)
		{
			shake = target.AddComponent<iTween>();
			shake.start = target.transform.position;
		}
		shake.amount = new Vector3(Number(args, "x"), Number(args, "y"), Number(args, "z"));
		shake.time = args.ContainsKey("time") ? Number(args, "time") : 1f;
		shake.realTime = args["ignoretimescale"] is bool b && b;
		shake.elapsed = 0f;
	}

	static float Number(Hashtable args, string key) => args[key] == null ? 0f : Convert.ToSingle(args[key]);

	void Update()
	{
		elapsed += realTime ? Time.unscaledDeltaTime : Time.deltaTime;
		if (elapsed >= time)
		{
			transform.position = start;
			Destroy(this);
			return;
		}
		float k = 1f - elapsed / time;
		transform.position = start + new Vector3(UnityEngine.Random.Range(-amount.x, amount.x), UnityEngine.Random.Range(-amount.y, amount.y), UnityEngine.Random.Range(-amount.z, amount.z)) * k;
	}
}
