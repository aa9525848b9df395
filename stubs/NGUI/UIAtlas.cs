// Stand-in for NGUI's UIAtlas: a sprite sheet, named only.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
