// Board constants of the puzzle: 6 gems a row, 5 rows (gems are 1/6 of the width, the board 5/6 of it high).
public static class BC
{
	public const int xLength = 6;
	public const int yLength = 5;
	public const int totalNumGem = xLength * yLength;
}
