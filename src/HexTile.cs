/// <summary>World-map hex tile: the grid cell plus what it holds.</summary>
public class HexTile : GridObject
{
	public bool Iswalkable = true;
	public bool ContainsEvent;
	public bool ContainsRandomTravelEvent;
	public bool ContainsFreeMove;
	public bool ContainsTreasure;
	public bool ContainsMedicine;
	public bool ContainsHunting;
	public bool ContainsBattle;

	public HexTile(int x, int y) : base(x, y)
	{
	}
}
