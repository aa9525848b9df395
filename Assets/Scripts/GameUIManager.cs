using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The battle screen's grid.
/// </summary>
public class GameUIManager : MonoBehaviour
{
	/// <summary>The directions from the cell whose neighbour is still on the grid.</summary>
	public List<int> GetMoveableGridArray(int cell)
	{
		int column = cell / GameConstants.GRID_ROWS;
		int row = cell % GameConstants.GRID_ROWS;
		List<int> directions = new List<int>();
		bool up = row > 0, down = row < GameConstants.GRID_ROWS - 1, left = column > 0, right = column < GameConstants.GRID_COLUMNS - 1;
		if (left && up) directions.Add(GameConstants.LEFT_UP);
		if (left && down) directions.Add(GameConstants.LEFT_DOWN);
		if (up) directions.Add(GameConstants.UP);
		if (down) directions.Add(GameConstants.DOWN);
		if (right && up) directions.Add(GameConstants.RIGHT_UP);
		if (right && down) directions.Add(GameConstants.RIGHT_DOWN);
		return directions;
	}
}
