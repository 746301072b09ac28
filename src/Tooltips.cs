/*
 * Holds the game's English tooltip strings in a string-keyed dictionary that the constructor
 * fills. It exports them to a per-language XML file under the user's data folder, together with a
 * long hand-written list of button, label and enum names. A second export collects the display
 * names of the EventInfo and MarkerInfo objects in the loaded scene into another XML file. Both
 * exports rebuild the shared save directory path from the running platform and create that folder
 * before writing. The two promotion methods turn a follower type and rank into ability text: they
 * ask the LanguageHandler component on the OptionsMenu object for a fixed tooltip key, then
 * replace the [HOTKEY] placeholder with a dash.
 */
using UnityEngine;
using System;
using System.Xml;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// A plain C# class, not a MonoBehaviour, so it is created with new rather than attached to a
/// GameObject. It still calls Unity APIs such as GameObject.Find and FindObjectsOfType, so it has
/// to be constructed and used on Unity's main thread. It also needs a scene in which an active
/// object named OptionsMenu carries a LanguageHandler.
/// </summary>
public class Tooltips {

	/// <summary>
	/// English text keyed by identifier. The keys serve as XML element names in SaveInXML and as
	/// the keys the promotion methods pass to LanguageHandler.ShowTranslation. Values may contain
	/// \n line breaks, spans marked with asterisks and bracketed placeholders such as [HOTKEY],
	/// [NAME], [TASK] and [Stack]. Apart from [HOTKEY] in the promotion methods, this class never
	/// replaces any of them.
	/// </summary>
	Dictionary<string, string> tooltipDictionary;
	/// <summary>
	/// Target directory for both XML exports. Each save method overwrites it from the current
	/// platform before writing, so between calls it holds only the last computed path. It is null
	/// until a save method has run.
	/// </summary>
	string saveDirectoryPath;
	/// <summary>
	/// Cached LanguageHandler from the OptionsMenu object. The constructor sets it as its last
	/// step. Both promotion methods look it up again whenever it compares equal to null, and
	/// Unity's overloaded null check also reports a destroyed component as null.
	/// </summary>
	LanguageHandler _languageHandler;

	/// <summary>
	/// Fills the dictionary with every tooltip entry and then resolves the LanguageHandler, in that
	/// order. Dictionary.Add throws ArgumentException on a key already present, so reusing any key
	/// from this list makes the constructor throw before the handler lookup runs. To change an
	/// entry, edit its existing line rather than adding a second Add with the same key. The handler
	/// lookup at the end needs an active OptionsMenu object, or GetComponent is called on a null
	/// result.
	/// </summary>
	public Tooltips () {

		// Each instance builds its own dictionary, so changes made through TooltipDictionary on
		// one Tooltips object do not reach another. Keys use the default string comparer, which is
		// ordinal and case-sensitive, so "traitProud" and "TraitProud" would be two separate
		// entries.
		this.tooltipDictionary = new Dictionary<string, string>();

		//Main HUD tooltips
		this.tooltipDictionary.Add("mainHUDCamping", "Make Camp [HOTKEY]");
		// World-map HUD texts. [HOTKEY] marks where a bound key belongs and stays in the stored
		// value. The disabled camping message is a separate key next to the normal one rather than
		// a variant chosen by a flag.
		this.tooltipDictionary.Add("mainHUDCampingDisabled", "You cannot make camp in towns");
		this.tooltipDictionary.Add("mainHUDOpenMap", "Open Map [HOTKEY]");
		this.tooltipDictionary.Add("mainHUDMainMenu", "Game Menu (Escape)");
		this.tooltipDictionary.Add("mainHUDInfo", "Objectives and Character [HOTKEY]");
		this.tooltipDictionary.Add("mainHUDInventory", "Inventory [HOTKEY]");
		this.tooltipDictionary.Add("mainHUDFollowers", "Party [HOTKEY]");
		this.tooltipDictionary.Add("mainHUDMoves", "Moves Left");
		this.tooltipDictionary.Add("mainHUDDays", "Days Passed");
		this.tooltipDictionary.Add("mainHUDRations", "Rations");
		// define the Battle HUD tooltips
		this.tooltipDictionary.Add("battleHUDEndTurn", "END TURN [HOTKEY]");
		// Battle HUD button texts. The three main buttons are stored in capitals exactly as they
		// should read, because nothing in this class changes the case of a value.
		this.tooltipDictionary.Add("battleHUDEndPreparation", "BEGIN BATTLE [HOTKEY]");
		this.tooltipDictionary.Add("battleHUDRetreat", "RETREAT");
		this.tooltipDictionary.Add("battleHUDChangeWeapon", "Change Weapon [HOTKEY]");
		this.tooltipDictionary.Add("battleHUDCharacterInfo", "Character Info [HOTKEY]");
		// the evaluation GUI
		this.tooltipDictionary.Add("evaluationGUIEquipmentLost", "Equipment broken");

		//Personality traits
		this.tooltipDictionary.Add("traits", "Personality traits determine which decisions and events will cause each follower to gain or lose Morale.");
		// Each trait entry puts the trait name between asterisks, then \n, then the explanation.
		// The general "traits" key above has the shared explanation without a starred heading.
		// SaveInXML exports all these values verbatim, markers and newlines included.
		this.tooltipDictionary.Add("traitAggressive", "*Aggressive*\nMay gain morale when you engage an enemy in combat, but may lose morale if you pass up an opportunity to fight.");
		this.tooltipDictionary.Add("traitPeaceful", "*Peaceful*\nMay gain morale when you manage to avoid combat, but may lose morale if you deliberately seek out battle.");
		this.tooltipDictionary.Add("traitRacist", "*Racist*\nMay lose morale if you recruit followers of another ethnicity, but may gain morale if you display racism.");
		this.tooltipDictionary.Add("traitOpenminded", "*Open-Minded*\nMay gain morale if you recruit followers of another ethnicity, but may lose morale if you display racism.");
		this.tooltipDictionary.Add("traitGreedy", "*Greedy*\nMay gain morale if you gain new resources, but may in turn lose morale if you give up or lose resources.");
		this.tooltipDictionary.Add("traitAltruistic", "*Altruistic*\nMay gain morale if you give up your resources for a good cause, but may lose morale if you behave greedily.");
		this.tooltipDictionary.Add("traitCourageous", "*Courageous*\nMay gain morale if you stand your ground against a superior force, but may lose morale if you retreat from a dangerous situation.");
		this.tooltipDictionary.Add("traitCautious", "*Cautious*\nMay gain morale if you avoid dangerous situations, but may lose morale if you take unnecessary risks.");
		this.tooltipDictionary.Add("traitNarcissistic", "*Narcissistic*\nMay gain morale if chosen for a task or promoted to a higher rank, but may lose morale if passed over for promotion.");
		this.tooltipDictionary.Add("traitProud", "*Proud*\nGains morale every time you win a battle, but loses morale if you are defeated or fail to accomplish your goals.");
		this.tooltipDictionary.Add("traitPious", "*Pious*\nMay gain morale if you act in accordance with their faith, but may lose morale if you transgress against their religious creed.");
		this.tooltipDictionary.Add("traitAdventurous", "*Adventurous*\nMay gain morale every time you make a significant discovery, but may lose morale if you shy away from adventure.");
		this.tooltipDictionary.Add("traitLovesick", "*Lovesick*\nIs in love with another follower. Will gain morale if you promote their lover but lose morale if their lover dies.");
		this.tooltipDictionary.Add("traitRivalrous", "*Rivalrous*\nHas developed a rivalry with another follower. Will lose morale if you promote their ribval but gain it if their rival dies.");
		this.tooltipDictionary.Add("traitTraumatised", "*Traumatised*\nHas had their spirit broken due to a traumatic experience.");
		this.tooltipDictionary.Add("traitTreacherous", "*Treacherous*\nHas demonstrated an disconcerting lack of loyalty to your leadership.");
		this.tooltipDictionary.Add("traitMarried", "*Married*\nWill gain morale if you demonstrate fidelity but lose morale if you flirt with others.");
		//Weapon Proficiencies
		this.tooltipDictionary.Add("weaponProficiency", "Weapon proficiencies determine which weapons the follower can be assigned in the Equipment tab.");		
		//Resources
		this.tooltipDictionary.Add("resourceValuables", "*Valuables*\nA currency for trading or bribes.");
		// Short resource tooltips with a starred heading. The longer inventory-tab texts for the
		// same resources are separate entries further down under inventory keys, so changing one
		// does not change the other.
		this.tooltipDictionary.Add("resourceEquipment", "*Equipment*\nUpgrades the weapons and armour of your troops.");
		this.tooltipDictionary.Add("resourceMedicine", "*Medicine*\nUsed to treat injured expedition members.");
		this.tooltipDictionary.Add("resourceRations", "*Rations*\nFeeds your expedition members when you make camp.");
		//Materials
		this.tooltipDictionary.Add("materialWood", "*Wood*\nCrafting material for common items.");
		// Crafting materials follow the same shape as resources: a starred name, a newline and a
		// single descriptive line, under keys prefixed with material.
		this.tooltipDictionary.Add("materialMetal", "*Metal*\nCrafting material for advanced items.");
		this.tooltipDictionary.Add("materialRope", "*Rope*\nCrafting material for larger items.");
		this.tooltipDictionary.Add("materialOil", "*Oil*\nCrafting material for flammable items.");
		//Resources Inventory tabs
		this.tooltipDictionary.Add("inventoryValuables", "A currency for trading or bribes. When you return to Spain, your success is measured not only by what you've discovered, but also how many valuables you bring back with you.");
		// Unlike the resource and material entries above, the inventory-tab texts have no starred
		// heading and are full paragraphs. Some of them name other screens and tasks by their
		// displayed words, such as Followers, Herbalism and Preserve. Renaming those elsewhere in
		// the interface therefore means editing these strings by hand.
		this.tooltipDictionary.Add("inventoryEquipment", "Your equipment determines how well armed and armoured your people are in combat. You assign equipment to your people in the Followers menu. Only unassigned equipment shows up here.");
		this.tooltipDictionary.Add("inventoryMedicine", "When your expedition members are injured or fall sick, they will require medical treatment to get back on their feet. Herbs can be turned into medicine with the Herbalism task.");
		this.tooltipDictionary.Add("inventoryRations", "Each member of your expedition consumes 1 ration every time you make camp. Meat can be turned into rations with the Preserve task.");
		//Materials Inventory tabs
		this.tooltipDictionary.Add("inventoryWood", "Wood is a crafting material needed to construct most items.");
		// Material tab texts, parallel to the four material entries above but keyed with the
		// inventory prefix.
		this.tooltipDictionary.Add("inventoryMetal", "Metal from ore or salvaged equipment can be used to make advanced items.");
		this.tooltipDictionary.Add("inventoryRope", "Rope is useful for building traps or larger items.");
		this.tooltipDictionary.Add("inventoryOil", "Oil is needed to build flammable items.");
		//Resources Inventory tabs
		this.tooltipDictionary.Add("inventoryMeat", "Meat from hunting can be turned into Rations by assigning your people to the Preserve task. Any meat that isn't preserved as soon as you make camp will spoil.");
		// Meat and herbs have tab texts here but no matching resource or material entry above.
		// These two keys are their only descriptions in the dictionary.
		this.tooltipDictionary.Add("inventoryHerbs", "Herbs that you've collected on your travels can be turned into Medicine by assigning people to the Herbalism task. Unlike meat, herbs don't spoil.");
		//Skill Tooltips
		this.tooltipDictionary.Add("skillTactics", "*Tactics*\nUsed to intimidate enemies or change the starting situation in a battle to your advantage.");
		// The skill* entries describe the player's own skills. The stat* entries below reuse the
		// same starred headings with a different body, so the two sets are kept under different
		// prefixes.
		this.tooltipDictionary.Add("skillDiplomacy", "*Diplomacy*\nAffects your chances of success in negotiations and cultural exchanges.");
		this.tooltipDictionary.Add("skillHealing", "*Healing*\nReduces the medicine cost of treating injured expedition members.");
		this.tooltipDictionary.Add("skillSurvival", "*Survival*\nImproves the results of hunting, reducing daily use of rations.");
		this.tooltipDictionary.Add("skillScouting", "*Scouting*\nIncreases your daily movement and occasionally grants better information about battles.");
		this.tooltipDictionary.Add("skillLeadership", "*Leadership*\nBolsters the morale of your people, reducing the risk of mutiny.");
		//Follower Type Info
		this.tooltipDictionary.Add("statTactics", "*Tactics*\nYour Tactics skill plus 2 points for every Soldier in your expedition. Used to intimidate enemies or change the starting situation in a battle to your advantage.");
		// The stat* texts state the follower bonuses in words, for example two points per matching
		// follower type. No arithmetic in this class reads them, so a rule changed in game logic
		// leaves these sentences to be updated by hand.
		this.tooltipDictionary.Add("statDiplomacy", "*Diplomacy*\nYour Diplomacy skill plus 2 points for every Scholar in your expedition. Affects your chances of success in negotiations and cultural exchanges.");
		this.tooltipDictionary.Add("statSurvival", "*Survival*\nYour Survival skill plus 2 points for every Hunter in your expedition. Improves the results of hunting, giving you more rations.");
		this.tooltipDictionary.Add("statHealing", "*Healing*\nYour Healing skill plus 2 points for every Doctor in your expedition. Improves the results of harvesting herbs, giving you more medicine.");
		this.tooltipDictionary.Add("statScouting", "*Scouting*\nYour Scouting skill plus 2 points for every Scout in your expedition. The higher your Scouting, the farther you can move every day.");
		this.tooltipDictionary.Add("statLeadership", "*Leadership*\nYour Leadership skill plus 1 point for every Veteran, 3 for each Sergeant, and 5 for a Lieutenant. Bolsters the morale of your people, reducing the risk of mutiny.");
		//Ranks
		this.tooltipDictionary.Add("rankRecruit", "Recruit");
		// Each rank has a bare name plus a Full variant with the XP threshold in its heading.
		// Every rank above Recruit also has a Promote variant that moves the cost to a final "Cost
		// to promote" line. Each threshold therefore appears twice: Veteran's 300, for instance,
		// is in both the Full heading and the Promote cost line, and both must change together.
		this.tooltipDictionary.Add("rankRecruitFull", "*Recruit*\nYour basic inexperienced troops. No bonuses.");
		this.tooltipDictionary.Add("rankManAtArms", "Man-At-Arms");
		this.tooltipDictionary.Add("rankManAtArmsFull", "*Man-At-Arms (100 XP)*\n+5% Attack, +5 Defence. Unlocks medium equipment tier.");
		this.tooltipDictionary.Add("rankManAtArmsPromote", "*Man-At-Arms*\n+5% Attack, +5 Defence. Unlocks medium equipment tier.\nCost to promote: 100 experience");
		this.tooltipDictionary.Add("rankVeteran", "Veteran");
		this.tooltipDictionary.Add("rankVeteranFull", "*Veteran (300 XP)*\n+10% Attack, +10 Defence, +1 to your Leadership. Unlocks highest equipment tier.");
		this.tooltipDictionary.Add("rankVeteranPromote", "*Veteran*\n+10% Attack, +10 Defence, +1 to your Leadership. Unlocks highest equipment tier.\nCost to promote: 300 experience");
		this.tooltipDictionary.Add("rankSergeant", "Sergeant");
		this.tooltipDictionary.Add("rankSergeantFull", "*Sergeant (600 XP)*\n+15% Attack, +15 Defence, +3 to your Leadership. Maximum 2 Sergeants allowed.");
		this.tooltipDictionary.Add("rankSergeantPromote", "*Sergeant*\n+15% Attack, +15 Defence, +3 to your Leadership. Maximum 2 Sergeants allowed.\nCost to promote: 600 experience");
		this.tooltipDictionary.Add("rankLieutenant", "Lieutenant");
		this.tooltipDictionary.Add("rankLieutenantFull", "*Lieutenant (1000 XP)*\n+20% Attack, +20 Defence, +5 to your Leadership. Maximum 1 Lieutenant allowed.");
		this.tooltipDictionary.Add("rankLieutenantPromote", "*Lieutenant*\n+20% Attack, +20 Defence, +5 to your Leadership. Maximum 1 Lieutenant allowed.\nCost to promote: 1000 experience");
		// Both values start with \n\n, so concatenating one after other text, such as a Promote
		// entry, leaves a blank line between them. Without that prefix the message would run
		// straight on from the previous sentence.
		this.tooltipDictionary.Add("errorPromotionSergeantLimit", "\n\nYou already have two Sergeants in your expedition.");
		this.tooltipDictionary.Add("errorPromotionLieutenantLimit", "\n\nYou already have a Lieutenant in your expedition.");
		// character info panel
		this.tooltipDictionary.Add("characterEndurance", "Every attack reduces a character's Endurance. If the Endurance reaches 0, the character will become incapacitated.");
		// Character-panel explanations. They refer to the Armour, Melee and Ranged equipment
		// scores, which the three equipment* entries that follow describe with starred headings.
		this.tooltipDictionary.Add("characterDefence", "Defence (including Equipment assigned to the character's Armour score) and the result is subtracted as a percentage from all damage sustained.");
		this.tooltipDictionary.Add("characterAttackMelee", "The damage dealt by a melee attack is the character's Attack plus the weapon's damage including Equipment assigned to their Melee score. The Critical Hit chance is half the character's morale and the damage multiplier is determined by the weapon type.");
		this.tooltipDictionary.Add("characterAttackRanged", "The character's ranged Accuracy determines the chance to hit at point blank range. If the attack is successful, the weapon's damage is applied including Equipment assigned to their Ranged score. The Critical Hit chance is half the character's morale and the damage multiplier is determined by the weapon type.");
		this.tooltipDictionary.Add("characterMovement", "How many spaces a character can move each turn during a battle. Characters may move twice if they don't attack.");
		this.tooltipDictionary.Add("equipmentMelee", "*Melee Weapon*\nImproves Melee Damage");
		this.tooltipDictionary.Add("equipmentRanged", "*Ranged Weapon*\nImproves Ranged Damage");
		this.tooltipDictionary.Add("equipmentArmour", "*Armour*\nImproves Defence");
		//Camp Skills
		this.tooltipDictionary.Add("campSkillGuarding", "Determines the character's effectiveness when assigned to Guard the camp.");
		// Per-character camp skill descriptions, in the same order as the labels packed into
		// skillLabels further down: Guarding, Patrolling, Hunting, Herbalism, Tinkering.
		this.tooltipDictionary.Add("campSkillPatrolling", "Determines the character's chance to discover something when sent on Patrol.");
		this.tooltipDictionary.Add("campSkillHunting", "Raises the amount of Meat you get when assigning the character to Hunt, and determines the amount of Meat the character can Preserve.");
		this.tooltipDictionary.Add("campSkillHerbalism", "Determines the amount of Herbs the character can turn into Medicine each night.");
		this.tooltipDictionary.Add("campSkillTinkering", "Decreases the materials needed to construct items and the time needed to complete upgrades.");
		//Follower Types
		this.tooltipDictionary.Add("characterTypeSoldier", "Soldier");
		// Follower types come in pairs: a bare name, then a Full variant with a starred heading
		// that puts the skill bonus first. Some types reuse another's body text under a different
		// heading, for example Champion and Soldier, Trapper and Hunter, and Shaman and Doctor.
		this.tooltipDictionary.Add("characterTypeSoldierFull", "*Soldier*\n+2 to Tactics. Slow but tough melee fighters. Poor aim in ranged combat.");
		this.tooltipDictionary.Add("characterTypeHunter", "Hunter");
		this.tooltipDictionary.Add("characterTypeHunterFull", "*Hunter*\n+2 to Survival. Accurate and lethal shooters, but vulnerable and weak in melee.");
		this.tooltipDictionary.Add("characterTypeScout", "Scout");
		this.tooltipDictionary.Add("characterTypeScoutFull", "*Scout*\n+2 to Scouting. Fast and lethal melee fighters, but cannot use ranged weapons.");
		this.tooltipDictionary.Add("characterTypeDoctor", "Doctor");
		this.tooltipDictionary.Add("characterTypeDoctorFull", "*Doctor*\n+2 to Healing. Poor fighters but useful support units that can restore Endurance or revive incapacitated troops.");
		this.tooltipDictionary.Add("characterTypeScholar", "Scholar");
		this.tooltipDictionary.Add("characterTypeScholarFull", "*Scholar*\n+2 to Diplomacy. Useful support units that can add a lot of flexibility to your force.");
		this.tooltipDictionary.Add("characterTypeChampion", "Champion");
		this.tooltipDictionary.Add("characterTypeChampionFull", "*Champion*\n+2 to Tactics. Slow but tough and strong melee fighters. Poor aim in ranged combat.");
		this.tooltipDictionary.Add("characterTypeTrapper", "Trapper");
		this.tooltipDictionary.Add("characterTypeTrapperFull", "*Trapper*\n+2 to Survival. Accurate and lethal shooters, but vulnerable and weak in melee.");
		this.tooltipDictionary.Add("characterTypeWarrior", "Warrior");
		this.tooltipDictionary.Add("characterTypeWarriorFull", "*Warrior*\n+2 to Scouting. Fast and lethal melee fighters. Poor aim in ranged combat.");
		this.tooltipDictionary.Add("characterTypeShaman", "Shaman");
		this.tooltipDictionary.Add("characterTypeShamanFull", "*Shaman*\n+2 to Healing. Poor fighters but useful support units that can restore Endurance or revive incapacitated troops.");
		this.tooltipDictionary.Add("characterTypeCivilian", "Civilian");
		this.tooltipDictionary.Add("characterTypeCivilianFull", "*Civilian*\n+2 to Diplomacy. Higher-than-average starting skills, but very weak combat unit.");
		this.tooltipDictionary.Add("characterTypeAmazon", "Amazon");
		this.tooltipDictionary.Add("characterTypeAmazonFull", "*Amazon*\nNo stat bonus. Powerful guerilla fighters who are highly mobile but vulnerable to attack.");
		//Weapons
		this.tooltipDictionary.Add("weaponSword", "*Sword and shield*\nMedium damage, normal critical hit multiplier. 10% chance to block incoming attacks for half damage.");
		// Weapon entries give a starred heading and one line on damage and critical multiplier,
		// plus range for ranged weapons. The sword and macuahuitl entries share the same body, as
		// do the two bows.
		this.tooltipDictionary.Add("weaponMacuahuitl", "*Macuahuitl and shield*\nMedium damage, normal critical hit multiplier. 10% chance to block incoming attacks for half damage.");
		this.tooltipDictionary.Add("weaponHalberd", "*Pole-arm*\nHigh damage, low critical hit multiplier.");
		this.tooltipDictionary.Add("weaponSpear", "*Spear*\nMedium damage, high critical hit multiplier.");
		this.tooltipDictionary.Add("weaponDagger", "*Dagger\nLow damage, high critical hit multiplier.");
		this.tooltipDictionary.Add("weaponKnife", "*Knife*\nLow damage, high critical hit multiplier.");
		this.tooltipDictionary.Add("weaponRifle", "*Rifle*\nHigh damage, normal critical hit multiplier. Short range.");
		this.tooltipDictionary.Add("weaponBlowpipe", "*Blowgun*\nLow damage, very high critical hit multiplier. Short range.");
		this.tooltipDictionary.Add("weaponShortbow", "*Shortbow*\nMedium damage, normal critical hit multiplier. Long range.");
		this.tooltipDictionary.Add("weaponHuntingBow", "*Hunting bow*\nMedium damage, normal critical hit multiplier. Long range.");
		this.tooltipDictionary.Add("weaponNone", "*No Weapon*\nThe unit cannot use ranged weapons.");
		//Choices
		this.tooltipDictionary.Add("choiceGeneric", "Choice");
		// Short labels for event choice buttons. Follower-type keys map onto skill words:
		// choiceSoldier and choiceChampion give Tactics, choiceHunter and choiceTrapper Survival,
		// choiceScholar Diplomacy, choiceDoctor and choiceShaman Healing, and choiceScout and
		// choiceWarrior Scouting. A type-based choice therefore reads the same as the matching
		// skill choice. choiceAmazon is the one follower-type key that keeps the type name.
		this.tooltipDictionary.Add("choiceCombat", "Combat");
		this.tooltipDictionary.Add("choiceTactics", "Tactics");
		this.tooltipDictionary.Add("choiceSoldier", "Tactics");
		this.tooltipDictionary.Add("choiceSurvival", "Survival");
		this.tooltipDictionary.Add("choiceHunter", "Survival");
		this.tooltipDictionary.Add("choiceDiplomacy", "Diplomacy");
		this.tooltipDictionary.Add("choiceScholar", "Diplomacy");
		this.tooltipDictionary.Add("choiceLeadership", "Leadership");
		this.tooltipDictionary.Add("choiceHealing", "Healing");
		this.tooltipDictionary.Add("choiceDoctor", "Healing");
		this.tooltipDictionary.Add("choiceScouting", "Scouting");
		this.tooltipDictionary.Add("choiceScout", "Scouting");
		this.tooltipDictionary.Add("choiceFollowerchoice", "Choose Follower");
		this.tooltipDictionary.Add("choiceTrading", "Trade");
		this.tooltipDictionary.Add("choiceEquipment", "Equipment");
		this.tooltipDictionary.Add("choiceValuables", "Valuables");
		this.tooltipDictionary.Add("choiceRations", "Rations");
		this.tooltipDictionary.Add("choiceMedicine", "Medicine");
		this.tooltipDictionary.Add("choiceOffergift", "Offer Gift");		
		this.tooltipDictionary.Add("choiceQuit", "End Event");		
		this.tooltipDictionary.Add("choiceAmazon", "Amazon");
		this.tooltipDictionary.Add("choiceShaman", "Healing");
		this.tooltipDictionary.Add("choiceTrapper", "Survival");
		this.tooltipDictionary.Add("choiceWarrior", "Scouting");
		this.tooltipDictionary.Add("choiceChampion", "Tactics");
		//Tasks
		this.tooltipDictionary.Add("taskGuarding", "Guarding");
		// Each task has a bare label, and the first five also have a Full variant with a starred
		// heading. The Herbalism task is stored under taskAlchemy, so the key and its displayed
		// word differ. Search by key, not by visible text, when changing it.
		this.tooltipDictionary.Add("taskGuardingFull", "*Guarding*\nA higher Guarding score lowers the risk of bad things happening when you make camp.");
		this.tooltipDictionary.Add("taskPatrolling", "Patrolling");
		this.tooltipDictionary.Add("taskPatrollingFull", "*Patrolling*\nA higher Patrolling score raises the chance of finding something interesting when you make camp.");
		this.tooltipDictionary.Add("taskHunting", "Hunting");
		this.tooltipDictionary.Add("taskHuntingFull", "*Hunting*\nA higher Hunting score increases the amount of Meat you can acquire when you make camp.");
		this.tooltipDictionary.Add("taskPreserving", "Preserving");
		this.tooltipDictionary.Add("taskPreservingFull", "*Preserving*\nPreserving indicates how much Meat you will be able to turn into Rations.");
		this.tooltipDictionary.Add("taskAlchemy", "Herbalism");
		this.tooltipDictionary.Add("taskAlchemyFull", "*Herbalism*\nHerbalism determines how many Herbs you will be able to turn into Medicine.");
		this.tooltipDictionary.Add("taskConstructing", "Constructing");
		this.tooltipDictionary.Add("taskInventing", "Inventing");
		this.tooltipDictionary.Add("taskTreatment", "Treatment");
		this.tooltipDictionary.Add("taskContextual", "Contextual Task");
		this.tooltipDictionary.Add("taskNone", "Nothing assigned");
		// The five camp-skill column labels are held in one value joined by " | " rather than as
		// five keys. The order matches the campSkill entries above.
		this.tooltipDictionary.Add("skillLabels", "Guarding | Patrolling | Hunting | Herbalism | Tinkering");
		//Task Errors
		this.tooltipDictionary.Add("insufficientSkill", "[NAME] is not skilled in [TASK].");
		// [NAME] and [TASK] stay in the stored text. This class never substitutes them.
		this.tooltipDictionary.Add("insufficientTinkering", "[NAME] is not skilled enough to work on this invention.");
		this.tooltipDictionary.Add("insufficientMeat", "You have no Meat to preserve into Rations.");
		this.tooltipDictionary.Add("insufficientHerbs", "You have no Herbs to create Medicine from.");
		//Inventions
		this.tooltipDictionary.Add("inventionTentBronze", "More comfortable tents for a one-time morale boost among your troops.\n*+1 morale*");
		// Inventions come in Bronze, Silver and Gold tiers per item. Each tier repeats the same
		// first sentence and puts its bonus in a starred last line; the cart, for example, goes
		// +1, +3 and +6 movement. These figures exist only as text here.
		this.tooltipDictionary.Add("inventionTentSilver", "More comfortable tents for a one-time morale boost among your troops.\n*+2 morale*");
		this.tooltipDictionary.Add("inventionTentGold", "More comfortable tents for a one-time morale boost among your troops.\n*+3 morale*");
		this.tooltipDictionary.Add("inventionAxeBronze", "Better axes that will grant you more wood during exploration.\n*+5% wood*");
		this.tooltipDictionary.Add("inventionAxeSilver", "Better axes that will grant you more wood during exploration.\n*+10% wood*");
		this.tooltipDictionary.Add("inventionAxeGold", "Better axes that will grant you more wood during exploration.\n*+15% wood*");
		this.tooltipDictionary.Add("inventionPickaxeBronze", "Better pick axes that give you more metal dring exploration.\n*+5% metal*");
		this.tooltipDictionary.Add("inventionPickaxeSilver", "Better pick axes that give you more metal dring exploration.\n*+10% metal*");
		this.tooltipDictionary.Add("inventionPickaxeGold", "Better pick axes that give you more metal dring exploration.\n*+15% metal*");
		this.tooltipDictionary.Add("inventionCartBronze", "Faster carts that allow you to move farther every day.\n*+1 movement*");
		this.tooltipDictionary.Add("inventionCartSilver", "Faster carts that allow you to move farther every day.\n*+3 movement*");
		this.tooltipDictionary.Add("inventionCartGold", "Faster carts that allow you to move farther every day.\n*+6 movement*");
		//Followerdetail tooltips
		this.tooltipDictionary.Add("foodAssignedNone", "No food assigned - follower will lose morale!");
		// Food-assignment labels for a follower, one key per option, from nothing assigned up to
		// two rations or two meat.
		this.tooltipDictionary.Add("foodAssignedRation1", "1 Ration assigned");
		this.tooltipDictionary.Add("foodAssignedRation2", "2 Rations assigned");
		this.tooltipDictionary.Add("foodAssignedMeat1", "1 Meat assigned");
		this.tooltipDictionary.Add("foodAssignedMeat2", "2 Meat assigned");

		// define the ability tooltips
		this.tooltipDictionary.Add("abilityFlawlessDefence", "*Flawless Defence [HOTKEY] Attack action, cooldown 1 turn*\nAdds the Soldier's melee attack to their Defence.");
		// Ability headings follow one pattern: name, [HOTKEY], action kind and cooldown between
		// asterisks, then \n and the effect. GetPromotionAbility and
		// GetPromotionAbilityDescription request many of these keys by literal name. Renaming a
		// key here therefore means renaming the matching string in both methods as well.
		this.tooltipDictionary.Add("abilityStun", "*Stun [HOTKEY] Attack action, cooldown 2 turns*\nUse on an enemy. The target will become stunned and lose its next turn.");
		this.tooltipDictionary.Add("abilityGuard", "*Guard [HOTKEY] Attack action, cooldown 2 turns*\nAll units adjacent to the Soldier get their Defence raised to match the Soldier's.");
		this.tooltipDictionary.Add("abilityCharge", "*Charge [HOTKEY] Attack action, cooldown 2 turns*\nDeals 5 extra points of damage for every space moved just prior to the attack.");
		this.tooltipDictionary.Add("abilitySwipe", "*Swipe [HOTKEY] Attack action, cooldown 2 turns*\nAttacks 3 adjacent spaces simultaneously.");
		this.tooltipDictionary.Add("abilityQuickShot", "*Quick Shot [HOTKEY] Attack action, cooldown 1 turn*\nYou may make two ranged attacks with 30 points less of base accuracy.");
		this.tooltipDictionary.Add("abilityAimedShot", "*Aimed Shot [HOTKEY] Full turn action, cooldown 1 turn*\nMakes an attack with only half the normal distance penalties to accuracy.");
		this.tooltipDictionary.Add("abilityRebuke", "*Rebuke [HOTKEY] Attack action, cooldown 1 turn*\nA weak melee attack that moves the target unit one space away from the Hunter.");
		this.tooltipDictionary.Add("abilityPoisonSting", "*Poison Sting [HOTKEY] Attack action, cooldown 1 turn*\nMakes a ranged attack that applies a small damage-over-time effect on hit.");
		this.tooltipDictionary.Add("abilityHailstorm", "*Hailstorm [HOTKEY] Attack action, cooldown 3 turns*\nRains projectiles down on 5 random adjacent spaces in and around the target space. Can damage allied units.");
		this.tooltipDictionary.Add("abilityRestore", "*Restore [HOTKEY] Attack action, cooldown 1 turn*\nRestores some of the targeted ally's lost Endurance. Amount restored depends on the Doctor's rank.");
		this.tooltipDictionary.Add("abilityCure", "*Cure [HOTKEY] Attack action, cooldown 1 turn*\nRemoves all damage-over-time effects and negative effects from an ally unit and heals 15-25 points of Endurance.");
		this.tooltipDictionary.Add("abilityRevive", "*Revive [HOTKEY] Attack action, cooldown 3 turns*\nBrings an incapacitated ally back to their feet, with Endurance depending on the Doctor's rank.");
		this.tooltipDictionary.Add("abilityCurse", "*Curse [HOTKEY] Attack action, cooldown 1 turn*\nPuts a penalty on the target's Attack and Defence for three turns.");
		this.tooltipDictionary.Add("abilityTerrify", "*Terrify [HOTKEY] Attack action, cooldown 2 turns*\nForces the target unit to flee from the Shaman at its full speed.");
		this.tooltipDictionary.Add("abilityLogistics", "*Logistics [HOTKEY] Attack action, cooldown 2 turns*\nGives an ally 2 more moves if the Scholar is a Recruit, 4 if Veteran, and 6 if Sergeant.");
		this.tooltipDictionary.Add("abilityCoordinateAttack", "*Coordinate Attack [HOTKEY] Attack action, cooldown 2 turns*\nThe next attack on every enemy in this turn will deal 25% more damage.");
		this.tooltipDictionary.Add("abilityDistraction", "*Distraction [HOTKEY] Attack action, cooldown 1 turn*\nReduces the Melee and Ranged Attack of all enemies by 20% for one turn.");
		this.tooltipDictionary.Add("abilitySneak", "*Sneak [HOTKEY] Free action*\nMove at half speed without triggering traps, Interrupts, or Attacks of Opportunity.");
		this.tooltipDictionary.Add("abilityFeint", "*Feint [HOTKEY] Attack action, cooldown 1 turn*\nMove directly through a hex occupied by an enemy unit, then make an attack on them.");
		this.tooltipDictionary.Add("abilityThrowingKnife", "*Throwing Knife [HOTKEY] Attack action, cooldown 3 turns*\nThrows a knife at a target 3 hexes away from the Scout.");
		this.tooltipDictionary.Add("abilityTaunt", "*Taunt [HOTKEY] Attack action, cooldown 2 turns*\nCompels the target to move three spaces towards the Warrior.");
		this.tooltipDictionary.Add("abilityAnticipateOpening", "*Anticipate Opening [HOTKEY] Attack action, cooldown 1 turns*\nGuarantees that any attack by the Warrior in the next turn will be critical.");
		this.tooltipDictionary.Add("abilityAcrobaticStrike", "*Acrobatic Strike [HOTKEY] Attack action, cooldown 2 turns*\nMakes an attack and moves one space away without incurring Attack of Opportunity.");
		this.tooltipDictionary.Add("abilityDeftStrike", "*Deft Strike [HOTKEY] Attack action, cooldown 3 turns*\nMakes an attack that bypasses the target's Defence (but not Armour).");
		this.tooltipDictionary.Add("abilitySmokeBomb", "*Smoke Bomb [HOTKEY] Attack action, cooldown 3 turns*\nThrows a bomb that adds partial cover in a one-space radius around the target.");
		this.tooltipDictionary.Add("abilityRally", "*Rally [HOTKEY] Attack action, cooldown 3 turns*\nAll other units move 3 spaces towards the Lieutenant.");
		// Item headings add [Stack] and plural suffix placeholders such as [s] and [es] next to
		// [HOTKEY]. None of these are filled in by this class.
		this.tooltipDictionary.Add("itemBarricade", "*[Stack] Barricade[s] [HOTKEY] Free action*\nPlace an obstacle in 1 space on the battlefield.");
		this.tooltipDictionary.Add("itemSpikeTrap", "*[Stack] Spike Trap[s] [HOTKEY] Free action*\nThe first unit that moves into the space takes damage.");
		this.tooltipDictionary.Add("itemNetTrap", "*[Stack] Net Trap[s] [HOTKEY] Free action*\nThe first unit that moves into the space immediately ends its turn.");
		this.tooltipDictionary.Add("itemCaltropTrap", "*[Stack] Caltrop Trap[s] [HOTKEY] Free action*\nReduce the moves of the first unit that moves into the space.");
		this.tooltipDictionary.Add("itemTorch", "*[Stack] Torch[es] [HOTKEY] Free action*\nThrow a torch to light up an area to negate ranged penalties in night battles.");
		this.tooltipDictionary.Add("itemLantern", "*[Stack] Lantern[s] [HOTKEY] Free action*\nThrow a lantern full of oil to set an enemy on fire.");

		// The cannonball body has two lines, each opening with its own starred label after a \n,
		// so the tooltip reads as a heading followed by a preparation line and a combat line.
		this.tooltipDictionary.Add("itemCannonball", "*[Stack] Cannonball[s] [HOTKEY] Free action*\n*Preparation Phase:* Place the cannon.\n*During Combat:* Fire an explosive cannonball from the cannon that damages 5 random adjacent spaces in and around the target space.");
		// itemCannon stores the same text as itemCannonball, so both keys display the same
		// tooltip. Editing one does not update the other.
		this.tooltipDictionary.Add("itemCannon", "*[Stack] Cannonball[s] [HOTKEY] Free action*\n*Preparation Phase:* Place the cannon.\n*During Combat:* Fire an explosive cannonball from the cannon that damages 5 random adjacent spaces in and around the target space.");
		this.tooltipDictionary.Add("itemFountainOfYouthWater", "*[Stack] Flask[s] of Healing Water [HOTKEY] Free action*\nUse the sacred water of the Fountain of Youth to fully restore a friendly unit's endurance.");
		this.tooltipDictionary.Add("itemCrystalOfMictlan", "*Crystal of Mictlan [HOTKEY] Free action*\nConverts an enemy of Sergeant or lower rank to fight for your side for 3 turns.");
		this.tooltipDictionary.Add("itemHeirloomMedallion", "*Heirloom Medallion [HOTKEY] Free action*\nA shiny amulet. It may or may not do anything.");
		this.tooltipDictionary.Add("itemGutierrezBanner", "*Gutierrez's Banner [HOTKEY] Free action*\nPlaces a Banner that doubles the morale of units within 1 space of the banner.");
		this.tooltipDictionary.Add("itemGoldenSpear", "*Golden Spear [HOTKEY] Free action*\nThrow the Golden Spear at a certain hex. It will land at the start of the next turn and deal 100 damage (minus Defence) to whatever occupies the space at that point.");

		// define the tactical ability tooltips
		this.tooltipDictionary.Add("abilityTacticalMove", "*Tactical Move [HOTKEY] Attack action*\nAllows you to move past, or away from, enemies without provoking attacks of opportunity.");
		// Tactical abilities use the follower-ability heading format, but their headings carry no
		// cooldown part.
		this.tooltipDictionary.Add("abilityInterrupt", "*Interrupt [HOTKEY] Attack action*\nInstead of attacking this turn, you delay the unit's action until the enemy's turn - if any enemy unit moves within 6 spaces, your unit will shoot.");
		this.tooltipDictionary.Add("abilitySpotTraps", "*Spot Traps [HOTKEY] Attack action*\nReveals any trap that the character comes within melee range of. The character stops when a trap is spotted.");

		// define the language tooltips
		this.tooltipDictionary.Add("optionsGameplayLanguageText", "Select the language for the text in events, goals, character bios, etc.");
		// Options tooltips are grouped by key prefix: optionsGameplay, optionsDifficulty,
		// optionsVideo and optionsSound. The prefix is only a naming convention, and nothing in
		// this class groups or filters by it.
		this.tooltipDictionary.Add("optionsGameplayLanguageGUI", "Select the language for the interface buttons, labels, tooltips, player messages, etc.");
		this.tooltipDictionary.Add("optionsGameplayTutorial", "Disable tutorials completely (they will not show up in the right side of the screen).");
		this.tooltipDictionary.Add("optionsGameplayShowTutorialInstantly", "Disable tutorial pop-ups so they don't appear automatically.");
		this.tooltipDictionary.Add("optionsGameplayCombatSpeed", "Speed up the combat if you're a particularly impatient player.");
		this.tooltipDictionary.Add("optionsGameplayCameraFollowsEnemy", "The camera will automatically lock onto the active enemy unit when it's not your turn.");
		this.tooltipDictionary.Add("optionsGameplayMousePanning", "You can pan the camera during combat by simply moving your cursor to the edge of the screen.");
		this.tooltipDictionary.Add("optionsGameplayCombatMessagePopups", "Damage, status effects, and so on will appear above the heads of units during combat.");
		this.tooltipDictionary.Add("optionsGameplayPlayerMessageSpeed", "How many seconds should player messages stay on the screen?");

		// The difficulty entries describe multipliers and probabilities in words only; no value in
		// this class is derived from them.
		this.tooltipDictionary.Add("optionsDifficultyWorldResources", "The amount of resources you get from pick-ups during your travels.");
		this.tooltipDictionary.Add("optionsDifficultyFollowerDamage", "Difficulty multiplier on the damage dealt by the attacks of your units.");
		this.tooltipDictionary.Add("optionsDifficultyEnemyDamage", "Difficulty multiplier on the damage dealt against your units by enemy attacks.");
		this.tooltipDictionary.Add("optionsDifficultyEnemyCritical", "The critical hit probability of enemy units.");
		this.tooltipDictionary.Add("optionsDifficultyEnemyIntelligence", "Determines how many mistakes your opponents make and how often they will use special abilities, flanking, and focus fire.");
		this.tooltipDictionary.Add("optionsDifficultyInjuryProbabilities", "The probabilities of your troops sustaining serious injuries when incapacitated in battle.");
		this.tooltipDictionary.Add("optionsDifficultySuddenDeath", "When Sudden Death is enabled, your units may die outright if incapacitated for enough turns. Enable at your own risk!");

		// Video option texts. The following block covers the individual quality settings that sit
		// alongside the preset.
		this.tooltipDictionary.Add("optionsVideoFullscreen", "Switch between full-screen and windowed mode.");
		this.tooltipDictionary.Add("optionsVideoResolution", "Select the resolution in which to display the game.");

		this.tooltipDictionary.Add("optionsVideoQuality", "Select a preset for the graphical quality - overrides the Advanced settings below!");
		this.tooltipDictionary.Add("optionsVideoTextures", "The resolution of the textures in the game world.");
		this.tooltipDictionary.Add("optionsVideoAntialiasing", "A post-processing effect that smoothes the edges of the game objects.");
		this.tooltipDictionary.Add("optionsVideoToggleShadows", "Check this box to disable shadows. This will improve performance, but the game will look terrible, so please consider it a last resort.");
		this.tooltipDictionary.Add("optionsVideoShadows", "The resolution of the shadows.");
		this.tooltipDictionary.Add("optionsVideoWater", "The overall quality of the water (reflection, edge blend, etc.)");
		this.tooltipDictionary.Add("optionsVideoTerrainResolution", "Lowering the resolution of the terrain increases performance a lot but makes the game world look less detailed.");
		this.tooltipDictionary.Add("optionsVideoTerrainQuality", "Reduces the level-of-detail distance of the terrain, making it appear more jagged from afar.");
		this.tooltipDictionary.Add("optionsVideoFancyHighlighting", "Shader-based outline highlights on interactive objects look pretty but add an extra render pass that reduces performance.");
		this.tooltipDictionary.Add("optionsVideoColorCorrection", "A post-processing effect that adjusts the colours of the game.");
		this.tooltipDictionary.Add("optionsVideoContrastEnhance", "A post-processing effect that increases the contrast of the game.");
		this.tooltipDictionary.Add("optionsVideoSSAO", "Screen-Spaced Ambient Occlusion is a post-processing effect that gives the game's visual style much more depth.");
		this.tooltipDictionary.Add("optionsVideoGlobalFog", "A post-processing effect that adds moody fog to the game based on the position of the camera.");

		this.tooltipDictionary.Add("optionsSoundMusic", "Change the volume of the music.");
		this.tooltipDictionary.Add("optionsSoundEffects", "Change the volume of the combat sounds, interface sounds, etc.");
		this.tooltipDictionary.Add("optionsSoundAmbient", "Change the volume of the ambient soundscapes.");

		// Tooltips for the two name text boxes on character creation. greyedNextCharacterCreation
		// further down is the message tied to those fields and the skill points.
		this.tooltipDictionary.Add("textboxNameGiven", "Type your character's first name here.");
		this.tooltipDictionary.Add("textboxNameFamily", "Type your character's last name here.");

		// The number 10 is written into both expedition-selection texts and again into
		// greyedNextFollowerSelection. It is plain text, so a change to the hiring requirement has
		// to be repeated in all three strings.
		this.tooltipDictionary.Add("guiExpeditionSelectionList", "Select an expedition member above and click 'Hire' to add them to the list. Select a hired expedition member and click 'Dismiss' to remove them from your expedition again. You must select 10 expedition members to proceed.");
		this.tooltipDictionary.Add("guiExpeditionAutoHire", "Click this to automatically select 10 people for your expedition. You can also hire individual members by clicking on their portraits above.");

		// experience and experienceAvailable are a long and a short form of the same help; only
		// the long one also explains the total.
		this.tooltipDictionary.Add("experience", "Your Available Experience points are used to promote your troops. Total Experience is a record of how much experience you've earned throughout the game.");
		this.tooltipDictionary.Add("experienceAvailable", "Experience points are used to promote your troops.");
		this.tooltipDictionary.Add("unassignedEquipment", "You can assign this equipment to your expedition members with the arrows above.");
		// The quoted word is escaped inside the C# literal. It matches the "Mutinous" morale label
		// that SaveInXML writes among the morale state names.
		this.tooltipDictionary.Add("moraleAverage", "The overall morale of your expedition. If this says \"Mutinous\", you should be worried.");
		this.tooltipDictionary.Add("activeGoalButton", "Set as active goal.");

		// Inventory slot texts with starred headings. They separate slots carried into battle from
		// storage slots.
		this.tooltipDictionary.Add("inventoryEquipped", "*Equipped Items*\nMove items to these slots to bring them with you into your next battle.");
		this.tooltipDictionary.Add("inventoryMain", "*Stored Items*\nItems in these slots can not be used in battle.");
		this.tooltipDictionary.Add("greyedNextCharacterCreation", "You must fill in your first and last name and assign all skill points before moving on.");
		this.tooltipDictionary.Add("greyedNextFollowerSelection", "You must hire 10 expedition members before moving on.");

		// Treatment-panel help. The last two entries describe the same doctor–patient pairing from
		// each side.
		this.tooltipDictionary.Add("treatmentCondition", "The severity and type of the injury determines the daily treatment cost and how likely it is to get worse if left untreated.");
		this.tooltipDictionary.Add("treatmentDeterioration", "The risk of this injury getting worse each day if left untreated. The more severe the injury, the greater the deterioration risk.");
		this.tooltipDictionary.Add("treatmentCost", "How much medicine it will cost to treat this expedition member. Each time an injury is treated, the cost will decrease.");
		this.tooltipDictionary.Add("treatmentAssignedPatient", "Doctor assigned to this patient.");
		this.tooltipDictionary.Add("treatmentAssignedDoctor", "Patient assigned to this doctor.");

		//Retrieving the LanguageHandler
		this._languageHandler = GameObject.Find("OptionsMenu").GetComponent<LanguageHandler>();
	}

	/// <summary>
	/// The getter returns the live dictionary, not a copy, so entries changed through it are what
	/// SaveInXML writes next. The setter replaces the reference with whatever it is given, and the
	/// promotion methods do not read this dictionary directly.
	/// </summary>
	public Dictionary<string, string> TooltipDictionary {
		get {
			return tooltipDictionary;
		}
		set {
			tooltipDictionary = value;
		}
	}

	/// <summary>
	/// Writes InGame-en.xml as a single Root element. It holds every dictionary entry first, then a
	/// fixed series of button, label and enum names, each as an element named by the key with the
	/// English value as text. The path is computed and the folder created before the try block, and
	/// CreateFolder handles its own errors. Everything from opening the writer to closing it sits
	/// in one try, so an exception anywhere is logged and the method returns normally.
	/// </summary>
	public void SaveInXML () {

		bool directort;
		XmlTextWriter textWritter = null;

		// Chooses the base folder by platform. The four macOS runtime values and the Linux player
		// use the local application-data folder. Every other platform, Windows included, uses the
		// Personal folder plus a "My Games" level, with a game folder name that has a space where
		// the first two branches have a hyphen. The first two branches build identical paths.
		if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXDashboardPlayer || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXWebPlayer) {
			this.saveDirectoryPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + Path.DirectorySeparatorChar
				+ "Expeditions-Conquistador" + Path.DirectorySeparatorChar
				+ "Language";
		} else
		if(Application.platform == RuntimePlatform.LinuxPlayer) {
			this.saveDirectoryPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + Path.DirectorySeparatorChar
				+ "Expeditions-Conquistador" + Path.DirectorySeparatorChar
				+ "Language";
		} else {
			this.saveDirectoryPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + Path.DirectorySeparatorChar
				+ "My Games" + Path.DirectorySeparatorChar
				+ "Expeditions Conquistador" + Path.DirectorySeparatorChar
				+ "Language";
		}

		// Creates the directory before the writer opens a file inside it. If creation fails,
		// CreateFolder logs the error, and it is the XmlTextWriter constructor in the try block
		// that then throws for the missing directory.
		directort = this.CreateFolder(this.saveDirectoryPath);
		// Example: a directory ending in Language gives Language, the platform separator, then
		// InGame-en.xml. The language code is a fixed en, so this method only ever produces the
		// English file.
		string filepath = this.saveDirectoryPath + Path.DirectorySeparatorChar + "InGame-" + "en" + ".xml";

		try {

			FileInfo file = new FileInfo(filepath);

			// Opening the writer with a file name creates the file or overwrites an existing one,
			// and encodes in UTF-8. Non-ASCII characters in values, such as the ñ in some weapon
			// names, are stored as they are.
			textWritter = new XmlTextWriter(filepath, Encoding.UTF8);
			// WriteStartDocument emits the XML declaration. The single Root element opened next
			// contains every entry and is closed by the WriteEndElement near the end of the try
			// block.
			textWritter.WriteStartDocument();
			textWritter.WriteStartElement("Root");
			// Write tooltips
			textWritter.WriteComment("Tooltips");
			// Dictionary entries are written in the dictionary's enumeration order. Dictionary
			// does not document that order as a contract, so the element order in the file carries
			// no meaning.
			foreach(string key in this.tooltipDictionary.Keys) {
				// The key becomes the element name unchanged and the value becomes its text.
				// WriteElementString escapes characters such as < and & in the text, but the key
				// must be usable as an XML name as it stands.
				textWritter.WriteElementString(key, this.tooltipDictionary[key]);
			}
			// Write buttons
			textWritter.WriteComment("Buttons");
			// From here on, names and texts are literals inside this method, not dictionary
			// entries. They are never reachable through TooltipDictionary, so editing one means
			// editing this method. Each trailing comment repeats the element name.
			textWritter.WriteElementString("NewGame", "New Game"); //NewGame
			textWritter.WriteElementString("ResumeGame", "Resume Game"); //ResumeGame
			textWritter.WriteElementString("LoadGame", "Load Game"); //LoadGame
			textWritter.WriteElementString("SaveGame", "Save Game"); //SaveGame
			textWritter.WriteElementString("Codex", "Codex"); //Codex
			textWritter.WriteElementString("Options", "Options"); //Options
			textWritter.WriteElementString("NewGame", "New Game"); //NewGame
			textWritter.WriteElementString("Credits", "Credits"); //Credits
			textWritter.WriteElementString("QuitGame", "Quit Game"); //QuitGame
			textWritter.WriteElementString("Cancel", "Cancel"); //Cancel
			textWritter.WriteElementString("Next", "Next"); //Next
			textWritter.WriteElementString("Accept", "Accept"); //Accept
			textWritter.WriteElementString("Random", "Random"); //Random
			textWritter.WriteElementString("Male", "Male"); //Male
			textWritter.WriteElementString("Female", "Female"); //Female
			textWritter.WriteElementString("AutoHire", "Auto Hire"); //AutoHire
			textWritter.WriteElementString("Hire", "Hire"); //Hire
			textWritter.WriteElementString("DismissAll", "Dismiss All"); //DismissAll
			textWritter.WriteElementString("Dismiss", "Dismiss"); //Dismiss
			textWritter.WriteElementString("Back", "Back"); //Back
			textWritter.WriteElementString("Load", "Load"); //Load
			textWritter.WriteElementString("Save", "Save"); //Save
			textWritter.WriteElementString("Delete", "Delete"); //Delete
			textWritter.WriteElementString("Quit", "Quit"); //Quit
			textWritter.WriteElementString("Controls", "Controls"); //Controls
			textWritter.WriteElementString("Gameplay", "Gameplay"); //Gameplay
			textWritter.WriteElementString("Video", "Video"); //Video
			textWritter.WriteElementString("Sound", "Sound"); //Sound
			textWritter.WriteElementString("MainMenu", "Main Menu"); //MainMenu
			textWritter.WriteElementString("ResetAll", "Reset All"); //ResetAll
			textWritter.WriteElementString("Close", "Close"); //Close
			textWritter.WriteElementString("AutoAssign", "Auto Assign"); //AutoAssign
			textWritter.WriteElementString("ClearAll", "Clear All"); //ClearAll
			textWritter.WriteElementString("AssigntoAll", "Assign to All"); //AssigntoAll
			textWritter.WriteElementString("Assign", "Assign"); //Assign
			textWritter.WriteElementString("Unassign", "Unassign"); //Unassign
			textWritter.WriteElementString("Unaffordable", "Unaffordable"); //Unaffordable
			//Write GUIText
			textWritter.WriteComment("GUIText");
			// Character-creation and follower-screen labels. Most element names are the English
			// text with its spaces removed; "Given Name", for example, is stored under GivenName.
			textWritter.WriteElementString("CharacterCreation", "Character Creation");
			textWritter.WriteElementString("GivenName", "Given Name");
			textWritter.WriteElementString("FamilyName", "Family Name");
			textWritter.WriteElementString("Tactics", "Tactics");
			textWritter.WriteElementString("Diplomacy", "Diplomacy");
			textWritter.WriteElementString("Healing", "Healing");
			textWritter.WriteElementString("Survival", "Survival");
			textWritter.WriteElementString("Scouting", "Scouting");
			textWritter.WriteElementString("Leadership", "Leadership");
			textWritter.WriteElementString("PointsLeft", "Points Left");
			textWritter.WriteElementString("Guide", "Guide");
			// One long help text in a single value. The \n\n inside the C# literal become real
			// paragraph breaks in the written element text.
			textWritter.WriteElementString("explanatoryText", "Welcome to Character Creation. This is where you choose what kind of Conquistador you wish to be. Your choices in this menu and the following will influence your opportunities and challenges throughout the game. But don't be alarmed! The decisions you make here may make the game harder, but they cannot make it impossible.\n\nThe current screen lets you set up your own character - gender, name, and skills. Your skills will influence your access to, and consumption of, resources such as medicine and rations, and skills will also open up new options during events and conversations.\n\nYou can always move your cursor over icons to see what they mean.\n\nIt is recommended that you choose two or three skills to specialise in, without lowering any of your skills completely - but feel free to follow your instincts if they tell you otherwise.\n\nOn the next screen, you will have to select the people to bring on your expedition to the New World. The different character types provide substantial bonuses to your skills, and different characters have different strengths, weaknesses, and abilities in a battle.\n\nEach character also has three personality traits which determine what will cause them to lose or gain morale throughout your travels.");
			textWritter.WriteElementString("FollowerSelection", "Follower Selection");
			textWritter.WriteElementString("Doctors", "Doctors");
			textWritter.WriteElementString("Hunters", "Hunters");
			textWritter.WriteElementString("Scholars", "Scholars");
			textWritter.WriteElementString("Scouts", "Scouts");
			textWritter.WriteElementString("Soldiers", "Soldiers");
			textWritter.WriteElementString("FollowerDetails", "Follower Details");
			textWritter.WriteElementString("Endurance", "Endurance");
			textWritter.WriteElementString("Defence", "Defence");
			textWritter.WriteElementString("Melee", "Melee");
			textWritter.WriteElementString("Ranged", "Ranged");
			textWritter.WriteElementString("Movement", "Movement");
			textWritter.WriteElementString("PassiveAbilities", "Passive Abilities");
			textWritter.WriteElementString("WeaponProficiency", "Weapon Proficiency");
			// Passive ability names use the AbilityPassive_ prefix with the ability in capitals,
			// and the text gives the readable form, as AbilityPassive_SUCKITUP becomes "Suck It
			// Up".
			textWritter.WriteElementString("AbilityPassive_ADRENALINEJUNKIE", "Adrenaline Junkie");
			textWritter.WriteElementString("AbilityPassive_AIMHIGH", "Aim High");
			textWritter.WriteElementString("AbilityPassive_AIMLOW", "Aim Low");
			textWritter.WriteElementString("AbilityPassive_AVENGER", "Avenger");
			textWritter.WriteElementString("AbilityPassive_BLOCK", "Block");
			textWritter.WriteElementString("AbilityPassive_BLOODTHIRSTY", "Blood Thirsty");
			textWritter.WriteElementString("AbilityPassive_CONSTITUTION", "Constitution");
			textWritter.WriteElementString("AbilityPassive_DODGE", "Dodge");
			textWritter.WriteElementString("AbilityPassive_EVADE", "Evade");
			textWritter.WriteElementString("AbilityPassive_FENCER", "Fencer");
			textWritter.WriteElementString("AbilityPassive_FORTUNEFAVOURED", "Fortune Favoured");
			textWritter.WriteElementString("AbilityPassive_GOODPATIENT", "Good Patient");
			textWritter.WriteElementString("AbilityPassive_KEENEYE", "Keen Eye");
			textWritter.WriteElementString("AbilityPassive_LONEWOLF", "Lone Wolf");
			textWritter.WriteElementString("AbilityPassive_NIGHTVISION", "Night Vision");
			textWritter.WriteElementString("AbilityPassive_OPPORTUNIST", "Opportunist");
			textWritter.WriteElementString("AbilityPassive_RELENTLESS", "Relentless");
			textWritter.WriteElementString("AbilityPassive_SHARPSHOOTER", "Sharpshooter");
			textWritter.WriteElementString("AbilityPassive_SUCKITUP", "Suck It Up");
			textWritter.WriteElementString("AbilityPassive_WEAPONBLOWGUN", "Weapon: Blowgun");
			textWritter.WriteElementString("AbilityPassive_WEAPONBOW", "Weapon: Bow");
			textWritter.WriteElementString("AbilityPassive_WEAPONDAGGER", "Weapon: Dagger");
			textWritter.WriteElementString("AbilityPassive_WEAPONHALBERD", "Weapon: Pole-arm");
			textWritter.WriteElementString("AbilityPassive_WEAPONMAQUAHUITL", "Weapon: Macuahuitl");
			textWritter.WriteElementString("AbilityPassive_WEAPONRIFLE", "Weapon: Rifle");
			textWritter.WriteElementString("AbilityPassive_WEAPONSPEAR", "Weapon: Spear");
			textWritter.WriteElementString("AbilityPassive_WEAPONSWORD", "Weapon: Sword");
			textWritter.WriteElementString("AbilityPassive_HARDENED", "Hardened");
			textWritter.WriteElementString("AbilityPassive_POINTBLANK", "Point Blank");
			textWritter.WriteElementString("AbilityPassive_SEXIST", "Sexist");
			textWritter.WriteElementString("AbilityPassive_SNEAKATTACK", "Sneak Attack");
			textWritter.WriteElementString("AbilityPassive_STRIDER", "Strider");
			textWritter.WriteElementString("AbilityPassive_WALKYOURSHOTS", "Walk Your Shots");
			textWritter.WriteElementString("AbilityPassive_WEAKENED", "Weakened");
			// Review-screen labels followed by a multi-paragraph narrative value. Its inner quotes
			// are escaped in the literal, and XmlTextWriter writes them as text.
			textWritter.WriteElementString("ReviewCharacter", "Review Character");
			textWritter.WriteElementString("Base", "Base");
			textWritter.WriteElementString("Bonus", "Bonus");
			textWritter.WriteElementString("Final", "Final");
			textWritter.WriteElementString("SomeBackground", "Some Background");
			textWritter.WriteElementString("explanatoryTextBackground", "The year is 1518 - a year before Hernán Cortes would be elected captain of the third expedition to the South American mainland, where he would overthrow the Aztec empire. But that will not happen, because you have beaten him to the punch.\n\nYou are the eldest child of a Spanish nobleman, and you yourself hold the title of Hidalgo. With your father's backing, you have been the leader of a successful \"hermandad\" (meaning \"brotherhood\") back in the Old World - a peacekeeping association of armed individuals which protected the countryside around your father's town.\n\nDuring this time, you demonstrated an aptitude for leadership and strategy that earned you the respect of the people under your command - but it was time for a greater challenge. With the King's permission and your father's financial support, you purchased a ship and selected your crew from the best of the brothers and sisters in your hermandad.\n\nTogether, you are off on the long and arduous journey to explore the New World. In your cargo hold, you bring rations, medicine, equipment, and assorted valuables. You must first make a stop on the Caribbean island of Hispaniola, under Spanish domain since 1496. Here, you will hire servants or buy slaves, rest and restock, and gain what information you can about the New World.\n\nAfter five weeks on the Atlantic Ocean, your people gather on the deck as the call \"Land ahoy!\" rings out from the rigging. On a clear afternoon, gulls screeching in the wake of your ship, you sail into the port of Santo Domingo, the seat of Spanish colonial rule in the New World.");

			textWritter.WriteElementString("ReviewCharacter", "Review Character");
			textWritter.WriteElementString("Base", "Base");
			textWritter.WriteElementString("Bonus", "Bonus");
			textWritter.WriteElementString("Final", "Final");
			textWritter.WriteElementString("SomeBackground", "Some Background");
			textWritter.WriteElementString("explanatoryTextBackground", "The year is 1518 - a year before Hernán Cortes would be elected captain of the third expedition to the South American mainland, where he would overthrow the Aztec empire. But that will not happen, because you have beaten him to the punch.\n\nYou are the eldest child of a Spanish nobleman, and you yourself hold the title of Hidalgo. With your father's backing, you have been the leader of a successful \"hermandad\" (meaning \"brotherhood\") back in the Old World - a peacekeeping association of armed individuals which protected the countryside around your father's town.\n\nDuring this time, you demonstrated an aptitude for leadership and strategy that earned you the respect of the people under your command - but it was time for a greater challenge. With the King's permission and your father's financial support, you purchased a ship and selected your crew from the best of the brothers and sisters in your hermandad.\n\nTogether, you are off on the long and arduous journey to explore the New World. In your cargo hold, you bring rations, medicine, equipment, and assorted valuables. You must first make a stop on the Caribbean island of Hispaniola, under Spanish domain since 1496. Here, you will hire servants or buy slaves, rest and restock, and gain what information you can about the New World.\n\nAfter five weeks on the Atlantic Ocean, your people gather on the deck as the call \"Land ahoy!\" rings out from the rigging. On a clear afternoon, gulls screeching in the wake of your ship, you sail into the port of Santo Domingo, the seat of Spanish colonial rule in the New World.");

			// Labels naming where a stat bonus comes from, one for each follower type plus one for
			// officers. Each value begins in lower case.
			textWritter.WriteElementString("fromSoldiers", "from Soldiers");
			textWritter.WriteElementString("fromScholars", "from Scholars");
			textWritter.WriteElementString("fromDoctors", "from Doctors");
			textWritter.WriteElementString("fromHunters", "from Hunters");
			textWritter.WriteElementString("fromScouts", "from Scouts");
			textWritter.WriteElementString("fromofficers", "from officers");
			//scene "OptionMenu":
			textWritter.WriteElementString("LoadGame", "Load Game");
			// Labels for the options scene. Control names use underscores, such as Pan_Left and
			// Select_Follower_1, where the readable text would have spaces.
			textWritter.WriteElementString("SaveGame", "Save Game");
			textWritter.WriteElementString("OptionsandSettings", "Options and Settings");
			textWritter.WriteElementString("Controls", "Controls");
			textWritter.WriteElementString("Function", "Function");
			textWritter.WriteElementString("Primary", "Primary");
			textWritter.WriteElementString("Secondary", "Secondary");
			textWritter.WriteElementString("CameraControls", "Camera Controls");
			textWritter.WriteElementString("WorldMapHotkeys", "World Map Hotkeys");
			textWritter.WriteElementString("BattleHotkeys", "Battle Hotkeys");
			textWritter.WriteElementString("Pan_Left", "Battle Hotkeys");
			textWritter.WriteElementString("Pan_Right", "Battle Hotkeys");
			textWritter.WriteElementString("Pan_Forward", "Battle Hotkeys");
			textWritter.WriteElementString("Pan_Back", "Battle Hotkeys");
			textWritter.WriteElementString("Rotate_Left", "Battle Hotkeys");
			textWritter.WriteElementString("Rotate_Right", "Battle Hotkeys");
			textWritter.WriteElementString("Zoom_In", "Battle Hotkeys");
			textWritter.WriteElementString("Zoom_Out", "Battle Hotkeys");
			textWritter.WriteElementString("Highlight", "Battle Hotkeys");
			textWritter.WriteElementString("Save_Screenshot", "Battle Hotkeys");
			textWritter.WriteElementString("Inventory", "Battle Hotkeys");
			textWritter.WriteElementString("Objectives", "Battle Hotkeys");
			textWritter.WriteElementString("Party", "Battle Hotkeys");
			textWritter.WriteElementString("Party", "Party");
			textWritter.WriteElementString("Log", "Log");
			textWritter.WriteElementString("Toggle_Map", "Toggle Map");
			textWritter.WriteElementString("Make_Camp", "Make Camp");
			textWritter.WriteElementString("Open_Console", "Open Console");
			textWritter.WriteElementString("Make_Camp", "Make Camp");
			textWritter.WriteElementString("End_Turn", "End Turn");
			textWritter.WriteElementString("Change_Weapon", "Change Weapon");
			textWritter.WriteElementString("Character_Info", "Character Info");
			textWritter.WriteElementString("Change_Weapon", "Change Weapon");
			// Numbered control labels: six follower-selection slots, five follower abilities, five
			// tactical abilities and three equipped-item slots. The item slots carry the text
			// None.
			textWritter.WriteElementString("Select_Follower_1", "Select Follower 1");
			textWritter.WriteElementString("Select_Follower_2", "Select Follower 2");
			textWritter.WriteElementString("Select_Follower_3", "Select Follower 3");
			textWritter.WriteElementString("Select_Follower_4", "Select Follower 4");
			textWritter.WriteElementString("Select_Follower_5", "Select Follower 5");
			textWritter.WriteElementString("Select_Follower_6", "Select Follower 6");
			textWritter.WriteElementString("Follower_Ability_1", "Follower Ability 1");
			textWritter.WriteElementString("Follower_Ability_2", "Follower Ability 2");
			textWritter.WriteElementString("Follower_Ability_3", "Follower Ability 3");
			textWritter.WriteElementString("Follower_Ability_4", "Follower Ability 4");
			textWritter.WriteElementString("Follower_Ability_5", "Follower Ability 5");
			textWritter.WriteElementString("Tactical_Ability_1", "Tactical Ability 1");
			textWritter.WriteElementString("Tactical_Ability_2", "Tactical Ability 2");
			textWritter.WriteElementString("Tactical_Ability_3", "Tactical Ability 3");
			textWritter.WriteElementString("Tactical_Ability_4", "Tactical Ability 4");
			textWritter.WriteElementString("Tactical_Ability_5", "Tactical Ability 5");
			textWritter.WriteElementString("Equipped_Item_1", "None");
			textWritter.WriteElementString("Equipped_Item_2", "None");
			textWritter.WriteElementString("Equipped_Item_3", "None");
			textWritter.WriteElementString("Language", "Language");
			textWritter.WriteElementString("General", "General");
			textWritter.WriteElementString("Advanced", "Advanced");
			// Video option labels, including the resolution fractions Full, Half, Quarter and
			// Eighth Res and the Disabled, High, Medium and Low levels.
			textWritter.WriteElementString("Fullscreen", "Fullscreen");
			textWritter.WriteElementString("Quality", "Quality");
			textWritter.WriteElementString("Simple", "Simple");
			textWritter.WriteElementString("Good", "Good");
			textWritter.WriteElementString("Beautiful", "Beautiful");
			textWritter.WriteElementString("Fantastic", "Fantastic");
			textWritter.WriteElementString("FullRes", "Full Res");
			textWritter.WriteElementString("HalfRes", "Half Res");
			textWritter.WriteElementString("QuarterRes", "Quarter Res");
			textWritter.WriteElementString("EighthRes", "Eighth Res");
			textWritter.WriteElementString("TextureQuality", "Texture Quality");
			textWritter.WriteElementString("Antialising", "Antialising");
			textWritter.WriteElementString("ShadowQuality", "Shadow Quality");
			textWritter.WriteElementString("WaterQuality", "Water Quality");
			textWritter.WriteElementString("TerrainResolution", "Terrain Resolution");
			textWritter.WriteElementString("TerrainQuality", "Terrain Quality");
			textWritter.WriteElementString("FancyHighlitghting", "Fancy Highlitghting");
			textWritter.WriteElementString("ColorCorrection", "Color Correction");
			textWritter.WriteElementString("ContrastEnhance", "Contrast Enhance");
			textWritter.WriteElementString("AmbientOcclusion", "Ambient Occlusion");
			textWritter.WriteElementString("GlobalFog", "Global Fog");
			textWritter.WriteElementString("Disabled", "Disabled");
			textWritter.WriteElementString("High", "High");
			textWritter.WriteElementString("Medium", "Medium");
			textWritter.WriteElementString("Low", "Low");
			textWritter.WriteElementString("MusicVolume", "Music Volume");
			textWritter.WriteElementString("SoundEffects", "Sound Effects");
			textWritter.WriteElementString("AmbientVolume", "Ambient Volume");
			textWritter.WriteElementString("EventLog", "Event Log");
			textWritter.WriteElementString("PlayerMessages", "Player Messages");
			textWritter.WriteElementString("ShowPlayerMessages", "Show Player Messages");
			//scene "WorldMap":
			textWritter.WriteElementString("Info", "Info");
			textWritter.WriteElementString("Skills", "Skills");
			textWritter.WriteElementString("Equipment", "Equipment");
			textWritter.WriteElementString("Noequipment", "No equipment");
			//scene "WorldMap":
			textWritter.WriteElementString("Loyal", "Loyal");
			textWritter.WriteElementString("Dismayed", "Dismayed");
			textWritter.WriteElementString("Mutinous", "Mutinous");
			textWritter.WriteElementString("Disillusioned", "Disillusioned");
			textWritter.WriteElementString("ShowPlayerMessages", "Show");
			textWritter.WriteElementString("Hesitant", "Hesitant");
			textWritter.WriteElementString("Devoted", "Devoted");
			textWritter.WriteElementString("Unwavering", "Unwavering");
			textWritter.WriteElementString("Enthusiastic", "Enthusiastic");
			textWritter.WriteElementString("Doctor", "Doctor");
			textWritter.WriteElementString("Hunter", "Hunter");
			textWritter.WriteElementString("Scholar", "Scholar");
			textWritter.WriteElementString("Scout", "Scout");
			textWritter.WriteElementString("Amazon", "Amazon");
			textWritter.WriteElementString("Soldier", "Soldier");
			textWritter.WriteElementString("Shaman", "Shaman");
			textWritter.WriteElementString("Trapper", "Trapper");
			textWritter.WriteElementString("Warrior", "Warrior");
			textWritter.WriteElementString("Champion", "Champion");
			textWritter.WriteElementString("Civilian", "Civilian");
			textWritter.WriteElementString("None", "None");
			//scene "FollowerDetails":
			textWritter.WriteElementString("Player", "Player");
			textWritter.WriteElementString("Recruit", "Recruit");
			textWritter.WriteElementString("ManAtArms", "Man-At-Arms");
			textWritter.WriteElementString("Veteran", "Veteran");
			textWritter.WriteElementString("Sergeant", "Sergeant");
			textWritter.WriteElementString("Lieutenant", "Lieutenant");
			textWritter.WriteElementString("BrokenBones", "Broken Bones");
			textWritter.WriteElementString("Lacerations", "Lacerations");
			textWritter.WriteElementString("StabWound", "Stab Wound");
			textWritter.WriteElementString("Poisoned", "Poisoned");
			textWritter.WriteElementString("Diseased", "Diseased");
			textWritter.WriteElementString("Burns", "Burns");
			//Translations of Enums
			foreach (FollowerTraits value in Enum.GetValues(typeof(FollowerTraits))) {
				textWritter.WriteElementString(value.ToString(), value.ToString());
			}
			// The same identifier-as-name-and-text pattern is applied to Ethnicity, FollowerState
			// and Actions.
			foreach (Ethnicity value in Enum.GetValues(typeof(Ethnicity))) {
				textWritter.WriteElementString(value.ToString(), value.ToString());
			}
			foreach (FollowerState value in Enum.GetValues(typeof(FollowerState))) {
				textWritter.WriteElementString(value.ToString(), value.ToString());
			}
			foreach (Actions value in Enum.GetValues(typeof(Actions))) {
				textWritter.WriteElementString(value.ToString(), value.ToString());
			}
			// Party summary labels, followed by the camp task names that also appear in the
			// skillLabels value and the campSkill entries.
			textWritter.WriteElementString("AverageMorale", "Average Morale");
			textWritter.WriteElementString("AverageExperience", "Average Experience");
			textWritter.WriteElementString("AvailableSkillpoints", "Available Skillpoints");
			textWritter.WriteElementString("AverageMorale", "Average Morale");
			textWritter.WriteElementString("Rank", "Rank");
			textWritter.WriteElementString("Guarding", "Guarding");
			textWritter.WriteElementString("Patrolling", "Patrolling");
			textWritter.WriteElementString("Hunting", "Hunting");
			textWritter.WriteElementString("Herbalism", "Herbalism");
			textWritter.WriteElementString("Tinkering", "Tinkering");
			textWritter.WriteElementString("Preserving", "Preserving");
			textWritter.WriteElementString("UnassignedEquipment", "Unassigned Equipment");
			// Weapon variant names are written with their own spelling as both name and text. The
			// UTF-8 writer stores ñ unchanged, in the element name as well as in the text.
			textWritter.WriteElementString("Navaja", "Navaja");
			textWritter.WriteElementString("Puñal", "Puñal");
			textWritter.WriteElementString("Estilete", "Estilete");
			textWritter.WriteElementString("Shortbow", "Shortbow");
			textWritter.WriteElementString("Longbow", "Longbow");
			textWritter.WriteElementString("Composite", "Composite");
			textWritter.WriteElementString("Light", "Light");
			textWritter.WriteElementString("Heavy", "Heavy");
			textWritter.WriteElementString("Toledo", "Toledo");
			// WeaponType and WeaponCategory members go through the same enum loop, placed between
			// two hand-written blocks of weapon names.
			foreach (WeaponType value in Enum.GetValues(typeof(WeaponType))) {
				textWritter.WriteElementString(value.ToString(), value.ToString());
			}
			foreach (WeaponCategory value in Enum.GetValues(typeof(WeaponCategory))) {
				textWritter.WriteElementString(value.ToString(), value.ToString());
			}
			// Hand-written weapon and material names. Some element names keep a hyphen, as
			// Pole-arm does.
			textWritter.WriteElementString("SwordandShield", "Sword and Shield");
			textWritter.WriteElementString("Cutlass", "Cutlass");
			textWritter.WriteElementString("Longsword", "Longsword");
			textWritter.WriteElementString("Broadsword", "Broadsword");
			textWritter.WriteElementString("Flint", "Flint");
			textWritter.WriteElementString("MacuahuitlandShield", "Macuahuitl and Shield");
			textWritter.WriteElementString("Flint", "Flint");
			textWritter.WriteElementString("Obsidian", "Obsidian");
			textWritter.WriteElementString("Jade", "Jade");
			textWritter.WriteElementString("Pole-arm", "Pole-arm");
			textWritter.WriteElementString("Glaive", "Glaive");
			textWritter.WriteElementString("Halberd", "Halberd");
			textWritter.WriteElementString("Voulge", "Voulge");
			textWritter.WriteElementString("Spear", "Spear");
			textWritter.WriteElementString("Oak", "Oak");
			textWritter.WriteElementString("Obsidian", "Obsidian");
			textWritter.WriteElementString("Iron", "Iron");
			textWritter.WriteElementString("Dagger", "Dagger");
			textWritter.WriteElementString("Navaja", "Navaja");
			textWritter.WriteElementString("Puñal", "Puñal");
			textWritter.WriteElementString("Estilete", "Estilete");
			textWritter.WriteElementString("Flint", "Flint");
			textWritter.WriteElementString("Obsidian", "Obsidian");
			textWritter.WriteElementString("Jade", "Jade");
			textWritter.WriteElementString("Knife", "Knife");
			textWritter.WriteElementString("Rifle", "Rifle");
			textWritter.WriteElementString("Matchlock", "Matchlock");
			textWritter.WriteElementString("Wheellock", "Wheellock");
			textWritter.WriteElementString("Snaphaunce", "Snaphaunce");
			textWritter.WriteElementString("Blowpipe", "Blowpipe");
			textWritter.WriteElementString("Bone", "Bone");
			textWritter.WriteElementString("Bow", "Bow");
			textWritter.WriteElementString("Shortbow", "Shortbow");
			textWritter.WriteElementString("Longbow", "Longbow");
			textWritter.WriteElementString("Composite", "Composite");
			// Inventory grouping labels. Tradeable, Craftable and Perishable each precede the
			// resource names that belong to them in this list.
			textWritter.WriteElementString("Goals", "Goals");
			textWritter.WriteElementString("Inventory", "Inventory");
			textWritter.WriteElementString("Resources", "Resources");
			textWritter.WriteElementString("EquippedItems", "Equipped Items");
			textWritter.WriteElementString("StoredItems", "Stored Items");
			textWritter.WriteElementString("Resources", "Resources");
			textWritter.WriteElementString("Tradeable", "Tradeable");
			textWritter.WriteElementString("Rations", "Rations");
			textWritter.WriteElementString("Valuables", "Valuables");
			textWritter.WriteElementString("Equipment", "Equipment");
			textWritter.WriteElementString("Medicine", "Medicine");
			textWritter.WriteElementString("Craftable", "Craftable");
			textWritter.WriteElementString("Wood", "Wood");
			textWritter.WriteElementString("Rope", "Rope");
			textWritter.WriteElementString("Metal", "Metal");
			textWritter.WriteElementString("Oil", "Oil");
			textWritter.WriteElementString("Perishable", "Perishable");
			textWritter.WriteElementString("Meat", "Meat");
			textWritter.WriteElementString("Herbs", "Herbs");
			textWritter.WriteElementString("MovesLeft", "Moves Left");
			textWritter.WriteElementString("DaysPassed", "Days Passed");
			textWritter.WriteElementString("Type", "Type");
			textWritter.WriteElementString("Conditions", "Conditions");
			textWritter.WriteElementString("Name", "Name");
			textWritter.WriteElementString("Tasks", "Tasks");
			// Camp-screen labels: difficulties, construction and invention options, and the item
			// names Tent, Axe, Pickaxe and Cart. Those names match the item part of the invention
			// tooltip keys in the dictionary.
			textWritter.WriteElementString("CoastArea", "CoastArea");
			textWritter.WriteElementString("Guarddifficulty", "Guard difficulty");
			textWritter.WriteElementString("Patroldifficulty", "Patrol difficulty");
			textWritter.WriteElementString("Huntdifficulty", "Hunt difficulty");
			textWritter.WriteElementString("Contextual", "Contextual");
			textWritter.WriteElementString("Thereisnothingofinterestnearby.", "There is nothing of interest nearby.");
			textWritter.WriteElementString("Construction", "Construction");
			textWritter.WriteElementString("Invention", "Invention");
			textWritter.WriteElementString("Tent", "Tent");
			textWritter.WriteElementString("Axe", "Axe");
			textWritter.WriteElementString("Pickaxe", "Pickaxe");
			textWritter.WriteElementString("Cart", "Cart");
			textWritter.WriteElementString("Nothing", "Nothing");
			// Food option labels. The element names spell the count as a word, as in OneRation,
			// while the text uses a digit.
			textWritter.WriteElementString("OneRation", "1 Ration");
			textWritter.WriteElementString("TwoRation", "2 Ration");
			textWritter.WriteElementString("OneMeat", "1 Meat");
			textWritter.WriteElementString("TwoMeat", "2 Meat");
			textWritter.WriteElementString("Moraleincreaseprobability", "Morale increase probability");
			textWritter.WriteElementString("Totalrationsconsumption", "Total rations consumption");
			textWritter.WriteElementString("Totalmeatconsumption", "Total meat consumption");
			textWritter.WriteElementString("MeatPreserved", "Meat Preserved:");
			textWritter.WriteElementString("AutoAllocateNewMeat", "Auto Allocate New Meat");
			textWritter.WriteElementString("Medicineavaible", "Medicine avaible");
			textWritter.WriteElementString("Totalcosttotreat", "Total cost to treat");
			textWritter.WriteElementString("Notassigned", "Notassigned");
			textWritter.WriteElementString("Treatment", "Treatment");
			textWritter.WriteElementString("riskofdeterioration", "risk of deterioration");
			textWritter.WriteElementString("Medicinetotreat", "medicine to treat");
			textWritter.WriteElementString("Nodoctorassigned", "No doctor assigned");
			// For whole messages, the element name is the sentence with spaces and punctuation
			// removed, and the text keeps the punctuation.
			textWritter.WriteElementString("Fortunatelydespiteyourlackofskilledguardsnothinghappenedthistime", "Fortunately, despite your lack of skilled guards, nothing happened this time");
			textWritter.WriteElementString("Despiteyourbesteffortsyourpatrolsreturnemptyhanded", "Despite your best efforts, your patrols return empty-handed");
			// These values begin with a space, as does "morale" below. The leading space is
			// written into the file as part of the text.
			textWritter.WriteElementString("hasgainedmoralefromgettingextrafood", " has gained morale from getting extra food");
			textWritter.WriteElementString("hasgonehungryandhaslostmorale", " has gone hungry and has lost morale");
			textWritter.WriteElementString("followershavegonehungryandhavelostmorale", " followers have gone hungry and have lost morale");
			textWritter.WriteElementString("followershavegonehungryandhavelostmorale", " followers have gone hungry and have lost morale");
			textWritter.WriteElementString("gained", "gained");
			textWritter.WriteElementString("lost", "lost");
			textWritter.WriteElementString("morale", " morale");
			textWritter.WriteElementString("has", "has");
			textWritter.WriteElementString("Resolution", "Resolution");
			textWritter.WriteElementString("InstantShowTutorial", "Instant Show Tutorial");
			textWritter.WriteElementString("DisableTutorial", "Disable Tutorial");
			// Credit role titles close the hand-written list.
			textWritter.WriteElementString("Producer", "Producer");
			textWritter.WriteElementString("GameDesigner", "Game Designer");
			textWritter.WriteElementString("LeadProgrammer", "Lead Programmer");
			textWritter.WriteElementString("CombatProgrammer", "Combat Programmer");
			textWritter.WriteElementString("GraphicDesigner", "Graphic Designer");
			textWritter.WriteElementString("Animator", "Animator");
			textWritter.WriteElementString("CG Artist", "CGArtist");
			textWritter.WriteElementString("Concept Artist", "Animator");
			textWritter.WriteElementString("SoundDesigner", "Sound Designer");
			// Closes Root. Flush pushes buffered output to the file and Close releases it, so the
			// file is only complete after these three calls.
			textWritter.WriteEndElement();
			textWritter.Flush();
			textWritter.Close();

		} catch(Exception e) {
			// Any exception thrown in the try block is logged with its full text and not rethrown,
			// so the caller gets no signal that the export failed.
			Debug.LogError("Problem: " + e);
		}

	}

	/// <summary>
	/// Exports the display names of every EventInfo and MarkerInfo Unity finds to
	/// MapMarkersEventinfo-en.xml, one element per distinct cleaned key, under a single Root.
	/// Output depends on which scene is loaded when it runs. It shares the folder logic and
	/// saveDirectoryPath with SaveInXML and overwrites that field the same way.
	/// </summary>
	public void SaveInXMLMapMarkers() {

		bool directort;
		XmlTextWriter textWritter = null;

		// Same platform choice as SaveInXML. A change to the folder layout must be made in both
		// methods, or the two exports land in different directories.
		if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXDashboardPlayer || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXWebPlayer) {
			this.saveDirectoryPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + Path.DirectorySeparatorChar
				+ "Expeditions-Conquistador" + Path.DirectorySeparatorChar
				+ "Language";
		} else
		if(Application.platform == RuntimePlatform.LinuxPlayer) {
			this.saveDirectoryPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + Path.DirectorySeparatorChar
				+ "Expeditions-Conquistador" + Path.DirectorySeparatorChar
				+ "Language";
		} else {
			this.saveDirectoryPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + Path.DirectorySeparatorChar
				+ "My Games" + Path.DirectorySeparatorChar
				+ "Expeditions Conquistador" + Path.DirectorySeparatorChar
				+ "Language";
		}

		directort = this.CreateFolder(this.saveDirectoryPath);
		// Example: the file becomes the Language directory, the separator, then
		// MapMarkersEventinfo-en.xml. The language code is fixed at en here too.
		string filepath = this.saveDirectoryPath + Path.DirectorySeparatorChar + "MapMarkersEventinfo-" + "en" + ".xml";

		try {

			// Find all map marker and event info objects:
			FileInfo file = new FileInfo(filepath);
			// Creates or overwrites the file in UTF-8, as in SaveInXML.
			textWritter = new XmlTextWriter(filepath, Encoding.UTF8);
			textWritter.WriteStartDocument();
			textWritter.WriteStartElement("Root");

			textWritter.WriteComment("NamesMapMarkersEventInfo");
			textWritter.WriteComment("EventInfo");
			// FindObjectsOfType returns the active loaded objects of the type, so events on
			// inactive objects are left out. The method does not depend on the order they come
			// back in.
			EventInfo[] eventInfo = (EventInfo[])UnityEngine.Object.FindObjectsOfType(typeof(EventInfo));
			// Records the keys already written in the event section so that each key is written
			// only once. The list is replaced with a new one before the marker section.
			List<string> remainingNames = new List<string>();
			foreach (EventInfo info in eventInfo) {
				// The key is the prefix plus the map name with spaces, apostrophes and question
				// marks removed; other characters pass through unchanged. Example: "Old Fort's
				// Gate?" gives EventInfoOldFortsGate, while the element text keeps the original
				// spelling.
				string nodeKey= "EventInfo" +  info.eventMapName;
				nodeKey = nodeKey.Replace(" ", String.Empty);
				nodeKey = nodeKey.Replace("'", String.Empty);
				nodeKey = nodeKey.Replace("?", String.Empty);
				// Names that clean to the same key are written once, with the text of whichever
				// object comes first. For example, "Old Fort" and "OldFort" both give
				// EventInfoOldFort, and only the first is exported.
				if (!remainingNames.Contains(nodeKey)) {
					remainingNames.Add(nodeKey);
					textWritter.WriteElementString(nodeKey, info.eventMapName);
				}
			}
			textWritter.WriteComment("MarMarkers");
			// Markers are keyed by the Unity object name, info.name, so renaming the object in the
			// scene changes its exported key.
			MarkerInfo[] markerInfo = (MarkerInfo[]) UnityEngine.Object.FindObjectsOfType(typeof(MarkerInfo));
			remainingNames = new List<string>();
			foreach (MarkerInfo info in markerInfo) {
				// Same cleaning as the event keys. The MarkerInfo prefix keeps a marker and an
				// event with the same name in different elements.
				string nodeKey= "MarkerInfo" +  info.name;
				nodeKey = nodeKey.Replace(" ", String.Empty);
				nodeKey = nodeKey.Replace("'", String.Empty);
				nodeKey = nodeKey.Replace("?", String.Empty);
				if (!remainingNames.Contains(nodeKey)) {
					remainingNames.Add(nodeKey);
					textWritter.WriteElementString(nodeKey, info.name);
				}
			}
			// Closes Root, flushes and closes the writer, just as SaveInXML does.
			textWritter.WriteEndElement();
			textWritter.Flush();
			textWritter.Close();
		} catch (Exception e) {
			// Exceptions are logged and not rethrown, so the caller learns nothing of a failed
			// export.
			Debug.LogError("Problem: " + e);
		}
		
	}

	/// <summary>
	/// Returns true when the directory already existed and false otherwise, whether creation
	/// succeeded or threw. Creation errors are logged here, not rethrown.
	/// </summary>
	private bool CreateFolder (string path) {

		bool directoryCreated;
		if(Directory.Exists(path)) {
			directoryCreated = true;
		} else {
			try {
				// CreateDirectory also creates any missing parent folders, so the whole nested
				// path is built in one call.
				Directory.CreateDirectory(path);
				directoryCreated = false;
			} catch(Exception e) {
				Debug.LogError("Error creating the save game directory - " + e.ToString());
				directoryCreated = false;
			}

		}
		// Both save methods call this, and neither method's later steps read the result.
		return directoryCreated;
	}

	/// <summary>
	/// Builds the text of the ability tied to a follower type and rank, prefixed with a blank line.
	/// Lieutenant and Sergeant are checked before the type, so every type gets Rally at Lieutenant
	/// and Smoke Bomb at Sergeant. For Recruit, ManAtArms and Veteran, the switch picks a key per
	/// type. Every lookup goes through the LanguageHandler with LanguagesSupported.en and false.
	/// </summary>
	public string GetPromotionAbility (FollowerType type, FollowerRank rank) {
		//Retrieving the LanguageHandler
		if(this._languageHandler == null){
			// GameObject.Find returns null when there is no active object named OptionsMenu, and
			// GetComponent on that null then throws. This method therefore needs that object
			// active in the scene whenever the cached handler is missing.
			this._languageHandler = GameObject.Find("OptionsMenu").GetComponent<LanguageHandler>();
		}
		// The two newlines put a blank line between this text and whatever precedes it.
		// GetPromotionAbilityDescription is the same lookup without them.
		string text = "\n\n";
		// Officer ranks return early with their shared ability. Example: a Scholar at Sergeant
		// gets "\n\n" plus the abilitySmokeBomb text. If the handler returns the stored entry, the
		// heading reads "*Smoke Bomb - Attack action, cooldown 3 turns*".
		if(rank == FollowerRank.Lieutenant){
			text += this._languageHandler.ShowTranslation("abilityRally", LanguagesSupported.en, false);
			return text.Replace("[HOTKEY]", "-");
		}
		else
		if(rank == FollowerRank.Sergeant){
			text += this._languageHandler.ShowTranslation("abilitySmokeBomb", LanguagesSupported.en, false);
			return text.Replace("[HOTKEY]", "-");
		} else {
			// Each case appends at most one key, chosen by rank. A rank other than Recruit,
			// ManAtArms or Veteran, or a type with no case, appends nothing, and the method
			// returns just "\n\n".
			switch (type) {
				case FollowerType.Soldier:
					if(rank == FollowerRank.Recruit){
						text += this._languageHandler.ShowTranslation("abilityFlawlessDefence", LanguagesSupported.en, false);
					}else
						if(rank == FollowerRank.ManAtArms) {
							text += this._languageHandler.ShowTranslation("abilityStun", LanguagesSupported.en, false);
						}else
						if(rank == FollowerRank.Veteran){
							text += this._languageHandler.ShowTranslation("abilityGuard", LanguagesSupported.en, false);
						}
					break;
				case FollowerType.Hunter:
					if(rank == FollowerRank.Recruit){
						text += this._languageHandler.ShowTranslation("abilityRebuke", LanguagesSupported.en, false);
					}else
						if(rank == FollowerRank.ManAtArms) {
							text += this._languageHandler.ShowTranslation("abilityQuickShot", LanguagesSupported.en, false);
						}else
						if(rank == FollowerRank.Veteran){
							text += this._languageHandler.ShowTranslation("abilityAimedShot", LanguagesSupported.en, false);			
						}
					break;
				case FollowerType.Scout:
					if(rank == FollowerRank.Recruit){
						text += this._languageHandler.ShowTranslation("abilityFeint", LanguagesSupported.en, false);
					}else
						if(rank == FollowerRank.ManAtArms) {
							text += this._languageHandler.ShowTranslation("abilitySneak", LanguagesSupported.en, false);			
						}else
						if(rank == FollowerRank.Veteran){
							text += this._languageHandler.ShowTranslation("abilityThrowingKnife", LanguagesSupported.en, false);			
						}
					break;
				case FollowerType.Doctor:
					if(rank == FollowerRank.Recruit){
						text += this._languageHandler.ShowTranslation("abilityRestore", LanguagesSupported.en, false);
					}else
						if(rank == FollowerRank.ManAtArms) {
							text += this._languageHandler.ShowTranslation("abilityCure", LanguagesSupported.en, false);
						}else
						if(rank == FollowerRank.Veteran){
							text += this._languageHandler.ShowTranslation("abilityRevive", LanguagesSupported.en, false);			
						}
					break;
				case FollowerType.Scholar:
					if(rank == FollowerRank.Recruit){
						text += this._languageHandler.ShowTranslation("abilityLogistics", LanguagesSupported.en, false);
					}else
						if(rank == FollowerRank.ManAtArms) {
							text += this._languageHandler.ShowTranslation("abilityCoordinateAttack", LanguagesSupported.en, false);
						}else
						if(rank == FollowerRank.Veteran){
							text += this._languageHandler.ShowTranslation("abilityDistraction", LanguagesSupported.en, false);			
						}
					break;
				// Champion shares keys with Soldier but in a different order: Stun comes at
				// Recruit here and at ManAtArms for Soldier.
				case FollowerType.Champion:
					if(rank == FollowerRank.Recruit){
						text += this._languageHandler.ShowTranslation("abilityStun", LanguagesSupported.en, false);
					}else
						if(rank == FollowerRank.ManAtArms) {
							text += this._languageHandler.ShowTranslation("abilityCharge", LanguagesSupported.en, false);
						}else
						if(rank == FollowerRank.Veteran){
							text += this._languageHandler.ShowTranslation("abilitySwipe", LanguagesSupported.en, false);			
						}
					break;
				case FollowerType.Warrior:
					if(rank == FollowerRank.Recruit){
						// Warrior gets Sneak at Recruit, the ability a Scout gets at ManAtArms.
						text += this._languageHandler.ShowTranslation("abilitySneak", LanguagesSupported.en, false);
					}else
						if(rank == FollowerRank.ManAtArms) {
							text += this._languageHandler.ShowTranslation("abilityTaunt", LanguagesSupported.en, false);
						}else
						if(rank == FollowerRank.Veteran){
							text += this._languageHandler.ShowTranslation("abilityAnticipateOpening", LanguagesSupported.en, false);			
						}
					break;
				case FollowerType.Trapper:
					if(rank == FollowerRank.Recruit){
						// Trapper gets Quick Shot at Recruit, which a Hunter gets at ManAtArms.
						// Poison Sting at ManAtArms is also used by Amazon.
						text += this._languageHandler.ShowTranslation("abilityQuickShot", LanguagesSupported.en, false);
					}else
						if(rank == FollowerRank.ManAtArms) {
							text += this._languageHandler.ShowTranslation("abilityPoisonSting", LanguagesSupported.en, false);
						}else
						if(rank == FollowerRank.Veteran){
							text += this._languageHandler.ShowTranslation("abilityHailstorm", LanguagesSupported.en, false);			
						}
					break;
				case FollowerType.Shaman:
					if(rank == FollowerRank.Recruit){
						// Shaman starts with Restore, the same Recruit key as Doctor, and then
						// differs.
						text += this._languageHandler.ShowTranslation("abilityRestore", LanguagesSupported.en, false);
					}else
						if(rank == FollowerRank.ManAtArms) {
							text += this._languageHandler.ShowTranslation("abilityCurse", LanguagesSupported.en, false);
						}else
						if(rank == FollowerRank.Veteran){
							text += this._languageHandler.ShowTranslation("abilityTerrify", LanguagesSupported.en, false);			
						}
					break;
				case FollowerType.Amazon:
					if(rank == FollowerRank.Recruit){
						text += this._languageHandler.ShowTranslation("abilityAcrobaticStrike", LanguagesSupported.en, false);
					}else
						if(rank == FollowerRank.ManAtArms) {
							text += this._languageHandler.ShowTranslation("abilityPoisonSting", LanguagesSupported.en, false);
						}else
						if(rank == FollowerRank.Veteran){
							text += this._languageHandler.ShowTranslation("abilityDeftStrike", LanguagesSupported.en, false);			
						}
					break;
			}
		}
		// Every [HOTKEY] becomes a dash, so "*Guard [HOTKEY] Attack action..." becomes "*Guard -
		// Attack action...". Text without the placeholder comes back unchanged.
		return text.Replace("[HOTKEY]", "-");
	}

	/// <summary>
	/// Applies the same type-and-rank table as GetPromotionAbility, but the result starts empty
	/// instead of with two newlines. Any change to which ability a type gets at a rank has to be
	/// made in both methods to keep them matching. With no matching case it returns an empty
	/// string.
	/// </summary>
	public string GetPromotionAbilityDescription (FollowerType type, FollowerRank rank) {
		//Retrieving the LanguageHandler
		if(this._languageHandler == null){
			// Same lazy re-lookup as in GetPromotionAbility, with the same need for an active
			// OptionsMenu object.
			this._languageHandler = GameObject.Find("OptionsMenu").GetComponent<LanguageHandler>();
		}
		string text =  String.Empty;
		// Officer ranks return early here as well, ignoring the type.
		if(rank == FollowerRank.Lieutenant){
			text += this._languageHandler.ShowTranslation("abilityRally", LanguagesSupported.en, false);
			return text.Replace("[HOTKEY]", "-");
		}
		else
			if(rank == FollowerRank.Sergeant){
				text += this._languageHandler.ShowTranslation("abilitySmokeBomb", LanguagesSupported.en, false);
				return text.Replace("[HOTKEY]", "-");
			} else {
				// Same per-type branches as GetPromotionAbility, appending at most one key to the
				// empty string.
				switch (type) {
				case FollowerType.Soldier:
					if(rank == FollowerRank.Recruit){
						text += this._languageHandler.ShowTranslation("abilityFlawlessDefence", LanguagesSupported.en, false);
					}else
						if(rank == FollowerRank.ManAtArms) {
							text += this._languageHandler.ShowTranslation("abilityStun", LanguagesSupported.en, false);
						}else
							if(rank == FollowerRank.Veteran){
								text += this._languageHandler.ShowTranslation("abilityGuard", LanguagesSupported.en, false);
							}
					break;
				case FollowerType.Hunter:
					if(rank == FollowerRank.Recruit){
						text += this._languageHandler.ShowTranslation("abilityRebuke", LanguagesSupported.en, false);
					}else
						if(rank == FollowerRank.ManAtArms) {
							text += this._languageHandler.ShowTranslation("abilityQuickShot", LanguagesSupported.en, false);
						}else
							if(rank == FollowerRank.Veteran){
								text += this._languageHandler.ShowTranslation("abilityAimedShot", LanguagesSupported.en, false);	
							}
					break;
				case FollowerType.Scout:
					if(rank == FollowerRank.Recruit){
						text += this._languageHandler.ShowTranslation("abilityFeint", LanguagesSupported.en, false);
					}else
						if(rank == FollowerRank.ManAtArms) {
							text += this._languageHandler.ShowTranslation("abilitySneak", LanguagesSupported.en, false);			
						}else
							if(rank == FollowerRank.Veteran){
								text += this._languageHandler.ShowTranslation("abilityThrowingKnife", LanguagesSupported.en, false);			
							}
					break;
				case FollowerType.Doctor:
					if(rank == FollowerRank.Recruit){
						text += this._languageHandler.ShowTranslation("abilityRestore", LanguagesSupported.en, false);
					}else
						if(rank == FollowerRank.ManAtArms) {
							text += this._languageHandler.ShowTranslation("abilityCure", LanguagesSupported.en, false);
						}else
							if(rank == FollowerRank.Veteran){
								text += this._languageHandler.ShowTranslation("abilityRevive", LanguagesSupported.en, false);			
							}
					break;
				case FollowerType.Scholar:
					if(rank == FollowerRank.Recruit){
						text += this._languageHandler.ShowTranslation("abilityLogistics", LanguagesSupported.en, false);
					}else
						if(rank == FollowerRank.ManAtArms) {
							text += this._languageHandler.ShowTranslation("abilityCoordinateAttack", LanguagesSupported.en, false);
						}else
							if(rank == FollowerRank.Veteran){
								text += this._languageHandler.ShowTranslation("abilityDistraction", LanguagesSupported.en, false);			
							}
					break;
				case FollowerType.Champion:
					if(rank == FollowerRank.Recruit){
						text += this._languageHandler.ShowTranslation("abilityStun", LanguagesSupported.en, false);
					}else
						if(rank == FollowerRank.ManAtArms) {
							text += this._languageHandler.ShowTranslation("abilityCharge", LanguagesSupported.en, false);
						}else
							if(rank == FollowerRank.Veteran){
								text += this._languageHandler.ShowTranslation("abilitySwipe", LanguagesSupported.en, false);			
							}
					break;
				case FollowerType.Warrior:
					if(rank == FollowerRank.Recruit){
						text += this._languageHandler.ShowTranslation("abilitySneak", LanguagesSupported.en, false);
					}else
						if(rank == FollowerRank.ManAtArms) {
							text += this._languageHandler.ShowTranslation("abilityTaunt", LanguagesSupported.en, false);
						}else
							if(rank == FollowerRank.Veteran){
								text += this._languageHandler.ShowTranslation("abilityAnticipateOpening", LanguagesSupported.en, false);			
							}
					break;
				case FollowerType.Trapper:
					if(rank == FollowerRank.Recruit){
						text += this._languageHandler.ShowTranslation("abilityQuickShot", LanguagesSupported.en, false);
					}else
						if(rank == FollowerRank.ManAtArms) {
							text += this._languageHandler.ShowTranslation("abilityPoisonSting", LanguagesSupported.en, false);
						}else
							if(rank == FollowerRank.Veteran){
								text += this._languageHandler.ShowTranslation("abilityHailstorm", LanguagesSupported.en, false);			
							}
					break;
				case FollowerType.Shaman:
					if(rank == FollowerRank.Recruit){
						text += this._languageHandler.ShowTranslation("abilityRestore", LanguagesSupported.en, false);
					}else
						if(rank == FollowerRank.ManAtArms) {
							text += this._languageHandler.ShowTranslation("abilityCurse", LanguagesSupported.en, false);
						}else
							if(rank == FollowerRank.Veteran){
								text += this._languageHandler.ShowTranslation("abilityTerrify", LanguagesSupported.en, false);			
							}
					break;
				case FollowerType.Amazon:
					if(rank == FollowerRank.Recruit){
						text += this._languageHandler.ShowTranslation("abilityAcrobaticStrike", LanguagesSupported.en, false);
					}else
						if(rank == FollowerRank.ManAtArms) {
							text += this._languageHandler.ShowTranslation("abilityPoisonSting", LanguagesSupported.en, false);
						}else
							if(rank == FollowerRank.Veteran){
								text += this._languageHandler.ShowTranslation("abilityDeftStrike", LanguagesSupported.en, false);			
							}
					break;
				}
			}
		// Replaces [HOTKEY] with a dash exactly as GetPromotionAbility does, so the two results
		// differ only in the leading blank line.
		return text.Replace("[HOTKEY]", "-");
	}
}
