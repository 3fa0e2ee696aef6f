/// <summary>
/// An integer position. A class, so a Point variable may be null.
/// </summary>
public class Point
{
	public int X;
	public int Y;

	public Point(int x, int y)
	{
		X = x;
		Y = y;
	}
}
