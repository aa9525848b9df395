// Stand-in for NGUI's TweenColor: moves its object's widget color to a target over a duration.
using UnityEngine;

public class TweenColor : MonoBehaviour
{
	public Color from;
	public Color to;
	public float duration = 1f;
	float _elapsed;
	UIWidget _widget;

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor tween = go.GetComponent<TweenColor>() ?? go.AddComponent<TweenColor>();
		tween._widget = go.GetComponent<UIWidget>();
		tween.from = tween._widget.color;
		tween.to = color;
		tween.duration = duration;
		tween._elapsed = 0;
		tween.enabled = true;
		return tween;
	}

	void Update()
	{
		if (_widget == null)
			return;
		_elapsed += Time.deltaTime;
		// Always linear and played once, while NGUI's tweens can also ease, loop and ping-pong.
		float t = duration <= 0 ? 1 : System.Math.Min(1, _elapsed / duration);
		_widget.color = new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
		if (t >= 1)
			enabled = false;
	}
}
