/*
 * Holds one combat character's stats, weapons, abilities and per-turn counters, and exposes
 * derived values such as defence, damage, accuracy and morale as sums of base, rank, equipment and
 * temporary parts. Setup runs through several calls whose order matters. AssignStats sets the
 * class and the melee/ranged flags from a StatLoader, then calls Init, which resets the per-combat
 * lists. AssignRank appends class and rank abilities to knownAbilities and smartOptions.
 * AssignWeaponTemplates, AssignWeapon and AssignPassives then adjust weapons and passives. Unity's
 * Start picks an idle or incapacitated animation, mouse events are forwarded to the occupied tile,
 * and Update hands off to UpdateCharacter every frame.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public partial class soStrategyCharacter : GameProp
{
    //The melee and ranged weapons assigned to the character
    protected GameObject currentweapon1;
    /// <summary>
    /// Spawned shield object, created only for Maquahuitl and Sword in melee mode; like
    /// currentweapon1 it is destroyed at the start of the next AssignWeapon call.
    /// </summary>
    protected GameObject currentweapon2;
    /// <summary>
    /// Weapon templates stored by AssignWeaponTemplates; the damage properties and AssignWeapon
    /// read them, so they must be set before either is used.
    /// </summary>
    protected Weapon meleeWeapon;
    protected Weapon rangedWeapon;

    //Basic character stats
    public Rank rank;
    public Armour armorCategory;
    public CombatGender gender;
    /// <summary>
    /// Copy of maxMoves taken in AssignStats; the Strider passive raises it by one along with
    /// maxMoves.
    /// </summary>
    public int originalMaxMoves;

    /// <summary>
    /// typeDefence is derived in AssignStats as loader defence minus the equipment and rank parts,
    /// so the defence property gives back the loader total plus temporaryDefence.
    /// </summary>
    public float typeDefence;
    public int equipdefence;
    public float rankdefence;
    public float temporaryDefence;
    public float temporaryMeleeDamage;
    public float temporaryRangedDamage;

    /// <summary>
    /// Accuracy has a class part from the StatLoader plus a temporary part; the accuracy properties
    /// add the two.
    /// </summary>
    public float typeMeleeAccuracy;
    public float temporaryMeleeAccuracy;

    public float typeRangedAccuracy;
    public float temporaryRangedAccuracy;

    /// <summary>
    /// baseMorale comes from the StatLoader; the Morale property adds temporaryMorale to it.
    /// </summary>
    public int baseMorale;
    public int temporaryMorale;
    public int equipMelee;
    public int equipRanged;

    //This array is used to make a checklist of what weapons/armour the
    //character has been given, so that they can be heard as they are used
    public UnityEngine.GameObject[] Inventory;

    public bool isNPC; //Determines who to show stats to

    /// <summary>
    /// AssignStats overwrites this with the loader speed truncated to an int, and the Strider
    /// passive adds one.
    /// </summary>
    public int maxMoves = 6; // mascimum number of cells the character can move per turn
    public int maxActions = 1;
    /// <summary>
    /// Per-turn action counter, starting at the same value as maxActions.
    /// </summary>
    public int actionsRemaining = 1;
    /// <summary>
    /// The Opportunist passive raises this to 2 in AssignPassives.
    /// </summary>
    public int attackOfOpportunityRemaining = 1;
    /// <summary>
    /// Start shows the incapacitated idle when this is 0 or less. AssignPassives refills it to
    /// maxFocus only while it is above 0.1.
    /// </summary>
    public float focus = 100f; // or life
    /// <summary>
    /// Hardened adds 10 and Weakened subtracts 10, so a character with both keeps 100.
    /// </summary>
    public float maxFocus = 100f;
    public float meleeVariance = 10; // lower is more consistent
    /// <summary>
    /// Replaced by the ranged weapon's own rangedDecay whenever AssignWeaponTemplates gets a
    /// non-null ranged weapon.
    /// </summary>
    public float rangedDecay = 0.13f;
    public float meleeMultiplier = 0.05f;
    public float rangedVariance = 0.01f;
    public float reachingDistance = 1.5f;

    //Audio
    public AudioClip[] attackSounds;
    public AudioClip[] walkSounds;
    public AudioClip[] complySounds;
    public AudioClip[] selectedSounds;
    public AudioClip idleSoundLoop;

    //Class/character type
    protected bool _persistingClass;
    /// <summary>
    /// Set only in AssignStats from the loader's follower type, with Soldier used for unknown
    /// types; AssignRank branches on it.
    /// </summary>
    protected CharacterClass _characterClass;
    /// <summary>
    /// AssignStats uses the characterClass string instead when an empty name is passed.
    /// </summary>
    public string characterName;

    //Current statistics
    public int _movesRemaining; //moves remaining until character can't move any longer this turn

    //Pathfinding and attacking range, number of tiles
    protected UnityEngine.Collider[] tilesInWalkRange;
    /// <summary>
    /// Init sets both tile arrays to empty arrays rather than leaving them null.
    /// </summary>
    protected UnityEngine.Collider[] tilesInAttackRange;

    protected GameProp _selectedInventoryItem;
    protected bool hasIncappedEnemy;

    //Animations

    protected Animation anim;

    //Melee or ranged mode
    protected bool canMelee;
    /// <summary>
    /// Set per follower type in AssignStats. AssignWeaponTemplates can then clear canRanged and
    /// inRangedMode when the ranged weapon type is None.
    /// </summary>
    protected bool canRanged;
    protected bool inRangedMode;
    /// <summary>
    /// Animation name suffixes chosen from weapon types in AssignWeaponTemplates; a ranged type of
    /// None gives the suffix "Null".
    /// </summary>
    protected string meleeAnimationSuffix;
    protected string rangedAnimationSuffix;
    public string currentanimation;

    //Phase manager tracks if sub-actors are complete
    protected soStrategyCharacter phasemanager;
    /// <summary>
    /// Sub-actor lists are recreated in Init, so any earlier phase bookkeeping is dropped each time
    /// Init runs.
    /// </summary>
    protected List<soStrategyCharacter> phasesubactors;
    protected List<soStrategyCharacter> subactorreferences;
    protected soStrategyCharacter phasemanagerreference;
    protected string currentphase;
    protected float phasestarttime;
    protected bool waitingforsubactors;
    protected bool animationactivation;
    protected bool damageactivation;
    protected bool hittingtarget;
    public int amounttoinflict;

    protected bool soundactivation1;
    protected bool soundactivation2;
    protected float soundTiming1;
    protected float soundTiming2;
	
	protected bool weaponactivation;
	protected float weaponTiming1;
	
    protected soTrap targetTrap;
    protected List<CombatTileBehaviour> targetDestination;
    protected float animationtiming;
    protected float impacttiming;
    protected float endtiming;
    public bool isBeingCritted; //Is this character about to be critically hit ?
    public bool isBeingFlanked; //Is this character being hit from behind ?
    public bool isShieldBlocking; //Is this character blocking with their shield ?
    /// <summary>
    /// Created in LoadSmartOptions and appended to by AssignRank, with each ability name also added
    /// to smartOptions so both lists can be searched by name.
    /// </summary>
    protected List<Ability> knownAbilities;
    protected List<CombatStatusEffect> statusEffects;
    /// <summary>
    /// Created empty in Init together with the status-effect and destination lists.
    /// </summary>
    protected List<AnimationTimer> animationtimers;
    public int chargeCount;

    protected Quaternion goalforward;

    public GameObject testparticles;
    
    protected bool wasIncapInCombat; //Was this character used in the last combat ?
    
    /// <summary>
    /// Init resets this to zero.
    /// </summary>
    protected int incappedRounds; //How many rounds has this character been knocked out for ?

    //General behaviour variables
    private bool markedAsInterrupt;

    //AI Variables
    public int offensiveAI = 0;
    public int neutralAI = 0;
    public int defensiveAI = 0;
    protected List<string> passiveAbilities;
    private static Dictionary<string, int> er;
    private static Dictionary<string, int> et;
    protected Dictionary<string, Type> diet = new Dictionary<string, Type>();

    //Language
    protected LanguageHandler _languageHandler;

    //Important variables for character morale state
    protected int cachedTerrainLayer;
    protected int cachedUnitLayer;

    //Last incapped values
    protected string lastIncapPhase;
    protected Weapon lastIncapMeleeWeapon;
    protected Weapon lastIncapRangedWeapon;
    protected bool lastIncapInRangedMode;

    /// <summary>
    /// Static, so one value is shared by every character.
    /// </summary>
    public static float ROTATIONSPEED = 170f;

    //Properties//

    public Weapon MeleeWeapon
    {
        get { return meleeWeapon; }
    }

    public Weapon RangedWeapon
    {
        get { return rangedWeapon; }
    }

    public float defence
    {
        // Example: loader defence 20, equipDefense 5 and rankdefence 3 give typeDefence 12; with
        // no temporary bonus this returns 12 + 3 + 5 + 0 = 20.
        get { return typeDefence + rankdefence + equipdefence + temporaryDefence; }
    }

    public float meleeDamage
    {
        // Reads meleeWeapon.damage directly, so a melee template must have been assigned by
        // AssignWeaponTemplates first.
        get { return meleeWeapon.damage + equipMelee + temporaryMeleeDamage; }
    }

    public float meleeAccuracy
    {
        get { return typeMeleeAccuracy + temporaryMeleeAccuracy; }
    }

    public float rangedDamage
    {
        get
        {
            // With no ranged weapon only the bonuses count. For example, equipRanged 2 and
            // temporaryRangedDamage 1 give 3.
            if (rangedWeapon != null)
            {
                return rangedWeapon.damage + equipRanged + temporaryRangedDamage;
            }
            return equipRanged + temporaryRangedDamage;
        }
    }

    public float rangedAccuracy
    {
        get { return typeRangedAccuracy + temporaryRangedAccuracy; }
    }

    public int Morale
    {
        // Example: baseMorale 50 with temporaryMorale -10 gives 40.
        get { return baseMorale + temporaryMorale; }
    }

    public bool persistingClass
    {
        get { return _persistingClass; }
        set { _persistingClass = value; }
    }

    public CharacterClass characterClass
    {
        get { return _characterClass; }
    }

    public int movesRemaining
    {
        get { return _movesRemaining; }
        set { _movesRemaining = value; }
    }

    public GameProp selectedInventoryItem
    {
        get { return _selectedInventoryItem; }
    }

    public bool Waitingforsubactors
    {
        get { return waitingforsubactors; }
    }

    public string Currentphase
    {
        get { return currentphase; }
    }

    public List<CombatStatusEffect> StatusEffects
    {
        get { return statusEffects; }
    }

    public float Animationtiming
    {
        get { return animationtiming; }
        set { animationtiming = value; }
    }

    public float Impacttiming
    {
        get { return impacttiming; }
        set { impacttiming = value; }
    }

    public float Endtiming
    {
        get { return endtiming; }
        set { endtiming = value; }
    }

    public bool HittingTarget
    {
        get { return hittingtarget; }
        set { hittingtarget = value; }
    }

    public int AmountToInflict
    {
        get { return amounttoinflict; }
        set { amounttoinflict = value; }
    }

    public float PhaseStartTime
    {
        get { return phasestarttime; }
    }

    public bool CanMelee
    {
        get { return canMelee; }
    }

    public bool CanRanged
    {
        get { return canRanged; }
    }

    public bool InRangedMode
    {
        get { return inRangedMode; }
    }

    public string MeleeAnimationSuffix
    {
        get { return meleeAnimationSuffix; }
    }

    public string RangedAnimationSuffix
    {
        get { return rangedAnimationSuffix; }
    }

    public bool WasIncapInCombat
    {
        get { return wasIncapInCombat; }
    }

    public int IncappedRounds
    {
        get { return incappedRounds; }
    }

    public bool MarkedAsInterrupt
    {
        get { return markedAsInterrupt; }
        set { markedAsInterrupt = value; }
    }

    public Weapon LastIncapMeleeWeapon
    {
        get { return lastIncapMeleeWeapon; }
    }

    public string LastIncapPhase
    {
        get { return lastIncapPhase; }
    }

    public Weapon LastIncapRangedWeapon
    {
        get { return lastIncapRangedWeapon; }
    }

    public bool LastIncapInRangedMode
    {
        get { return lastIncapInRangedMode; }
    }


    //Functions//

    public void Init()
    {
        //Save initial values
        base.Init(); //Calls GameProp init

        //Character Specific
        wasIncapInCombat = false;
        incappedRounds = 0;
        hasIncappedEnemy = false;
        // Init discards previous sub-actor, tile, status-effect, animation-timer and destination
        // state. It runs at the end of AssignStats, so reassigning stats also clears these.
        phasesubactors = new List<soStrategyCharacter>();
        subactorreferences = new List<soStrategyCharacter>();
        tilesInAttackRange = new Collider[0];
        tilesInWalkRange = new Collider[0];
        
        // GetComponentInChildren also searches this object itself; Start relies on this component
        // for every animation call.
        anim = GetComponentInChildren<Animation>();
        statusEffects = new List<CombatStatusEffect>();
        animationtimers = new List<AnimationTimer>();
        targetDestination = new List<CombatTileBehaviour>();
        
        // ClearPhaseInfo runs last, after the lists it may touch have been created.
        ClearPhaseInfo();
    }

    /// <summary>
    /// Adds six base actions to both knownAbilities and smartOptions. GetAbilities and
    /// GetAbilitiesDetailed filter out exactly these six names, so any change here must also be
    /// made in both filters.
    /// </summary>
    protected override void LoadSmartOptions()
    {
        base.LoadSmartOptions();

        knownAbilities = new List<Ability>();
        knownAbilities.Add(new Ability("Melee Attack", 0, 0));
        knownAbilities.Add(new Ability("Ranged Attack", 0, 0));
        knownAbilities.Add(new Ability("Move", 0, 0));
        knownAbilities.Add(new Ability("Tactical Move", 0, 0));
        knownAbilities.Add(new Ability("Interrupt", 0, 0));
        knownAbilities.Add(new Ability("Spot Traps", 0, 0));

        //Add in required elements
        smartOptions.Add("Melee Attack");
        smartOptions.Add("Ranged Attack");
        smartOptions.Add("Move");
        smartOptions.Add("Tactical Move");
        smartOptions.Add("Interrupt");
        smartOptions.Add("Spot Traps");
    }

    /// <summary>
    /// Every class except Civilian gets one ability at any rank, a second above Recruit, and a
    /// third at ranks other than Recruit and ManAtArms. Sergeant and Lieutenant also get Smoke
    /// Bomb, and Lieutenant gets Rally. Example: a Doctor at Sergeant gets Restore, Cure, Revive
    /// and Smoke Bomb. The lists are appended to and never reset, so each call adds entries again.
    /// The call depends on characterClass from AssignStats and on knownAbilities from
    /// LoadSmartOptions.
    /// </summary>
    public void AssignRank(Rank rank)
    {
        this.rank = rank;

        //New Rank Stuff

        switch (characterClass)
        {
            case CharacterClass.Amazon:
                //This class is a damage dealer
                smartOptions.Add("Acrobatic Strike");
                knownAbilities.Add(new Ability("Acrobatic Strike", 0, 3));

                // The nested checks give the rank tiers: a Recruit stops here, a ManAtArms stops
                // after the second ability, and any other rank gets all three.
                if (rank != Rank.Recruit)
                {
                    smartOptions.Add("Poison Sting");
                    knownAbilities.Add(new Ability("Poison Sting", 0, 2));

                    if (rank != Rank.ManAtArms)
                    {
                        smartOptions.Add("Deft Strike");
                        knownAbilities.Add(new Ability("Deft Strike", 0, 4));
                    }
                }
                break;

            case CharacterClass.Civilian:
                break;

            case CharacterClass.Champion:
                //This class is a damage dealer
                smartOptions.Add("Stun");
                knownAbilities.Add(new Ability("Stun", 0, 3));

                if (rank != Rank.Recruit)
                {
                    smartOptions.Add("Charge");
                    knownAbilities.Add(new Ability("Charge", 0, 3));

                    if (rank != Rank.ManAtArms)
                    {
                        smartOptions.Add("Swipe");
                        knownAbilities.Add(new Ability("Swipe", 0, 3));
                    }
                }
                break;

            case CharacterClass.Doctor:
                //This class is a support class
                smartOptions.Add("Restore");
                knownAbilities.Add(new Ability("Restore", 0, 2));

                if (rank != Rank.Recruit)
                {
                    smartOptions.Add("Cure");
                    knownAbilities.Add(new Ability("Cure", 0, 2));

                    if (rank != Rank.ManAtArms)
                    {
                        smartOptions.Add("Revive");
                        knownAbilities.Add(new Ability("Revive", 0, 4));
                    }
                }
                break;

            case CharacterClass.Hunter:
                //This class is a status changer
                //This class deals range damage
                smartOptions.Add("Rebuke");
                knownAbilities.Add(new Ability("Rebuke", 0, 2));

                if (rank != Rank.Recruit)
                {
                    smartOptions.Add("Quick Shot");
                    knownAbilities.Add(new Ability("Quick Shot", 0, 2));

                    if (rank != Rank.ManAtArms)
                    {
                        smartOptions.Add("Aimed Shot");
                        knownAbilities.Add(new Ability("Aimed Shot", 0, 2));
                    }
                }
                break;

            case CharacterClass.Scholar:
                //This class is a support class
                smartOptions.Add("Logistics");
                knownAbilities.Add(new Ability("Logistics", 0, 3));

                if (rank != Rank.Recruit)
                {
                    smartOptions.Add("Coordinate Attack");
                    knownAbilities.Add(new Ability("Coordinate Attack", 0, 3));

                    if (rank != Rank.ManAtArms)
                    {
                        smartOptions.Add("Distraction");
                        knownAbilities.Add(new Ability("Distraction", 0, 2));
                    }
                }
                break;

            case CharacterClass.Scout:
                //This class is a status changer
                smartOptions.Add("Feint");
                knownAbilities.Add(new Ability("Feint", 0, 2));

                if (rank != Rank.Recruit)
                {
                    smartOptions.Add("Sneak");
                    knownAbilities.Add(new Ability("Sneak", 0, 0));

                    if (rank != Rank.ManAtArms)
                    {
                        smartOptions.Add("Throwing Knife");
                        knownAbilities.Add(new Ability("Throwing Knife", 0, 4));
                    }
                }
                break;

            case CharacterClass.Shaman:
                //This class is a support class
                //This class can deal damage
                smartOptions.Add("Restore");
                knownAbilities.Add(new Ability("Restore", 0, 2));

                if (rank != Rank.Recruit)
                {
                    smartOptions.Add("Curse");
                    knownAbilities.Add(new Ability("Curse", 0, 2));

                    if (rank != Rank.ManAtArms)
                    {
                        smartOptions.Add("Terrify");
                        knownAbilities.Add(new Ability("Terrify", 0, 3));
                    }
                }
                break;

            case CharacterClass.Soldier:
                //This class is a tank class
                smartOptions.Add("Flawless Defence");
                knownAbilities.Add(new Ability("Flawless Defence", 0, 2));

                if (rank != Rank.Recruit)
                {
                    smartOptions.Add("Stun");
                    knownAbilities.Add(new Ability("Stun", 0, 3));

                    if (rank != Rank.ManAtArms)
                    {
                        smartOptions.Add("Guard");
                        knownAbilities.Add(new Ability("Guard", 0, 3));
                    }
                }
                break;

            case CharacterClass.Trapper:
                //This class is a status changer
                //This class deals range damage
                smartOptions.Add("Quick Shot");
                knownAbilities.Add(new Ability("Quick Shot", 0, 2));

                if (rank != Rank.Recruit)
                {
                    smartOptions.Add("Poison Sting");
                    knownAbilities.Add(new Ability("Poison Sting", 0, 2));

                    if (rank != Rank.ManAtArms)
                    {
                        smartOptions.Add("Hailstorm");
                        knownAbilities.Add(new Ability("Hailstorm", 0, 4));
                    }
                }
                break;

            case CharacterClass.Warrior:
                //This class is a tank class
                smartOptions.Add("Sneak");
                knownAbilities.Add(new Ability("Sneak", 0, 0));

                if (rank != Rank.Recruit)
                {
                    smartOptions.Add("Taunt");
                    knownAbilities.Add(new Ability("Taunt", 0, 3));

                    if (rank != Rank.ManAtArms)
                    {
                        smartOptions.Add("Anticipate Opening");
                        knownAbilities.Add(new Ability("Anticipate Opening", 0, 2));
                    }
                }
                break;

        }

        // Applied after the class switch, on top of the class abilities; Civilians are excluded
        // even at these ranks.
        if (rank == Rank.Sergeant || rank == Rank.Lieutenant)
        {
            if (characterClass != CharacterClass.Civilian)
            {
                smartOptions.Add("Smoke Bomb");
                knownAbilities.Add(new Ability("Smoke Bomb", 0, 4));
            }
        }
        if (rank == Rank.Lieutenant && characterClass != CharacterClass.Civilian)
        {
            smartOptions.Add("Rally");
            knownAbilities.Add(new Ability("Rally", 0, 4));
        }
    }

    /// <summary>
    /// Copies the loader's numeric stats into the character, then chooses class, starting mode and
    /// melee/ranged capability from the follower type, and finally runs Init.
    /// </summary>
    public void AssignStats(StatLoader statloader, string characterName)
    {
        // The cast truncates, so a speed of 5.7 gives 5 moves. movesRemaining and originalMaxMoves
        // start from the same value.
        maxMoves = (int)statloader.speed;
        movesRemaining = maxMoves;
        typeMeleeAccuracy = statloader.meleeAccuracy;
        typeRangedAccuracy = statloader.rangedAccuracy;
        if (characterName == string.Empty)
        {
            this.characterName = characterClass.ToString();
            Debug.Log("Old way of giving names used");
        }
        else
        {
            this.characterName = characterName;
        }
        equipMelee = statloader.equipMelee;
        equipRanged = statloader.equipRanged;
        equipdefence = statloader.equipDefense;
        rankdefence = statloader.rankdefence;
        // Example: defence 20 with equipDefense 5 and rankdefence 3 leaves typeDefence 12, so the
        // defence property adds back to 20.
        typeDefence = statloader.defence - equipdefence - rankdefence;
        originalMaxMoves = maxMoves;
        baseMorale = statloader.morale;

        Debug.Log("BaseMorale: " + baseMorale);
        Debug.Log("Statloader class: " + statloader.followerType.ToString());
        // Hunter, Scholar and Trapper start in ranged mode. Scout and Shaman cannot use ranged
        // attacks. Every other known type can do both and starts in melee.
        switch (statloader.followerType)
        {
            case FollowerType.Amazon:
                inRangedMode = false;
                _characterClass = CharacterClass.Amazon;
                canMelee = true;
                canRanged = true;
                break;
            case FollowerType.Champion:
                inRangedMode = false;
                _characterClass = CharacterClass.Champion;
                Debug.Log("Champion selected");
                canMelee = true;
                canRanged = true;
                break;
            case FollowerType.Civilian:
                inRangedMode = false;
                _characterClass = CharacterClass.Civilian;
                canMelee = true;
                canRanged = true;
                break;
            case FollowerType.Doctor:
                inRangedMode = false;
                _characterClass = CharacterClass.Doctor;
                canMelee = true;
                canRanged = true;
                break;
            case FollowerType.Hunter:
                inRangedMode = true;
                _characterClass = CharacterClass.Hunter;
                canMelee = true;
                canRanged = true;
                break;
            case FollowerType.Scholar:
                inRangedMode = true;
                _characterClass = CharacterClass.Scholar;
                canMelee = true;
                canRanged = true;
                break;
            case FollowerType.Scout:
                inRangedMode = false;
                _characterClass = CharacterClass.Scout;
                canMelee = true;
                canRanged = false;
                break;
            case FollowerType.Shaman:
                inRangedMode = false;
                _characterClass = CharacterClass.Shaman;
                canMelee = true;
                canRanged = false;
                break;
            case FollowerType.Soldier:
                inRangedMode = false;
                _characterClass = CharacterClass.Soldier;
                Debug.Log("Soldier selected");
                canMelee = true;
                canRanged = true;
                break;
            case FollowerType.Trapper:
                inRangedMode = true;
                _characterClass = CharacterClass.Trapper;
                canMelee = true;
                canRanged = true;
                break;
            case FollowerType.Warrior:
                inRangedMode = false;
                _characterClass = CharacterClass.Warrior;
                canMelee = true;
                canRanged = true;
                break;
            // An unlisted follower type is logged as an error and treated as a Soldier that can do
            // both.
            default:
                Debug.LogError("Unknown type in combat");
                inRangedMode = false;
                _characterClass = CharacterClass.Soldier;
                canMelee = true;
                canRanged = true;
                break;
        }

        // Init runs last, so the lists it creates replace any that existed before this call.
        Init();
    }

    /// <summary>
    /// Stores both templates, copies the ranged decay and chooses animation suffixes. This must run
    /// after AssignStats, because AssignStats sets canRanged again and would undo the disabling
    /// done here.
    /// </summary>
    public void AssignWeaponTemplates(Weapon currentMeleeWeapon, Weapon currentRangedWeapon)
    {
        Debug.Log("Assigning weapons for " + characterName);
        meleeWeapon = currentMeleeWeapon;
        rangedWeapon = currentRangedWeapon;

        if (rangedWeapon != null)
        {
            rangedDecay = rangedWeapon.rangedDecay;
        }

        // Melee types not listed leave meleeAnimationSuffix at its previous value.
        switch (currentMeleeWeapon.type)
        {
            case WeaponType.Dagger:
            case WeaponType.Knife:
                meleeAnimationSuffix = "Dagger";
                break;
            case WeaponType.Sword:
            case WeaponType.Maquahuitl:
                meleeAnimationSuffix = "Sword";
                break;
            case WeaponType.Spear:
                meleeAnimationSuffix = "Spear";
                break;
            case WeaponType.Halberd:
                meleeAnimationSuffix = "Halberd";
                break;
        }

        // A ranged weapon of type None turns off ranged use and ranged mode whatever the class
        // allowed.
        if (currentRangedWeapon.type == WeaponType.None)
        {
            rangedAnimationSuffix = "Null";
            canRanged = false;
            inRangedMode = false;
        }
        else
        {
            switch (currentRangedWeapon.type)
            {
                case WeaponType.Shortbow:
                case WeaponType.HuntingBow:
                    rangedAnimationSuffix = "Bow";
                    break;
                case WeaponType.Rifle:
                    rangedAnimationSuffix = "Rifle";
                    break;
                case WeaponType.Blowpipe:
                    rangedAnimationSuffix = "Blowpipe";
                    break;
            }
        }
    }

    /// <summary>
    /// Replaces the visible weapon models. It destroys the previous ones, finds the right-hand and
    /// left-wrist bones by name, spawns the model for the current mode at the bone's pose and
    /// parents it there. In melee mode a Maquahuitl also gets an Aztec shield and a Sword a Spanish
    /// shield.
    /// </summary>
    public void AssignWeapon(bool meleeMode)
    {
        //Remove the old weapon
        if (currentweapon1 != null)
        {
            // Unity's Destroy takes effect at the end of the frame, so the old model can still be
            // seen during this frame.
            GameObject.Destroy(currentweapon1);
        }
        if (currentweapon2 != null)
        {
            GameObject.Destroy(currentweapon2);
        }

        Debug.Log(transform.position);

        //Find the spot to assign the weapons, the characters right hand
        Transform[] childtransforms = GetComponentsInChildren<Transform>();
        Transform rightHandTransform = null;

        Transform shieldHandTransform = null;

        Transform softTransform = null;

        // The loop stops as soon as both bones are found. Renaming either bone in the rig breaks
        // weapon placement.
        foreach (Transform child in GetComponentsInChildren<Transform>())
        {
            if (child.name == "CHR_RIG_BaseRig_jt_r_hand01")
            {
                rightHandTransform = child;
            }
            if (child.name == "CHR_RIG_BaseRig_jt_l_wrist01")
            {
                shieldHandTransform = child;
            }
            if (rightHandTransform != null && shieldHandTransform != null)
            {
                break;
            }
        }

        if (rightHandTransform == null)
        {
            Debug.LogError("Right hand spot for weapon not found");
        }
        if (shieldHandTransform == null)
        {
            Debug.LogError("Shield spot for weapon not found");
        }

        Debug.Log(rightHandTransform.position);
        Debug.Log(shieldHandTransform.position);

        if (meleeMode)
        {
            currentweapon1 = CombatSpawnManager.Instance.SpawnWeapon(equipMelee, meleeWeapon.type.ToString(), rightHandTransform.position, rightHandTransform.rotation);
            // Parenting to the bone makes the weapon follow the hand's animation.
            currentweapon1.transform.parent = rightHandTransform;

            if (meleeWeapon.type == WeaponType.Maquahuitl)
            {
                currentweapon2 = CombatSpawnManager.Instance.SpawnWeapon(equipMelee, "AztecShield", shieldHandTransform.position, shieldHandTransform.rotation);
                currentweapon2.transform.parent = shieldHandTransform;
            }
            else if (meleeWeapon.type == WeaponType.Sword)
            {
                currentweapon2 = CombatSpawnManager.Instance.SpawnWeapon(equipMelee, "SpanishShield", shieldHandTransform.position, shieldHandTransform.rotation);
                currentweapon2.transform.parent = shieldHandTransform;
            }
        }
        else
        {
            // Ranged mode spawns only the right-hand weapon, and any shield from melee mode has
            // already been destroyed above.
            currentweapon1 = CombatSpawnManager.Instance.SpawnWeapon(equipRanged, rangedWeapon.type.ToString(), rightHandTransform.position, rightHandTransform.rotation);
            currentweapon1.transform.parent = rightHandTransform;
        }
    }



    /// <summary>
    /// Stores the passive list by reference, replacing null with an empty list. Stat passives are
    /// applied at once, and class passives are appended to the same list, so the caller's list also
    /// receives the added names. Each call adds again, so calling twice with Strider raises moves
    /// by two.
    /// </summary>
    public void AssignPassives(List<string> passiveAbilities)
    {
        this.passiveAbilities = passiveAbilities;

        if (this.passiveAbilities == null)
        {
            passiveAbilities = new List<string>();
            this.passiveAbilities = passiveAbilities;
        }

        // From here passiveAbilities is the parameter, which is the same list as the field once
        // the null case has been handled.
        if (passiveAbilities.Contains("Strider"))
        {
            originalMaxMoves++;
            maxMoves++;
            movesRemaining++;
        }

        // The refill is skipped while focus is 0.1 or less, so an incapacitated character stays
        // down while the maximum still changes.
        if (passiveAbilities.Contains("Hardened"))
        {
            maxFocus = maxFocus + 10;
            if (focus > 0.1f)
            {
                focus = maxFocus;
            }
        }

        if (passiveAbilities.Contains("Weakened"))
        {
            maxFocus = maxFocus - 10;
            if (focus > 0.1f)
            {
                focus = maxFocus;
            }
        }

        if (passiveAbilities.Contains("Opportunist"))
        {
            attackOfOpportunityRemaining = 2;
        }

        // Shaman always ends up with Poisoned Tip and Scholar with Expose Weakness, without
        // duplicating an entry already present.
        if(!passiveAbilities.Contains("Poisoned Tip") && characterClass == CharacterClass.Shaman)
        {
            this.passiveAbilities.Add("Poisoned Tip");
        }

        if(!passiveAbilities.Contains("Expose Weakness") && characterClass == CharacterClass.Scholar)
        {
            this.passiveAbilities.Add("Expose Weakness");
        }
        
    }

    /// <summary>
    /// Linear search by exact, case-sensitive name; it returns false when nothing matches.
    /// </summary>
    public bool KnowsSkill(string skillname)
    {
        for (int skill = 0; skill < knownAbilities.Count; skill++)
        {
            Ability currentskill = knownAbilities[skill];
            if (currentskill.abilityname == skillname)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True only if some entry with this name reports isUsable; if duplicates exist, any usable one
    /// is enough.
    /// </summary>
    public bool CanUseSkill(string skillname)
    {
        for (int skill = 0; skill < knownAbilities.Count; skill++)
        {
            Ability currentskill = knownAbilities[skill];
            if (currentskill.abilityname == skillname && currentskill.isUsable())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Marks only the first entry with this name and ignores names it doesn't find.
    /// </summary>
    public virtual void UsedSkill(string skillname)
    {
        for (int skill = 0; skill < knownAbilities.Count; skill++)
        {
            Ability currentskill = knownAbilities[skill];
            if (currentskill.abilityname == skillname)
            {
                currentskill.WasUsed();
                break;
            }
        }
    }

    /// <summary>
    /// Returns the smartOptions names other than the six base actions from LoadSmartOptions,
    /// keeping their order and any duplicates.
    /// </summary>
    public List<string> GetAbilities()
    {
        List<string> list = new List<string>();
        for (int count = 0; count < smartOptions.Count; count++)
        {
            if (smartOptions[count] != "Move" && smartOptions[count] != "Melee Attack" && smartOptions[count] != "Ranged Attack" && smartOptions[count] != "Tactical Move" && smartOptions[count] != "Interrupt" && smartOptions[count] != "Spot Traps")
            {
                list.Add(smartOptions[count]);
            }
        }
        return list;
    }

    /// <summary>
    /// Same filter as GetAbilities, but over the Ability objects, so callers get the shared
    /// instances and not copies.
    /// </summary>
    public List<Ability> GetAbilitiesDetailed()
    {
        List<Ability> list = new List<Ability>();
        for (int count = 0; count < knownAbilities.Count; count++)
        {
            Ability currentability = knownAbilities[count];
            if (currentability.abilityname != "Move" && currentability.abilityname != "Melee Attack" && currentability.abilityname != "Ranged Attack" && currentability.abilityname != "Tactical Move" && currentability.abilityname != "Interrupt" && currentability.abilityname != "Spot Traps")
            {
                list.Add(currentability);
            }
        }
        return list;
    }

    //Positioning and Starting//

    private void LoadTransforms()
	{
	}
	
	//Show the full HUD, only used for current active character
	public void showHUD () 
	{
		
	}

	//Stop showing the full HUD
	public void stopHUD () 
	{
		
	}
	
	//Resets the colour of the tiles, by setting it to blank
	public void setTilesToDefault()
	{
		
	}
	
	//Sets the colour of all the tiles in range to cyan
	public void setTilesToInRange()
	{
		
	}
	
	//Sets the colour of all the tiles in range to a given colour
	public void setTilesInRangeColour(Color colour)
	{
		
	}

	private void Awake()
	{
	}

    //Animations//
	protected virtual void Start()
	{
		Debug.Log("In the Start() function of soStrategyCharacter");
		// Animations are assigned through TimingLibrary before anim is indexed below.
		TimingLibrary.Instance.AssignAnimations(this);

		// A focus of 0 or less means incapacitated, so the incapacitated idle named with
		// AnimationSuffix is played instead.
		if (focus > 0)
		{
			currentanimation = GetIdleDefaultName();
			// A random start time within the clip means characters spawned together don't play
			// their idle loops in step.
			anim[GetIdleDefaultName()].time = UnityEngine.Random.Range(0.0f, anim[GetIdleDefaultName()].length);
			anim.CrossFade(currentanimation);
		}
		else
		{
			currentanimation = "IncapIdle" + AnimationSuffix();
			anim["IncapIdle" + AnimationSuffix()].time = UnityEngine.Random.Range(0.0f, anim["IncapIdle" + AnimationSuffix()].length);
			anim.CrossFade(currentanimation);
		}

	}


	//Updating and Understanding the current current environment//
	
	//Setting current tile to be occupied when character is spawned
	public void InitCharacterPosition()
	{
		// If getCurrentTile finds no tile, the character is left unregistered.
		currentTile = getCurrentTile();
		if (currentTile)
		{
			currentTile.currentVisitorCharacter = this;
		}
	}

	//Once the mouse enters this character
	public void OnMouseEnter() 
	{	
		// Mouse events on the character are passed to its tile, so hovering a unit acts like
		// hovering the tile. currentTile must already be set, for example by
		// InitCharacterPosition.
		currentTile.MouseEnter();
	}
	
	//Whilst the mouse is hovering over enemies
	public void OnMouseOver() 
	{
		currentTile.MouseOver();
	}
	
	//Once the mouse is off an enemy	
	public void OnMouseExit() 
	{
		currentTile.MouseExit();
	}

	private void Update()
	{
		// Per-frame behaviour is all in UpdateCharacter, called once each frame.
		UpdateCharacter();
	}

}
