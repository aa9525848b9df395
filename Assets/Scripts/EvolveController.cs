using System.Linq;
using UnityEngine;

/// <summary>
/// Evolves a character at its fortify max level that holds every evolution material: the materials and the
/// character are used up and the next character is added.
/// </summary>
public class EvolveController : MonoBehaviour
{
	/// <summary>The evolved character's id; null when the character cannot evolve, and then nothing changes.</summary>
	public string Execute(string characterID)
	{
		UserCharacterStatus userCharacterStatus = UserCharacterStatus.GetInstance();
		CharacterParameter param = CharacterParameterMst.GetInstance().GetParameter(characterID, 1);
		CharacterStatus status = userCharacterStatus.GetStatus(characterID);
		if (string.IsNullOrEmpty(param.evolutionNextID) || status.characterCount < 1 || status.fortifyLevel < param.fortifyMaxLevel)
			return null;
		foreach (IGrouping<string, string> material in param.evolutionMaterials.GroupBy(m => m))
		{
			if (userCharacterStatus.GetStatus(material.Key).characterCount < material.Count())
				return null;
		}
		foreach (string material in param.evolutionMaterials)
			userCharacterStatus.AddCharacterCount(material, -1);
		userCharacterStatus.AddCharacterCount(characterID, -1);
		userCharacterStatus.AddCharacterCount(param.evolutionNextID, 1);
		return param.evolutionNextID;
	}
}
