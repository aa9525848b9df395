// Stand-in for the iTween animation library: ScaleTo moves an object's local scale to "scale" over "time" seconds after
// "delay", with the player loop (linear whatever the ease type).
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInOutSine,
	}

	Vector3 _from;
	Vector3 _to;
	float _time;
	float _delay;
	float _elapsed;
	bool _started;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween._to = (Vector3)args["scale"];
		tween._time = args.ContainsKey("time") ? (float)args["time"] : 1f;
		tween._delay = args.ContainsKey("delay") ? (float)args["delay"] : 0f;
	}

	void Update()
	{
		_elapsed += Time.deltaTime;
		if (_elapsed < _delay)
			return;
		if (!_started)
		{
			_started = true;
			_from = transform.localScale;
		}
		float t = _time <= 0 ? 1 : System.Math.Min(1, (_elapsed - _delay) / _time);
		transform.localScale = new Vector3(_from.x + (_to.x - _from.x) * t, _from.y + (_to.y - _from.y) * t, _from.z + (_to.z - _from.z) * t);
		if (t >= 1)
			Destroy(this);
	}
}
