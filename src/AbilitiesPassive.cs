/*
 * Defines every passive ability as a named constant and builds its full record (display name,
 * translation key, English description, rank, type and ethnicity prerequisites, ranged and hidden
 * flags) in the struct's constructor by switching on that name. ListAllAbilitiesPassive builds one
 * record per constant on its first call and keeps the list for later calls on the same instance.
 * GetAbilityDescription walks that list to find a record by display name, then asks a
 * LanguageHandler for the translation keyed by the record's language key. An unknown name given to
 * the constructor produces a Fencer record and logs an error, so callers always get a filled-in
 * struct.
 */
using UnityEngine;
using System.Collections.Generic;

/// -------------
/// <summary>
/// Listig of all passive abilities in the game.
/// </summary>
/// -------------
public class AbilitiesPassive
{
    //
    // Constants
    //
    public const string AbilityPassive_EXPOSEWEAKNESS = "Expose Weakness";
    public const string AbilityPassive_POISONEDTIP = "Poisoned Tip";
    public const string AbilityPassive_ADRENALINEJUNKIE = "Adrenaline Junkie";
    public const string AbilityPassive_AIMHIGH = "Aim High";
    public const string AbilityPassive_AIMLOW = "Aim Low";
    public const string AbilityPassive_AVENGER = "Avenger";
    public const string AbilityPassive_BLOCK = "Block";
    public const string AbilityPassive_BLOODTHIRSTY = "Blood Thirsty";
    public const string AbilityPassive_CONSTITUTION = "Constitution";
    public const string AbilityPassive_DODGE = "Dodge";
    public const string AbilityPassive_EVADE = "Evade";
    public const string AbilityPassive_FENCER = "Fencer";
    public const string AbilityPassive_FORTUNEFAVOURED = "Fortune Favoured";
    public const string AbilityPassive_GOODPATIENT = "Good Patient";
    public const string AbilityPassive_KEENEYE = "Keen Eye";
    public const string AbilityPassive_LONEWOLF = "Lone Wolf";
    public const string AbilityPassive_NIGHTVISION = "Night Vision";
    public const string AbilityPassive_OPPORTUNIST = "Opportunist";
    public const string AbilityPassive_RELENTLESS = "Relentless";
    public const string AbilityPassive_SHARPSHOOTER = "Sharpshooter";
    public const string AbilityPassive_SUCKITUP = "Suck It Up";
    public const string AbilityPassive_WEAPONBLOWGUN = "Weapon: Blowgun";
    public const string AbilityPassive_WEAPONBOW = "Weapon: Bow";
    public const string AbilityPassive_WEAPONDAGGER = "Weapon: Dagger";
    /// <summary>
    /// The identifier says HALBERD but the stored name is "Weapon: Pole-arm". Its translation key
    /// follows the identifier, not the display text.
    /// </summary>
    public const string AbilityPassive_WEAPONHALBERD = "Weapon: Pole-arm";
    /// <summary>
    /// The identifier is spelled MAQUAHUITL while the display value is spelled "Macuahuitl". The
    /// translation key built in the constructor uses the identifier spelling.
    /// </summary>
    public const string AbilityPassive_WEAPONMAQUAHUITL = "Weapon: Macuahuitl";
    public const string AbilityPassive_WEAPONRIFLE = "Weapon: Rifle";
    public const string AbilityPassive_WEAPONSPEAR = "Weapon: Spear";
    public const string AbilityPassive_WEAPONSWORD = "Weapon: Sword";
    public const string AbilityPassive_HARDENED = "Hardened";
    public const string AbilityPassive_POINTBLANK = "Point Blank";
    public const string AbilityPassive_SEXIST = "Sexist";
    public const string AbilityPassive_SNEAKATTACK = "Sneak Attack";
    public const string AbilityPassive_STRIDER = "Strider";
    public const string AbilityPassive_WALKYOURSHOTS = "Walk Your Shots";
    public const string AbilityPassive_WEAKENED = "Weakened";

    //
    // Structs
    //
    public struct AbilityPassive
    {
        /// <summary>
        /// Holds one of the constants above. After the constructor's default branch it holds Fencer
        /// rather than the string that was passed in.
        /// </summary>
        public string name;
        /// <summary>
        /// Holds the constant's identifier as text, such as "AbilityPassive_KEENEYE".
        /// GetAbilityDescription prefixes it with "Desc" to form the translation key.
        /// </summary>
        public string nameLanguageXML;
        /// <summary>
        /// Holds English text only. GetAbilityDescription never reads this field, so editing it
        /// does not change the translated description.
        /// </summary>
        public string description;
        /// <summary>
        /// The constructor uses three tiers: Recruit for the two class-specific abilities, Weakened
        /// and all weapons; ManAtArms for most combat perks; Veteran for the six from Walk Your
        /// Shots to Sexist.
        /// </summary>
        public FollowerRank prerequisiteRank;
        /// <summary>
        /// Set to FollowerType.None except for Expose Weakness (Scholar) and Poisoned Tip (Shaman).
        /// </summary>
        public FollowerType prerequisiteType;
        /// <summary>
        /// Set to Ethnicity.None except for six weapon abilities: Blowgun, Macuahuitl and Spear
        /// require Tribal, and Pole-arm, Rifle and Sword require Spanish.
        /// </summary>
        public Ethnicity prerequisiteEthnicity;
        /// <summary>
        /// Every case, including the default, sets this to an empty string, so no ability here
        /// depends on another.
        /// </summary>
        public string prerequisiteAbility;
        /// <summary>
        /// True for nine abilities: Sharpshooter, Night Vision, Aim High, Aim Low, Walk Your Shots,
        /// Point Blank, Bow, Blowgun and Rifle.
        /// </summary>
        public bool ranged;
        /// <summary>
        /// Only the Weakened case sets this to true.
        /// </summary>
        public bool hidden; // Don't allocate Ability Points to learn this skill

        /// -------------
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name">Ability name.</param>
        /// -------------
        public AbilityPassive(string name)
        {
            // Stores the name as given. The default branch replaces it, so a caller cannot assume
            // the result's name equals its argument.
            this.name = name;
            // Gives the key a value before the switch runs. Every branch, the default included,
            // then replaces it with the ability's own key.
            this.nameLanguageXML = "";

            // A C# string switch compares exactly and is case-sensitive. For example, "fencer" or
            // a null name matches no case and falls to the default branch.
            switch (name)
            {
                // This and Poisoned Tip are the only abilities that need a specific follower type,
                // and both are open from the lowest rank, Recruit.
                case AbilityPassive_EXPOSEWEAKNESS:
                {
                    this.description = "Every regular ranged attack by this character reduces the target's Defence by 10%, even if it's a miss.";
                    this.prerequisiteRank = FollowerRank.Recruit;
                    this.prerequisiteType = FollowerType.Scholar;
                    this.prerequisiteEthnicity = Ethnicity.None;
                    this.prerequisiteAbility = "";
                    this.ranged = false;
                    this.hidden = false;
                    this.nameLanguageXML = "AbilityPassive_EXPOSEWEAKNESS"; //Expose Weakness
                    break;
                }
                case AbilityPassive_POISONEDTIP:
                {
                    this.description = "Every regular melee attack made by this character automatically applies a poison effect to the target.";
                    this.prerequisiteRank = FollowerRank.Recruit;
                    this.prerequisiteType = FollowerType.Shaman;
                    this.prerequisiteEthnicity = Ethnicity.None;
                    this.prerequisiteAbility = "";
                    this.ranged = false;
                    this.hidden = false;
                    this.nameLanguageXML = "AbilityPassive_POISONEDTIP"; //Poisoned Tip
                    break;
                }
                // Here the ManAtArms tier begins, running through Aim Low. All of these abilities
                // have no type or ethnicity restriction.
                case AbilityPassive_OPPORTUNIST:
                {
                    this.description = "The follower may make one extra attack of opportunity every turn.";
                    this.prerequisiteRank = FollowerRank.ManAtArms;
                    this.prerequisiteType = FollowerType.None;
                    this.prerequisiteEthnicity = Ethnicity.None;
                    this.prerequisiteAbility = "";
                    this.ranged = false;
                    this.hidden = false;
                    this.nameLanguageXML = "AbilityPassive_OPPORTUNIST"; //Opportunist
                    break;
                }
                case AbilityPassive_RELENTLESS:
                {
                    this.description = "When making a normal attack, the follower has a 5% chance of getting one extra action.";
                    this.prerequisiteRank = FollowerRank.ManAtArms;
                    this.prerequisiteType = FollowerType.None;
                    this.prerequisiteEthnicity = Ethnicity.None;
                    this.prerequisiteAbility = "";
                    this.ranged = false;
                    this.hidden = false;
                    this.nameLanguageXML = "AbilityPassive_RELENTLESS"; //Relentless
                    break;
                }
                // Block and Evade form a pair: the same +5 Defence, one against melee and one
                // against ranged attacks. Both keep ranged false because the flag describes the
                // follower's own attacks.
                case AbilityPassive_BLOCK:
                {
                    this.description = "The follower's Defence is increased by 5 versus melee attacks.";
                    this.prerequisiteRank = FollowerRank.ManAtArms;
                    this.prerequisiteType = FollowerType.None;
                    this.prerequisiteEthnicity = Ethnicity.None;
                    this.prerequisiteAbility = "";
                    this.ranged = false;
                    this.hidden = false;
                    this.nameLanguageXML = "AbilityPassive_BLOCK"; //Block
                    break;
                }
                case AbilityPassive_EVADE:
                {
                    this.description = "The follower's Defence is increased by 5 versus ranged attacks.";
                    this.prerequisiteRank = FollowerRank.ManAtArms;
                    this.prerequisiteType = FollowerType.None;
                    this.prerequisiteEthnicity = Ethnicity.None;
                    this.prerequisiteAbility = "";
                    this.ranged = false;
                    this.hidden = false;
                    this.nameLanguageXML = "AbilityPassive_EVADE"; //Evade
                    break;
                }
                // The default branch copies this record field by field. A change to Fencer here
                // must be repeated there, or a fallback record will differ from a real one.
                case AbilityPassive_FENCER:
                {
                    this.description = "Enemies' damage bonus when flanking this follower is reduced from 15% to 5%.";
                    this.prerequisiteRank = FollowerRank.ManAtArms;
                    this.prerequisiteType = FollowerType.None;
                    this.prerequisiteEthnicity = Ethnicity.None;
                    this.prerequisiteAbility = "";
                    this.ranged = false;
                    this.hidden = false;
                    this.nameLanguageXML = "AbilityPassive_FENCER"; //Fencer
                    break;
                }
                case AbilityPassive_KEENEYE:
                {
                    this.description = "The follower's attacks ignore up to 7 points of the target's armour.";
                    this.prerequisiteRank = FollowerRank.ManAtArms;
                    this.prerequisiteType = FollowerType.None;
                    this.prerequisiteEthnicity = Ethnicity.None;
                    this.prerequisiteAbility = "";
                    this.ranged = false;
                    this.hidden = false;
                    this.nameLanguageXML = "AbilityPassive_KEENEYE"; //Keen Eye
                    break;
                }
                // This is the mirror of Dodge. This one raises the follower's own critical chance,
                // and Dodge halves enemies' critical chance against the follower.
                case AbilityPassive_FORTUNEFAVOURED:
                {
                    this.description = "The follower's critical hit chance is increased by half.";
                    this.prerequisiteRank = FollowerRank.ManAtArms;
                    this.prerequisiteType = FollowerType.None;
                    this.prerequisiteEthnicity = Ethnicity.None;
                    this.prerequisiteAbility = "";
                    this.ranged = false;
                    this.hidden = false;
                    this.nameLanguageXML = "AbilityPassive_FORTUNEFAVOURED"; //Fortune Favoured
                    break;
                }
                case AbilityPassive_DODGE:
                {
                    this.description = "Enemies' critical hit chance when attacking this follower is halved.";
                    this.prerequisiteRank = FollowerRank.ManAtArms;
                    this.prerequisiteType = FollowerType.None;
                    this.prerequisiteEthnicity = Ethnicity.None;
                    this.prerequisiteAbility = "";
                    this.ranged = false;
                    this.hidden = false;
                    this.nameLanguageXML = "AbilityPassive_DODGE"; //Dodge
                    break;
                }
                // This is the first ability in the switch with ranged set to true, because it only
                // affects the follower's ranged accuracy.
                case AbilityPassive_SHARPSHOOTER:
                {
                    this.description = "Ranged attack accuracy is calculated as though the target were 1 space closer to the follower.";
                    this.prerequisiteRank = FollowerRank.ManAtArms;
                    this.prerequisiteType = FollowerType.None;
                    this.prerequisiteEthnicity = Ethnicity.None;
                    this.prerequisiteAbility = "";
                    this.ranged = true;
                    this.hidden = false;
                    this.nameLanguageXML = "AbilityPassive_SHARPSHOOTER"; //Sharpshooter
                    break;
                }
                case AbilityPassive_CONSTITUTION:
                {
                    this.description = "The follower has a 50% chance to avoid the damage-over-time effect from every poison attack.";
                    this.prerequisiteRank = FollowerRank.ManAtArms;
                    this.prerequisiteType = FollowerType.None;
                    this.prerequisiteEthnicity = Ethnicity.None;
                    this.prerequisiteAbility = "";
                    this.ranged = false;
                    this.hidden = false;
                    this.nameLanguageXML = "AbilityPassive_CONSTITUTION"; //Constitution
                    break;
                }
                case AbilityPassive_BLOODTHIRSTY:
                {
                    this.description = "Every time this follower incapacitates an enemy, they will deal 15% more damage on the next turn.";
                    this.prerequisiteRank = FollowerRank.ManAtArms;
                    this.prerequisiteType = FollowerType.None;
                    this.prerequisiteEthnicity = Ethnicity.None;
                    this.prerequisiteAbility = "";
                    this.ranged = false;
                    this.hidden = false;
                    this.nameLanguageXML = "AbilityPassive_BLOODTHIRSTY"; //Blood Thirsty
                    break;
                }
                case AbilityPassive_ADRENALINEJUNKIE:
                {
                    this.description = "The follower gains 10 points to Attack when Endurance is less than 20%.";
                    this.prerequisiteRank = FollowerRank.ManAtArms;
                    this.prerequisiteType = FollowerType.None;
                    this.prerequisiteEthnicity = Ethnicity.None;
                    this.prerequisiteAbility = "";
                    this.ranged = false;
                    this.hidden = false;
                    this.nameLanguageXML = "AbilityPassive_ADRENALINEJUNKIE"; //Adrenaline Junkie
                    break;
                }
                case AbilityPassive_LONEWOLF:
                {
                    this.description = "The follower deals 10% more damage when they are 8 spaces or more from the nearest ally.";
                    this.prerequisiteRank = FollowerRank.ManAtArms;
                    this.prerequisiteType = FollowerType.None;
                    this.prerequisiteEthnicity = Ethnicity.None;
                    this.prerequisiteAbility = "";
                    this.ranged = false;
                    this.hidden = false;
                    this.nameLanguageXML = "AbilityPassive_LONEWOLF"; //Lone Wolf
                    break;
                }
                case AbilityPassive_GOODPATIENT:
                {
                    this.description = "The follower receives 20% more Endurance from doctors' Restore, Cure, and Revive abilities.";
                    this.prerequisiteRank = FollowerRank.ManAtArms;
                    this.prerequisiteType = FollowerType.None;
                    this.prerequisiteEthnicity = Ethnicity.None;
                    this.prerequisiteAbility = "";
                    this.ranged = false;
                    this.hidden = false;
                    this.nameLanguageXML = "AbilityPassive_GOODPATIENT"; //Good Patient
                    break;
                }
                case AbilityPassive_AVENGER:
                {
                    this.description = "The follower deals 10% more damage against an enemy who has incapacitated any ally during the current battle.";
                    this.prerequisiteRank = FollowerRank.ManAtArms;
                    this.prerequisiteType = FollowerType.None;
                    this.prerequisiteEthnicity = Ethnicity.None;
                    this.prerequisiteAbility = "";
                    this.ranged = false;
                    this.hidden = false;
                    this.nameLanguageXML = "AbilityPassive_AVENGER"; //Avenger
                    break;
                }
                // Flagged ranged because its effect, halving a darkness penalty, applies only to
                // ranged accuracy.
                case AbilityPassive_NIGHTVISION:
                {
                    this.description = "The darkness penalty to the follower's ranged attack accuracy is halved.";
                    this.prerequisiteRank = FollowerRank.ManAtArms;
                    this.prerequisiteType = FollowerType.None;
                    this.prerequisiteEthnicity = Ethnicity.None;
                    this.prerequisiteAbility = "";
                    this.ranged = true;
                    this.hidden = false;
                    this.nameLanguageXML = "AbilityPassive_NIGHTVISION"; //Night Vision
                    break;
                }
                case AbilityPassive_SUCKITUP:
                {
                    this.description = "The follower is not slowed down by walking over caltrops.";
                    this.prerequisiteRank = FollowerRank.ManAtArms;
                    this.prerequisiteType = FollowerType.None;
                    this.prerequisiteEthnicity = Ethnicity.None;
                    this.prerequisiteAbility = "";
                    this.ranged = false;
                    this.hidden = false;
                    this.nameLanguageXML = "AbilityPassive_SUCKITUP"; //Suck It Up
                    break;
                }
                case AbilityPassive_AIMHIGH:
                {
                    this.description = "The accuracy penalty on this follower's ranged attacks against targets in partial cover is halved.";
                    this.prerequisiteRank = FollowerRank.ManAtArms;
                    this.prerequisiteType = FollowerType.None;
                    this.prerequisiteEthnicity = Ethnicity.None;
                    this.prerequisiteAbility = "";
                    this.ranged = true;
                    this.hidden = false;
                    this.nameLanguageXML = "AbilityPassive_AIMHIGH"; //Aim High
                    break;
                }
                // Aim Low is the last ManAtArms ability. Together with Aim High it covers the two
                // cover and movement ranged perks, and both are flagged ranged.
                case AbilityPassive_AIMLOW:
                {
                    this.description = "Every ranged attack by this follower has a 10% chance to halve the target's movement in the next turn.";
                    this.prerequisiteRank = FollowerRank.ManAtArms;
                    this.prerequisiteType = FollowerType.None;
                    this.prerequisiteEthnicity = Ethnicity.None;
                    this.prerequisiteAbility = "";
                    this.ranged = true;
                    this.hidden = false;
                    this.nameLanguageXML = "AbilityPassive_AIMLOW"; //Aim Low
                    break;
                }
                // Here the Veteran tier begins, running through Sexist. Each ability in it has no
                // type or ethnicity restriction.
                case AbilityPassive_WALKYOURSHOTS:
                {
                    this.description = "Every ranged attack increases the accuracy of the next ranged attack at the same target by 5% (up to a maximum of 25%).";
                    this.prerequisiteRank = FollowerRank.Veteran;
                    this.prerequisiteType = FollowerType.None;
                    this.prerequisiteEthnicity = Ethnicity.None;
                    this.prerequisiteAbility = "";
                    this.ranged = true;
                    this.hidden = false;
                    this.nameLanguageXML = "AbilityPassive_WALKYOURSHOTS"; //Walk Your Shots
                    break;
                }
                case AbilityPassive_STRIDER:
                {
                    this.description = "The follower's movement per turn is increased by 1 space.";
                    this.prerequisiteRank = FollowerRank.Veteran;
                    this.prerequisiteType = FollowerType.None;
                    this.prerequisiteEthnicity = Ethnicity.None;
                    this.prerequisiteAbility = "";
                    this.ranged = false;
                    this.hidden = false;
                    this.nameLanguageXML = "AbilityPassive_STRIDER"; //Strider
                    break;
                }
                case AbilityPassive_HARDENED:
                {
                    this.description = "The follower has 10 extra points of Endurance.";
                    this.prerequisiteRank = FollowerRank.Veteran;
                    this.prerequisiteType = FollowerType.None;
                    this.prerequisiteEthnicity = Ethnicity.None;
                    this.prerequisiteAbility = "";
                    this.ranged = false;
                    this.hidden = false;
                    this.nameLanguageXML = "AbilityPassive_HARDENED"; //Hardened
                    break;
                }
                // Point Blank is flagged ranged even though its effect triggers at melee range,
                // because it applies to shooting.
                case AbilityPassive_POINTBLANK:
                {
                    this.description = "Shooting at melee range guarantees a critical hit (but still provokes Attack of Opportunity).";
                    this.prerequisiteRank = FollowerRank.Veteran;
                    this.prerequisiteType = FollowerType.None;
                    this.prerequisiteEthnicity = Ethnicity.None;
                    this.prerequisiteAbility = "";
                    this.ranged = true;
                    this.hidden = false;
                    this.nameLanguageXML = "AbilityPassive_POINTBLANK"; //Point Blank
                    break;
                }
                case AbilityPassive_SNEAKATTACK:
                {
                    this.description = "The follower's damage bonus when flanking an enemy is increased from 15% to 25%.";
                    this.prerequisiteRank = FollowerRank.Veteran;
                    this.prerequisiteType = FollowerType.None;
                    this.prerequisiteEthnicity = Ethnicity.None;
                    this.prerequisiteAbility = "";
                    this.ranged = false;
                    this.hidden = false;
                    this.nameLanguageXML = "AbilityPassive_SNEAKATTACK"; //Sneak Attack
                    break;
                }
                case AbilityPassive_SEXIST:
                {
                    this.description = "The follower deals 10% more damage versus the opposite gender.";
                    this.prerequisiteRank = FollowerRank.Veteran;
                    this.prerequisiteType = FollowerType.None;
                    this.prerequisiteEthnicity = Ethnicity.None;
                    this.prerequisiteAbility = "";
                    this.ranged = false;
                    this.hidden = false;
                    this.nameLanguageXML = "AbilityPassive_SEXIST"; //Sexist
                    break;
                }
                // This is the only hidden ability and the only one whose effect is a penalty. It
                // is set to Recruit so that no rank requirement blocks it.
                case AbilityPassive_WEAKENED:
                {
                    this.description = "The follower's health has been weakened, reducing Endurance by 10 points.";
                    this.prerequisiteRank = FollowerRank.Recruit;
                    this.prerequisiteType = FollowerType.None;
                    this.prerequisiteEthnicity = Ethnicity.None;
                    this.prerequisiteAbility = "";
                    this.ranged = false;
                    this.hidden = true;
                    this.nameLanguageXML = "AbilityPassive_WEAKENED"; //Weakened
                    break;
                }
                // Each weapon ability is open at Recruit. The description holds a "\n" line break
                // that splits the summary from the damage, critical and range line. Bow and Dagger
                // carry no ethnicity restriction.
                case AbilityPassive_WEAPONBOW:
                {
                    this.description = "Allows the follower to use a bow in battle.\nMedium damage, normal critical, long range.";
                    this.prerequisiteRank = FollowerRank.Recruit;
                    this.prerequisiteType = FollowerType.None;
                    this.prerequisiteEthnicity = Ethnicity.None;
                    this.prerequisiteAbility = "";
                    this.ranged = true;
                    this.hidden = false;
                    this.nameLanguageXML = "AbilityPassive_WEAPONBOW"; //Weapon: Bow
                    break;
                }
                case AbilityPassive_WEAPONBLOWGUN:
                {
                    // Requires Tribal ethnicity. Its ranged flag is true, like the Bow's.
                    this.description = "Allows the follower to use a blow gun in battle.\nLow damage, very high critical, short range.";
                    this.prerequisiteRank = FollowerRank.Recruit;
                    this.prerequisiteType = FollowerType.None;
                    this.prerequisiteEthnicity = Ethnicity.Tribal;
                    this.prerequisiteAbility = "";
                    this.ranged = true;
                    this.hidden = false;
                    this.nameLanguageXML = "AbilityPassive_WEAPONBLOWGUN"; //Weapon: Blowgun
                    break;
                }
                case AbilityPassive_WEAPONDAGGER:
                {
                    this.description = "Allows the follower to use a dagger in battle.\nLow damage, high critical.";
                    this.prerequisiteRank = FollowerRank.Recruit;
                    this.prerequisiteType = FollowerType.None;
                    this.prerequisiteEthnicity = Ethnicity.None;
                    this.prerequisiteAbility = "";
                    this.ranged = false;
                    this.hidden = false;
                    this.nameLanguageXML = "AbilityPassive_WEAPONDAGGER"; //Weapon: Dagger
                    break;
                }
                // Requires Spanish ethnicity. The key uses the identifier HALBERD, giving
                // translation key "DescAbilityPassive_WEAPONHALBERD" even though the player sees
                // "Pole-arm".
                case AbilityPassive_WEAPONHALBERD:
                {
                    this.description = "Allows the follower to use a pole-arm in battle.\nHigh damage, low critical. AoO when enemy enters melee.";
                    this.prerequisiteRank = FollowerRank.Recruit;
                    this.prerequisiteType = FollowerType.None;
                    this.prerequisiteEthnicity = Ethnicity.Spanish;
                    this.prerequisiteAbility = "";
                    this.ranged = false;
                    this.hidden = false;
                    this.nameLanguageXML = "AbilityPassive_WEAPONHALBERD"; //Weapon: Pole-arm
                    break;
                }
                // Requires Tribal ethnicity. The key string keeps the identifier spelling, so the
                // translation table must use that spelling too.
                case AbilityPassive_WEAPONMAQUAHUITL:
                {
                    this.description = "Allows the follower to use a macuahuitl with a shield in battle.\nMedium damage, normal critical. 10% chance to block.";
                    this.prerequisiteRank = FollowerRank.Recruit;
                    this.prerequisiteType = FollowerType.None;
                    this.prerequisiteEthnicity = Ethnicity.Tribal;
                    this.prerequisiteAbility = "";
                    this.ranged = false;
                    this.hidden = false;
                    this.nameLanguageXML = "AbilityPassive_WEAPONMAQUAHUITL"; //Weapon: Macuahuitl
                    break;
                }
                // Requires Spanish ethnicity. It is one of three weapon abilities flagged ranged.
                case AbilityPassive_WEAPONRIFLE:
                {
                    this.description = "Allows the follower to use a rifle in battle.\nHigh damage, normal critical, short range.";
                    this.prerequisiteRank = FollowerRank.Recruit;
                    this.prerequisiteType = FollowerType.None;
                    this.prerequisiteEthnicity = Ethnicity.Spanish;
                    this.prerequisiteAbility = "";
                    this.ranged = true;
                    this.hidden = false;
                    this.nameLanguageXML = "AbilityPassive_WEAPONRIFLE"; //Weapon: Rifle
                    break;
                }
                case AbilityPassive_WEAPONSPEAR:
                {
                    this.description = "Allows the follower to use a spear in battle.\nMedium damage, high critical. AoO when enemy enters melee.";
                    this.prerequisiteRank = FollowerRank.Recruit;
                    this.prerequisiteType = FollowerType.None;
                    this.prerequisiteEthnicity = Ethnicity.Tribal;
                    this.prerequisiteAbility = "";
                    this.ranged = false;
                    this.hidden = false;
                    this.nameLanguageXML = "AbilityPassive_WEAPONSPEAR"; //Weapon: Spear
                    break;
                }
                // Requires Spanish ethnicity. This is the last named case; all 36 constants have
                // exactly one case.
                case AbilityPassive_WEAPONSWORD:
                {
                    this.description = "Allows the follower to use a sword with a shield in battle.\nMedium damage, normal critical. 10% chance to block.";
                    this.prerequisiteRank = FollowerRank.Recruit;
                    this.prerequisiteType = FollowerType.None;
                    this.prerequisiteEthnicity = Ethnicity.Spanish;
                    this.prerequisiteAbility = "";
                    this.ranged = false;
                    this.hidden = false;
                    this.nameLanguageXML = "AbilityPassive_WEAPONSWORD"; //Weapon: Sword
                    break;
                }
                // Reached only by a name that matches no constant. ListAllAbilitiesPassive passes
                // only constants, so it never reaches this branch.
                default:
                {
                    // Overwrites the stored name. For example, new AbilityPassive("Fencing")
                    // yields name "Fencer" with Fencer's prerequisites.
                    this.name = AbilitiesPassive.AbilityPassive_FENCER;
                    this.description = "Enemies' damage bonus when flanking this follower is reduced from 15% to 5%.";
                    this.prerequisiteRank = FollowerRank.ManAtArms;
                    this.prerequisiteType = FollowerType.None;
                    this.prerequisiteEthnicity = Ethnicity.None;
                    this.prerequisiteAbility = "";
                    this.ranged = false;
                    this.hidden = false;
                    this.nameLanguageXML = "AbilityPassive_FENCER"; //Fencer

                    // Only logs the error. The struct is still returned fully filled, so the
                    // caller keeps going with a Fencer record.
                    Debug.LogError("AbilitiesPassive was passed an invalid string, FENCER ability has been assigned to follower by default.");
                    break;
                }
            }
        }
    }

    /// -------------
    /// <summary>
    /// List of passive abilities the soldier can pick from.
    /// </summary>
    /// <returns>List of passive abilities</returns>
    /// -------------
    public List<AbilityPassive> ListAllAbilitiesPassive()
    {
        // The list is built on first use and kept in the instance field. Each new AbilitiesPassive
        // instance builds its own list.
        if (this.list == null)
        {
            // Entries follow this order, not the order of the constants or the switch. Each of the
            // 36 constants is added exactly once.
            this.list = new List<AbilityPassive>();
            this.list.Add(new AbilityPassive(AbilityPassive_EXPOSEWEAKNESS));
            this.list.Add(new AbilityPassive(AbilityPassive_POISONEDTIP));
            this.list.Add(new AbilityPassive(AbilityPassive_ADRENALINEJUNKIE));
            this.list.Add(new AbilityPassive(AbilityPassive_AIMHIGH));
            this.list.Add(new AbilityPassive(AbilityPassive_AIMLOW));
            this.list.Add(new AbilityPassive(AbilityPassive_AVENGER));
            this.list.Add(new AbilityPassive(AbilityPassive_BLOCK));
            this.list.Add(new AbilityPassive(AbilityPassive_BLOODTHIRSTY));
            this.list.Add(new AbilityPassive(AbilityPassive_CONSTITUTION));
            this.list.Add(new AbilityPassive(AbilityPassive_DODGE));
            this.list.Add(new AbilityPassive(AbilityPassive_EVADE));
            this.list.Add(new AbilityPassive(AbilityPassive_FENCER));
            this.list.Add(new AbilityPassive(AbilityPassive_FORTUNEFAVOURED));
            this.list.Add(new AbilityPassive(AbilityPassive_GOODPATIENT));
            this.list.Add(new AbilityPassive(AbilityPassive_KEENEYE));
            this.list.Add(new AbilityPassive(AbilityPassive_LONEWOLF));
            this.list.Add(new AbilityPassive(AbilityPassive_NIGHTVISION));
            this.list.Add(new AbilityPassive(AbilityPassive_OPPORTUNIST));
            this.list.Add(new AbilityPassive(AbilityPassive_RELENTLESS));
            this.list.Add(new AbilityPassive(AbilityPassive_SHARPSHOOTER));
            this.list.Add(new AbilityPassive(AbilityPassive_SUCKITUP));
            this.list.Add(new AbilityPassive(AbilityPassive_WEAPONBOW));
            this.list.Add(new AbilityPassive(AbilityPassive_WEAPONBLOWGUN));
            this.list.Add(new AbilityPassive(AbilityPassive_WEAPONDAGGER));
            this.list.Add(new AbilityPassive(AbilityPassive_WEAPONHALBERD));
            this.list.Add(new AbilityPassive(AbilityPassive_WEAPONMAQUAHUITL));
            this.list.Add(new AbilityPassive(AbilityPassive_WEAPONRIFLE));
            this.list.Add(new AbilityPassive(AbilityPassive_WEAPONSPEAR));
            this.list.Add(new AbilityPassive(AbilityPassive_WEAPONSWORD));
            this.list.Add(new AbilityPassive(AbilityPassive_HARDENED));
            this.list.Add(new AbilityPassive(AbilityPassive_POINTBLANK));
            this.list.Add(new AbilityPassive(AbilityPassive_SEXIST));
            this.list.Add(new AbilityPassive(AbilityPassive_SNEAKATTACK));
            this.list.Add(new AbilityPassive(AbilityPassive_STRIDER));
            this.list.Add(new AbilityPassive(AbilityPassive_WALKYOURSHOTS));
            // The hidden Weakened entry is included like the others. Filtering on the hidden flag
            // is left to whoever reads the list.
            this.list.Add(new AbilityPassive(AbilityPassive_WEAKENED));
        }

        // Returns the cached list itself, not a copy. Adding or removing items changes what later
        // calls on this instance return.
        return this.list;
    }

    /// -------------
    /// <summary>
    /// Returns the translated description of an ability.
    /// </summary>
    /// <returns>Ability description</returns>
    /// -------------
    public string GetAbilityDescription(string abilityName)
    {
        // On the first call this also builds the cached list.
        List<AbilityPassive> abilities = this.ListAllAbilitiesPassive();
        // The handler is looked up once and then kept in the field. This needs an active
        // GameObject named "OptionsMenu" with a LanguageHandler in the scene.
        if (_languageHandler == null)
        {
            // GameObject.Find returns null when no active object has that name. GetComponent would
            // then throw a NullReferenceException instead of returning a description.
            _languageHandler = GameObject.Find("OptionsMenu").GetComponent<LanguageHandler>();
        }
        // This is a linear scan over the 36 entries that returns on the first match.
        foreach (AbilityPassive ability in abilities)
        {
            // Matches the display name, such as "Weapon: Pole-arm", not the language key. The
            // comparison is ordinal and case-sensitive.
            if (ability.name == abilityName)
            {
                // Builds the key from the entry. For example, "Keen Eye" gives
                // "DescAbilityPassive_KEENEYE". The struct's English description field is not
                // used.
                return _languageHandler.ShowTranslation("Desc" + ability.nameLanguageXML, LanguagesSupported.en, false);
            }
        }

        // An unknown or null name ends here. The method logs the error and returns a readable
        // message instead of throwing, so callers always get a string.
        Debug.LogError("Passive Ability " + abilityName + " could not be found");
        return "Passive Ability " + abilityName + " could not be found: report this as a bug!";
    }

    /// -------------
    /// Variables
    /// -------------
    private List<AbilityPassive> list;
    /// <summary>
    /// Set lazily by GetAbilityDescription and reused by later calls.
    /// </summary>
    private LanguageHandler _languageHandler;
}
