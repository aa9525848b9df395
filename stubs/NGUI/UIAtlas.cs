// Stand-in for NGUI's UIAtlas: a sprite sheet, known by the names of its sprites.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	public List<string> spriteNames = new List<string>();
}
