// A point of the dungeon grid between cells, such as the middle of two cells ((from + to) / 2f).
public class Float3
{
	public float x, y, z;

	public Float3(float x, float y, float z)
	{
		this.x = x;
		this.y = y;
		this.z = z;
	}
}
