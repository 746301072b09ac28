/// <summary>A hex-grid cell: Location holds the axial coordinates (X, Y), LocationMatrix the row/column cell of the grid it was built from.</summary>
public class GridObject
{
	public Point Location;
	public Point LocationMatrix;

	public GridObject(int x, int y)
	{
		Location = new Point(x, y);
	}

	public int X
	{
		get { return Location.x; }
	}

	public int Y
	{
		get { return Location.y; }
	}
}
