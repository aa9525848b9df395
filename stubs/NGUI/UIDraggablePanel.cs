// Stand-in for NGUI's UIDraggablePanel: a panel whose contents are dragged; nothing is drawn or dragged here.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
}
