using System;
using UnityEngine;

/// <summary>
/// Hands every collider that stays in its object's trigger to a callback.
/// </summary>
public class ColliderStayDelegate : MonoBehaviour
{
	Action<Collider> _callback;

	public void Init(Action<Collider> callback)
	{
		_callback = callback;
	}

	void OnTriggerStay(Collider other)
	{
		if (_callback != null)
			_callback(other);
	}
}
