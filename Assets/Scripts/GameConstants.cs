/// <summary>
/// The battle's constants: the battle grid (columns along x, rows along y; cell = column x GRID_ROWS + row) and the
/// directions from a cell.
/// </summary>
public static class GameConstants
{
	public const int GRID_COLUMNS = 5;
	public const int GRID_ROWS = 3;

	public const int LEFT_UP = 0;
	public const int LEFT_DOWN = 1;
	public const int UP = 2;
	public const int DOWN = 3;
	public const int RIGHT_UP = 4;
	public const int RIGHT_DOWN = 5;
}
