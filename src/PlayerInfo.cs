using UnityEngine;
using System.Collections.Generic;

/// <summary>The party: the leader's name, gender and skills, the followers, resources, items and progress.</summary>
public class PlayerInfo : MonoBehaviour
{
	public static PlayerInfo instance;
	
	public enum playerGender
	{
		Male,
		Female
	}
	
	public string playerNameGiven = string.Empty;
	public string playerNameFamily = string.Empty;
	public playerGender gender;
	
	// Base skills, set in character creation (a pool of points is spread over them).
	public int skillTactics = 3;
	public int skillDiplomacy = 3;
	public int skillHealing = 3;
	public int skillSurvival = 3;
	public int skillScouting = 3;
	public int skillLeadership = 3;
	
	// Skills plus follower bonuses, recomputed by UpdatePlayerStats.
	public int statTactics;
	public int statDiplomacy;
	public int statHealing;
	public int statSurvival;
	public int statScouting;
	public int statLeadership;
	
	public List<Follower> followerList = new List<Follower>();
	public List<Follower> OriginalFollList = new List<Follower>();
	
	public int resourceRations;
	public int resourceMedicine;
	public int resourceValuables;
	public int resourceEquipment;
	public int materialWood;
	public int materialMetal;
	public int materialRope;
	public int materialOil;
	public int materialMeat;
	public int materialHerbs;
	
	public List<InventoryItemStack> itemsInventoryList = new List<InventoryItemStack>();
	public List<InventoryItemStack> itemsEquippedList = new List<InventoryItemStack>();
	public List<CraftableItemType> Listcraftingrecipes = new List<CraftableItemType>();
	public Dictionary<InventionTypes, Invention> CampingInventionsInfo = new Dictionary<InventionTypes, Invention>();
	public SortedDictionary<string, bool> ListContextualTask = new SortedDictionary<string, bool>();
	public float WoodMultiplier = 1f;
	public float MetalMultiplier = 1f;
	
	public int movesLeft;
	public int ExtraMovement;
	public bool SetInitialMoves;
	public int DaysPassed;
	public int experience;
	public int experienceAvailable;
	public int totalFoodConsumed;
	public int totalMedicineUsed;
	
	public WorldArea CurrentWorldArea = WorldArea.Coast;
	public List<WorldArea> WorldAreasPool = new List<WorldArea>();
	public ItemsNHshoesGenerator.TerrainType actualTerrain;
	
	private bool freeFood;
	
	void Awake()
	{
		instance = this;
	}
	
	void Start()
	{
		UpdatePlayerStats();
		// A loaded game sets its own moves and raises the flag before this runs.
		if (!SetInitialMoves)
		{
			movesLeft = GetMaxMoves();
			SetInitialMoves = true;
		}
	}
	
	#region Leader
	
	public void ToggleGender()
	{
		gender = gender == playerGender.Male ? playerGender.Female : playerGender.Male;
	}
	
	/// <summary>
	/// Each present, uninjured follower adds 2 to the skill of its type and of the native type paired with
	/// it; officers add to leadership by rank (Veteran 1, Sergeant 3, Lieutenant 5).
	/// </summary>
	public void UpdatePlayerStats()
	{
		int[] healthy = new int[System.Enum.GetValues(typeof(FollowerType)).Length];
		int officers = 0;
		foreach (Follower f in followerList)
		{
			if (!IsPresent(f) || f.injuryLevel > 0)
			{
				continue;
			}
			healthy[(int)f.followerType]++;
			if (f.followerRank == FollowerRank.Veteran)
			{
				officers += 1;
			}
			else if (f.followerRank == FollowerRank.Sergeant)
			{
				officers += 3;
			}
			else if (f.followerRank == FollowerRank.Lieutenant)
			{
				officers += 5;
			}
		}
		statTactics = skillTactics + 2 * (healthy[(int)FollowerType.Soldier] + healthy[(int)FollowerType.Champion]);
		statHealing = skillHealing + 2 * (healthy[(int)FollowerType.Doctor] + healthy[(int)FollowerType.Shaman]);
		statSurvival = skillSurvival + 2 * (healthy[(int)FollowerType.Hunter] + healthy[(int)FollowerType.Trapper]);
		statDiplomacy = skillDiplomacy + 2 * (healthy[(int)FollowerType.Scholar] + healthy[(int)FollowerType.Civilian]);
		statScouting = skillScouting + 2 * (healthy[(int)FollowerType.Scout] + healthy[(int)FollowerType.Warrior]);
		statLeadership = skillLeadership + officers;
	}
	
	public void UpdateExperience(int amount)
	{
		experience += amount;
		experienceAvailable += amount;
	}
	
	public bool CheckExperienceGreater(int amount)
	{
		return experience > amount;
	}
	
	public bool CheckExperienceLess(int amount)
	{
		return experience < amount;
	}
	
	public bool CheckDiscoveriesGreater(int amount)
	{
		return GetDiscoveries() > amount;
	}
	
	public bool CheckDiscoveriesLess(int amount)
	{
		return GetDiscoveries() < amount;
	}
	
	// Places uncovered on the world map.
	int GetDiscoveries()
	{
		MapManager map = MapManager.instance;
		return map.ListVisibleCave.Count + map.ListVisiblePOIs.Count + map.ListVisibleRuin.Count + map.ListVisibleTowns.Count
			+ map.ListVisibleVillage.Count + map.ListVisibleNativeSettlement.Count + map.ListVisibleMountainPass.Count;
	}
	
	#endregion
	
	#region Followers
	
	static bool IsPresent(Follower f)
	{
		return f.followerState != FollowerState.Dead && f.followerState != FollowerState.Absent;
	}
	
	public void AddFollower(string givenName, string familyName, string portrait, FollowerGender followerGender, FollowerType followerType,
	                        Ethnicity ethnicity, List<FollowerTraits> traits, List<string> passiveAbilities, int injuryLevel, string injuryType,
	                        int age, int morale, string bio, string bioEs)
	{
		followerList.Add(new Follower(givenName, familyName, portrait, followerGender, followerType, ethnicity, traits, passiveAbilities,
		                              injuryLevel, injuryType, age, morale, bio, bioEs));
		followerList.Sort(new FollowerComparer());
	}
	
	// The follower stays in the list (callers may be iterating it); only its state changes.
	public void KillFollower(Follower follower)
	{
		follower.followerState = FollowerState.Dead;
		UpdatePlayerStats();
	}
	
	public void RemoveFollower(Follower follower)
	{
		follower.followerState = FollowerState.Absent;
		UpdatePlayerStats();
	}
	
	public void ReturnFollower(Follower follower)
	{
		follower.followerState = FollowerState.Normal;
		UpdatePlayerStats();
	}
	
	public List<Follower> GetFollowersNonDeadOrAbsent()
	{
		return followerList.FindAll(IsPresent);
	}
	
	public List<Follower> GetInjuredFollowerList()
	{
		return followerList.FindAll(f => IsPresent(f) && f.injuryLevel > 0);
	}
	
	public int GetNumberofDead()
	{
		return followerList.FindAll(f => f.followerState == FollowerState.Dead).Count;
	}
	
	// Present followers per FollowerType, indexed by the enum value.
	public int[] GetNumberFollowersTypes()
	{
		int[] count = new int[System.Enum.GetValues(typeof(FollowerType)).Length];
		foreach (Follower f in GetFollowersNonDeadOrAbsent())
		{
			count[(int)f.followerType]++;
		}
		return count;
	}
	
	// Present followers per FollowerRank, indexed by the enum value.
	public int[] GetNumberFollowersRanks()
	{
		int[] count = new int[System.Enum.GetValues(typeof(FollowerRank)).Length];
		foreach (Follower f in GetFollowersNonDeadOrAbsent())
		{
			count[(int)f.followerRank]++;
		}
		return count;
	}
	
	public bool GetInjuredFollowerTypePair(FollowerType type)
	{
		return followerList.Exists(f => IsPresent(f) && f.followerType == type && f.injuryLevel > 0);
	}
	
	public bool GetInjuredOfficer()
	{
		return followerList.Exists(f => IsPresent(f) && f.followerRank >= FollowerRank.Veteran && f.injuryLevel > 0);
	}
	
	public void HealEveryone()
	{
		foreach (Follower f in GetFollowersNonDeadOrAbsent())
		{
			f.injuryLevel = 0;
			f.injuryType = string.Empty;
		}
		UpdatePlayerStats();
	}
	
	// Each present follower rolls a level from min to max; a worse roll replaces the current injury.
	public void InjureEverybody(int min, int max, string injuryType)
	{
		foreach (Follower f in GetFollowersNonDeadOrAbsent())
		{
			int level = Random.Range(min, max + 1);
			if (level > f.injuryLevel)
			{
				f.injuryLevel = level;
				f.injuryType = injuryType;
			}
		}
		UpdatePlayerStats();
	}
	
	public void ResetSelectedFollowers()
	{
		GamePlay.instance.dialogGUI.ListSelectedFollowers.Clear();
	}
	
	/// <summary>
	/// Conditions used by event scripts: Uninjured, Injured, Normal, Dead, Absent. Followers already selected
	/// in the running event are left out.
	/// </summary>
	bool MatchesCondition(Follower f, string condition, bool includeSelected)
	{
		if (!includeSelected && GamePlay.instance.dialogGUI.ListSelectedFollowers.Contains(f))
		{
			return false;
		}
		switch (condition)
		{
			case "Uninjured":
				return f.followerState == FollowerState.Normal && f.injuryLevel == 0;
			case "Injured":
				return f.followerState == FollowerState.Normal && f.injuryLevel > 0;
			case "Dead":
				return f.followerState == FollowerState.Dead;
			case "Absent":
				return f.followerState == FollowerState.Absent;
			default:
				return f.followerState == FollowerState.Normal;
		}
	}
	
	public bool HasFollowerCondition(string condition)
	{
		return followerList.Exists(f => MatchesCondition(f, condition, false));
	}
	
	public bool HasFollowerType(FollowerType type, string condition)
	{
		return followerList.Exists(f => f.followerType == type && MatchesCondition(f, condition, false));
	}
	
	public bool HasFollowerRank(FollowerRank rank, string condition)
	{
		return followerList.Exists(f => f.followerRank == rank && MatchesCondition(f, condition, false));
	}
	
	public bool HasFollowerEthnicity(Ethnicity ethnicity, string condition)
	{
		return followerList.Exists(f => f.followerEthnicity == ethnicity && MatchesCondition(f, condition, false));
	}
	
	public bool HasFollowerGender(FollowerGender followerGender, string condition)
	{
		return followerList.Exists(f => f.followerGender == followerGender && MatchesCondition(f, condition, false));
	}
	
	public bool HasFollowerTrait(FollowerTraits trait, string condition)
	{
		return followerList.Exists(f => f.followerTraits.Contains(trait) && MatchesCondition(f, condition, false));
	}
	
	public bool HasFollowerName(string givenName, string condition, bool includeSelected)
	{
		return followerList.Exists(f => f.followerGivenName == givenName && MatchesCondition(f, condition, includeSelected));
	}
	
	// More Aztec than Tribal followers in the party.
	public bool AlliedAztecOverTribes()
	{
		List<Follower> present = GetFollowersNonDeadOrAbsent();
		return present.FindAll(f => f.followerEthnicity == Ethnicity.Aztec).Count > present.FindAll(f => f.followerEthnicity == Ethnicity.Tribal).Count;
	}
	
	#endregion
	
	#region Morale
	
	public void Morale(int amount, Follower follower)
	{
		follower.followerMorale += amount;
	}
	
	public void MoraleGeneral(int amount)
	{
		GetFollowersNonDeadOrAbsent().ForEach(f => f.followerMorale += amount);
	}
	
	public void MoraleName(int amount, string givenName)
	{
		GetFollowersNonDeadOrAbsent().FindAll(f => f.followerGivenName == givenName).ForEach(f => f.followerMorale += amount);
	}
	
	public void MoraleTrait(int amount, FollowerTraits trait)
	{
		GetFollowersNonDeadOrAbsent().FindAll(f => f.followerTraits.Contains(trait)).ForEach(f => f.followerMorale += amount);
	}
	
	public void MoraleGender(int amount, FollowerGender followerGender)
	{
		GetFollowersNonDeadOrAbsent().FindAll(f => f.followerGender == followerGender).ForEach(f => f.followerMorale += amount);
	}
	
	public void MoraleEthnicity(int amount, Ethnicity ethnicity)
	{
		GetFollowersNonDeadOrAbsent().FindAll(f => f.followerEthnicity == ethnicity).ForEach(f => f.followerMorale += amount);
	}
	
	public void MoraleRank(int amount, FollowerRank rank)
	{
		GetFollowersNonDeadOrAbsent().FindAll(f => f.followerRank == rank).ForEach(f => f.followerMorale += amount);
	}
	
	// slot is a zero-based index into the followers selected by the running event.
	public void MoraleSavedSlot(int amount, int slot)
	{
		if (slot < GamePlay.instance.dialogGUI.ListSelectedFollowers.Count)
		{
			GamePlay.instance.dialogGUI.ListSelectedFollowers[slot].followerMorale += amount;
		}
	}
	
	// The present follower with the lowest morale below the given value, or null.
	public Follower MoraleLessThan(int value)
	{
		Follower lowest = null;
		foreach (Follower f in GetFollowersNonDeadOrAbsent())
		{
			if (f.followerMorale < value && (lowest == null || f.followerMorale < lowest.followerMorale))
			{
				lowest = f;
			}
		}
		return lowest;
	}
	
	// Followers whose morale is below minus the leadership skill (the camp's mutiny rule).
	int CountMutineers()
	{
		return followerList.FindAll(f => f.followerState == FollowerState.Normal && f.followerMorale < -skillLeadership).Count;
	}
	
	// At least half of the present followers, and more than one, are mutinous.
	public bool CheckMutiny()
	{
		int mutineers = CountMutineers();
		return mutineers >= GetFollowersNonDeadOrAbsent().Count / 2 && mutineers > 1;
	}
	
	// Some followers are mutinous, but too few for a mutiny.
	public bool CheckSmallMutiny()
	{
		return CountMutineers() > 0 && !CheckMutiny();
	}
	
	#endregion
	
	#region Resources and items
	
	public void UpdateRations(int amount)
	{
		resourceRations = Mathf.Max(0, resourceRations + amount);
	}
	
	public void UpdateMedicine(int amount)
	{
		resourceMedicine = Mathf.Max(0, resourceMedicine + amount);
	}
	
	public void UpdateValuables(int amount)
	{
		resourceValuables = Mathf.Max(0, resourceValuables + amount);
	}
	
	public void UpdateEquipment(int amount)
	{
		resourceEquipment = Mathf.Max(0, resourceEquipment + amount);
	}
	
	public void UpdateWood(int amount)
	{
		materialWood = Mathf.Max(0, materialWood + amount);
	}
	
	public void UpdateMetal(int amount)
	{
		materialMetal = Mathf.Max(0, materialMetal + amount);
	}
	
	public void UpdateRope(int amount)
	{
		materialRope = Mathf.Max(0, materialRope + amount);
	}
	
	public void UpdateOil(int amount)
	{
		materialOil = Mathf.Max(0, materialOil + amount);
	}
	
	public void UpdateMeat(int amount)
	{
		materialMeat = Mathf.Max(0, materialMeat + amount);
	}
	
	public void UpdateHerbs(int amount)
	{
		materialHerbs = Mathf.Max(0, materialHerbs + amount);
	}
	
	// Adds to a stack of the same type (equipped first, then stored), or stores a new stack.
	public void GiveItem(InventoryItem item, int amount = 1)
	{
		InventoryItemStack stack = itemsEquippedList.Find(s => s.Item.type == item.type);
		if (stack == null)
		{
			stack = itemsInventoryList.Find(s => s.Item.type == item.type);
		}
		if (stack != null)
		{
			stack.IncreaseStack(amount);
		}
		else
		{
			itemsInventoryList.Add(new InventoryItemStack(item, amount));
		}
	}
	
	// Crafted items become the inventory item of the same name.
	public void GiveItem(CraftableItem item, int amount)
	{
		GiveItem(new InventoryItem((InventoryItemType)System.Enum.Parse(typeof(InventoryItemType), item.type.ToString())), amount);
	}
	
	public void GiveRecipe(CraftableItemType recipe)
	{
		if (!Listcraftingrecipes.Contains(recipe))
		{
			Listcraftingrecipes.Add(recipe);
		}
	}
	
	#endregion
	
	#region Moves, food and camping
	
	int GetMaxMoves()
	{
		return 20 + statScouting + ExtraMovement;
	}
	
	public void FreeMoves()
	{
		movesLeft = GetMaxMoves();
	}
	
	public void DoubleMoves()
	{
		movesLeft *= 2;
	}
	
	// A night's rest without the camp screen: a day passes and the moves are restored.
	public void FreeCamp()
	{
		MakeCamp();
	}
	
	public void MakeCamp()
	{
		DaysPassed++;
		UpdatePlayerStats();
		movesLeft = GetMaxMoves();
	}
	
	// The next camp's meal costs nothing.
	public void FreeFood()
	{
		freeFood = true;
	}
	
	public int GetRationsConsumed()
	{
		int total = 0;
		GetFollowersNonDeadOrAbsent().ForEach(f => total += f.RationsAssigned);
		return total;
	}
	
	public int GetMeatConsumed()
	{
		int total = 0;
		GetFollowersNonDeadOrAbsent().ForEach(f => total += f.MeatAssigned);
		return total;
	}
	
	// Rations eaten are taken from the stock; meat is left for the camp to preserve and then clears.
	public void FoodConsumptionAfterCamping(int rations, int meat)
	{
		if (freeFood)
		{
			freeFood = false;
			return;
		}
		UpdateRations(-rations);
		totalFoodConsumed += rations + meat;
	}
	
	public void DoneCampingMessage()
	{
		PlayerMessage.Instance.ShowMessage(LanguageHandler.Instance.ShowTranslation("The expedition breaks camp", LanguagesSupported.en, false));
	}
	
	#endregion
}
