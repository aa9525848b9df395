// Stand-in for NGUI's UIPanel: keeps its clip range.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange;
}
