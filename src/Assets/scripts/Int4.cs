// Four ints, as Lib saves them in PlayerPrefs.
public struct Int4
{
	public int x, y, z, w;

	public Int4(int x, int y, int z, int w)
	{
		this.x = x;
		this.y = y;
		this.z = z;
		this.w = w;
	}
}
