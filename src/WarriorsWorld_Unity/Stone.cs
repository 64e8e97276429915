// Which gems a floor drops (Floor.stoneType); the server's numbers, the same as Stage.StoneType's:
// Wood drops all six elements, Metal no heart, Earth no fire and grass, ... (see Puzzle.GetCanOnlyDropElement).
public enum Stone
{
	Wood = 0,
	Metal = 1,
	Earth = 2,
	Water = 3,
	Fire = 4,
	Normal = 5,
	Water2 = 6,
	Earth2 = 7,
	Fire2 = 8,
	Wood2 = 9,
	Metal2 = 10,
}
