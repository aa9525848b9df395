/*
 * Turns NGUI press events on a grid item into click or long-press messages sent to a target. It
 * suppresses both if the enclosing UIPanel moves more than scrollDistance during the press,
 * treating that as a scroll. OnPress records the panel position and resets state. Update adds up
 * hold time or detects scrolling. OnClick sends only when neither a long press nor a scroll has
 * happened.
 */
using UnityEngine;

[System.Serializable]
public class GridItemMessage : MonoBehaviour {

	public GameObject target;
	public bool includeChildren = false;

	public string clickFunctionName;
	public string longPressFunctionName;
	public float longPressTime;
	public float scrollDistance;

	float elapsedTime;
	bool mPressed;
	bool mLongPressed;
	bool mIsScrolling;

	Vector3 mStartLocalPosition;

	UIPanel mPanel;

	public GridItemMessage(){
		longPressTime = 2.0f;
		scrollDistance = 10.0f;
	}

	public void Start () {
		mPanel = NGUITools.FindInParents<UIPanel>(this.gameObject);
	}

	public void Update () {
		if (enabled) {
			if (mPressed) {
				if (!mIsScrolling) {
					// Measures how far the panel has moved since the press, not the pointer.
					float distance = Vector3.Distance (mPanel.transform.localPosition, mStartLocalPosition);

					if (distance > scrollDistance) {
						DebugLogger.Log ("IsScrolling");
						mIsScrolling = true;
					} else {
						elapsedTime += Time.deltaTime;
						
						if (elapsedTime > longPressTime) {
							DebugLogger.Log ("LongPressed");
							
							// Clearing mPressed stops further timing, so the long press fires
							// once. mLongPressed then blocks the click that follows the release.
							mPressed = false;
							mLongPressed = true;
							Send (longPressFunctionName);
						}
					}				
				}
			}
		}
	}

	public void OnPress (bool isPressed) {
		if (enabled) {
			// Resets on both press and release.
			elapsedTime = 0.0f;
			mPressed = isPressed;
			
			if (isPressed) {
				mStartLocalPosition = mPanel.transform.localPosition;
				mLongPressed = false;
				mIsScrolling = false;
			}
		}
	}
	
	public void OnClick () {
		if (enabled && !mLongPressed && !mIsScrolling) {
			DebugLogger.Log("Clicked");
			Send(clickFunctionName);
		}
	}

	public void Send (string functionName) {
		if (target == null)
			target = gameObject;
		
		DebugLogger.Log(target.name + " " + functionName);

		if (string.IsNullOrEmpty (functionName))
			return;
		
		if (includeChildren) {
			Transform[] transforms = target.GetComponentsInChildren<Transform>();
			foreach (Transform t in transforms){
				// GetComponentsInChildren includes the target itself. Every receiver gets this
				// item's GameObject as the argument.
				t.gameObject.SendMessage(functionName,gameObject,SendMessageOptions.DontRequireReceiver);
			}
		}else{
			target.SendMessage (functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}

}
