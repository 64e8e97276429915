// Two ints, as Lib saves them in PlayerPrefs.
public struct Int2
{
	public int x, y;

	public Int2(int x, int y)
	{
		this.x = x;
		this.y = y;
	}
}
