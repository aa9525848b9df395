using UnityEngine;

[System.Serializable]
public class TestTap : MonoBehaviour
{
	
	/// <summary>
	/// Subscribes only while enabled; the matching removal in OnDisable keeps a disabled tester
	/// from logging taps.
	/// </summary>
	public virtual void OnEnable() { FingerGestures.OnFingerUp += OnFingerUp; }
	public virtual void OnDisable() { FingerGestures.OnFingerUp -= OnFingerUp; }
	
	public virtual void OnFingerUp( int fingerIndex, Vector2 fingerPos, float timeHeldDown )
	{
	  // Logs null when the ray under the finger hits no collider.
	  Debug.Log( PickObject( fingerPos ) );	
	}
	
	public virtual string PickObject(Vector2 screenPos)
	{
		var ray = GameObject.Find("Camera").camera.ScreenPointToRay(screenPos);
		var hit = new RaycastHit();
		
		if (!Physics.Raycast(ray, out hit))
			return null;
			
		// Logs the hit object's name joined to its parent's name; an object without a parent
		// gives its own name alone.
		return hit.collider.gameObject.name + (hit.collider.gameObject.transform.parent == null ? string.Empty : hit.collider.gameObject.transform.parent.gameObject.name);
		}
	}
