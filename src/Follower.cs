/*
 * Holds one party member's state for a Unity game: identity, injury, morale, task and invention
 * assignments, skills, equipment levels, weapons and the portrait textures the UI draws. Two
 * constructors fill it. One builds a new recruit from typed values, taking weapons from a Weapons
 * lookup and starting skills from the type. The other rebuilds a saved member from strings and
 * keeps the saved skills. Accuracy, defence, endurance, speed and equipment caps are not stored;
 * they are computed on each read from a FollowerTypeStats built from the type, a rank bonus and
 * the passive ability names.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

	
public class Follower
{
	public FollowerType followerType;
	public FollowerRank followerRank;
	public int injuryLevel;
	public string followerGivenName;
	public string followerFamilyName;
	public string followerPortrait;
	public string injuryType;
	/// <summary>
	/// Field initializers run before either constructor body, so a member keeps Task.None unless
	/// the loading constructor finds a matching task name.
	/// </summary>
	public Task taskAssigned = Task.None;
	/// <summary>
	/// Holds the name of a ContextualTasks value as text rather than the enum; the loading
	/// constructor copies the saved string in as given, without checking that it names a value.
	/// </summary>
	public string contextualTaskAssigned = ContextualTasks.None.ToString();
	public FollowerGender followerGender;
	/// <summary>
	/// The first constructor stores the caller's list itself, so later changes to that list show
	/// here too; the loading constructor builds its own list.
	/// </summary>
	public List<FollowerTraits> followerTraits;
	public Ethnicity followerEthnicity;
	public FollowerState followerState;
	int rationsAssigned;
	int meatAssigned;
	int extraRationsCounter;
	InventionTypes currentinventionAssigned;
	/// <summary>
	/// Starts at -1; the loading constructor replaces it with the parsed saved value, while the
	/// first constructor leaves -1 in place.
	/// </summary>
	int selectedContructionItem = - 1;
	Actions currentAction;
	bool buried;
	
	Follower doctorAssigned;		
	/// <summary>
	/// Built from followerType by both parameterised constructors; the accuracy, defence,
	/// endurance, speed and equipment-cap properties read from it on every access.
	/// </summary>
	FollowerTypeStats followerTypeStats;
	public Texture followerTexture;	
	public Texture followerTexturehover;
	public Texture followerTextureselected;
	public Texture followerTextureTiny;
	public Texture followerTextureTinyGreyed;
	public Texture followerTextureSmall;
	public Texture followerTextureSmallGreyed;
	public Texture followerTextureMedium;
	public Texture followerTextureMediumGreyed;

	public int followerAge;
	public int followerMorale;
	
	public string followerBio;
	public string followerBio_Es;
	
	/// <summary>
	/// Both parameterised constructors set this back to false as their last step.
	/// </summary>
	public bool changed = false;
	public bool selectedAsPartyMember = false;

	Weapon currentMeleeWeapon;
	Weapon currentRangedWeapon;
	
	/// <summary>
	/// Passive abilities are kept as plain names; Endurance and Speed look for exact,
	/// case-sensitive strings in this list.
	/// </summary>
	List<string> listPassiveAbilities;
	
	int skillGuarding = 0;
	int skillPatrolling = 0;
	int skillHunting = 0;
	int skillHebalism = 0;
	int skillTinkering = 0;
	int availableSkillPoints = 0;

	int equipmentArmour = 0;
	int equipmentMelee = 0;
	int equipmentRanged = 0;
	Follower patientAssigned;	
	
	/// <summary>
	/// Sets nothing, so followerTypeStats, the ability list, weapons and textures stay at their
	/// defaults; the computed stats below need the fields the other two constructors fill.
	/// </summary>
	public Follower()
	{		}

	/// <summary>
	/// Builds a fresh member: rank starts at Recruit and state at Normal, the first melee and
	/// ranged weapons from the lookup are equipped, portraits are loaded, equipment levels start at
	/// zero and skills come from the type.
	/// </summary>
	public Follower(string followerGivenName, string followerFamilyName, string portrait, FollowerGender followerGender, 
	                FollowerType followerType, Ethnicity followerEthnicity, List<FollowerTraits> followerDisposition, List<string> followerPassiveAbilities,
	                int injuryLevel, string injuryType, int followerAge, int followerMorale, string followerBio,string followerBio_Es, bool isPlayer = false)
	{
		listPassiveAbilities = new List<string>();
		this.followerGivenName = followerGivenName;
		this.followerFamilyName = followerFamilyName;
		followerPortrait = portrait;
		this.followerGender = followerGender;
		this.followerType = followerType;
		followerRank = FollowerRank.Recruit;
		this.followerEthnicity = followerEthnicity;
		this.followerTraits = followerDisposition;
		// Stores the caller's list by reference; the weapon lookup below and the Endurance and
		// Speed bonuses all read this same list.
		listPassiveAbilities = followerPassiveAbilities;
		this.injuryLevel = injuryLevel;
		this.injuryType = injuryType;
		this.followerAge = followerAge;
		this.followerMorale = followerMorale;
		this.followerState = FollowerState.Normal;
		this.followerBio = followerBio;
		this.followerBio_Es = followerBio_Es;
		
		// Create Weapons
		Weapons weapons = new Weapons();
		// The lookup is given the passive abilities and ethnicity; only the first entry of each
		// list is equipped, and an empty list leaves that weapon slot null.
		List<Weapon> listMeleeWeapons = weapons.GetWeaponList(WeaponCategory.Melee,listPassiveAbilities, followerEthnicity);
		if(listMeleeWeapons.Count > 0)
		{
			currentMeleeWeapon = listMeleeWeapons[0];
		}

		List<Weapon> listRangedWeapons = weapons.GetWeaponList(WeaponCategory.Ranged,listPassiveAbilities, followerEthnicity);
		if(listRangedWeapons.Count > 0)
		{
			currentRangedWeapon = listRangedWeapons[0];
		}

		// Select portrait Texture
		Dictionary<string, Texture2D> charaterPortraits = GameObject.Find("DialogGUI").GetComponent<DialogGUI>().portraitsDictionary;
		// The resource key joins given and family names with no separator, e.g. given "Red" and
		// family "Fox" give "RedFox", loaded from "UI/Portraits/Tiny/RedFoxTiny".
		string playerName = followerGivenName + followerFamilyName;
		// Resources.Load returns null when no asset sits at the path; the base, hover, selected
		// and tiny fields all reuse the same tiny image.
		followerTexture = (Texture)Resources.Load("UI/Portraits/Tiny/"+ playerName + "Tiny");
		followerTexturehover = (Texture)Resources.Load("UI/Portraits/Tiny/"+ playerName + "Tiny");
		followerTextureselected = (Texture)Resources.Load("UI/Portraits/Tiny/"+ playerName + "Tiny");	
		followerTextureTiny = (Texture)Resources.Load("UI/Portraits/Tiny/"+ playerName + "Tiny");	
		// Greyed variants load the same base name with a Dead suffix added after the size.
		followerTextureTinyGreyed = (Texture)Resources.Load("UI/Portraits/Tiny/"+ playerName + "TinyDead");			
		followerTextureSmall = (Texture)Resources.Load("UI/Portraits/Small/"+ playerName + "Small");
		followerTextureSmallGreyed = (Texture)Resources.Load("UI/Portraits/Small/"+ playerName + "SmallDead");
		followerTextureMedium = (Texture)Resources.Load("UI/Portraits/Medium/"+ playerName + "Medium");
		followerTextureMediumGreyed = (Texture)Resources.Load("UI/Portraits/Medium/"+ playerName + "MediumDead");
		// Only the base tiny portrait decides the fallback: if it loaded, any other missing size
		// stays null; if it is missing, all nine textures are replaced.
		if(followerTexture == null)
		{
			// isPlayer picks the player image set, otherwise the default set; within each, any
			// gender other than Female takes the male images.
			if(isPlayer)
			{
				if(this.followerGender == FollowerGender.Female)
				{
					followerTexture = (Texture)Resources.Load("UI/Portraits/Tiny/PlayerFemaleTiny");
					followerTexturehover = (Texture)Resources.Load("UI/Portraits/Tiny/PlayerFemaleTiny");
					followerTextureselected = (Texture)Resources.Load("UI/Portraits/Tiny/PlayerFemaleTiny");
					followerTextureTiny = (Texture)Resources.Load("UI/Portraits/Tiny/PlayerFemaleTiny");
					followerTextureTinyGreyed = (Texture)Resources.Load("UI/Portraits/Tiny/PlayerFemaleTinyDead");
					followerTextureSmall = (Texture)Resources.Load("UI/Portraits/Small/PlayerFemaleSmall");
					followerTextureSmallGreyed = (Texture)Resources.Load("UI/Portraits/Small/PlayerFemaleSmallDead");
					followerTextureMedium = (Texture)Resources.Load("UI/Portraits/Medium/PlayerFemaleMedium");
					followerTextureMediumGreyed = (Texture)Resources.Load("UI/Portraits/Medium/PlayerFemaleMediumDead");
				}
				else
				{
					followerTexture = (Texture)Resources.Load("UI/Portraits/Tiny/PlayerMaleTiny");
					followerTexturehover = (Texture)Resources.Load("UI/Portraits/Tiny/PlayerMaleTiny");
					followerTextureselected = (Texture)Resources.Load("UI/Portraits/Tiny/PlayerMaleTiny");
					followerTextureTiny = (Texture)Resources.Load("UI/Portraits/Tiny/PlayerMaleTiny");
					followerTextureTinyGreyed = (Texture)Resources.Load("UI/Portraits/Tiny/PlayerMaleTinyDead");
					followerTextureSmall = (Texture)Resources.Load("UI/Portraits/Small/PlayerMaleSmall");
					followerTextureSmallGreyed = (Texture)Resources.Load("UI/Portraits/Small/PlayerMaleSmallDead");
					followerTextureMedium = (Texture)Resources.Load("UI/Portraits/Medium/PlayerMaleMedium");
					followerTextureMediumGreyed = (Texture)Resources.Load("UI/Portraits/Medium/PlayerMaleMediumDead");
				}
			}
			else
			{
				if(this.followerGender == FollowerGender.Female)
				{
					followerTexture = (Texture)Resources.Load("UI/Portraits/Tiny/DefaultFemaleTiny");
					followerTexturehover = (Texture)Resources.Load("UI/Portraits/Tiny/DefaultFemaleTiny");
					followerTextureselected = (Texture)Resources.Load("UI/Portraits/Tiny/DefaultFemaleTiny");
					followerTextureTiny = (Texture)Resources.Load("UI/Portraits/Tiny/DefaultFemaleTiny");
					followerTextureTinyGreyed = (Texture)Resources.Load("UI/Portraits/Tiny/DefaultFemaleTinyDead");
					followerTextureSmall = (Texture)Resources.Load("UI/Portraits/Small/DefaultFemaleSmall");
					followerTextureSmallGreyed = (Texture)Resources.Load("UI/Portraits/Small/DefaultFemaleSmallDead");
					followerTextureMedium = (Texture)Resources.Load("UI/Portraits/Medium/DefaultFemaleMedium");
					followerTextureMediumGreyed = (Texture)Resources.Load("UI/Portraits/Medium/DefaultFemaleMediumDead");
				}
				else
				{
					followerTexture = (Texture)Resources.Load("UI/Portraits/Tiny/DefaultMaleTiny");
					followerTexturehover = (Texture)Resources.Load("UI/Portraits/Tiny/DefaultMaleTiny");
					followerTextureselected = (Texture)Resources.Load("UI/Portraits/Tiny/DefaultMaleTiny");
					followerTextureTiny = (Texture)Resources.Load("UI/Portraits/Tiny/DefaultMaleTiny");
					followerTextureTinyGreyed = (Texture)Resources.Load("UI/Portraits/Tiny/DefaultMaleTinyDead");
					followerTextureSmall = (Texture)Resources.Load("UI/Portraits/Small/DefaultMaleSmall");
					followerTextureSmallGreyed = (Texture)Resources.Load("UI/Portraits/Small/DefaultMaleSmallDead");
					followerTextureMedium = (Texture)Resources.Load("UI/Portraits/Medium/DefaultMaleMedium");
					followerTextureMediumGreyed = (Texture)Resources.Load("UI/Portraits/Medium/DefaultMaleMediumDead");
				}
			}
		}
	
		// Equipment levels start at zero for a new member; the loading constructor parses saved
		// levels instead.
		equipmentMelee = 0;
		equipmentRanged = 0;
		equipmentArmour = 0;
		// AssignStartingSkills then overwrites all five skills for the types it lists; other types
		// keep the zero skill values from the field initializers.
		followerTypeStats = new FollowerTypeStats(followerType);
		AssignStartingSkills();
		changed = false;
	}
	
	
	/// <summary>
	/// Rebuilds a saved member from text. Most numbers go through int.TryParse, so an empty or
	/// malformed value becomes 0. Construction item, meat and rations use int.Parse and throw on
	/// bad input. Enum fields are matched by exact, case-sensitive name, and a name that matches
	/// nothing leaves the field at its default. Skills come from the saved values;
	/// AssignStartingSkills is not called.
	/// </summary>
	public Follower(string givenName, string familyName, string portrait, 
	                string gender, string type, string rank, string ethnicity, List<string> traits,
	                string injuryLevel, string injuryType, string age, string morale, string bio,
	                string equipmentMelee, string equipmentRanged, string equipmentArmour,
	                string skillPoints, string skillHerbalism, string skillGuard, string skillHunt, string skillPatrol, string skillTinker,
	                string currentAction, string taskAssigned, string contextualTaskAssigned, string selectedContructionItem, 	string currentInventionAssigned,
	                string meatAssigned, string rationsAssigned, List<string> passives, string meleeWeapon, string rangedWeapon, string state, string followerBio_Es, string buried, bool isPlayer = false)
	{
		listPassiveAbilities = new List<string>();
		// Copies the saved names into a new list, so this member does not share the caller's list.
		listPassiveAbilities.AddRange(passives);
		
		this.followerGivenName = givenName;
		this.followerFamilyName = familyName;
		this.followerPortrait = portrait;
		
		this.injuryType = injuryType;
		this.followerBio = bio;
		this.followerBio_Es = followerBio_Es;
		this.contextualTaskAssigned = contextualTaskAssigned;
		
		int intConvert;
		// TryParse sets intConvert to 0 on failure, so a value from an earlier parse never carries
		// over; e.g. age "abc" gives age 0.
		int.TryParse(injuryLevel, out intConvert);
		this.injuryLevel = intConvert;
		int.TryParse(age, out intConvert);
		this.followerAge = intConvert;
		int.TryParse(morale, out intConvert);
		this.followerMorale = intConvert;
		
		int.TryParse(equipmentMelee, out intConvert);
		this.equipmentMelee = intConvert;
		int.TryParse(equipmentRanged, out intConvert);
		this.equipmentRanged = intConvert;
		int.TryParse(equipmentArmour, out intConvert);
		this.equipmentArmour = intConvert;
		
		int.TryParse(skillGuard, out intConvert);
		skillGuarding = intConvert;
		int.TryParse(skillPatrol, out intConvert);
		skillPatrolling = intConvert;
		int.TryParse(skillHunt, out intConvert);
		skillHunting = intConvert;
		int.TryParse(skillHerbalism, out intConvert);
		skillHebalism = intConvert;	
		int.TryParse(skillTinker, out intConvert);
		skillTinkering = intConvert;
		int.TryParse(skillPoints, out intConvert);
		availableSkillPoints = intConvert;
		
		// int.Parse throws a FormatException on non-numeric text and an ArgumentNullException on
		// null, which stops the whole load.
		this.SelectedContructionItem = int.Parse(selectedContructionItem);
		this.MeatAssigned = int.Parse(meatAssigned);
		this.RationsAssigned = int.Parse(rationsAssigned);
		
		// Each of these loops compares the saved text with every enum name and stops at the first
		// match; string equality is ordinal, so "female" does not match a value named Female.
		foreach (FollowerGender enumValue in Enum.GetValues(typeof(FollowerGender)))
		{
			if(enumValue.ToString() == gender)
			{
				followerGender = enumValue;
				break;
			}
		}
		
		
		foreach (Ethnicity enumValue in Enum.GetValues(typeof(Ethnicity)))
		{
			if(enumValue.ToString() == ethnicity)
			{
				followerEthnicity = enumValue;
				break;
			}
		}
		
		foreach (FollowerType enumValue in Enum.GetValues(typeof(FollowerType)))
		{
			if(enumValue.ToString() == type)
			{
				followerType = enumValue;
				break;
			}
		}
		
		foreach (FollowerRank enumValue in Enum.GetValues(typeof(FollowerRank)))
		{
			if(enumValue.ToString() == rank)
			{
				followerRank = enumValue;
				break;
			}
		}
		
		foreach (FollowerState enumValue in Enum.GetValues(typeof(FollowerState)))
		{
			if(enumValue.ToString() == state)
			{
				followerState = enumValue;
				break;
			}
		}
		
		// This field has no initializer, so on this path the list is created here before traits
		// are added.
		if(this.followerTraits == null)
		{
			this.followerTraits = new List<FollowerTraits>();
		}
		
		// Traits are added in enum declaration order rather than saved order, and a name repeated
		// in the saved list is added only once.
		foreach (FollowerTraits enumValue in Enum.GetValues(typeof(FollowerTraits)))
		{
			if(traits.Contains(enumValue.ToString()))
			{
				followerTraits.Add(enumValue);
			}
		}

		foreach (Actions enumValue in Enum.GetValues(typeof(Actions)))
		{
			if(enumValue.ToString() == currentAction)
			{
				this.currentAction = enumValue;
				break;
			}
		}
		
		foreach (Task enumValue in Enum.GetValues(typeof(Task)))
		{
			if(enumValue.ToString() == taskAssigned)
			{
				this.taskAssigned = enumValue;
				break;
			}
		}
		
		foreach (InventionTypes enumValue in Enum.GetValues(typeof(InventionTypes)))
		{
			if(enumValue.ToString() == currentInventionAssigned)
			{
				this.currentinventionAssigned = enumValue;
				break;
			}
		}
		
		// Weapons are rebuilt as new Weapon instances from their WeaponType name; an unmatched
		// name, including an empty one, leaves that slot null.
		foreach (WeaponType enumValue in Enum.GetValues(typeof(WeaponType)))
		{
			if(enumValue.ToString() == meleeWeapon)
			{
				this.currentMeleeWeapon = new Weapon(enumValue);
				break;
			}
		}
		
		foreach (WeaponType enumValue in Enum.GetValues(typeof(WeaponType)))
		{
			if(enumValue.ToString() == rangedWeapon)
			{
				this.currentRangedWeapon = new Weapon(enumValue);
				break;
			}
		}
		
		// Only the exact text "True", which is what bool.ToString produces, sets Buried; "true" or
		// anything else reads as false.
		if(buried == "True")
		{
			this.Buried = true;
		}
		else
		{
			this.Buried = false;
		}
		
		// Update Portrait
		string playerName = followerGivenName + followerFamilyName;		
		// GameObject.Find returns null when no scene object has this name, so the scene must
		// contain a DialogGUI object with a DialogGUI component.
		Dictionary<string, Texture2D> charaterPortraits = GameObject.Find("DialogGUI").GetComponent<DialogGUI>().portraitsDictionary;
		followerTexture = (Texture)Resources.Load("UI/Portraits/Tiny/"+ playerName + "Tiny");
		followerTexturehover = (Texture)Resources.Load("UI/Portraits/Tiny/"+ playerName + "Tiny");
		followerTextureselected = (Texture)Resources.Load("UI/Portraits/Tiny/"+ playerName + "Tiny");	
		followerTextureTiny = (Texture)Resources.Load("UI/Portraits/Tiny/"+ playerName + "Tiny");	
		followerTextureTinyGreyed = (Texture)Resources.Load("UI/Portraits/Tiny/"+ playerName + "TinyDead");			
		followerTextureSmall = (Texture)Resources.Load("UI/Portraits/Small/"+ playerName + "Small");
		followerTextureSmallGreyed = (Texture)Resources.Load("UI/Portraits/Small/"+ playerName + "SmallDead");
		followerTextureMedium = (Texture)Resources.Load("UI/Portraits/Medium/"+ playerName + "Medium");
		followerTextureMediumGreyed = (Texture)Resources.Load("UI/Portraits/Medium/"+ playerName + "MediumDead");
		// Same fallback as the first constructor; it uses the gender parsed above, so the gender
		// loop must run before this point.
		if(followerTexture == null)
		{
			if(isPlayer)
			{
				if(followerGender == FollowerGender.Female)
				{
					followerTexture = (Texture)Resources.Load("UI/Portraits/Tiny/PlayerFemaleTiny");
					followerTexturehover = (Texture)Resources.Load("UI/Portraits/Tiny/PlayerFemaleTiny");
					followerTextureselected = (Texture)Resources.Load("UI/Portraits/Tiny/PlayerFemaleTiny");
					followerTextureTiny = (Texture)Resources.Load("UI/Portraits/Tiny/PlayerFemaleTiny");
					followerTextureTinyGreyed = (Texture)Resources.Load("UI/Portraits/Tiny/PlayerFemaleTinyDead");
					followerTextureSmall = (Texture)Resources.Load("UI/Portraits/Small/PlayerFemaleSmall");
					followerTextureSmallGreyed = (Texture)Resources.Load("UI/Portraits/Small/PlayerFemaleSmallDead");
					followerTextureMedium = (Texture)Resources.Load("UI/Portraits/Medium/PlayerFemaleMedium");
					followerTextureMediumGreyed = (Texture)Resources.Load("UI/Portraits/Medium/PlayerFemaleMediumDead");
				}
				else
				{
					followerTexture = (Texture)Resources.Load("UI/Portraits/Tiny/PlayerMaleTiny");
					followerTexturehover = (Texture)Resources.Load("UI/Portraits/Tiny/PlayerMaleTiny");
					followerTextureselected = (Texture)Resources.Load("UI/Portraits/Tiny/PlayerMaleTiny");
					followerTextureTiny = (Texture)Resources.Load("UI/Portraits/Tiny/PlayerMaleTiny");
					followerTextureTinyGreyed = (Texture)Resources.Load("UI/Portraits/Tiny/PlayerMaleTinyDead");
					followerTextureSmall = (Texture)Resources.Load("UI/Portraits/Small/PlayerMaleSmall");
					followerTextureSmallGreyed = (Texture)Resources.Load("UI/Portraits/Small/PlayerMaleSmallDead");
					followerTextureMedium = (Texture)Resources.Load("UI/Portraits/Medium/PlayerMaleMedium");
					followerTextureMediumGreyed = (Texture)Resources.Load("UI/Portraits/Medium/PlayerMaleMediumDead");
				}
			}
			else
			{
				if(followerGender == FollowerGender.Female)
				{
					followerTexture = (Texture)Resources.Load("UI/Portraits/Tiny/DefaultFemaleTiny");
					followerTexturehover = (Texture)Resources.Load("UI/Portraits/Tiny/DefaultFemaleTiny");
					followerTextureselected = (Texture)Resources.Load("UI/Portraits/Tiny/DefaultFemaleTiny");
					followerTextureTiny = (Texture)Resources.Load("UI/Portraits/Tiny/DefaultFemaleTiny");
					followerTextureTinyGreyed = (Texture)Resources.Load("UI/Portraits/Tiny/DefaultFemaleTinyDead");
					followerTextureSmall = (Texture)Resources.Load("UI/Portraits/Small/DefaultFemaleSmall");
					followerTextureSmallGreyed = (Texture)Resources.Load("UI/Portraits/Small/DefaultFemaleSmallDead");
					followerTextureMedium = (Texture)Resources.Load("UI/Portraits/Medium/DefaultFemaleMedium");
					followerTextureMediumGreyed = (Texture)Resources.Load("UI/Portraits/Medium/DefaultFemaleMediumDead");
				}
				else
				{
					followerTexture = (Texture)Resources.Load("UI/Portraits/Tiny/DefaultMaleTiny");
					followerTexturehover = (Texture)Resources.Load("UI/Portraits/Tiny/DefaultMaleTiny");
					followerTextureselected = (Texture)Resources.Load("UI/Portraits/Tiny/DefaultMaleTiny");
					followerTextureTiny = (Texture)Resources.Load("UI/Portraits/Tiny/DefaultMaleTiny");
					followerTextureTinyGreyed = (Texture)Resources.Load("UI/Portraits/Tiny/DefaultMaleTinyDead");
					followerTextureSmall = (Texture)Resources.Load("UI/Portraits/Small/DefaultMaleSmall");
					followerTextureSmallGreyed = (Texture)Resources.Load("UI/Portraits/Small/DefaultMaleSmallDead");
					followerTextureMedium = (Texture)Resources.Load("UI/Portraits/Medium/DefaultMaleMedium");
					followerTextureMediumGreyed = (Texture)Resources.Load("UI/Portraits/Medium/DefaultMaleMediumDead");
				}
			}
		}
		
		// Stats come from the parsed type, so an unmatched type name gives stats for the enum's
		// default value.
		followerTypeStats = new FollowerTypeStats(followerType);
		changed = false;
	}
	
	/// <summary>
	/// Plain accessor with no checks; the loading constructor sets this and MeatAssigned through
	/// the properties from parsed save values.
	/// </summary>
	public int RationsAssigned
	{
		get
		{
			return rationsAssigned;
		}
		set
		{
			rationsAssigned = value;
		}
	}
	
	public int MeatAssigned
	{
		get
		{
			return meatAssigned;
		}
		set
		{
			meatAssigned = value;
		}
	}
	
	
	public int ExtraRationsCounter
	{
		get
		{
			return extraRationsCounter;
		}
		set
		{
			extraRationsCounter = value;
		}
	}
	
	public InventionTypes CurrentinventionAssigned
	{
		get
		{
			return currentinventionAssigned;
		}
		set
		{
			currentinventionAssigned = value;
		}
	}
	
	public int SelectedContructionItem
	{
		get
		{
			return selectedContructionItem;
		}
		set
		{
			selectedContructionItem = value;
		}
	}
	
	
	public Actions CurrentAction
	{
		get
		{
			return currentAction;
		}
		set
		{
			currentAction = value;
		}
	}
	
	
	/// <summary>
	/// Set through this property by the loading constructor from the saved text.
	/// </summary>
	public bool Buried
	{
		get
		{
			return buried;
		}
		set
		{
			buried = value;
		}
	}
	
	/// <summary>
	/// A plain reference to another member; setting it does not set that member's DoctorAssigned,
	/// so callers keep the two sides in step.
	/// </summary>
	public Follower PatientAssigned
	{
		get
		{
			return patientAssigned;
		}
		set
		{
			patientAssigned = value;
		}
	}
	
	public Follower DoctorAssigned
	{
		get
		{
			return doctorAssigned;
		}
		set
		{
			doctorAssigned = value;
		}
	}
	
	public int MeleeAccuracy
	{
		get
		{
			// The rank bonus acts as a percentage of the base: base 60 at Veteran (10) gives 60 +
			// 0.6 * 10 = 66. Base 55 at ManAtArms (5) gives 57.75, which the int cast truncates to
			// 57.
			return (int)(followerTypeStats.meleeAccuracy + (((float)followerTypeStats.meleeAccuracy/100)*(float)RankBonus()));
		}
	}
	
	public int RangedAccuracy
	{
		get
		{
			// Same percentage rule applied to the ranged base.
			return (int)(followerTypeStats.rangedAccuracy + (((float)followerTypeStats.rangedAccuracy/100)*(float)RankBonus()));
		}
	}
	
	public int Defence
	{
		get
		{
			// Unlike accuracy, the rank bonus is added flat here: base 10, armour level 3 and
			// Sergeant (15) give 28.
			return followerTypeStats.defence + equipmentArmour + RankBonus();
		}
	}
	
	public int Endurance
	{
		get
		{
			int endurance = followerTypeStats.endurance;
			// Hardened adds 10 and Weakened takes 10 away, so a member with both stays at the base
			// value.
			if(listPassiveAbilities.Contains("Hardened"))
			{
				endurance += 10;
			}
			if(listPassiveAbilities.Contains("Weakened"))
			{
				endurance -= 10;
			}

			return endurance;
		}
	}
	
	
	public int Speed
	{
		get
		{
			int speed = followerTypeStats.speed;
			// Strider adds one to the base speed; no other ability changes it here.
			if(listPassiveAbilities.Contains("Strider"))
			{
				speed += 1;
			}
			return speed;
		}
	}
	
	public Weapon CurrentMeleeWeapon
	{
		get
		{
			return currentMeleeWeapon;
		}
		set
		{
			currentMeleeWeapon = value;
		}
	}
	
	public Weapon CurrentRangedWeapon
	{
		get
		{
			return currentRangedWeapon;
		}
		set
		{
			currentRangedWeapon = value;
		}
	}	
	
	public int MaxEquipmentMelee
	{
		get
		{
			// Lieutenant, Sergeant and Veteran share the veteran cap, ManAtArms has its own, and
			// Recruit or any other rank falls through to the recruit cap.
			if(followerRank == FollowerRank.Lieutenant)
			{
				return followerTypeStats.maxEquipmentMeleeVeteran;
			}
			if(followerRank == FollowerRank.Sergeant)
			{
				return followerTypeStats.maxEquipmentMeleeVeteran;
			}
			if(followerRank == FollowerRank.Veteran)
			{
				return followerTypeStats.maxEquipmentMeleeVeteran;
			}
			if(followerRank == FollowerRank.ManAtArms)
			{
				return followerTypeStats.maxEquipmentMeleeManAtArms;
			}
			return followerTypeStats.maxEquipmentMeleeRecruit;
		}
	}
			
	public int MaxEquipmentRanged
	{
		get
		{
			// Same rank tiers as the melee cap.
			if(followerRank == FollowerRank.Lieutenant)
			{
				return followerTypeStats.maxEquipmentRangedVeteran;
			}
			if(followerRank == FollowerRank.Sergeant)
			{
				return followerTypeStats.maxEquipmentRangedVeteran;
			}
			if(followerRank == FollowerRank.Veteran)
			{
				return followerTypeStats.maxEquipmentRangedVeteran;
			}
			if(followerRank == FollowerRank.ManAtArms)
			{
				return followerTypeStats.maxEquipmentRangedManAtArms;
			}
			return followerTypeStats.maxEquipmentRangedRecruit;
		}
	}
	
	public int MaxEquipmentArmour
	{
		get
		{
			// Same rank tiers as the melee cap.
			if(followerRank == FollowerRank.Lieutenant)
			{
				return followerTypeStats.maxEquipmentArmourVeteran;
			}
			if(followerRank == FollowerRank.Sergeant)
			{
				return followerTypeStats.maxEquipmentArmourVeteran;
			}
			if(followerRank == FollowerRank.Veteran)
			{
				return followerTypeStats.maxEquipmentArmourVeteran;
			}
			if(followerRank == FollowerRank.ManAtArms)
			{
				return followerTypeStats.maxEquipmentArmourManAtArms;
			}
			return followerTypeStats.maxEquipmentArmourRecruit;
		}
	}
	
	
	
	/// <summary>
	/// Returns the live list, so callers that add or remove names change Endurance and Speed
	/// straight away.
	/// </summary>
	public List<string> ListPassiveAbilities
	{
		get
		{
			return listPassiveAbilities;
		}
	}
		
	/// <summary>
	/// These skill setters accept any value; no range check and no spending of AvailableSkillPoints
	/// happens here.
	/// </summary>
	public int SkillGuarding
	{
		get
		{
			return skillGuarding;
		}
		set
		{
			skillGuarding = value;
		}
	}
		
	public int SkillPatrolling
	{
		get
		{
			return skillPatrolling;
		}
		set
		{
			skillPatrolling = value;
		}
	}
	
	
	public int SkillHunting 
	{
		get 
		{
			return skillHunting;
		}
		
		set
		{
			skillHunting = value;
		}
	}
	
	
	public int SkillHerbalism
	{
		get 
		{
			return skillHebalism;
		}
		
		set
		{
			skillHebalism = value;
		}
	}
	
	
	public int SkillTinkering
	{
		get 
		{
			return skillTinkering;
		}
		
		set
		{
			skillTinkering = value;
		}
	}
	
	
	
	public int AvailableSkillPoints
	{
		get 
		{
			return availableSkillPoints;
		}
		
		set
		{
			availableSkillPoints = value;
		}
	}
	
	/// <summary>
	/// The equipment setters do not clamp to the MaxEquipment caps; EquipmentArmour feeds Defence
	/// directly.
	/// </summary>
	public int EquipmentArmour
	{
		get
		{
			return equipmentArmour;
		}
		set
		{
			equipmentArmour = value;
		}
	}
	
	public int EquipmentMelee
	{
		get
		{
			return equipmentMelee;
		}
		set
		{
			equipmentMelee = value;
		}
	}
	
	public int EquipmentRanged
	{
		get
		{
			return equipmentRanged;
		}
		set
		{
			equipmentRanged = value;
		}
	}
	
	public string GetFamilyName()
	{
		// An empty family name falls back to the given name, so single-named members still return
		// a name; only string.Empty is checked.
		if(followerFamilyName == string.Empty)
		{
			return followerGivenName;
		}
		return followerFamilyName;
	}
	
	public string GetFullName()
	{
		// Single-named members get the given name alone, without a trailing space.
		if(followerFamilyName == string.Empty)
		{
			return followerGivenName;
		}
		return followerGivenName + " " + followerFamilyName;
	}
	
	public string GetBonusInformation()
	{
		// Switches on the type's name string; types without a case, such as Champion or Warrior,
		// get an empty string.
		switch(followerType.ToString())
		{			
		case "Doctor":
			return "+1 Treatment";
		case "Hunter":
			return "+5 Hunting";
		case "Scout":
			return "+1 Move";
		case "Scholar":
			return "+5 Diplomacy";
		case "Soldier":
			return "+5 Combat";
		default:
			return "";
		}
	}
	

	public string InjuryDesc()
	{
		string title = "";
		// A dead member reports its cause whatever injuryLevel holds.
		if(followerState == FollowerState.Dead)
		{
			return "Dead: " + injuryType;
		}
		// Levels 1 to 5 pick a severity word; any other level, including 0, negatives or 6,
		// returns Healthy and ignores injuryType.
		switch(injuryLevel)
		{
		case 1:
			// Poisoned and Diseased take the adverb form: level 3 Poisoned gives "Severely
			// poisoned", while level 3 with a type "Burn" gives "Severe burn".
			if(injuryType == "Poisoned" || injuryType == "Diseased")
			{
				title = "Harmlessly";
			}
			else
			{
				title = "Harmless";
			}
			break;
		case 2:
			if(injuryType == "Poisoned" || injuryType == "Diseased")
			{
				title = "Moderately";
			}
			else
			{
				title = "Moderate";
			}
			break;
		case 3:
			if(injuryType == "Poisoned" || injuryType == "Diseased")
			{
				title = "Severely";
			}
			else
			{
				title = "Severe";
			}
			break;
		case 4:
			if(injuryType == "Poisoned" || injuryType == "Diseased")
			{
				title = "Critically";
			}
			else
			{
				title = "Critical";
			}
			break;
		case 5:
			if(injuryType == "Poisoned" || injuryType == "Diseased")
			{
				title = "Fatally";
			}
			else
			{
				title = "Fatal";
			}			
			break;
		default:
			return "Healthy";
		}
		// Reached only for levels 1 to 5, where injuryType must be non-null for ToLower to run.
		return title + " " + injuryType.ToLower();
	}
	
	/// <summary>
	/// Negative morale is judged relative to the player's leadership; zero and positive morale use
	/// fixed thresholds.
	/// </summary>
	public string MoraleDesc(PlayerInfo player)
	{		
		int leadership = player.statLeadership;		
		if(followerMorale < 0)
		{			
			// Morale -6 with leadership 10 gives -0.6, which is past -0.5 but not -0.9, so
			// Dismayed. Morale -2 gives -0.2, Disillusioned. Morale -1 with leadership 20 gives
			// -0.05, Hesitant. With leadership 0 the float division gives negative infinity, so
			// any negative morale reads Mutinous.
			float torale = (float)followerMorale/(float)leadership;
			
			if(torale <=-0.9)
			{
				return "Mutinous";
			}
			if(torale <=-0.5)
			{
				return "Dismayed";
			}
			if(torale <=-0.1)
			{
				return "Disillusioned";
			}
			return "Hesitant";
		}
		// Positive thresholds are strict: 11 and above is Devoted, 8 to 10 Unwavering, 5 to 7
		// Enthusiastic and 2 to 4 Loyal, while 0 and 1 fall through to Hesitant.
		if(followerMorale > 10)
		{
			return "Devoted";
		}
		if (followerMorale > 7)
		{
			return "Unwavering";
		}
		if (followerMorale > 4)
		{
			return "Enthusiastic";
		}
		if (followerMorale > 1)
		{
			return "Loyal";
		}
		
		return "Hesitant";
	}
	
	private int RankBonus()
	{
		// The bonus grows by 5 per rank above Recruit; Recruit and any other rank give 0. Accuracy
		// uses it as a percentage and Defence adds it flat.
		switch(followerRank)
		{
		case(FollowerRank.ManAtArms):
			return 5;
		case(FollowerRank.Veteran):
			return 10;
		case(FollowerRank.Sergeant):
			return 15;
		case(FollowerRank.Lieutenant):
			return 20;
		default:
			return 0;
		}
	}
	
	
	
	
	
	/// <summary>
	/// Overwrites all five skills for each listed type; types without a case, such as Player or
	/// None, keep the skill values they already had. Only the first constructor calls it.
	/// </summary>
	public void AssignStartingSkills()
	{
		// Every listed type gets 12 points in total, e.g. Soldier 6 + 4 + 2, except Civilian with
		// 18.
		switch (followerType) 
		{
		case FollowerType.Soldier:
			skillGuarding = 6;
			skillPatrolling = 4;
			skillHunting = 2;
			skillHebalism = 0;
			skillTinkering = 0;
			break;
		case FollowerType.Scout:
			skillGuarding = 4;
			skillPatrolling = 6;
			skillHunting = 2;
			skillHebalism = 0;
			skillTinkering = 0;
			break;
		case FollowerType.Hunter:
			skillGuarding = 2;
			skillPatrolling = 2;
			skillHunting = 6;
			skillHebalism = 0;
			skillTinkering = 2;
			break;
		case FollowerType.Doctor:
			skillGuarding = 0;
			skillPatrolling = 0;
			skillHunting = 2;
			skillHebalism = 6;
			skillTinkering = 4;
			break;
		case FollowerType.Scholar:
			skillGuarding = 0;
			skillPatrolling = 0;
			skillHunting = 2;
			skillHebalism = 4;
			skillTinkering = 6;
			break;
		case FollowerType.Champion:
			skillGuarding = 6;
			skillPatrolling = 4;
			skillHunting = 2;
			skillHebalism = 0;
			skillTinkering = 0;
			break;
		case FollowerType.Warrior:
			skillGuarding = 4;
			skillPatrolling = 6;
			skillHunting = 2;
			skillHebalism = 0;
			skillTinkering = 0;
			break;
		case FollowerType.Trapper:
			skillGuarding = 2;
			skillPatrolling = 4;
			skillHunting = 6;
			skillHebalism = 0;
			skillTinkering = 0;
			break;
		case FollowerType.Shaman:
			skillGuarding = 0;
			skillPatrolling = 0;
			skillHunting = 2;
			skillHebalism = 8;
			skillTinkering = 2;
			break;
		case FollowerType.Amazon:
			skillGuarding = 0;
			skillPatrolling = 6;
			skillHunting = 6;
			skillHebalism = 0;
			skillTinkering = 0;
			break;
		case FollowerType.Civilian:
			skillGuarding = 0;
			skillPatrolling = 0;
			skillHunting = 6;
			skillHebalism = 6;
			skillTinkering = 6;
			break;
		}
	}
	
	
	
	/// <summary>
	/// Replaces all nine portrait textures with a fixed resource set chosen by type and gender,
	/// ignoring the member's own names. None and Player return without touching any texture. There
	/// is no fallback, so a missing asset leaves that texture null.
	/// </summary>
	public void AssignMultiplayerPortrait()
	{
		string playerName = string.Empty;
		
		switch (followerType) 
		{
		case FollowerType.Amazon:
			playerName = "Citlalli";
			break;
		case FollowerType.Champion:
			playerName = "Coyotl";
			break;
		case FollowerType.Civilian:
			// In this and each later two-way choice, any gender other than Male takes the second
			// resource set.
			if(followerGender == FollowerGender.Male)
			{
				playerName = "DefaultMale";
			}
			else
			{
				playerName = "DefaultFemale";
			}
			break;
		case FollowerType.Doctor:
			if(followerGender == FollowerGender.Male)
			{
				playerName = "PedroAlvarado";
			}
			else
			{
				playerName = "TeresaSanchez";
			}
			break;
		case FollowerType.Hunter:
			if(followerGender == FollowerGender.Male)
			{
				playerName = "AlejandroPintado";
			}
			else
			{
				playerName = "AdrianaCervera";
			}
			break;
		case FollowerType.None:			
			return;
		case FollowerType.Player:			
			return;
		case FollowerType.Scholar:
			if(followerGender == FollowerGender.Male)
			{
				playerName = "JulioBarreto";
			}
			else
			{
				playerName = "MercedesValiente";
			}
			break;
		case FollowerType.Scout:
			if(followerGender == FollowerGender.Male)
			{
				playerName = "FranciscoFigueroa";
			}
			else
			{
				playerName = "AnaVidal";
			}
			break;
		case FollowerType.Shaman:
			if(followerGender == FollowerGender.Male)
			{
				// Both genders get the same resource set for Shaman.
				playerName = "Atl";
			}
			else
			{
				playerName = "Atl";
			}
			break;
		case FollowerType.Soldier:
			if(followerGender == FollowerGender.Male)
			{
				playerName = "BernardoTrevino";
			}
			else
			{
				playerName = "RitaMartinez";
			}
			break;
		case FollowerType.Trapper:
			if(followerGender == FollowerGender.Male)
			{
				playerName = "Cacama";
			}
			else
			{
				playerName = "Tayanna";
			}
			break;
		case FollowerType.Warrior:
			if(followerGender == FollowerGender.Male)
			{
				playerName = "Necalli";
			}
			else
			{
				playerName = "Anacaona";
			}
			break;
		}
		
		// Loads the same nine paths as the constructors: the tiny image is reused for the base,
		// hover and selected fields, and each greyed variant adds a Dead suffix.
		followerTexture = (Texture)Resources.Load("UI/Portraits/Tiny/"+ playerName + "Tiny");
		followerTexturehover = (Texture)Resources.Load("UI/Portraits/Tiny/"+ playerName + "Tiny");
		followerTextureselected = (Texture)Resources.Load("UI/Portraits/Tiny/"+ playerName + "Tiny");	
		followerTextureTiny = (Texture)Resources.Load("UI/Portraits/Tiny/"+ playerName + "Tiny");	
		followerTextureTinyGreyed = (Texture)Resources.Load("UI/Portraits/Tiny/"+ playerName + "TinyDead");			
		followerTextureSmall = (Texture)Resources.Load("UI/Portraits/Small/"+ playerName + "Small");
		followerTextureSmallGreyed = (Texture)Resources.Load("UI/Portraits/Small/"+ playerName + "SmallDead");
		followerTextureMedium = (Texture)Resources.Load("UI/Portraits/Medium/"+ playerName + "Medium");
		followerTextureMediumGreyed = (Texture)Resources.Load("UI/Portraits/Medium/"+ playerName + "MediumDead");
	}
	
	
	/// <summary>
	/// Returns the same field as the CurrentAction getter.
	/// </summary>
	public Actions GetAction()
	{
		return this.currentAction;
	}
}
