// A cell of the dungeon grid (Dungeon150's way points); a class, as parameters default to null.
public class Int3
{
	public int x, y, z;

	public Int3(int x, int y, int z)
	{
		this.x = x;
		this.y = y;
		this.z = z;
	}

	public static Int3 operator +(Int3 a, Int3 b)
	{
		return new Int3(a.x + b.x, a.y + b.y, a.z + b.z);
	}

	public static Int3 operator -(Int3 a, Int3 b)
	{
		return new Int3(a.x - b.x, a.y - b.y, a.z - b.z);
	}

	public static Float3 operator /(Int3 a, float b)
	{
		return new Float3(a.x / b, a.y / b, a.z / b);
	}
}
