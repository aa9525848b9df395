using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A page of character icons: one WindowItems/CharacterGridItem per character, named by its id, whose taps and long
/// presses go to target; 5 columns in portrait and 7 in landscape.
/// </summary>
public class CharacterGrid : MonoBehaviour
{
	public delegate void CallBack(GameObject item);

	public const float CELL_SIZE = 110;

	public GameObject target;

	readonly List<CharacterGridItem> _items = new List<CharacterGridItem>();
	int _columns = 5;

	/// <summary>Shows characters from offset on, at most limit of them, hides the other items and runs after on each shown.</summary>
	public IEnumerator UpdateItems(List<CharacterStatusParameter> characters, int offset, int limit, CallBack after)
	{
		GameObject prefab = (GameObject)Resources.Load("WindowItems/CharacterGridItem");
		for (int i = 0; i < limit; i++)
		{
			if (i == _items.Count)
			{
				CharacterGridItem item = NGUITools.AddChild(gameObject, prefab).GetComponent<CharacterGridItem>();
				GridItemMessage message = item.GetComponent<GridItemMessage>();
				message.target = target;
				_items.Add(item);
			}
			bool shown = offset + i < characters.Count;
			_items[i].gameObject.SetActiveRecursively(shown);
			if (shown)
			{
				foreach (Transform effect in _items[i].transform)
					if (effect.GetComponent<CharacterIconEffect>() != null)
						Destroy(effect.gameObject);
				_items[i].SetData(characters[offset + i]);
				if (after != null)
					after(_items[i].gameObject);
			}
		}
		Place();
		yield return null;
	}

	public void ChangeOrientation(bool isPortrait)
	{
		_columns = isPortrait ? 5 : 7;
		Place();
	}

	void Place()
	{
		for (int i = 0; i < _items.Count; i++)
			_items[i].transform.localPosition = new Vector3(i % _columns * CELL_SIZE, -(i / _columns) * CELL_SIZE, 0);
	}
}
