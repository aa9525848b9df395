using UnityEngine;

/// <summary>
/// A character's icon in a grid (the prefab WindowItems/CharacterGridItem): its GridItemMessage sends taps and long
/// presses on it to the window.
/// </summary>
public class CharacterGridItem : MonoBehaviour
{
	public BoxCollider boxCollider;
	public UILabel levelLabel;
	public CharacterStatusParameter data;

	public void SetData(CharacterStatusParameter data)
	{
		this.data = data;
		name = data.param.characterID;
		levelLabel.text = "Lv." + data.status.fortifyLevel;
	}
}
