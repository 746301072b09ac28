/*
 * Builds a unit's combat stats from its follower type's base values, its equipment and its rank.
 * Rank adds a percentage to accuracy but a flat amount to defence.
 */
using UnityEngine;

public class StatLoader {
	
	public float speed;
	public float rankdefence;
	public float defence;
	public float meleeAccuracy;	
	public float rangedAccuracy;
	public FollowerType followerType;
	public int equipMelee;
	public int equipRanged;
	public int equipDefense;
	public Rank rank;
	public int morale;
	
	public StatLoader(
		FollowerType followertype,
		int equipmelee,
		int equipranged,
		int equipdefense,
		Rank rank,
		int morale) {
		
		FollowerTypeStats followerStats = new FollowerTypeStats(followertype);
		int rankBonus = RankBonus(rank);
		
		// Speed comes only from the follower type; rank and equipment leave it unchanged.
		speed = followerStats.speed;
		// The rank bonus acts as a percentage, e.g. base 60 with Veteran (10): 60 + 0.6 × 10 = 66.
		meleeAccuracy = followerStats.meleeAccuracy + ( (followerStats.meleeAccuracy / 100f) * rankBonus );
		rangedAccuracy = followerStats.rangedAccuracy + ( (followerStats.rangedAccuracy / 100f) * rankBonus );
		// Defence adds everything flat, e.g. base 10, equipment 3, Sergeant (15) gives 28.
		defence = followerStats.defence + equipdefense + rankBonus;
		rankdefence = rankBonus;
		followerType = followertype;
		equipMelee = equipmelee;
		equipRanged = equipranged;
		equipDefense = equipdefense;
		this.rank = rank;
		this.morale = morale;
	}
	
	private int RankBonus(Rank rank) {
		switch(rank){
		
			case Rank.ManAtArms: 	return 5;
			case Rank.Veteran: 		return 10;
			case Rank.Sergeant: 	return 15;
			case Rank.Lieutenant: 	return 20;
			// Any rank not listed gets no bonus.
			default: 				return 0;			
			
		}
	}
}
