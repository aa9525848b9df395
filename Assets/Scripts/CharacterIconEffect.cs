using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A badge drawn over a character icon, showing the first of its materials.
/// </summary>
public class CharacterIconEffect : MonoBehaviour
{
	public List<Material> materialList = new List<Material>();

	public void Start()
	{
		if (materialList.Count > 0)
			GetComponent<UITexture>().material = materialList[0];
	}
}
