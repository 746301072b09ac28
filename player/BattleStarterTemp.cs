// TEMPORARY (until the event runner starts battles): on the map, F12 starts the road battle against two bandits
// with the party, through SceneTransitionManager.ChangeToCombat as the event runner will.
using UnityEngine;

public class BattleStarterTemp : MonoBehaviour
{
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.F12))
		{
			SceneTransitionManager stm = GameObject.Find("SceneTransitionManager").GetComponent<SceneTransitionManager>();
			stm.enemychars.Clear();
			for (int i = 0; i < 2; i++)
			{
				stm.enemychars.Add(new EnemySwitchInfo(new StatLoader(FollowerType.Warrior, 1, 0, 0, Rank.Recruit, 6), "Bandit " + (i + 1), FollowerGender.Male,
					Faction.Bandits, false, new Weapon(WeaponType.Sword), new Weapon(WeaponType.None)));
			}
			stm.ChangeToCombat("RoadAmbush", "eliminate enemies", false, "BattleRoadAmbush", PlayerInfo.instance.GetFollowersNonDeadOrAbsent(), false);
		}
	}
}
