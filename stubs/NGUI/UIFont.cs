// Stand-in for NGUI's UIFont: a font, named only.
using UnityEngine;

public class UIFont : MonoBehaviour
{
}
