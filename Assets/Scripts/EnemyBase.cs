using System.Collections;
using UnityEngine;

/// <summary>
/// An enemy in battle: shows its animation (a prefab from the CDN) and life bar, walks left at its move speed, and
/// calls onReachedLeftEnd at the field's left end and destroyedCallback when its hit points run out.
/// </summary>
public class EnemyBase : MonoBehaviour
{
	public const float LEFT_END_X = -500;

	public DestroyedCallback destroyedCallback;
	public ReachedLeftEndDelegate onReachedLeftEnd;
	public EnemyType enemyType;
	public int hitPoint;

	protected EnemyManager _enemyManager;
	protected EnemyParameter _param;
	protected bool _isActive;

	public IEnumerator Init(EnemyManager manager, EnemyParameter param, GameObject animationObj)
	{
		_enemyManager = manager;
		_param = param;
		GameObject animation = NGUITools.AddChild(gameObject, animationObj);
		animation.name = "Animation";
		animation.transform.localScale = new Vector3(param.scale, param.scale, 1);
		yield return null;
	}

	public void InitStatus()
	{
		hitPoint = _param.hitPoint;
		UpdateLifeBar();
		_isActive = true;
	}

	public void Damage(int power)
	{
		if (!_isActive)
			return;
		hitPoint = System.Math.Max(hitPoint - power, 0);
		UpdateLifeBar();
		if (hitPoint == 0)
		{
			_isActive = false;
			if (destroyedCallback != null)
				destroyedCallback(gameObject, _param.scientificPower);
		}
	}

	public void Update()
	{
		if (!_isActive)
			return;
		Vector3 pos = transform.localPosition;
		pos.x -= _param.moveSpeed * Time.deltaTime;
		transform.localPosition = pos;
		if (pos.x <= LEFT_END_X)
		{
			_isActive = false;
			if (onReachedLeftEnd != null)
				onReachedLeftEnd();
		}
	}

	void UpdateLifeBar()
	{
		Transform lifeBar = transform.Find("LifeBar");
		if (lifeBar != null && _param.hitPoint > 0)
			lifeBar.GetComponent<UISlider>().sliderValue = (float)hitPoint / _param.hitPoint;
	}
}
