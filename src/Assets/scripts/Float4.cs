// Four floats: a UV or screen rectangle (x, y, width, height or left, top, right, bottom); a class, as
// parameters default to null.
public class Float4
{
	public float x, y, z, w;

	public Float4(float x, float y, float z, float w)
	{
		this.x = x;
		this.y = y;
		this.z = z;
		this.w = w;
	}
}
