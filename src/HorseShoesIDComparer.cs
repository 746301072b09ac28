using System.Collections.Generic;

/// <summary>Orders horseshoe trail markers by id, which is their order along the route.</summary>
public class HorseShoesIDComparer : IComparer<HorseShoes>
{
	public int Compare(HorseShoes horseShoe1, HorseShoes horseShoe2)
	{
		return horseShoe1.id.CompareTo(horseShoe2.id);
	}
}
