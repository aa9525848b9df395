using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// NGUI's sprite animation with a loop count: steps its UISprite through the atlas's sprites named namePrefix + n, at
/// framesPerSecond; when loop is off it plays loopCount times (at least once), then stops on the last frame.
/// </summary>
public class UISpriteAnimationExtend : MonoBehaviour
{
	public string namePrefix = "";
	public int framesPerSecond = 30;
	public bool loop = true;
	public int loopCount = 1;

	UISprite _sprite;
	List<string> _frames;
	int _frame;
	int _loopsDone;
	float _delta;

	public void Start()
	{
		_sprite = GetComponent<UISprite>();
		_frames = _sprite.atlas.spriteNames.Where(n => n.StartsWith(namePrefix)).OrderBy(n => n.Length).ThenBy(n => n).ToList();
		_sprite.spriteName = _frames[0];
	}

	public void Update()
	{
		if (_frames == null || framesPerSecond <= 0)
			return;
		_delta += Time.deltaTime;
		float rate = 1f / framesPerSecond;
		while (_delta >= rate)
		{
			_delta -= rate;
			if (_frame + 1 < _frames.Count)
				_frame++;
			else if (loop || ++_loopsDone < loopCount)
				_frame = 0;
			else
			{
				enabled = false;
				return;
			}
			_sprite.spriteName = _frames[_frame];
		}
	}
}
