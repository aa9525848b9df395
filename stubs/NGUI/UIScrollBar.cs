// Stand-in for NGUI's UIScrollBar: keeps its scroll value.
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
	public float scrollValue;
}
