using UnityEngine;

/// <summary>
/// Tints the overlay sprite of its object.
/// </summary>
public class GrayScaleManager : MonoBehaviour
{
	public void SetBlack()
	{
		GetComponent<UISprite>().color = Color.black;
	}
}
