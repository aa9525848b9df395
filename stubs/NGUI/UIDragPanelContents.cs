// Stand-in for NGUI's UIDragPanelContents: names the panel that a drag on this object moves.
using UnityEngine;

public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;
}
