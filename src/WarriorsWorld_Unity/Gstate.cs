// Values of RestoreGameplay.gameState (an int: 1 is set on victory, 2 on game over).
public static class Gstate
{
	public const int StandBy = 0;
}
