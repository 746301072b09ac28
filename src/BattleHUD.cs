/*
 * Draws and runs the battle screen's immediate-mode HUD: a sliding party dock with portraits,
 * class, rank and turn indicators; a sliding info dock with the selected character's stats, weapon
 * and up to five abilities; a sliding items-and-tactics dock; an end-turn and retreat corner; and
 * the victory-condition headline. OnGUI rebuilds everything on each GUI event. It resets the
 * shared tooltiptext and mousePartOverview fields, lets each hovered control overwrite
 * tooltiptext, and passes the final text to the tooltip system at the end. Update handles Escape,
 * steps the three dock position fields between their open and closed values, and then calls
 * ReportMouse, which compares the portrait hovered in OnGUI with the one from the previous frame.
 * Clicks and hotkeys are passed on to CombatManager, CombatPreparationManager, CombatItemManager
 * and GamePlayBMode, which carry out the actions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reached through the static Instance property, which caches the component on the object named
/// BattleHUDMulti or BattleHUD. OnGUI, DrawItemsAndTacticsGroup, SetCharacterAsSelected and
/// SignalRetreat are virtual and much state is protected, so a derived HUD can replace whole groups
/// of the drawing.
/// </summary>
public class BattleHUD : MonoBehaviour {

	protected int turnsLeft = 0; //only used for survive x turns
	public Texture dockParty;
	/// <summary>
	/// Starts Open, as set in Awake. The toggle button moves it to Closing or Opening, and Update
	/// finishes the slide and sets Closed or Open. Class, rank and portrait tooltips in the party
	/// dock appear only while it is Open, not while it slides.
	/// </summary>
	protected DockState dockPartyState;
	/// <summary>
	/// OnGUI draws two indicators beside each class icon. The upper one shows TurnIndicatorAttack
	/// while the character has actions left, and the lower one shows TurnIndicatorMove while it has
	/// moves left. Either falls back to TurnIndicatorEmpty.
	/// </summary>
	public Texture TurnIndicatorMove;
	public Texture TurnIndicatorAttack;
	public Texture TurnIndicatorEmpty;
	/// <summary>
	/// Vertical offset of the party group. It is 0 when fully open and -dockParty.height when
	/// closed, which moves the dock texture off the top edge and leaves only the toggle button,
	/// drawn just below the texture, on screen. Update clamps it to that range.
	/// </summary>
	protected int dockPartyPosY;
	public Texture dockInfo;
	protected DockState dockInfoState;
	public Texture dockItemsTactics;
	protected DockState dockItemsTacticsState;
	/// <summary>
	/// Downward offset added to the items-and-tactics group's Y. It is 0 when open and
	/// dockItemsTacticsHeight (72) when closed, so the dock slides off the bottom edge while its
	/// toggle button stays visible.
	/// </summary>
	public int dockItemsTacticsPosY;
	public Texture dockEndTurn;
	public Texture portraitBackground;
	/// <summary>
	/// Picked in OnGUI by the character's Rank. Recruit and any rank without its own case both use
	/// iconRankRecruit.
	/// </summary>
	public Texture iconRankRecruit,
	iconRankManAtArms,
	iconRankVeteran,
	iconRankSergeant,
	iconRankLieutenant;
	/// <summary>
	/// Picked in OnGUI by CharacterClass. A class with no case there is shown with iconTypeSoldier.
	/// </summary>
	public Texture iconTypeSoldier, 
	iconTypeScout,
	iconTypeHunter,
	iconTypeDoctor,
	iconTypeScholar,
	iconTypeCivilian,
	iconTypeAmazon,
	iconTypeWarrior,
	iconTypeTrapper,
	iconTypeShaman,
	iconTypeChampion;
	protected GUIStyle buttonEndTurn;
	protected GUIStyle buttonEndTurnGreyed;
	protected GUIStyle buttonEndPreparation;
	protected GUIStyle buttonEndPreparationGreyed;
	protected GUIStyle buttonRetreat; 
	public GUIStyle buttonCharacterInfoStyle;
	/// <summary>
	/// Its width and height set the size of the character-info button and its hover rect, while the
	/// button itself is drawn with buttonCharacterInfoStyle.
	/// </summary>
	public Texture2D buttonCharacterInfoGreyed;
	protected GUIStyle buttonPortraitStyle;
	protected GUIStyle buttonPortraitSelectedStyle;
	/// <summary>
	/// Created in Awake and shared by every ability and item button. DrawButtonAbility and
	/// DrawButtonItem overwrite its normal, hover and active backgrounds right before each
	/// GUI.Button call, so each button draws with the textures set just before it.
	/// </summary>
	protected GUIStyle buttonAbilityStyle;
	protected GUIStyle buttonInvisibleStyle;

	//speed dial style
	protected GUIStyle buttonRegular;
	protected GUIStyle buttonRegularGreyed;
	private GUIStyle speedButtonPlusStyle;
	private GUIStyle speedButtonPlusGreyedStyle;
	private GUIStyle speedButtonMinusStyle;
	private GUIStyle speedButtonMinusGreyedStyle;

	public GUIStyle buttonPartyDockToggleUp;
	public GUIStyle buttonPartyDockToggleDown;

	public GUIStyle buttonTacticsDockToggleUp;
	public GUIStyle buttonTacticsDockToggleDown;

	private CameraBattle camera;

	protected AudioClip soundButtonAbility;
	protected AudioClip soundButtonToggleWindow;
	protected AudioClip soundButtonTap;

	protected GUIStyle headlinestyle;
	protected GUIStyle textstyle;

	/// <summary>
	/// Frames drawn over a slot to mark it active. The ability frame is used when CombatManager
	/// reports the ability as activated, and the item frame when the current item has the same type
	/// as the slot's item.
	/// </summary>
	public Texture textureAbilityActivated;
	public Texture textureItemActivated;
	/// <summary>
	/// Overlay set used by DrawCooldownOverlay. The number in each name equals the share of the
	/// cooldown already elapsed, (max - current) / max, so cooldown25 is chosen for 3 of 4 turns
	/// remaining and cooldown66 for 1 of 3.
	/// </summary>
	public Texture cooldown0;
	public Texture cooldown25;
	public Texture cooldown33;
	public Texture cooldown50;
	public Texture cooldown66;
	public Texture cooldown75;
	/// <summary>
	/// Same mapping as the cooldown set, used by DrawAbilityCooldownOverlay for the info dock's
	/// ability slots.
	/// </summary>
	public Texture abilityCooldown0;
	public Texture abilityCooldown25;
	public Texture abilityCooldown33;
	public Texture abilityCooldown50;
	public Texture abilityCooldown66;
	public Texture abilityCooldown75;

	public Texture slowerSpeed;
	public Texture fasterSpeed;

	public GameObject confirmGUI;
	/// <summary>
	/// Set to false before the portrait loop in each OnGUI pass. DrawButtonPortrait sets it to true
	/// when the mouse is over a portrait while the party dock is Open.
	/// </summary>
	protected bool hoveringOverPortrait = false;
	public bool HoveringOverPortrait
	{
		get
		{
			return hoveringOverPortrait;
		}
	}
	/// <summary>
	/// Index into pclist of the hovered portrait, or -1 for none. It is written during OnGUI and
	/// read by ReportMouse from Update.
	/// </summary>
	protected int portraitHover = -1;
	/// <summary>
	/// The portraitHover value kept from the previous ReportMouse call. A hover is marked on the
	/// map only once the same portrait has been hovered on two consecutive Updates.
	/// </summary>
	private int portraitHoverPrevious = -1;

	private PlayerMessage playerMessage;

	//tooltips
	private Tooltips tooltipsbase;
	private TooltipSystem tooltipsystem;
	/// <summary>
	/// Cleared at the top of every OnGUI pass. Each control under the mouse overwrites it, so the
	/// last matching control in drawing order wins, and DrawTooltipHUD shows or fades the result at
	/// the end of the pass.
	/// </summary>
	protected string tooltiptext = string.Empty;
	
	//mouse offsets
	protected int mouseOffsetX = 0;
	protected int mouseOffsetY = 0;

	/// <summary>
	/// While true, clicks on abilities and items, the weapon and item hotkeys, and the items dock
	/// toggle trigger nothing. It is public and is not set anywhere in this class.
	/// </summary>
	public bool showInfo;

	/// <summary>
	/// Size of the clickable rect for ability and item buttons. Item stack counts are right- and
	/// bottom-aligned inside this same 48x48 box.
	/// </summary>
	int iconAbilityWidth = 48;
	int iconAbilityHeight = 48;

	int portraitWidth = 64;
	int portraitHeight = 96;

	public int itemStackSizeOffsetX = 6;
	public int itemStackSizeOffsetY = 6;

	// == Start: Constants for Party and Party portraits buttons ==
	protected int dockPartyHeight = 138;
	protected int dockPartyWidth = 406;
	
	public int dockPartyPortraitsY = 11;	
	/// <summary>
	/// X positions of the six portrait slots, 64 apart, which equals portraitWidth. Awake copies
	/// them into listPartyPortraitSlots in index order, so editing these fields after Awake does
	/// not move the portraits.
	/// </summary>
	public int dockPartyPortraitSlot0 = 11;
	public int dockPartyPortraitSlot1 = 75;
	public int dockPartyPortraitSlot2 = 139;
	public int dockPartyPortraitSlot3 = 203;
	public int dockPartyPortraitSlot4 = 267;
	public int dockPartyPortraitSlot5 = 331;
	public int dockPartyIconsY = 98;
	/// <summary>
	/// Each class icon sits at its portrait slot plus 8, for example 11 + 8 = 19 for slot 0. The
	/// two turn indicators are placed 3 pixels right of this icon.
	/// </summary>
	public int dockPartyTypeSlot0 = 19;
	public int dockPartyTypeSlot1 = 83;
	public int dockPartyTypeSlot2 = 147;
	public int dockPartyTypeSlot3 = 211;
	public int dockPartyTypeSlot4 = 275;
	public int dockPartyTypeSlot5 = 339;
	/// <summary>
	/// Each rank icon sits at its portrait slot plus 38, for example 75 + 38 = 113 for slot 1.
	/// </summary>
	public int dockPartyRankSlot0 = 49;
	public int dockPartyRankSlot1 = 113;
	public int dockPartyRankSlot2 = 177;
	public int dockPartyRankSlot3 = 241;
	public int dockPartyRankSlot4 = 305;
	public int dockPartyRankSlot5 = 369;
	
	/// <summary>
	/// Awake fills each list with six entries, and OnGUI indexes them by pclist position. A party
	/// larger than six would therefore index past their end.
	/// </summary>
	protected List<int>listPartyPortraitSlots = new List<int>();
	protected List<int>listPartyTypeSlots = new List<int>();
	protected List<int>listPartyRankSlots = new List<int>();
	// == End: Constants for Party and Party portraits buttons ==
	
	// == Start: Constants for Info and ability cast buttons ==
	protected int dockInfoPosY = -225;
	protected int dockInfoHeight = 225;
	protected int dockInfoWidth = 324;

	/// <summary>
	/// Layout of the stat rows: labels at X 18, values at X 96, the name headline at Y 15, and each
	/// later row starting dockInfoTextOffsetBetween (3) pixels below the bottom of the row above.
	/// </summary>
	public int dockInfoTextOffsetX = 18;
	public int dockInfoTextOffsetXStats = 96;
	public int dockInfoTextOffsetBetween = 3;
	public int dockInfoTextOffsetY = 15;
	public int dockInfoWeaponOffsetX = 262;
	public int dockInfoWeaponOffsetY = 13;

	public int dockInfoChangeWeaponOffsetX = 268;
	public int dockInfoChangeWeaponOffsetY = 103;

	public int dockInfoAbilitiesY = 161;
	/// <summary>
	/// Five ability slots 60 pixels apart, each holding a 48-pixel button. Their hotkeys are named
	/// Follower Ability 1 to Follower Ability 5 in slot order.
	/// </summary>
	public int dockInfoAbilitySlot0 = 15;
	public int dockInfoAbilitySlot1 = 75;
	public int dockInfoAbilitySlot2 = 135;
	public int dockInfoAbilitySlot3 = 195;
	public int dockInfoAbilitySlot4 = 255;
	// == End: Constants for Info and ability cast buttons ==
	
	// == Start: Constants for Items and Tactics buttons ==
	protected int dockItemsTacticsHeight = 72;
	protected int dockItemsTacticsWidth = 507;

	public int dockItemsY = 22;
	public int dockTacticsY = 36;

	/// <summary>
	/// Item slots 60 apart at Y 22, with hotkeys Equipped Item 1 to 3. The tactical abilities are
	/// drawn in the tactic slots at Y 36.
	/// </summary>
	public int dockItemSlot0 = 13;
	public int dockItemSlot1 = 73;
	public int dockItemSlot2 = 133;

	public int dockTacticSlot0 = 204;
	public int dockTacticSlot1 = 264;
	public int dockTacticSlot2 = 324;
	public int dockTacticSlot3 = 384;
	public int dockTacticSlot4 = 444;
	// == End: Constants for Items and Tactics buttons ==
	
	// == Start: Constants for End Turn buttons ==
	protected int dockEndTurnWidth = 133;
	protected int dockEndTurnHeight = 101;
	
	/// <summary>
	/// Inside the bottom-right group, the retreat button sits at (7, 35) and the end-turn button at
	/// (39, 7).
	/// </summary>
	public int dockEndTurnSlot0Y = 35;
	public int dockEndTurnSlot0 = 7;
	public int dockEndTurnSlot1Y = 7;
	public int dockEndTurnSlot1 = 39;
	// == End: Constants for End Turn buttons ==

	public float dockAnimationRate = 5;
	
	/// <summary>
	/// Called once at the end of OnGUI with the text gathered during the pass. Non-empty text is
	/// drawn by the TooltipSystem singleton, and an empty string restarts its timer and fades the
	/// HUD tooltip.
	/// </summary>
	protected void DrawTooltipHUD(string tootiptext)
	{
		if (tootiptext != string.Empty)
		{
			TooltipSystem.instance.DrawTooltipHud(tootiptext);
		}
		else
		{
			TooltipSystem.instance.RestartTimeAndFadeHud();
		}
	}

	/// <summary>
	/// Handed to ConfirmGUI as the callback when the retreat button is pressed. Only a confirmed
	/// dialog asks CombatManager to attempt the retreat; a cancel does nothing.
	/// </summary>
	public virtual void SignalRetreat(bool wasConfirmed)
	{
		if (wasConfirmed)
		{
			CombatManager.Instance.TryPlayerRetreat();
		}
	}

	/// <summary>
	/// Written from outside this class. In the three Survive victory modes it is shown as the
	/// number of turns still to hold out.
	/// </summary>
	public int TurnsLeft
	{
		get
		{
			return this.turnsLeft;	
		}
		set
		{
			this.turnsLeft = value;	
		}
	}
	
	#region Character select buttons and Start, Awake

	private static BattleHUD instance;

	/// <summary>
	/// Finds the HUD on first use, preferring BattleHUDMulti over BattleHUD, and caches the
	/// component. If neither object exists, GetComponent is called on null and throws. A destroyed
	/// cached component compares equal to null in Unity, which makes the lookup run again.
	/// </summary>
	public static BattleHUD Instance
	{
		get
		{
			if (instance == null)
			{
				if (GameObject.Find("BattleHUDMulti") != null)
				{
					instance = GameObject.Find("BattleHUDMulti").GetComponent<BattleHUD>(); 
				}
				else
				{
					instance = GameObject.Find("BattleHUD").GetComponent<BattleHUD>(); 
				}
			}
			
			return instance;
		}
	}

	//holds every character on the player's side
	protected List<PCInfo> pclist;

	public List<PCInfo> PClist
	{
		get
		{
			return this.pclist;
		}
	}

	/// <summary>
	/// Appends in call order, and that order fixes each member's portrait slot and its Select
	/// Follower hotkey number. It must not be called before Awake, because pclist is created there.
	/// </summary>
	public void AddPCInfo(PCInfo pcinfo)
	{
		this.pclist.Add(pcinfo);
	}
	
	/// <summary>
	/// Set by a portrait click or by SetCharacterAsSelected. The info dock contents and the tactics
	/// buttons are drawn only while it and its character stats are non-null.
	/// </summary>
	protected PCInfo selectedPC = null;

	public PCInfo SelectedPC
	{
		get
		{
			return this.selectedPC;	
		}
	}
	
	/// <summary>
	/// Screen Y of the items-and-tactics group, recomputed each time DrawItemsAndTacticsGroup runs
	/// and exposed read-only.
	/// </summary>
	protected int itemsNtacticsPosY = 0;

	public int ItemsNtacticsPosY
	{
		get
		{
			return itemsNtacticsPosY;
		}
	}

	/// <summary>
	/// Caches the shared styles from GUIStyleLibrary, creates pclist and the 64x64 ability style,
	/// and builds the slot lists. It also sets the starting dock states: party and items open, info
	/// closed until a character is selected.
	/// </summary>
	protected void Awake()
	{
		headlinestyle = GUIStyleLibrary.Instance.headline18SerifStyle;
		textstyle = GUIStyleLibrary.Instance.headline14Style;
		
		this.buttonPortraitStyle = GUIStyleLibrary.Instance.portraitButtonTinyStyle;		
		this.buttonPortraitSelectedStyle = GUIStyleLibrary.Instance.portraitButtonTinySelectedStyle;

		this.buttonRegular = GUIStyleLibrary.Instance.buttonSmallStyle;
		this.buttonRegularGreyed = GUIStyleLibrary.Instance.buttonSmallGreyedStyle;
		
		buttonEndTurn = GUIStyleLibrary.Instance.buttonEndTurnStyle;
		buttonEndTurnGreyed = GUIStyleLibrary.Instance.buttonEndTurnGreyedStyle;
		buttonEndPreparation = GUIStyleLibrary.Instance.buttonEndPreparationStyle;
		buttonEndPreparationGreyed = GUIStyleLibrary.Instance.buttonEndPreparationGreyedStyle;
		
		this.buttonRetreat = GUIStyleLibrary.Instance.buttonRetreatStyle;	

		this.speedButtonPlusStyle = GUIStyleLibrary.Instance.speedButtonPlusStyle;
		this.speedButtonPlusGreyedStyle = GUIStyleLibrary.Instance.speedButtonPlusGreyedStyle;
		this.speedButtonMinusStyle = GUIStyleLibrary.Instance.speedButtonMinusStyle;
		this.speedButtonMinusGreyedStyle = GUIStyleLibrary.Instance.speedButtonMinusGreyedStyle;

		// A bare GUIStyle with no backgrounds of its own. The button helpers supply the textures
		// on every call.
		this.buttonAbilityStyle = new GUIStyle();
		this.buttonAbilityStyle.fixedHeight = 64;
		this.buttonAbilityStyle.fixedWidth = 64;
		
		this.pclist = new List<PCInfo>();
		this.buttonInvisibleStyle = GUIStyleLibrary.Instance.buttonInvisible;

		listPartyPortraitSlots.Add(dockPartyPortraitSlot0);
		listPartyPortraitSlots.Add(dockPartyPortraitSlot1);
		listPartyPortraitSlots.Add(dockPartyPortraitSlot2);
		listPartyPortraitSlots.Add(dockPartyPortraitSlot3);
		listPartyPortraitSlots.Add(dockPartyPortraitSlot4);
		listPartyPortraitSlots.Add(dockPartyPortraitSlot5);
		
		listPartyTypeSlots.Add(dockPartyTypeSlot0);
		listPartyTypeSlots.Add(dockPartyTypeSlot1);
		listPartyTypeSlots.Add(dockPartyTypeSlot2);
		listPartyTypeSlots.Add(dockPartyTypeSlot3);
		listPartyTypeSlots.Add(dockPartyTypeSlot4);
		listPartyTypeSlots.Add(dockPartyTypeSlot5);
		
		listPartyRankSlots.Add(dockPartyRankSlot0);
		listPartyRankSlots.Add(dockPartyRankSlot1);
		listPartyRankSlots.Add(dockPartyRankSlot2);
		listPartyRankSlots.Add(dockPartyRankSlot3);
		listPartyRankSlots.Add(dockPartyRankSlot4);
		listPartyRankSlots.Add(dockPartyRankSlot5);
		
		dockInfoState = DockState.Closed;
		dockPartyState = DockState.Open;
		dockItemsTacticsState = DockState.Open;
	}	
	#endregion
	
	/// <summary>
	/// Looks up scene objects and the three button sounds. The PlayerMessage object is optional and
	/// stays null when absent, while TooltipSystem is looked up without a null check.
	/// </summary>
	protected void Start () 
	{
		camera = GameObject.FindWithTag("MainCamera").GetComponent<CameraBattle>();
		
		soundButtonAbility = GUIStyleLibrary.Instance.soundButtonAbility;
		soundButtonToggleWindow = GUIStyleLibrary.Instance.soundButtonToggleWindow;
		soundButtonTap = GUIStyleLibrary.Instance.soundButtonTap;
		
		tooltipsbase = new Tooltips();

		this.tooltipsystem = GameObject.Find("TooltipSystem").GetComponent<TooltipSystem>();

		GameObject playerMessageObject = GameObject.Find("PlayerMessage");
		if (playerMessageObject != null)
		{
			this.playerMessage = playerMessageObject.GetComponent<PlayerMessage>();
		}
	}
	
	/// <summary>
	/// English text of the current victory condition, also used as a translation key. It stays
	/// empty until the first full OnGUI pass fills it from GetVictoryCondition and is not
	/// recomputed afterwards.
	/// </summary>
	protected string victoryCondition = string.Empty;
	protected int marginVictoryCondition = 10;
	
	protected LanguageHandler _languageHandler;

	/// <summary>
	/// Unity calls this several times per frame, at least once for layout and once for repaint, so
	/// the whole HUD is rebuilt each time. Hotkey checks are tied to the Repaint event so a key
	/// press triggers its action in one pass only. Groups are drawn in a fixed order: party, info,
	/// items and tactics, end turn, then the victory headline and finally the tooltip.
	/// </summary>
	protected virtual void OnGUI () 
	{
		// NOTE: GUI don't use in Networking mode
		if (CombatLoader.combatMode == CombatMode.Networking)
		{
			return;
		}
		
		// Language Handler
		if(_languageHandler == null)
		{
			// The first pass after start only finds and loads the language handler and then
			// returns, so nothing is drawn until the next GUI event. Every ShowTranslation call
			// below depends on this field.
			this._languageHandler = GameObject.Find("OptionsMenu").GetComponent<LanguageHandler>();
			
			_languageHandler.LoadLanguage();
			
			return;
		}

		// == Start: Overlap GUI depth ==
		GUI.depth = 6;
		// == End: Overlap GUI depth ==
		
		this.tooltiptext = string.Empty;
		// Rebuilt from false on every pass, and each group sets it when the mouse is over that
		// group.
		this.mousePartOverview = false;

		// == Start: Draw permanent GUI ==
		// == Start: Draw Party Group ==
		partyOverViewSize = new Rect(0,dockPartyPosY,dockParty.width,dockParty.height+buttonPartyDockToggleUp.normal.background.height);
		GUI.BeginGroup(partyOverViewSize);
		
		mouseOffsetX = 0;
		mouseOffsetY = 0;
		
		//draw portrait backgrounds
		foreach (int slot in listPartyPortraitSlots)
		{
			// Backgrounds are drawn for all six slots even when the party is smaller.
			GUI.DrawTexture(new Rect(slot, this.dockPartyPortraitsY, this.portraitBackground.width, this.portraitBackground.height), this.portraitBackground);
		}

		//draw buttons
		hoveringOverPortrait = false;
		for (int i = 0; i < this.pclist.Count; i++)
		{
			// Dead members use the greyed icon. The tooltip is the name followed by the bound
			// Select Follower key, so index 0 looks up the key named Select Follower 1.
			DrawButtonPortrait(this.pclist[i].GetCharacterStats().isAlive() ? this.pclist[i].charactericon : this.pclist[i].charactericongreyed, listPartyPortraitSlots[i], dockPartyPortraitsY, i, pclist[i].charactername + " (" + cInput.GetText("Select Follower " + (i+1).ToString()) + ")", mouseOffsetX, mouseOffsetY);
		}
		
		if (!hoveringOverPortrait) 
		{
			// Stays -1 unless some portrait set hoveringOverPortrait during this pass.
			portraitHover = -1; //just used for assigning portrait hover to ReportMouse();
		}

		// The dock frame is painted after the portrait buttons, so it covers their edges. The
		// class, rank and turn icons that follow are drawn on top of it.
		GUI.DrawTexture(new Rect(0, 0, dockParty.width, dockParty.height), dockParty);

		for (int i = 0; i < this.pclist.Count; i++)
		{
			Texture texture;
			switch (pclist[i].GetCharacterStats().characterClass)
			{
				case CharacterClass.Scout:
					texture = iconTypeScout;
					break;
				case CharacterClass.Hunter:
					texture = iconTypeHunter;
					break;
				case CharacterClass.Doctor:
					texture = iconTypeDoctor;
					break;
				case CharacterClass.Scholar:
					texture = iconTypeScholar;
					break;
				case CharacterClass.Civilian:
					texture = iconTypeCivilian;
					break;
				case CharacterClass.Amazon:
					texture = iconTypeAmazon;
					break;
				case CharacterClass.Soldier:
					texture = iconTypeSoldier;
					break;
				case CharacterClass.Warrior:
					texture = iconTypeWarrior;
					break;
				case CharacterClass.Trapper:
					texture = iconTypeTrapper;
					break;
				case CharacterClass.Shaman:
					texture = iconTypeShaman;
					break;
				case CharacterClass.Champion:
					texture = iconTypeChampion;
					break;
				default:
					texture = iconTypeSoldier;
					break;
			}

			Rect position = new Rect(listPartyTypeSlots[i], dockPartyIconsY, texture.width, texture.height);
			GUI.DrawTexture(position, texture);
			
			if (IsMouseOver(mouseOffsetX, mouseOffsetY, position) && dockPartyState == DockState.Open)
			{
				// The class tooltip key is characterType followed by the enum name, for example
				// characterTypeScout.
				this.tooltiptext = this._languageHandler.ShowTranslation("characterType" + pclist[i].GetCharacterStats().characterClass.ToString(), LanguagesSupported.en, false);
			}

			// The upper indicator tracks actionsRemaining and the lower one movesRemaining. Both
			// sit 3 pixels right of the class icon; the lower one sits an extra upper-texture
			// height plus 4 pixels down, against 2 for the upper.
			Texture textureMove = pclist[i].GetCharacterStats().actionsRemaining > 0 ? TurnIndicatorAttack : TurnIndicatorEmpty;
			GUI.DrawTexture(new Rect(position.xMax + 3, position.yMin + 2, textureMove.width, textureMove.height), textureMove);
			
			Texture textureAction = pclist[i].GetCharacterStats().movesRemaining > 0 ? TurnIndicatorMove : TurnIndicatorEmpty;
			GUI.DrawTexture(new Rect(position.xMax + 3, position.yMin + textureMove.height + 4, textureAction.width, textureAction.height), textureAction);

			switch (pclist[i].GetCharacterStats().rank)
			{
				case Rank.ManAtArms:
					texture = iconRankManAtArms;
					break;
				case Rank.Veteran:
					texture = iconRankVeteran;
					break;
				case Rank.Sergeant:
					texture = iconRankSergeant;
					break;
				case Rank.Lieutenant:
					texture = iconRankLieutenant;
					break;
				case Rank.Recruit:
				default:
					texture = iconRankRecruit;
					break;
			}

			position = new Rect(listPartyRankSlots[i], dockPartyIconsY, texture.width, texture.height);
			GUI.DrawTexture(position, texture);
			
			if (IsMouseOver(mouseOffsetX, mouseOffsetY, position) && dockPartyState == DockState.Open)
			{
				// The rank tooltip key is rank followed by the enum name, for example rankVeteran.
				this.tooltiptext = this._languageHandler.ShowTranslation("rank" + pclist[i].GetCharacterStats().rank.ToString(), LanguagesSupported.en, false);
			}
		}
						
		// While Open or Closing the up-toggle is shown, but a click only starts closing from Open,
		// so clicks during the slide are ignored. The Closed and Opening branch below mirrors this
		// with the down-toggle.
		if (dockPartyState == DockState.Open || dockPartyState == DockState.Closing)
		{
			if (GUI.Button(new Rect(0, dockParty.height, buttonPartyDockToggleUp.normal.background.width, buttonPartyDockToggleUp.normal.background.height), string.Empty, buttonPartyDockToggleUp))
			{
				if (dockPartyState == DockState.Open)
				{
					// The HUD-tagged object is looked up on each press, and the sound plays only
					// if it has an AudioSource.
					if (GameObject.FindGameObjectWithTag("HUD").audio != null)
					{
						GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonToggleWindow);
					}
					
					dockPartyState = DockState.Closing;
				}
			}
		}
		else if (dockPartyState == DockState.Closed || dockPartyState == DockState.Opening)
		{
			if (GUI.Button(new Rect(0, dockParty.height, buttonPartyDockToggleDown.normal.background.width, buttonPartyDockToggleDown.normal.background.height), string.Empty, buttonPartyDockToggleDown))
			{
				if (dockPartyState == DockState.Closed)
				{
					if (GameObject.FindGameObjectWithTag("HUD").audio != null)
					{
						GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonToggleWindow);
					}
					
					dockPartyState = DockState.Opening;
				}
			}
		}

		//invisible button for overlap
		if (GUI.Button(new Rect(0, 0, dockPartyWidth, dockParty.height), string.Empty, buttonInvisibleStyle))
   		{
     		//do nothing, catching mouse press in case menu behind it is open
   		}

		// These checks keep mousePartOverview true over the dock texture and its toggle while
		// open. In the Closed and Closing states only a toggle-sized rect at the group's origin is
		// tested.
		if (dockPartyState == DockState.Open || dockPartyState == DockState.Opening)
		{
			if (IsMouseOver(mouseOffsetX, mouseOffsetY, new Rect(0, 0, dockParty.width, dockParty.height)))
			{
				this.mousePartOverview = true;
			}
		}

		if (dockPartyState == DockState.Open || dockPartyState == DockState.Opening)
		{
			if (IsMouseOver(mouseOffsetX, mouseOffsetY, new Rect(0, dockParty.height, buttonPartyDockToggleUp.normal.background.width, buttonPartyDockToggleUp.normal.background.height)))
			{
				this.mousePartOverview = true;
			}
		}
		else if (dockPartyState == DockState.Closed || dockPartyState == DockState.Closing)
		{
			if (IsMouseOver(mouseOffsetX, mouseOffsetY, new Rect(0, 0, buttonPartyDockToggleUp.normal.background.width, buttonPartyDockToggleUp.normal.background.height)))
			{
				this.mousePartOverview = true;
			}
		}
		
		GUI.EndGroup();
		// == End: Draw Party Group ==
		
		// == Start: Draw Info and ability cast buttons Group ==
		GUI.BeginGroup(new Rect(Screen.width - dockInfoWidth, dockInfoPosY,dockInfo.width,dockInfo.height));
		// The same rect as the group, saved in screen coordinates for InfoAbilitiesSize.
		infoAbilitiesSize = new Rect(Screen.width - dockInfoWidth, dockInfoPosY, dockInfo.width, dockInfo.height);

		mouseOffsetX = Screen.width - dockInfoWidth;
		mouseOffsetY = 0;

		GUI.DrawTexture(new Rect(0, 0, dockInfo.width, dockInfo.height), dockInfo);

		// Stats, weapon and abilities are drawn only for a selected character that has stats. The
		// dock texture itself is drawn either way.
		if (selectedPC != null && selectedPC.GetCharacterStats() != null)
		{
			GUIContent headlineText = new GUIContent(selectedPC.charactername);
			// Each row is positioned from the bottom of the row above, so a larger font in one row
			// pushes every row below it down.
			Rect headlineTextPos = new Rect(dockInfoTextOffsetX, dockInfoTextOffsetY, headlinestyle.CalcSize(headlineText).x, headlinestyle.CalcSize(headlineText).y);
			GUI.Label(headlineTextPos, headlineText, headlinestyle);
			
			GUIContent classText = new GUIContent(this._languageHandler.ShowTranslation("Class", LanguagesSupported.en, false));
			GUIContent classValueText = new GUIContent(this._languageHandler.ShowTranslation(selectedPC.GetCharacterStats().characterClass.ToString(), LanguagesSupported.en, false));
			Rect classTextPos = new Rect(dockInfoTextOffsetX, headlineTextPos.yMax + dockInfoTextOffsetBetween, textstyle.CalcSize(classText).x, textstyle.CalcSize(classText).y);
			GUI.Label(classTextPos, classText, textstyle);
			GUI.Label(new Rect(dockInfoTextOffsetXStats, headlineTextPos.yMax + dockInfoTextOffsetBetween, textstyle.CalcSize(classValueText).x, textstyle.CalcSize(classValueText).y), classValueText, textstyle);

			GUIContent enduranceText = new GUIContent(this._languageHandler.ShowTranslation("Endurance", LanguagesSupported.en, false));
			// The Endurance row shows the focus value followed by the translated word points.
			GUIContent enduranceValueText = new GUIContent(selectedPC.GetCharacterStats().focus.ToString() + " " + this._languageHandler.ShowTranslation("points", LanguagesSupported.en, false));
			Rect enduranceTextPos = new Rect(dockInfoTextOffsetX, classTextPos.yMax + dockInfoTextOffsetBetween, textstyle.CalcSize(enduranceText).x, textstyle.CalcSize(enduranceText).y);
			GUI.Label(enduranceTextPos, enduranceText, textstyle);
			GUI.Label(new Rect(dockInfoTextOffsetXStats, classTextPos.yMax + dockInfoTextOffsetBetween, textstyle.CalcSize(enduranceValueText).x, textstyle.CalcSize(enduranceValueText).y), enduranceValueText, textstyle);
			
			GUIContent defenceText = new GUIContent(this._languageHandler.ShowTranslation("Defence", LanguagesSupported.en, false));
			// Defence is shown as a percentage followed by the translated words damage reduction.
			GUIContent defenceValueText = new GUIContent(selectedPC.GetCharacterStats().defence.ToString() + "% " + this._languageHandler.ShowTranslation("damage reduction", LanguagesSupported.en, false));
			Rect defenceTextPos = new Rect(dockInfoTextOffsetX, enduranceTextPos.yMax + dockInfoTextOffsetBetween, textstyle.CalcSize(defenceText).x, textstyle.CalcSize(defenceText).y);
			GUI.Label(defenceTextPos, defenceText, textstyle);
			GUI.Label(new Rect(dockInfoTextOffsetXStats, enduranceTextPos.yMax + dockInfoTextOffsetBetween, textstyle.CalcSize(defenceValueText).x, textstyle.CalcSize(defenceValueText).y), defenceValueText, textstyle);
			
			GUIContent attackText = new GUIContent(this._languageHandler.ShowTranslation("Attack", LanguagesSupported.en, false));
			GUIContent attackValueText;
			if (selectedPC.GetCharacterStats().InRangedMode)
			{
				// In ranged mode the row shows accuracy and a ±10% damage spread, so rangedDamage
				// 20 shows as 18 - 22.
				attackValueText = new GUIContent(selectedPC.GetCharacterStats().rangedAccuracy.ToString() + "% / " + Mathf.RoundToInt(selectedPC.GetCharacterStats().rangedDamage * 0.9f).ToString() + " - " + Mathf.RoundToInt(selectedPC.GetCharacterStats().rangedDamage * 1.1f).ToString() + this._languageHandler.ShowTranslation(" damage", LanguagesSupported.en, false));
			}
			else
			{
				// In melee mode there is no accuracy figure; the ±10% spread is taken over
				// meleeAccuracy + meleeDamage, so 5 + 15 = 20 shows as 18 - 22.
				attackValueText = new GUIContent(Mathf.RoundToInt((selectedPC.GetCharacterStats().meleeAccuracy + selectedPC.GetCharacterStats().meleeDamage) * 0.9f).ToString() + " - " + Mathf.RoundToInt((selectedPC.GetCharacterStats().meleeAccuracy + selectedPC.GetCharacterStats().meleeDamage) * 1.1f).ToString() + " " + this._languageHandler.ShowTranslation("damage", LanguagesSupported.en, false));
			}
			Rect attackTextPos = new Rect(dockInfoTextOffsetX, defenceTextPos.yMax + dockInfoTextOffsetBetween, textstyle.CalcSize(attackText).x, textstyle.CalcSize(attackText).y);
			GUI.Label(attackTextPos, attackText, textstyle);
			GUI.Label(new Rect(dockInfoTextOffsetXStats, defenceTextPos.yMax + dockInfoTextOffsetBetween, textstyle.CalcSize(attackValueText).x, textstyle.CalcSize(attackValueText).y), attackValueText, textstyle);
			
			GUIContent criticalText = new GUIContent(this._languageHandler.ShowTranslation("Critical", LanguagesSupported.en, false));
			GUIContent criticalValueText;
			if (selectedPC.GetCharacterStats().InRangedMode)
			{
				// The critical chance is Morale / 2, multiplied by 1.5 with the Fortune Favoured
				// passive and floored at 0, followed by the active weapon's critical multiplier.
				// Morale 40 gives 20%, or 30% with the passive; negative morale shows 0%.
				criticalValueText = new GUIContent(Mathf.RoundToInt(Mathf.Max(selectedPC.GetCharacterStats().Morale / 2 * (selectedPC.GetCharacterStats().hasPassive("Fortune Favoured") ? 1.5f : 1f), 0)) + "% / x" + selectedPC.GetCharacterStats().RangedWeapon.critical);
			}
			else
			{
				criticalValueText = new GUIContent(Mathf.RoundToInt(Mathf.Max(selectedPC.GetCharacterStats().Morale / 2 * (selectedPC.GetCharacterStats().hasPassive("Fortune Favoured") ? 1.5f : 1f), 0)) + "% / x" + selectedPC.GetCharacterStats().MeleeWeapon.critical);
			}
			Rect criticalTextPos = new Rect(dockInfoTextOffsetX, attackTextPos.yMax + dockInfoTextOffsetBetween, textstyle.CalcSize(criticalText).x, textstyle.CalcSize(criticalText).y);
			GUI.Label(criticalTextPos, criticalText, textstyle);
			GUI.Label(new Rect(dockInfoTextOffsetXStats, attackTextPos.yMax + dockInfoTextOffsetBetween, textstyle.CalcSize(criticalValueText).x, textstyle.CalcSize(criticalValueText).y), criticalValueText, textstyle);

			GUIContent movementText = new GUIContent(this._languageHandler.ShowTranslation("Movement", LanguagesSupported.en, false) + " ");
			// Movement is shown as moves remaining over maximum moves.
			GUIContent movementValueText = new GUIContent(" " + selectedPC.GetCharacterStats().movesRemaining + " / " + selectedPC.GetCharacterStats().maxMoves + " " + this._languageHandler.ShowTranslation("spaces", LanguagesSupported.en, false));
			Rect movementTextPos = new Rect(dockInfoTextOffsetX, criticalTextPos.yMax + dockInfoTextOffsetBetween, textstyle.CalcSize(movementText).x, textstyle.CalcSize(movementText).y);
			GUI.Label(movementTextPos, movementText, textstyle);
			GUI.Label(new Rect(dockInfoTextOffsetXStats, criticalTextPos.yMax + dockInfoTextOffsetBetween, textstyle.CalcSize(movementValueText).x, textstyle.CalcSize(movementValueText).y), movementValueText, textstyle);

			// The weapon icon is clickable only when the character can switch to the other mode;
			// otherwise the current weapon is drawn as a plain texture with just its tooltip. In
			// ranged mode with CanMelee, a swap is requested through TrySetCurrentSkill.
			if (selectedPC.GetCharacterStats().InRangedMode)
			{
				if (selectedPC.GetCharacterStats().CanMelee)
				{
					GUIStyle style = new GUIStyle();
					style.normal.background = selectedPC.GetCharacterStats().RangedWeapon.iconNormal;
					style.hover.background = selectedPC.GetCharacterStats().RangedWeapon.iconHover;
					// && binds tighter than ||, so a mouse click swaps even while showInfo is
					// true. Only the Change Weapon hotkey path requires Repaint and !showInfo.
					if (GUI.Button(new Rect(dockInfoWeaponOffsetX, dockInfoWeaponOffsetY, style.normal.background.width, style.normal.background.height), string.Empty, style) || cInput.GetKeyDown("Change Weapon") && Event.current.type == EventType.Repaint && !this.showInfo)
					{
						CombatManager.Instance.TrySetCurrentSkill("Swap Weapon");
					}
					if (IsMouseOver(mouseOffsetX, mouseOffsetY, new Rect(dockInfoWeaponOffsetX, dockInfoWeaponOffsetY, style.normal.background.width, style.normal.background.height)) && dockInfoState == DockState.Open)
					{
						this.tooltiptext = this._languageHandler.ShowTranslation("battleHUDChangeWeapon", LanguagesSupported.en, false) + "\n\n" + this._languageHandler.ShowTranslation(selectedPC.GetCharacterStats().RangedWeapon.tooltipKey, LanguagesSupported.en, false);
						// Key names follow Unity's KeyCode naming, so the Alpha prefix is stripped
						// and Alpha2 shows as (2). An unbound key reads None and is shown as -.
						string keyCode = cInput.GetText("Change Weapon").Replace("Alpha", string.Empty);
						
						if (keyCode == "None") // No hotkey is set
						{
							this.tooltiptext = tooltiptext.Replace("[HOTKEY]", "-");
						}
						else
						{
							this.tooltiptext = tooltiptext.Replace("[HOTKEY]", "(" + keyCode + ")");
						}
					}
				}
				else
				{
					GUI.DrawTexture(new Rect(dockInfoWeaponOffsetX, dockInfoWeaponOffsetY, selectedPC.GetCharacterStats().RangedWeapon.iconNormal.width, selectedPC.GetCharacterStats().RangedWeapon.iconNormal.height), selectedPC.GetCharacterStats().RangedWeapon.iconNormal);
					if (IsMouseOver(mouseOffsetX, mouseOffsetY, new Rect(dockInfoWeaponOffsetX, dockInfoWeaponOffsetY, selectedPC.GetCharacterStats().RangedWeapon.iconNormal.width, selectedPC.GetCharacterStats().RangedWeapon.iconNormal.height)) && dockInfoState == DockState.Open)
					{
						this.tooltiptext = this._languageHandler.ShowTranslation(selectedPC.GetCharacterStats().RangedWeapon.tooltipKey, LanguagesSupported.en, false);
					}
				}
			}
			else if (selectedPC.GetCharacterStats().CanRanged)
			{
				GUIStyle style = new GUIStyle();
				style.normal.background = selectedPC.GetCharacterStats().MeleeWeapon.iconNormal;
				style.hover.background = selectedPC.GetCharacterStats().MeleeWeapon.iconHover;
				if (GUI.Button(new Rect(dockInfoWeaponOffsetX, dockInfoWeaponOffsetY, style.normal.background.width, style.normal.background.height), string.Empty, style) || cInput.GetKeyDown("Change Weapon") && Event.current.type == EventType.Repaint && !this.showInfo)
				{
					// In melee mode with CanRanged, the swap is sent straight to
					// ExecuteMoveIfLegal as the Swap Weapon move together with the current
					// ranged-mode flag.
					CombatManager.Instance.ExecuteMoveIfLegal(true, null, null, selectedPC.GetCharacterStats(), null, "Swap Weapon", selectedPC.GetCharacterStats().InRangedMode);
				}
				if (IsMouseOver(mouseOffsetX, mouseOffsetY, new Rect(dockInfoWeaponOffsetX, dockInfoWeaponOffsetY, style.normal.background.width, style.normal.background.height)) && dockInfoState == DockState.Open)
				{
					this.tooltiptext = this._languageHandler.ShowTranslation("battleHUDChangeWeapon", LanguagesSupported.en, false) + "\n\n" + this._languageHandler.ShowTranslation(selectedPC.GetCharacterStats().MeleeWeapon.tooltipKey, LanguagesSupported.en, false);
					string keyCode = cInput.GetText("Change Weapon").Replace("Alpha", string.Empty);
					
					if (keyCode == "None") // No hotkey is set
					{
						this.tooltiptext = tooltiptext.Replace("[HOTKEY]", "-");
					}
					else
					{
						this.tooltiptext = tooltiptext.Replace("[HOTKEY]", "(" + keyCode + ")");
					}
				}
			}
			else
			{
				GUI.DrawTexture(new Rect(dockInfoWeaponOffsetX, dockInfoWeaponOffsetY, selectedPC.GetCharacterStats().MeleeWeapon.iconNormal.width, selectedPC.GetCharacterStats().MeleeWeapon.iconNormal.height), selectedPC.GetCharacterStats().MeleeWeapon.iconNormal);
				if (IsMouseOver(mouseOffsetX, mouseOffsetY, new Rect(dockInfoWeaponOffsetX, dockInfoWeaponOffsetY, selectedPC.GetCharacterStats().MeleeWeapon.iconNormal.width, selectedPC.GetCharacterStats().MeleeWeapon.iconNormal.height)) && dockInfoState == DockState.Open)
				{
					this.tooltiptext = this._languageHandler.ShowTranslation(selectedPC.GetCharacterStats().MeleeWeapon.tooltipKey, LanguagesSupported.en, false);
				}
			}

			// Toggles the menu between None and Info. In any other menu state the click or the
			// Character Info hotkey has no effect, and this hotkey ignores showInfo.
			if (GUI.Button(new Rect(dockInfoChangeWeaponOffsetX, dockInfoChangeWeaponOffsetY, buttonCharacterInfoGreyed.width, buttonCharacterInfoGreyed.height), string.Empty, buttonCharacterInfoStyle) || cInput.GetKeyDown("Character Info") && Event.current.type == EventType.Repaint)
			{
				if (GamePlayBMode.INSTANCE.CurrentGUIState == GamePlayBMode.MenuState.None)
				{
					GamePlayBMode.INSTANCE.SwitchGUIState(GamePlayBMode.MenuState.Info);
				}
				else if (GamePlayBMode.INSTANCE.CurrentGUIState == GamePlayBMode.MenuState.Info)
				{
					GamePlayBMode.INSTANCE.SwitchGUIState(GamePlayBMode.MenuState.None);
				}
			}
			if (IsMouseOver(mouseOffsetX, mouseOffsetY, new Rect(dockInfoChangeWeaponOffsetX, dockInfoChangeWeaponOffsetY, buttonCharacterInfoGreyed.width, buttonCharacterInfoGreyed.height)) && dockInfoState == DockState.Open)
			{
				this.tooltiptext = this._languageHandler.ShowTranslation("battleHUDCharacterInfo", LanguagesSupported.en, false);
				string keyCode = cInput.GetText("Character Info").Replace("Alpha", string.Empty);
				
				if (keyCode == "None") // No hotkey is set
				{
					this.tooltiptext = tooltiptext.Replace("[HOTKEY]", "-");
				}
				else
				{
					this.tooltiptext = tooltiptext.Replace("[HOTKEY]", "(" + keyCode + ")");
				}
			}
			
			List<Ability> abilities = new List<Ability>();
			// Only the first five abilities get a slot; any beyond the fifth are not drawn.
			abilities = selectedPC.GetCharacterStats().GetAbilitiesDetailed();
						
			//DOCK INFO ABILITIES: CHARACTER ABILITIES
			if (abilities.Count > 0)
			{
				// Each slot takes one of three looks. On cooldown it is a plain texture (grey if
				// also greyed out) under a cooldown overlay and cannot be clicked. Greyed out but
				// ready, it shows the grey texture. Otherwise it is a live button whose click or
				// hotkey sets the current skill unless showInfo is true.
				AbilityTexturePack abilityTextures = CombatTextureLibrary.Instance.GetAbilityTextures(abilities[0].abilityname);
				bool isGrayed = CombatManager.Instance.ShouldAbilityBeGreyedOut(selectedPC.GetCharacterStats(), abilities[0].abilityname);
				if (abilities[0].CurrentCooldown() > 0)
				{
					if (isGrayed)
					{
						DrawButtonAbilityGreyed((Texture2D)abilityTextures.grey, dockInfoAbilitySlot0, dockInfoAbilitiesY, "Follower Ability 1", CombatManager.Instance.GetTooltipForAbility(abilities[0].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY);
					}
					else
					{
						DrawButtonAbilityGreyed((Texture2D)abilityTextures.normal, dockInfoAbilitySlot0, dockInfoAbilitiesY, "Follower Ability 1", CombatManager.Instance.GetTooltipForAbility(abilities[0].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY);	
					}
					
					DrawAbilityCooldownOverlay(abilities[0].CurrentCooldown(), abilities[0].MaxCooldown(), dockInfoAbilitySlot0, dockInfoAbilitiesY);
				}
				else if (isGrayed)
				{
					DrawButtonAbilityGreyed((Texture2D)abilityTextures.grey, dockInfoAbilitySlot0, dockInfoAbilitiesY, "Follower Ability 1", CombatManager.Instance.GetTooltipForAbility(abilities[0].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY);
				}
				else
				{
					if (DrawButtonAbility((Texture2D)abilityTextures.normal, (Texture2D)abilityTextures.hover, dockInfoAbilitySlot0, dockInfoAbilitiesY, "Follower Ability 1", CombatManager.Instance.GetTooltipForAbility(abilities[0].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY) && !this.showInfo)
					{
						CombatManager.Instance.TrySetCurrentSkill(abilities[0].abilityname);
					}	
				}
				
				// The activated frame is drawn on top in all three cases, including while on
				// cooldown.
				if (CombatManager.Instance.ShouldAbilityBeActivated(abilities[0].abilityname))
				{
					GUI.DrawTexture(new Rect(dockInfoAbilitySlot0, dockInfoAbilitiesY, textureAbilityActivated.width, textureAbilityActivated.height), textureAbilityActivated);
				}
			}
			
			//DOCK ABILITY: CHARACTER ABILITIES
			if (abilities.Count > 1)
			{				
				// Same handling as the first slot, for the second ability with hotkey Follower
				// Ability 2.
				AbilityTexturePack abilityTextures = CombatTextureLibrary.Instance.GetAbilityTextures(abilities[1].abilityname);
				bool isGrayed = CombatManager.Instance.ShouldAbilityBeGreyedOut(selectedPC.GetCharacterStats(), abilities[1].abilityname);
				if (abilities[1].CurrentCooldown() > 0)
				{
					if (isGrayed)
					{
						DrawButtonAbilityGreyed((Texture2D)abilityTextures.grey, dockInfoAbilitySlot1, dockInfoAbilitiesY, "Follower Ability 2", CombatManager.Instance.GetTooltipForAbility(abilities[1].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY);
					}
					else
					{
						DrawButtonAbilityGreyed((Texture2D)abilityTextures.normal, dockInfoAbilitySlot1, dockInfoAbilitiesY, "Follower Ability 2", CombatManager.Instance.GetTooltipForAbility(abilities[1].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY);	
					}
					
					DrawAbilityCooldownOverlay(abilities[1].CurrentCooldown(), abilities[1].MaxCooldown(), dockInfoAbilitySlot1, dockInfoAbilitiesY);
				}
				else if (isGrayed)
				{
					DrawButtonAbilityGreyed((Texture2D)abilityTextures.grey, dockInfoAbilitySlot1, dockInfoAbilitiesY, "Follower Ability 2", CombatManager.Instance.GetTooltipForAbility(abilities[1].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY);
				}
				else
				{
					if (DrawButtonAbility((Texture2D)abilityTextures.normal, (Texture2D)abilityTextures.hover, dockInfoAbilitySlot1, dockInfoAbilitiesY, "Follower Ability 2", CombatManager.Instance.GetTooltipForAbility(abilities[1].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY) && !this.showInfo)
					{
						CombatManager.Instance.TrySetCurrentSkill(abilities[1].abilityname);
					}	
				}
						
				if (CombatManager.Instance.ShouldAbilityBeActivated(abilities[1].abilityname))
				{
					GUI.DrawTexture(new Rect(dockInfoAbilitySlot1, dockInfoAbilitiesY, textureAbilityActivated.width, textureAbilityActivated.height), textureAbilityActivated);
				}
			}
			
			//DOCK ABILITY: CHARACTER ABILITIES
			if (abilities.Count > 2)
			{
				// Same handling for the third ability with hotkey Follower Ability 3.
				AbilityTexturePack abilityTextures = CombatTextureLibrary.Instance.GetAbilityTextures(abilities[2].abilityname);
				bool isGrayed = CombatManager.Instance.ShouldAbilityBeGreyedOut(selectedPC.GetCharacterStats(), abilities[2].abilityname);
				if (abilities[2].CurrentCooldown() > 0)
				{
					if (isGrayed)
					{
						DrawButtonAbilityGreyed((Texture2D)abilityTextures.grey, dockInfoAbilitySlot2, dockInfoAbilitiesY, "Follower Ability 3", CombatManager.Instance.GetTooltipForAbility(abilities[2].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY);
					}
					else
					{
						DrawButtonAbilityGreyed((Texture2D)abilityTextures.normal, dockInfoAbilitySlot2, dockInfoAbilitiesY, "Follower Ability 3", CombatManager.Instance.GetTooltipForAbility(abilities[2].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY);	
					}
					
					DrawAbilityCooldownOverlay(abilities[2].CurrentCooldown(), abilities[2].MaxCooldown(), dockInfoAbilitySlot2, dockInfoAbilitiesY);
					
				}
				else if (isGrayed)
				{
					DrawButtonAbilityGreyed((Texture2D)abilityTextures.grey, dockInfoAbilitySlot2, dockInfoAbilitiesY, "Follower Ability 3", CombatManager.Instance.GetTooltipForAbility(abilities[2].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY);
				}
				else
				{
					if (DrawButtonAbility((Texture2D)abilityTextures.normal, (Texture2D)abilityTextures.hover, dockInfoAbilitySlot2, dockInfoAbilitiesY, "Follower Ability 3", CombatManager.Instance.GetTooltipForAbility(abilities[2].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY) && !this.showInfo)
					{
						CombatManager.Instance.TrySetCurrentSkill(abilities[2].abilityname);
					}	
				}
				
				if (CombatManager.Instance.ShouldAbilityBeActivated(abilities[2].abilityname))
				{
					GUI.DrawTexture(new Rect(dockInfoAbilitySlot2, dockInfoAbilitiesY, textureAbilityActivated.width, textureAbilityActivated.height), textureAbilityActivated);
				}
			}	
			
			//DOCK ABILITY: CHARACTER ABILITIES
			if (abilities.Count > 3)
			{
				// Same handling for the fourth ability with hotkey Follower Ability 4.
				AbilityTexturePack abilityTextures = CombatTextureLibrary.Instance.GetAbilityTextures(abilities[3].abilityname);
				bool isGrayed = CombatManager.Instance.ShouldAbilityBeGreyedOut(selectedPC.GetCharacterStats(), abilities[3].abilityname);
				if (abilities[3].CurrentCooldown() > 0)
				{
					if (isGrayed)
					{
						DrawButtonAbilityGreyed((Texture2D)abilityTextures.grey, dockInfoAbilitySlot3, dockInfoAbilitiesY, "Follower Ability 4", CombatManager.Instance.GetTooltipForAbility(abilities[3].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY);
					}
					else
					{
						DrawButtonAbilityGreyed((Texture2D)abilityTextures.normal, dockInfoAbilitySlot3, dockInfoAbilitiesY, "Follower Ability 4", CombatManager.Instance.GetTooltipForAbility(abilities[3].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY);	
					}
					
					DrawAbilityCooldownOverlay(abilities[3].CurrentCooldown(), abilities[3].MaxCooldown(), dockInfoAbilitySlot3, dockInfoAbilitiesY);
					
				}
				else if (isGrayed)
				{
					DrawButtonAbilityGreyed((Texture2D)abilityTextures.grey, dockInfoAbilitySlot3, dockInfoAbilitiesY, "Follower Ability 4", CombatManager.Instance.GetTooltipForAbility(abilities[3].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY);
				}
				else
				{
					if (DrawButtonAbility((Texture2D)abilityTextures.normal, (Texture2D)abilityTextures.hover, dockInfoAbilitySlot3, dockInfoAbilitiesY, "Follower Ability 4", CombatManager.Instance.GetTooltipForAbility(abilities[3].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY) && !this.showInfo)
					{
						CombatManager.Instance.TrySetCurrentSkill(abilities[3].abilityname);
					}	
				}
				
				if (CombatManager.Instance.ShouldAbilityBeActivated(abilities[3].abilityname))
				{
					GUI.DrawTexture(new Rect(dockInfoAbilitySlot3, dockInfoAbilitiesY, textureAbilityActivated.width, textureAbilityActivated.height), textureAbilityActivated);
				}
			}	

			//DOCK ABILITY: CHARACTER ABILITIES
			if (abilities.Count > 4)
			{
				// Same handling for the fifth ability with hotkey Follower Ability 5.
				AbilityTexturePack abilityTextures = CombatTextureLibrary.Instance.GetAbilityTextures(abilities[4].abilityname);
				bool isGrayed = CombatManager.Instance.ShouldAbilityBeGreyedOut(selectedPC.GetCharacterStats(), abilities[4].abilityname);
				if (abilities[4].CurrentCooldown() > 0)
				{
					if (isGrayed)
					{
						DrawButtonAbilityGreyed((Texture2D)abilityTextures.grey, dockInfoAbilitySlot4, dockInfoAbilitiesY, "Follower Ability 5", CombatManager.Instance.GetTooltipForAbility(abilities[4].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY);
					}
					else
					{
						DrawButtonAbilityGreyed((Texture2D)abilityTextures.normal, dockInfoAbilitySlot4, dockInfoAbilitiesY, "Follower Ability 5", CombatManager.Instance.GetTooltipForAbility(abilities[4].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY);	
					}
					
					DrawAbilityCooldownOverlay(abilities[4].CurrentCooldown(), abilities[4].MaxCooldown(), dockInfoAbilitySlot4, dockInfoAbilitiesY);	
				}
				else if (isGrayed)
				{
					DrawButtonAbilityGreyed((Texture2D)abilityTextures.grey, dockInfoAbilitySlot4, dockInfoAbilitiesY, "Follower Ability 5", CombatManager.Instance.GetTooltipForAbility(abilities[4].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY);
				}
				else
				{
					if (DrawButtonAbility((Texture2D)abilityTextures.normal, (Texture2D)abilityTextures.hover, dockInfoAbilitySlot4, dockInfoAbilitiesY, "Follower Ability 5", CombatManager.Instance.GetTooltipForAbility(abilities[4].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY) && !this.showInfo)
					{
						CombatManager.Instance.TrySetCurrentSkill(abilities[4].abilityname);
					}					
				}
				
				if (CombatManager.Instance.ShouldAbilityBeActivated(abilities[4].abilityname))
				{
					GUI.DrawTexture(new Rect(dockInfoAbilitySlot4, dockInfoAbilitiesY, textureAbilityActivated.width, textureAbilityActivated.height), textureAbilityActivated);
				}
			}
		}

		//invisible button for overlap
		if(GUI.Button(new Rect(0, 0, dockInfoWidth, dockInfoHeight), string.Empty, buttonInvisibleStyle))
   		{
     		//do nothing, catching mouse press in case menu behind it is open
   		}
	
		//mouse-in over detection so that it doesn't fire off movement/attack in combat
		if (IsMouseOver(mouseOffsetX, mouseOffsetY, new Rect(0, 0, dockInfoWidth, dockInfoHeight)))
		{
			this.mousePartOverview = true;
		}
		
		// With no selected character, or one without stats, the flag is cleared here. That also
		// clears a value set by the party group earlier in this pass; the groups drawn afterwards
		// can still set it again.
		if (selectedPC == null)
		{
			this.mousePartOverview = false;
		}
		else if (selectedPC.GetCharacterStats() == null)
		{
			this.mousePartOverview = false;
		}

		GUI.EndGroup();
		// == End: Draw Info and ability cast buttons Group ==
			
		DrawItemsAndTacticsGroup();

		// == Start: Draw End Turn Retreat Group ==
		GUI.BeginGroup(new Rect(Screen.width - dockEndTurnWidth, Screen.height - dockEndTurnHeight, dockEndTurn.width, dockEndTurn.height));
		mouseOffsetX = Screen.width - dockEndTurnWidth;
		mouseOffsetY = Screen.height - dockEndTurnHeight;

		GUI.DrawTexture(new Rect(0, 0, dockEndTurn.width, dockEndTurn.height), dockEndTurn);

		//LEAVE BUTTON ******************************************************
		Rect retreatButtonPos = new Rect(dockEndTurnSlot0, dockEndTurnSlot0Y, buttonRetreat.normal.background.width, buttonRetreat.normal.background.height);
		// A confirmation is not opened while CombatManager is executing. Each press creates a new
		// dialog instance, which calls SignalRetreat with the player's answer.
		if (GUI.Button(retreatButtonPos, string.Empty, buttonRetreat))
		{
			if (!CombatManager.Instance.isExecuting)
			{
				GameObject tempConfirmGUI = (GameObject)Instantiate(this.confirmGUI);
				ConfirmDelegate confirmdelegate = new ConfirmDelegate(this.SignalRetreat);
				tempConfirmGUI.GetComponent<ConfirmGUI>().AssignVariables(this._languageHandler.ShowTranslation("Retreat from battle?", LanguagesSupported.en, false), this._languageHandler.ShowTranslation("Confirm", LanguagesSupported.en, false), this._languageHandler.ShowTranslation("Cancel", LanguagesSupported.en, false), confirmdelegate);
			}
		}
		// The rect is tested directly against the group-local mouse position, so the tooltip
		// appears whether or not the button can act.
		if (retreatButtonPos.Contains(Event.current.mousePosition))
		{
			this.tooltiptext = this._languageHandler.ShowTranslation("battleHUDRetreat", LanguagesSupported.en, false);
		}
			
		//END TURN BUTTON ******************************************************
		Rect endTurnButtonPos = new Rect(dockEndTurnSlot1, dockEndTurnSlot1Y, buttonEndTurn.normal.background.width, buttonEndTurn.normal.background.height);

		// During preparation, with nothing executing, this button is End Preparation; otherwise it
		// is End Turn. Both share the same rect and the End Turn hotkey.
		if (!CombatManager.Instance.isExecuting && CombatPreparationManager.Instance.InPreparationPhase)
		{
			if (GUI.Button(endTurnButtonPos, string.Empty, buttonEndPreparation) || ((cInput.GetKeyDown("End Turn") && Event.current.type == EventType.Repaint)))
			{
				if (GameObject.FindGameObjectWithTag("HUD").audio != null)
				{
					GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonAbility);
				}

				CombatPreparationManager.Instance.EndPreparationPhase();
			}
			
			if (endTurnButtonPos.Contains(Event.current.mousePosition))
			{
				this.tooltiptext = this._languageHandler.ShowTranslation("battleHUDEndPreparation", LanguagesSupported.en, false);
				string keyCode = cInput.GetText("End Turn").Replace("Alpha", string.Empty);
				
				if (keyCode == "None") // No hotkey is set
				{
					this.tooltiptext = tooltiptext.Replace("[HOTKEY]", "-");
				}
				else
				{
					this.tooltiptext = tooltiptext.Replace("[HOTKEY]", "(" + keyCode + ")");
				}
			}            
		}
		else
		{
			// The sound plays on every press, but TrySwapTurn is requested only when nothing is
			// executing.
			if (GUI.Button(endTurnButtonPos, string.Empty, buttonEndTurn) || ((cInput.GetKeyDown("End Turn") && Event.current.type == EventType.Repaint)))
			{
				if (GameObject.FindGameObjectWithTag("HUD").audio != null)
				{
					GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonAbility);
				}

				//then swap turns	
				//make sure we aren't clicking this limitlessly
				if (!CombatManager.Instance.isExecuting)
				{
					CombatManager.Instance.TrySwapTurn();
				}   
			}
			
			if (endTurnButtonPos.Contains(Event.current.mousePosition))
			{
				this.tooltiptext = this._languageHandler.ShowTranslation("battleHUDEndTurn", LanguagesSupported.en, false);
				string keyCode = cInput.GetText("End Turn").Replace("Alpha", string.Empty);
				
				if (keyCode == "None") // No hotkey is set
				{
					this.tooltiptext = tooltiptext.Replace("[HOTKEY]", "-");
				}
				else
				{
					this.tooltiptext = tooltiptext.Replace("[HOTKEY]", "(" + keyCode + ")");
				}
			}
		}


		//invisible button for overlap
		if (GUI.Button(new Rect(0, 0, dockEndTurn.width, dockEndTurn.height), string.Empty, buttonInvisibleStyle))
   		{
     		//do nothing, catching mouse press in case menu behind it is open
   		}

		//mouse-in over detection so that it doesn't fire off movement/attack in combat
		if (IsMouseOver(mouseOffsetX, mouseOffsetY, new Rect(0, 0, dockEndTurn.width, dockEndTurn.height)))
		{
			this.mousePartOverview = true;
		}

		GUI.EndGroup();
		// == End: Draw End Turn Retreat Group ==

		// == Start: Draw Victory condition and preparation phase message ==
		if (victoryCondition == string.Empty)
		{
			// Filled only once, on the first pass that gets this far.
			victoryCondition = GetVictoryCondition();
		}

		GUIStyle text1headlinestyle = GUIStyleLibrary.Instance.headline28SerifStyle;
		GUIContent text1headlineText = new GUIContent(this._languageHandler.ShowTranslation(victoryCondition, LanguagesSupported.en, false));
		// Placed below the party dock and its toggle with a 10-pixel margin, and it moves with
		// dockPartyPosY. When the dock is closed (dockPartyPosY = -dockParty.height) the headline
		// sits 10 pixels below the toggle button.
		Rect text1headlineTextPos = new Rect(this.marginVictoryCondition, dockParty.height + this.buttonPartyDockToggleUp.normal.background.height + this.marginVictoryCondition + this.dockPartyPosY, text1headlinestyle.CalcSize(text1headlineText).x, text1headlinestyle.CalcSize(text1headlineText).y);
		DrawOutline(text1headlineTextPos, text1headlineText, text1headlinestyle, Color.black);
		
		// The second headline line shows the preparation notice during preparation; otherwise its
		// text depends on the victory condition.
		if (!CombatManager.Instance.isExecuting && CombatPreparationManager.Instance.InPreparationPhase)
		{
			GUIStyle text2headlinestyle = GUIStyleLibrary.Instance.headline24SerifStyle;
			GUIContent text2headlineText = new GUIContent(this._languageHandler.ShowTranslation("Preparation Phase", LanguagesSupported.en, false));
			DrawOutline(new Rect(text1headlineTextPos.x, text1headlineTextPos.yMax, text2headlinestyle.CalcSize(text2headlineText).x, text2headlinestyle.CalcSize(text2headlineText).y), text2headlineText, text2headlinestyle, Color.black);
		}
		else
		{
			if (CombatManager.Instance.victoryCondition == VictoryCondition.Elimination)
			{
				// Counts living enemies. Exactly one uses the singular phrase, and zero reads as 0
				// enemies remaining.
				int enemiesleft = 0;
				foreach (soStrategyCharacter enemy in CombatManager.Instance.enemyunits)
				{
					if (enemy.isAlive())
					{
						enemiesleft++;
					}
				}
				
				GUIStyle text2headlinestyle = GUIStyleLibrary.Instance.headline24SerifStyle;
				GUIContent text2headlineText;
				if (enemiesleft == 1)
				{
					text2headlineText = new GUIContent(this._languageHandler.ShowTranslation("one enemy remaining", LanguagesSupported.en, false));
				}
				else
				{
					text2headlineText = new GUIContent(enemiesleft.ToString() + this._languageHandler.ShowTranslation(" enemies remaining", LanguagesSupported.en, false));
				}
				DrawOutline(new Rect(text1headlineTextPos.x, text1headlineTextPos.yMax, text2headlinestyle.CalcSize(text2headlineText).x, text2headlinestyle.CalcSize(text2headlineText).y), text2headlineText, text2headlinestyle, Color.black);
				}

			if (CombatManager.Instance.victoryCondition == VictoryCondition.EnemyEscape)
			{
				// Counts living enemies that stand on an escape-zone tile. The warning line is
				// drawn only when the count is above zero, in the warning colour, and GUI.color is
				// restored afterwards so later drawing is not tinted.
				int enemiesleft = 0;
				
				//check to make sure all enemies are either in an escape zone or dead
				foreach (soStrategyCharacter enemy in CombatManager.Instance.enemyunits)
				{
					if (enemy.isAlive() && enemy.currentTile.tile.ContainsEscapeZone)//we can assume this tile has already been discovered
					{
						enemiesleft++;
					}
				}
				
				if (enemiesleft > 0)
				{
					Color oldcolor = GUI.color;
					GUI.color = GUIStyleLibrary.Instance.TextColorWarning;
					GUIStyle text2headlinestyle = GUIStyleLibrary.Instance.headline24SerifStyle;
					GUIContent text2headlineText;
					if (enemiesleft == 1)
					{
						text2headlineText = new GUIContent(this._languageHandler.ShowTranslation("one enemy has reached an escape zone!", LanguagesSupported.en, false));
					}
					else
					{
						text2headlineText = new GUIContent(enemiesleft.ToString() + this._languageHandler.ShowTranslation(" enemies have reached escape zones!", LanguagesSupported.en, false));
					}
					DrawOutline(new Rect(text1headlineTextPos.x, text1headlineTextPos.yMax, text2headlinestyle.CalcSize(text2headlineText).x, text2headlinestyle.CalcSize(text2headlineText).y), text2headlineText, text2headlinestyle, Color.black);
					GUI.color = oldcolor;
				}
			}

			if (CombatManager.Instance.victoryCondition == VictoryCondition.Survive5 || CombatManager.Instance.victoryCondition == VictoryCondition.Survive10 || CombatManager.Instance.victoryCondition == VictoryCondition.Survive20)
			{
				GUIStyle text2headlinestyle = GUIStyleLibrary.Instance.headline24SerifStyle;
				// The remaining-turns count comes from TurnsLeft, which is set outside this class.
				GUIContent text2headlineText = new GUIContent(this._languageHandler.ShowTranslation("Hold out for ", LanguagesSupported.en, false) + this.turnsLeft.ToString() + this._languageHandler.ShowTranslation(" more turns", LanguagesSupported.en, false));
				DrawOutline(new Rect(text1headlineTextPos.x, text1headlineTextPos.yMax, text2headlinestyle.CalcSize(text2headlineText).x, text2headlinestyle.CalcSize(text2headlineText).y), text2headlineText, text2headlinestyle, Color.black);
			}
		}
		// == End: Draw Victory condition and preparation phase message ==
		// == End: Draw permanent GUI ==

		DrawTooltipHUD(tooltiptext);
	}

	/// <summary>
	/// Called from Update during the same Escape press, so the GetKeyDown test is true again here.
	/// It does nothing while a ConfirmGUI object exists. From no menu it opens the game menu, and
	/// from any other menu except Options it returns to none.
	/// </summary>
	private void OpenBattleMenu()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && GameObject.Find("ConfirmGUI") == null)
		{
			if (GamePlayBMode.INSTANCE.CurrentGUIState == GamePlayBMode.MenuState.None && GamePlayBMode.INSTANCE.CurrentGUIState != GamePlayBMode.MenuState.Options)
			{
				if (GameObject.FindGameObjectWithTag("HUD").audio != null)
				{
					GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonAbility);
				}
				
				GamePlayBMode.INSTANCE.SwitchGUIState(GamePlayBMode.MenuState.GameMenu);
			}
			else if (GamePlayBMode.INSTANCE.CurrentGUIState != GamePlayBMode.MenuState.Options)
			{
				if (GameObject.FindGameObjectWithTag("HUD").audio != null)
				{
					GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonAbility);
				}

				GamePlayBMode.INSTANCE.SwitchGUIState(GamePlayBMode.MenuState.None);
			}
		}
	}

	/// <summary>
	/// Escape is handled in priority order: close Info or GameLog; step back a preparation
	/// selection; open the battle menu when no unit is current; otherwise step back one layer of
	/// combat selection. Exactly one of these runs per press. The three dock slides follow, then
	/// ReportMouse.
	/// </summary>
	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (GamePlayBMode.INSTANCE.CurrentGUIState == GamePlayBMode.MenuState.Info || GamePlayBMode.INSTANCE.CurrentGUIState == GamePlayBMode.MenuState.GameLog)
			{
				GamePlayBMode.INSTANCE.SwitchGUIState(GamePlayBMode.MenuState.None);
			}
			else if (CombatPreparationManager.Instance.InPreparationPhase && CombatPreparationManager.Instance.SelectedCharacter != null)
			{
				CombatPreparationManager.Instance.DeselectOneLayer();
			}
			else if (CombatManager.Instance.Currentunit == null)
			{
				//means we're between turns, so open up the battle menu
				OpenBattleMenu();	
			}
			else
			{
				CombatManager.Instance.TryDeselectOneLayer();
			}
		}

		// Closing subtracts one step per Update until the offset reaches -height. The state
		// becomes Closed on the next Update after that, and the clamp below removes any overshoot.
		// Opening mirrors this toward 0.
		if (dockPartyState == DockState.Closing)
		{
			if (dockPartyPosY > -dockParty.height)//close: 0 to -dockHeight
			{
				this.dockPartyPosY -= (int)(((float)dockParty.height) * (dockAnimationRate * Time.deltaTime));
			}
			else
			{
				dockPartyState = DockState.Closed;
			}
		}
		if (dockPartyState == DockState.Opening)
		{
			if (dockPartyPosY < 0)//open: -dockHeight to 0
			{
				this.dockPartyPosY += (int)(((float)dockParty.height) * (dockAnimationRate * Time.deltaTime));
			}
			else
			{
				dockPartyState = DockState.Open;
			}
		}
		this.dockPartyPosY = Mathf.Clamp(this.dockPartyPosY, -dockParty.height, 0);

		// This dock moves in the opposite direction: closing increases the offset toward
		// dockItemsTacticsHeight, which pushes the group down and off the bottom edge.
		if (dockItemsTacticsState == DockState.Closing)
		{
			if (dockItemsTacticsPosY < dockItemsTacticsHeight)
			{
				this.dockItemsTacticsPosY += (int)(((float)dockItemsTacticsHeight) * (dockAnimationRate * Time.deltaTime));
			}
			else
			{
				dockItemsTacticsState = DockState.Closed;
			}
		}
		if (dockItemsTacticsState == DockState.Opening)
		{
			if (dockItemsTacticsPosY > 0)
			{
				this.dockItemsTacticsPosY -= (int)(((float)dockItemsTacticsHeight) * (dockAnimationRate * Time.deltaTime));
			}
			else
			{
				dockItemsTacticsState = DockState.Open;
			}
		}

		this.dockItemsTacticsPosY = Mathf.Clamp(this.dockItemsTacticsPosY, 0, dockItemsTacticsHeight);

		// Same stepping as the party dock, using dockInfoHeight and the range -225 to 0.
		if (dockInfoState == DockState.Closing)
		{
			if (dockInfoPosY > 0 - dockInfoHeight)//close: 0 to -dockHeight
			{
				this.dockInfoPosY -= (int)(((float)dockInfoHeight) * (dockAnimationRate * Time.deltaTime));
			}
			else
			{
				dockInfoState = DockState.Closed;
			}
		}
		if (dockInfoState == DockState.Opening)
		{
			if (dockInfoPosY < 0)//open: -dockHeight to 0
			{
				this.dockInfoPosY += (int)(((float)dockInfoHeight) * (dockAnimationRate * Time.deltaTime));
			}
			else
			{
				dockInfoState = DockState.Open;
			}
		}
		this.dockInfoPosY = Mathf.Clamp(this.dockInfoPosY, 0 - dockInfoHeight, 0);

		// Runs after OnGUI has set portraitHover for the previous frame.
		ReportMouse();	
	}
	
	/// <summary>
	/// Turns portrait hover changes into map highlights, but only while CombatManager allows
	/// selecting a unit. Moving from no portrait to portrait 2 first calls ExitHover (previous -1,
	/// current 2); on the next Update, with both at 2, MarkHover marks that character's tile and
	/// repeats on every Update while the hover lasts. Leaving all portraits calls ExitHover once.
	/// </summary>
	private void ReportMouse()
	{
		// NOTE: mouse event don't use in Networking mode
		if (CombatLoader.combatMode == CombatMode.Networking)
		{
			return;
		}
				
		//report portrait hovers
		if (CombatManager.Instance.CanSelectUnit())
		{
			if (portraitHover != -1 || portraitHoverPrevious != -1)
			{
				if (portraitHover == -1 && portraitHoverPrevious != -1)
				{
					CombatGUIManager.Instance.ExitHover();
				}
				else if (portraitHover != -1 && portraitHoverPrevious == portraitHover)
				{
					soStrategyCharacter hoverCharacter = pclist[portraitHover].GetCharacterStats();
					CombatGUIManager.Instance.MarkHover(hoverCharacter.currentTile, hoverCharacter);
				}
				else if (portraitHover != -1 && portraitHoverPrevious != portraitHover)
				{
					CombatGUIManager.Instance.ExitHover();
				}
			}
		}
		
		// Updated even when selection is not allowed, so the next comparison always uses this
		// frame's value.
		portraitHoverPrevious = portraitHover;
	}
	
	/// <summary>
	/// A null or NPC selection clears selectedPC and slides the info dock shut. A player character
	/// found in pclist by stats reference becomes selected and the dock opens. If pclist is null,
	/// nothing changes.
	/// </summary>
	public virtual void SetCharacterAsSelected(soStrategyCharacter selection)
	{
		if (selection == null || selection.isNPC)
		{
			this.selectedPC = null;	
			dockInfoState = DockState.Closing;
		}
		else if (this.pclist != null)
		{
			for (int i = 0; i < this.pclist.Count; i++)
			{
				if (this.pclist[i].GetCharacterStats() == selection)
				{
					this.selectedPC = this.pclist[i];
					dockInfoState = DockState.Opening;
					
					return;
				}
			}

			// A character not in pclist gets a new PCInfo with its name, null for the next four
			// arguments, and friendlyunits.Count - 1. OnGUI draws its details only if that PCInfo
			// returns stats.
			this.selectedPC = new PCInfo(selection.characterName, null, null, null, null, CombatManager.Instance.friendlyunits.Count - 1);
			dockInfoState = DockState.Opening;
		}
	}

	/// <summary>
	/// Tests the rect against Event.current.mousePosition. Inside GUI.BeginGroup that position is
	/// relative to the group, so callers pass rects in the group's own coordinates.
	/// </summary>
	public bool IsMouseOver(int mouseOffsetX, int mouseOffsetY, Rect tooltipPos)
	{
		bool mouseOver = false;
		if (tooltipPos.Contains(Event.current.mousePosition))
		{
			mouseOver = true;
		}
		return mouseOver;
	}
	
	/// <summary>
	/// Returns true on the pass where the button is clicked or its hotkey is pressed during
	/// Repaint, and plays the ability sound. With IsGreyed the button is still drawn but the method
	/// returns false. An empty hotkey means the button responds to the mouse only.
	/// </summary>
	public bool DrawButtonAbility(Texture2D textureNormal, Texture2D textureHover, int posX, int posY, string hotkey, string tooltipkey, DockState dockState, int mouseOffsetX, int mouseOffsetY, bool IsGreyed = false)
	{
		this.buttonAbilityStyle.normal.background = textureNormal;
        this.buttonAbilityStyle.hover.background = textureHover;
        this.buttonAbilityStyle.active.background = textureNormal;
		bool returner;
		
		Rect buttonBounds = new Rect(posX, posY, iconAbilityWidth, iconAbilityHeight);

		if (IsGreyed)
		{
			GUI.Button(buttonBounds, string.Empty, this.buttonAbilityStyle);
			return false;
		}
		else if (hotkey != string.Empty)
		{
			if (GUI.Button(buttonBounds, string.Empty, this.buttonAbilityStyle) || ((cInput.GetKeyDown(hotkey) && Event.current.type == EventType.Repaint)))
			{
				if (GameObject.FindGameObjectWithTag("HUD").audio != null)
				{
					GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonAbility);
				}
				
				returner = true;
			}
			else
			{
				returner = false;
			}
		}
		else if (GUI.Button(buttonBounds, string.Empty, this.buttonAbilityStyle))
		{
			if (GameObject.FindGameObjectWithTag("HUD").audio != null)
			{
				GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonAbility);
			}
			
			returner = true;
		}
		else
		{
			returner = false;
		}
		
		if (IsMouseOver(mouseOffsetX, mouseOffsetY, buttonBounds) && dockState == DockState.Open)
		{
			// The tooltip is shown only while the owning dock is fully Open. [HOTKEY] in the
			// translated text is replaced by the bound key, for example (3), or by - when unbound.
			this.tooltiptext = this._languageHandler.ShowTranslation(tooltipkey, LanguagesSupported.en, false);
			
			if (hotkey != string.Empty)
			{
				string keyCode = cInput.GetText(hotkey).Replace("Alpha", string.Empty);
				
				if (keyCode == "None") // No hotkey is set
				{
					this.tooltiptext = tooltiptext.Replace("[HOTKEY]", "-");
				}
				else
				{
					this.tooltiptext = tooltiptext.Replace("[HOTKEY]", "(" + keyCode + ")");
				}
			}
		}

		return returner;
	}

	/// <summary>
	/// Draws the texture at its own size with no button, so nothing can be clicked, but shows the
	/// same tooltip and hotkey text as the live button.
	/// </summary>
	public void DrawButtonAbilityGreyed(Texture2D texture, int posX, int posY, string hotkey, string tooltipkey, DockState dockState, int mouseOffsetX, int mouseOffsetY)
	{
		Rect buttonBounds = new Rect(posX, posY, texture.width, texture.height);
				
		GUI.DrawTexture(buttonBounds, texture);
		
		if (IsMouseOver(mouseOffsetX, mouseOffsetY, buttonBounds) && dockState == DockState.Open)
		{
			this.tooltiptext = this._languageHandler.ShowTranslation(tooltipkey, LanguagesSupported.en, false);
			
			if (hotkey != string.Empty)
			{
				string keyCode = cInput.GetText(hotkey).Replace("Alpha", string.Empty);
				
				if (keyCode == "None") // No hotkey is set
				{
					this.tooltiptext = tooltiptext.Replace("[HOTKEY]", "-");
				}
				else
				{
					this.tooltiptext = tooltiptext.Replace("[HOTKEY]", "(" + keyCode + ")");
				}
			}
		}
	}
	
	/// <summary>
	/// Works like DrawButtonAbility, except that the hotkey is always checked and a stack count
	/// above 1 is drawn in the icon's bottom-right corner.
	/// </summary>
	public bool DrawButtonItem(Texture2D textureNormal, Texture2D textureHover, int posX, int posY, string hotkey, int stacksize, string tooltipkey, DockState dockState, int mouseOffsetX, int mouseOffsetY)
	{
		bool returner;
		GUIStyle headinglabelStyle = GUIStyleLibrary.Instance.headline18Style;

		this.buttonAbilityStyle.normal.background = textureNormal;
		this.buttonAbilityStyle.hover.background = textureHover;
		this.buttonAbilityStyle.active.background = textureNormal;

		Rect buttonBounds = new Rect(posX, posY, iconAbilityWidth, iconAbilityHeight);
		
		if (GUI.Button(buttonBounds, string.Empty, this.buttonAbilityStyle) || (cInput.GetKeyDown(hotkey) && Event.current.type == EventType.Repaint))
		{
			if (GameObject.FindGameObjectWithTag("HUD").audio != null)
			{
				GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonAbility);
			}
			
			returner = true;
		}
		else
		{
			returner = false;
		}
		
		if (stacksize > 1)
		{
			GUIContent stackHeadlinestyle = new GUIContent(stacksize.ToString());

			// Right- and bottom-aligns the count inside the 48-pixel box, 6 pixels in from the
			// edges. With posX 13 and a label 10 pixels wide, x = 13 + 48 - 10 - 6 = 45.
			DrawOutline(new Rect(posX + iconAbilityWidth - headinglabelStyle.CalcSize(stackHeadlinestyle).x - itemStackSizeOffsetX, posY + iconAbilityHeight - headinglabelStyle.CalcSize(stackHeadlinestyle).y - itemStackSizeOffsetY, headinglabelStyle.CalcSize(stackHeadlinestyle).x, headinglabelStyle.CalcSize(stackHeadlinestyle).y), stackHeadlinestyle, headinglabelStyle, Color.black);
		}

		if (IsMouseOver(mouseOffsetX, mouseOffsetY, buttonBounds) && dockState == DockState.Open)
		{
			this.tooltiptext = this._languageHandler.ShowTranslation(tooltipkey, LanguagesSupported.en, false);
			string keyCode = cInput.GetText(hotkey).Replace("Alpha", string.Empty);
			
			if (keyCode == "None") // No hotkey is set
			{
				this.tooltiptext = tooltiptext.Replace("[HOTKEY]", "-");
			}
			else
			{
				this.tooltiptext = tooltiptext.Replace("[HOTKEY]", "(" + keyCode + ")");
			}
			
			// With 3 items, [Stack] becomes 3 and [s] and [es] become s and es. With one item,
			// "[Stack] " including its trailing space and the plural markers are removed, so a
			// template "[Stack] net[s]" reads "3 nets" or "net".
			if (stacksize > 1)
			{
				this.tooltiptext = tooltiptext.Replace("[Stack]", stacksize.ToString());
				this.tooltiptext = tooltiptext.Replace("[s]", "s");
				this.tooltiptext = tooltiptext.Replace("[es]", "es");
			}
			else
			{
				this.tooltiptext = tooltiptext.Replace("[Stack] ", string.Empty);
				this.tooltiptext = tooltiptext.Replace("[s]", string.Empty);
				this.tooltiptext = tooltiptext.Replace("[es]", string.Empty);
			}
		}
		
		return returner;
	}
	
	/// <summary>
	/// The non-clickable twin of DrawButtonItem. It uses the texture's own size for the drawn rect
	/// but positions the stack count within the 48-pixel icon box.
	/// </summary>
	public void DrawButtonItemGreyed(Texture2D texture, int posX, int posY, string hotkey, int stacksize, string tooltipkey, DockState dockState, int mouseOffsetX, int mouseOffsetY)
	{
		GUIStyle headinglabelStyle = GUIStyleLibrary.Instance.headline18Style;

		Rect buttonBounds = new Rect(posX, posY, texture.width, texture.height);
		
		GUI.DrawTexture(buttonBounds, texture);
		
		if (stacksize > 1)
		{
			GUIContent stackHeadlinestyle = new GUIContent(stacksize.ToString());

			DrawOutline(new Rect(posX + iconAbilityWidth - headinglabelStyle.CalcSize(stackHeadlinestyle).x - itemStackSizeOffsetX, posY + iconAbilityHeight - headinglabelStyle.CalcSize(stackHeadlinestyle).y - itemStackSizeOffsetY, headinglabelStyle.CalcSize(stackHeadlinestyle).x, headinglabelStyle.CalcSize(stackHeadlinestyle).y), stackHeadlinestyle, headinglabelStyle, Color.black);
		}

		if (IsMouseOver(mouseOffsetX, mouseOffsetY, buttonBounds) && dockState == DockState.Open)
		{
			this.tooltiptext = this._languageHandler.ShowTranslation(tooltipkey, LanguagesSupported.en, false);
			string keyCode = cInput.GetText(hotkey).Replace("Alpha", string.Empty);
			
			if (keyCode == "None") // No hotkey is set
			{
				this.tooltiptext = tooltiptext.Replace("[HOTKEY]", "-");
			}
			else
			{
				this.tooltiptext = tooltiptext.Replace("[HOTKEY]", "(" + keyCode + ")");
			}
			
			if (stacksize > 1)
			{
				this.tooltiptext = tooltiptext.Replace("[Stack]", stacksize.ToString());
				this.tooltiptext = tooltiptext.Replace("[s]", "s");
				this.tooltiptext = tooltiptext.Replace("[es]", "es");
			}
			else
			{
				this.tooltiptext = tooltiptext.Replace("[Stack] ", string.Empty);
				this.tooltiptext = tooltiptext.Replace("[s]", string.Empty);
				this.tooltiptext = tooltiptext.Replace("[es]", string.Empty);
			}
		}
	}

	/// <summary>
	/// Picks the overlay from the pair (cooldownmax, cooldown): max 4 with 3, 2 or 1 left gives the
	/// 25, 50 and 75 textures; max 3 with 2 or 1 gives 33 and 66; max 2 with 1 gives 50. Any other
	/// pair, such as a maximum of 1 or above 4, or a cooldown equal to its maximum, draws cooldown0
	/// at cooldown0's size.
	/// </summary>
	public void DrawCooldownOverlay(int cooldown, int cooldownmax, int posX, int posY)
	{
		Rect bounds = new Rect(posX, posY, cooldown0.width, cooldown0.height);
		Texture texture = cooldown0;
		
		if (cooldownmax == 4)
		{
			if (cooldown == 3)
			{
				texture = cooldown25;
			}
			else if (cooldown == 2)
			{
				texture = cooldown50;
			}
			else if (cooldown == 1)
			{
				texture = cooldown75;	
			}
		}
		else if (cooldownmax == 3)
		{
			if (cooldown == 2)
			{
				texture = cooldown33;
			}
			else if (cooldown == 1)
			{
				texture = cooldown66;	
			}
		}
		else if (cooldownmax == 2 && cooldown == 1)
		{
			texture = cooldown50;
		}
		
		GUI.DrawTexture(bounds, texture);
	}

	/// <summary>
	/// Same pair-to-texture mapping as DrawCooldownOverlay, using the ability overlay set sized by
	/// abilityCooldown0.
	/// </summary>
	public void DrawAbilityCooldownOverlay(int cooldown, int cooldownmax, int posX, int posY)
	{
		Rect bounds = new Rect(posX, posY, abilityCooldown0.width, abilityCooldown0.height);
		Texture texture = abilityCooldown0;
		
		if (cooldownmax == 4)
		{
			if (cooldown == 3)
			{
				texture = abilityCooldown25;
			}
			else if (cooldown == 2)
			{
				texture = abilityCooldown50;
			}
			else if (cooldown == 1)
			{
				texture = abilityCooldown75;	
			}
		}
		else if (cooldownmax == 3)
		{
			if (cooldown == 2)
			{
				texture = abilityCooldown33;
			}
			else if (cooldown == 1)
			{
				texture = abilityCooldown66;
			}
		}
		else if (cooldownmax == 2 && cooldown == 1)
		{
			texture = abilityCooldown50;
		}
		
		GUI.DrawTexture(bounds, texture);
	}
	
	/// <summary>
	/// Draws one portrait button, handles its click or Select Follower hotkey, and records hover
	/// state for ReportMouse. characterNumber is the pclist index, and the hotkey name uses it plus
	/// one.
	/// </summary>
	public void DrawButtonPortrait(Texture texture, int posX, int posY, int characterNumber, string tooltipstring, int mouseOffsetX, int mouseOffsetY)
	{
		string abilityKey = "Select Follower " + (characterNumber + 1).ToString();
		Rect buttonBounds = new Rect(posX, posY, texture.width, texture.height);
		GUI.DrawTexture(buttonBounds, texture); //backing
		
		bool isSelectedPC = false;
		// A portrait is highlighted when it is the selectedPC or, during preparation, when the
		// preparation manager's selected character has the same name.
		if (this.selectedPC == this.pclist[characterNumber] || (CombatPreparationManager.Instance.InPreparationPhase && CombatPreparationManager.Instance.SelectedCharacter != null && CombatPreparationManager.Instance.SelectedCharacter.characterName == this.pclist[characterNumber].charactername))
		{
			isSelectedPC = true;
		}
		
		if (GUI.Button(buttonBounds, string.Empty, isSelectedPC ? this.buttonPortraitSelectedStyle : this.buttonPortraitStyle) || (cInput.GetKeyDown(abilityKey) && Event.current.type == EventType.Repaint))
		{
			// A hotkey press on Repaint and a mouse click take separate but equal branches: both
			// play the tap sound and, in preparation outside item placement, act as a click on the
			// character's tile and move the camera to that tile.
			if (Event.current.type == EventType.Repaint && cInput.GetKeyDown(abilityKey))
			{
				if (GameObject.FindGameObjectWithTag("HUD").audio != null)
				{
					GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonTap);
				}

				if (CombatPreparationManager.Instance.InPreparationPhase && 
				    !CombatItemManager.Instance.InItemPlacementPhase)
				{
					CombatPreparationManager.Instance.TileClickedOn(pclist[characterNumber].GetCharacterStats().currentTile);
					
					GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraBattle>().SwitchCameraState(CameraBattle.CameraState.FollowPosition, pclist[characterNumber].GetCharacterStats().currentTile.GetCenterTerrainPosition());
				}
			}
			else if (!cInput.GetKeyDown(abilityKey))
			{
				if (GameObject.FindGameObjectWithTag("HUD").audio != null)
				{
					GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonTap);
				}

				if (CombatPreparationManager.Instance.InPreparationPhase && 
				    !CombatItemManager.Instance.InItemPlacementPhase)
				{
					CombatPreparationManager.Instance.TileClickedOn(pclist[characterNumber].GetCharacterStats().currentTile);
					
					GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraBattle>().SwitchCameraState(CameraBattle.CameraState.FollowPosition, pclist[characterNumber].GetCharacterStats().currentTile.GetCenterTerrainPosition());
				}
			} 
			
			// == Start: Select party portraits button ==
			if (CombatManager.Instance.CanSelectUnit()
			    && pclist[characterNumber].GetCharacterStats().focus > 0f)
			{
				// Clicking the portrait that is already selected also makes the camera follow that
				// character.
				if (this.selectedPC == this.pclist[characterNumber])
				{
					Debug.Log("selectedPC");
					GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraBattle>().SwitchCameraState(CameraBattle.CameraState.FollowCharacter, this.selectedPC.GetCharacterStats().gameObject.transform);
				}
				this.selectedPC = this.pclist[characterNumber];				
				Debug.Log("Setting selectedPC to " + selectedPC.charactername);
				Debug.LogWarning("Also, it has " + selectedPC.GetCharacterStats().focus + " focus");
				// Clears earlier targets, makes this character the current unit, and resets the
				// current skill to the basic attack of its weapon mode before the hex grid is
				// redrawn.
				CombatManager.Instance.ClearTargetSelections();
				CombatManager.Instance.Currentunit = selectedPC.GetCharacterStats();
				if (selectedPC.GetCharacterStats().InRangedMode)
				{
					CombatManager.Instance.Currentskill = "Ranged Attack";
				}
				else
				{
					CombatManager.Instance.Currentskill = "Melee Attack";
				}
				CombatGridManager.instance.RedrawHexes();
				
				// Opens the info dock unless it is already fully open.
				if (dockInfoState != DockState.Open)
				{
					dockInfoState = DockState.Opening;
				}
			}
			// == End: Select party portraits button ==
		}

		if (IsMouseOver(mouseOffsetX, mouseOffsetY, buttonBounds) && dockPartyState == DockState.Open)
		{
			// Strips the Alpha prefix from the key name and removes " (None)", using the
			// translated word None, so an unbound member shows just the name.
			this.tooltiptext = tooltipstring.Replace("Alpha", string.Empty);
			this.tooltiptext = this.tooltiptext.Replace(" (" + this._languageHandler.ShowTranslation("None", LanguagesSupported.en, false) + ")", string.Empty);
			portraitHover = characterNumber;
			hoveringOverPortrait = true;	
		}
	}
	
	/// <summary>
	/// Draws the bottom-left dock: up to three inventory items, the three fixed tactical abilities,
	/// and the dock toggle. It also updates itemsNtacticsPosY and mousePartOverview.
	/// </summary>
	public virtual void DrawItemsAndTacticsGroup()
	{
		// Group Y is Screen.height - 72 - toggle height + dockItemsTacticsPosY. With a 768-pixel
		// screen and a 20-pixel toggle, that is 676 when open and 748 when closed, which leaves
		// the toggle on screen.
		itemsNtacticsPosY = Screen.height - dockItemsTacticsHeight - buttonTacticsDockToggleUp.normal.background.height + dockItemsTacticsPosY;
		GUI.BeginGroup(new Rect(0, Screen.height - dockItemsTacticsHeight - buttonTacticsDockToggleUp.normal.background.height + dockItemsTacticsPosY, dockItemsTactics.width, dockItemsTactics.height + buttonTacticsDockToggleUp.normal.background.height));
		mouseOffsetX = 0;
		// The Y offset leaves out dockItemsTacticsPosY, so it is the open position of the group.
		mouseOffsetY = Screen.height - dockItemsTacticsHeight - buttonTacticsDockToggleUp.normal.background.height;

		//LOWER HUD ELEMENTS (ITEMS AND TACTICS) ***************************************************************
		GUI.DrawTexture(new Rect(0, buttonPartyDockToggleUp.normal.background.height, dockItemsTactics.width, dockItemsTactics.height), dockItemsTactics);

		if (CombatInventory.Instance.inventory.Count > 0)
		{
			// The first inventory entry goes in slot 0. The blocks for slots 1 and 2 below repeat
			// the same logic for entries 1 and 2.
			CombatItem invitem = CombatInventory.Instance.inventory[0];
			
			bool isTrap = false;
			// In this classification a barricade counts as a trap. Traps and barricades can be used only
			// during preparation, and cannonballs in either phase.
			if (invitem.ItemType == InventoryItemType.Barricade ||
			    invitem.ItemType == InventoryItemType.NetTrap ||
			    invitem.ItemType == InventoryItemType.CaltropTrap ||
			    invitem.ItemType == InventoryItemType.SpikeTrap)
			{
				isTrap = true;
			}
			
			bool isConsumable = false;
			if (invitem.ItemType == InventoryItemType.Cannonball)
			{
				isConsumable = true;
			}
			
			bool isConsumableOrTrap = isTrap || isConsumable;
			
			// In preparation, only traps, barricades and cannonballs are usable. In combat, only
			// non-traps are usable, and only on the player's turn while nothing is executing.
			// Everything else is drawn greyed.
			if (CombatPreparationManager.Instance.InPreparationPhase && isConsumableOrTrap && !CombatItemManager.Instance.ShouldItemBeGrayedOut(invitem))
			{
				if (DrawButtonItem(invitem.item.Item.iconNormal, invitem.item.Item.iconHover, dockItemSlot0, dockItemsY, "Equipped Item 1", invitem.item.stackSize, invitem.item.Item.tooltipkey, dockItemsTacticsState, mouseOffsetX, mouseOffsetY) && !this.showInfo)
				{
					CombatItemManager.Instance.TrySelectItem(invitem);
				}
				// The active frame is matched by item type, so two slots holding the same type
				// both show it.
				if (CombatItemManager.Instance.CurrentItem != null && CombatItemManager.Instance.CurrentItem.ItemType == invitem.ItemType)
				{
					GUI.DrawTexture(new Rect(dockItemSlot0, dockItemsY, textureItemActivated.width, textureItemActivated.height), textureItemActivated);
				}
			}
			else if (!CombatPreparationManager.Instance.InPreparationPhase && !isTrap && !CombatItemManager.Instance.ShouldItemBeGrayedOut(invitem) && CombatManager.Instance.CurrentTurn == Turn.Player && !CombatManager.Instance.isExecuting)
			{			
				if (DrawButtonItem(invitem.item.Item.iconNormal, invitem.item.Item.iconHover, dockItemSlot0, dockItemsY, "Equipped Item 1", invitem.item.stackSize, invitem.item.Item.tooltipkey, dockItemsTacticsState, mouseOffsetX, mouseOffsetY) && !this.showInfo)
				{
					CombatItemManager.Instance.TrySelectItem(invitem);
				}
				if (CombatItemManager.Instance.CurrentItem != null && CombatItemManager.Instance.CurrentItem.ItemType == invitem.ItemType)
				{
					GUI.DrawTexture(new Rect(dockItemSlot0, dockItemsY, textureItemActivated.width, textureItemActivated.height), textureItemActivated);
				}
			}	
			else
			{
				// Anything not usable in the current phase is drawn greyed with its stack count
				// and tooltip but cannot be selected.
				DrawButtonItemGreyed(invitem.item.Item.iconGrey, dockItemSlot0, dockItemsY, "Equipped Item 1", invitem.item.stackSize, invitem.item.Item.tooltipkey, dockItemsTacticsState, mouseOffsetX, mouseOffsetY);
			}
		}

		if (CombatInventory.Instance.inventory.Count > 1)
		{
			// Second inventory entry, hotkey Equipped Item 2, with the same classification and
			// usability rules as slot 0.
			CombatItem invitem = CombatInventory.Instance.inventory[1];
			
			bool isTrap = false;
			if (invitem.ItemType == InventoryItemType.Barricade ||
			    invitem.ItemType == InventoryItemType.NetTrap ||
			    invitem.ItemType == InventoryItemType.CaltropTrap ||
			    invitem.ItemType == InventoryItemType.SpikeTrap)
			{
				isTrap = true;
			}
			
			bool isConsumable = false;
			if (invitem.ItemType == InventoryItemType.Cannonball)
			{
				isConsumable = true;
			}
			
			bool isConsumableOrTrap = isTrap || isConsumable;
			
			if (CombatPreparationManager.Instance.InPreparationPhase && isConsumableOrTrap && !CombatItemManager.Instance.ShouldItemBeGrayedOut(invitem))
			{
				if (DrawButtonItem(invitem.item.Item.iconNormal, invitem.item.Item.iconHover, dockItemSlot1, dockItemsY, "Equipped Item 2", invitem.item.stackSize, invitem.item.Item.tooltipkey, dockItemsTacticsState, mouseOffsetX, mouseOffsetY) && !this.showInfo)
				{
					CombatItemManager.Instance.TrySelectItem(invitem);
				}
				if (CombatItemManager.Instance.CurrentItem != null && CombatItemManager.Instance.CurrentItem.ItemType == invitem.ItemType)
				{
					GUI.DrawTexture(new Rect(dockItemSlot1, dockItemsY, textureItemActivated.width, textureItemActivated.height), textureItemActivated);
				}
			}
			else if (!CombatPreparationManager.Instance.InPreparationPhase && !isTrap && !CombatItemManager.Instance.ShouldItemBeGrayedOut(invitem) && CombatManager.Instance.CurrentTurn == Turn.Player && !CombatManager.Instance.isExecuting)
			{			
				if (DrawButtonItem(invitem.item.Item.iconNormal, invitem.item.Item.iconHover, dockItemSlot1, dockItemsY, "Equipped Item 2", invitem.item.stackSize, invitem.item.Item.tooltipkey, dockItemsTacticsState, mouseOffsetX, mouseOffsetY) && !this.showInfo)
				{
					CombatItemManager.Instance.TrySelectItem(invitem);
				}
				if (CombatItemManager.Instance.CurrentItem != null && CombatItemManager.Instance.CurrentItem.ItemType == invitem.ItemType)
				{
					GUI.DrawTexture(new Rect(dockItemSlot1, dockItemsY, textureItemActivated.width, textureItemActivated.height), textureItemActivated);
				}
			}	
			else
			{
				DrawButtonItemGreyed(invitem.item.Item.iconGrey, dockItemSlot1, dockItemsY, "Equipped Item 2", invitem.item.stackSize, invitem.item.Item.tooltipkey, dockItemsTacticsState, mouseOffsetX, mouseOffsetY);
			}
		}

		if (CombatInventory.Instance.inventory.Count > 2)
		{
			// Third inventory entry, hotkey Equipped Item 3, with the same rules; inventory beyond
			// three entries gets no slot.
			CombatItem invitem = CombatInventory.Instance.inventory[2];
			bool isTrap = false;
			if (invitem.ItemType == InventoryItemType.Barricade ||
			    invitem.ItemType == InventoryItemType.NetTrap ||
			    invitem.ItemType == InventoryItemType.CaltropTrap ||
			    invitem.ItemType == InventoryItemType.SpikeTrap)
			{
				isTrap = true;
			}
			
			bool isConsumable = false;
			if (invitem.ItemType == InventoryItemType.Cannonball)
			{
				isConsumable = true;
			}
			
			bool isConsumableOrTrap = isTrap || isConsumable;
			
			if (CombatPreparationManager.Instance.InPreparationPhase && isConsumableOrTrap && !CombatItemManager.Instance.ShouldItemBeGrayedOut(invitem))
			{
				if (DrawButtonItem(invitem.item.Item.iconNormal, invitem.item.Item.iconHover, dockItemSlot2, dockItemsY, "Equipped Item 3", invitem.item.stackSize, invitem.item.Item.tooltipkey, dockItemsTacticsState, mouseOffsetX, mouseOffsetY) && !this.showInfo)
				{
					CombatItemManager.Instance.TrySelectItem(invitem);
				}
				if (CombatItemManager.Instance.CurrentItem != null && CombatItemManager.Instance.CurrentItem.ItemType == invitem.ItemType)
				{
					GUI.DrawTexture(new Rect(dockItemSlot2, dockItemsY, textureItemActivated.width, textureItemActivated.height), textureItemActivated);
				}
			}
			else if (!CombatPreparationManager.Instance.InPreparationPhase && !isTrap && !CombatItemManager.Instance.ShouldItemBeGrayedOut(invitem) && CombatManager.Instance.CurrentTurn == Turn.Player && !CombatManager.Instance.isExecuting)
			{			   
				if (DrawButtonItem(invitem.item.Item.iconNormal, invitem.item.Item.iconHover, dockItemSlot2, dockItemsY, "Equipped Item 3", invitem.item.stackSize, invitem.item.Item.tooltipkey, dockItemsTacticsState, mouseOffsetX, mouseOffsetY) && !this.showInfo)
				{
					CombatItemManager.Instance.TrySelectItem(invitem);
				}
				if (CombatItemManager.Instance.CurrentItem != null && CombatItemManager.Instance.CurrentItem.ItemType == invitem.ItemType)
				{
					GUI.DrawTexture(new Rect(dockItemSlot2, dockItemsY, textureItemActivated.width, textureItemActivated.height), textureItemActivated);
				}
			}	
			else
			{
				DrawButtonItemGreyed(invitem.item.Item.iconGrey, dockItemSlot2, dockItemsY, "Equipped Item 3", invitem.item.stackSize, invitem.item.Item.tooltipkey, dockItemsTacticsState, mouseOffsetX, mouseOffsetY);
			}
		}

		// The three tactical abilities use fixed names instead of the character's ability list.
		// Each is greyed or live like a ready info-dock ability, with no cooldown overlay.
		if (selectedPC != null && selectedPC.GetCharacterStats() != null)
		{
			//BUTTONS (PERSONAL ABILITIES)
			AbilityTexturePack abilityTextures = CombatTextureLibrary.Instance.GetAbilityTextures("Tactical Move");
			bool isGrayed = CombatManager.Instance.ShouldAbilityBeGreyedOut(selectedPC.GetCharacterStats(), "Tactical Move");
			if (isGrayed)
			{
				DrawButtonAbilityGreyed((Texture2D)abilityTextures.grey, dockTacticSlot0, dockTacticsY, "Tactical Ability 1", CombatManager.Instance.GetTooltipForAbility("Tactical Move"), dockItemsTacticsState, mouseOffsetX, mouseOffsetY);
			}	
			else
			{
				if (DrawButtonAbility((Texture2D)abilityTextures.normal, (Texture2D)abilityTextures.hover, dockTacticSlot0, dockTacticsY, "Tactical Ability 1", CombatManager.Instance.GetTooltipForAbility("Tactical Move"), dockItemsTacticsState, mouseOffsetX, mouseOffsetY) && !this.showInfo)
				{
					CombatManager.Instance.TrySetCurrentSkill("Tactical Move");
				}
			}
			
			if (CombatManager.Instance.ShouldAbilityBeActivated("Tactical Move"))
			{
				GUI.DrawTexture(new Rect(dockTacticSlot0, dockTacticsY, textureAbilityActivated.width, textureAbilityActivated.height), textureAbilityActivated);
			}
		}
		
		// Second fixed tactical ability, in tactic slot 1 with hotkey Tactical Ability 2.
		if (selectedPC != null && selectedPC.GetCharacterStats() != null)
		{
			//BUTTONS (PERSONAL ABILITIES)
			AbilityTexturePack abilityTextures = CombatTextureLibrary.Instance.GetAbilityTextures("Interrupt");
			bool isGrayed = CombatManager.Instance.ShouldAbilityBeGreyedOut(selectedPC.GetCharacterStats(), "Interrupt");
			if (isGrayed)
			{
				DrawButtonAbilityGreyed((Texture2D)abilityTextures.grey, dockTacticSlot1, dockTacticsY, "Tactical Ability 2", CombatManager.Instance.GetTooltipForAbility("Interrupt"), dockItemsTacticsState, mouseOffsetX, mouseOffsetY);
			}	
			else
			{
				if (DrawButtonAbility((Texture2D)abilityTextures.normal, (Texture2D)abilityTextures.hover, dockTacticSlot1, dockTacticsY, "Tactical Ability 2", CombatManager.Instance.GetTooltipForAbility("Interrupt"), dockItemsTacticsState, mouseOffsetX, mouseOffsetY) && !this.showInfo)
				{
					CombatManager.Instance.TrySetCurrentSkill("Interrupt");
				}
			}
			
			if (CombatManager.Instance.ShouldAbilityBeActivated("Interrupt"))
			{
				GUI.DrawTexture(new Rect(dockTacticSlot1, dockTacticsY, textureAbilityActivated.width, textureAbilityActivated.height), textureAbilityActivated);
			}
		}
	
		// Third fixed tactical ability, in tactic slot 2 with hotkey Tactical Ability 3.
		if (selectedPC != null && selectedPC.GetCharacterStats() != null)
		{
			//BUTTONS (PERSONAL ABILITIES)
			AbilityTexturePack abilityTextures = CombatTextureLibrary.Instance.GetAbilityTextures("Spot Traps");
			bool isGrayed = CombatManager.Instance.ShouldAbilityBeGreyedOut(selectedPC.GetCharacterStats(), "Spot Traps");
			if (isGrayed)
			{
				DrawButtonAbilityGreyed((Texture2D)abilityTextures.grey, dockTacticSlot2, dockTacticsY, "Tactical Ability 3", CombatManager.Instance.GetTooltipForAbility("Spot Traps"), dockItemsTacticsState, mouseOffsetX, mouseOffsetY);
			}	
			else
			{
				if (DrawButtonAbility((Texture2D)abilityTextures.normal, (Texture2D)abilityTextures.hover, dockTacticSlot2, dockTacticsY, "Tactical Ability 3", CombatManager.Instance.GetTooltipForAbility("Spot Traps"), dockItemsTacticsState, mouseOffsetX, mouseOffsetY) && !this.showInfo)
				{
					CombatManager.Instance.TrySetCurrentSkill("Spot Traps");
				}
			}
			
			if (CombatManager.Instance.ShouldAbilityBeActivated("Spot Traps"))
			{
				GUI.DrawTexture(new Rect(dockTacticSlot2, dockTacticsY, textureAbilityActivated.width, textureAbilityActivated.height), textureAbilityActivated);
			}
		}
		
		// This dock closes with the down-toggle and opens with the up-toggle, the reverse of the
		// party dock, because it slides off the bottom. A click is ignored while showInfo is true
		// or while the dock is already sliding.
		if (dockItemsTacticsState == DockState.Open || dockItemsTacticsState == DockState.Closing)
		{
			if (GUI.Button(new Rect(0,0, buttonTacticsDockToggleDown.normal.background.width, buttonTacticsDockToggleDown.normal.background.height), string.Empty, buttonTacticsDockToggleDown))
			{
				if (!this.showInfo && dockItemsTacticsState == DockState.Open)
				{
					if (GameObject.FindGameObjectWithTag("HUD").audio != null)
					{
						GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonToggleWindow);
					}
					
					dockItemsTacticsState = DockState.Closing;
				}
			}
		}
		else if (dockItemsTacticsState == DockState.Closed || dockItemsTacticsState == DockState.Opening)
		{
			if (GUI.Button(new Rect(0, 0, buttonTacticsDockToggleUp.normal.background.width, buttonTacticsDockToggleUp.normal.background.height), string.Empty, buttonTacticsDockToggleUp))
			{
				if (!this.showInfo && dockItemsTacticsState == DockState.Closed)
				{
					if (GameObject.FindGameObjectWithTag("HUD").audio != null)
					{
						GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonToggleWindow);
					}
					
					dockItemsTacticsState = DockState.Opening;
				}
			}
		}
		
		//invisible button for overlap
		if (GUI.Button(new Rect(0, buttonPartyDockToggleUp.normal.background.height, dockItemsTacticsWidth, dockItemsTacticsHeight), string.Empty, buttonInvisibleStyle))
   		{
     		//do nothing, catching mouse press in case menu behind it is open
   		}

		// While Open or Closing, the toggle and dock body both count as HUD. Otherwise only the
		// toggle-sized rect at the group's top counts.
		if (dockItemsTacticsState == DockState.Open || dockItemsTacticsState == DockState.Closing)
		{
			if (IsMouseOver(mouseOffsetX, mouseOffsetY, new Rect(0, 2, buttonPartyDockToggleUp.normal.background.width, buttonPartyDockToggleUp.normal.background.height)) || IsMouseOver(mouseOffsetX, mouseOffsetY, new Rect(0, buttonPartyDockToggleUp.normal.background.height, dockItemsTacticsWidth, dockItemsTacticsHeight)))
			{
				this.mousePartOverview = true;
			}
		}
		else if (IsMouseOver(mouseOffsetX, mouseOffsetY, new Rect(0, 0, buttonPartyDockToggleUp.normal.background.width, buttonPartyDockToggleUp.normal.background.height)))
		{
			this.mousePartOverview = true;
		}

		GUI.EndGroup();
	}
	
	/// <summary>
	/// Read by other code to tell whether the mouse is over a HUD dock. It reflects the most recent
	/// OnGUI pass.
	/// </summary>
	public bool MousePartOverview
	{
		get
		{
			return this.mousePartOverview;	
		}
	}
	
	protected Rect endTurnGroupSize;
	
	public Rect EndTurnGroupSize
	{
		get
		{
			return this.endTurnGroupSize;	
		}
	}

	/// <summary>
	/// Updated at the start of each full OnGUI pass, in screen coordinates, including the toggle
	/// button height.
	/// </summary>
	protected Rect partyOverViewSize;
	
	public Rect PartyOverViewSize
	{
		get
		{
			return this.partyOverViewSize;	
		}
	}
	
	protected Rect infoAbilitiesSize;

	public Rect InfoAbilitiesSize
	{
		get
		{
			return this.infoAbilitiesSize;	
		}
	}
	
	protected bool mousePartOverview = false;
	
	/// <summary>
	/// Returns the English headline for CombatManager's victory condition. The string is then
	/// passed to ShowTranslation as a key, so changing it changes the lookup. Elimination and any
	/// unlisted condition share the default text.
	/// </summary>
	protected string GetVictoryCondition()
	{
		switch (CombatManager.Instance.victoryCondition)
		{
			case VictoryCondition.EnemyEscape:
				return  "Prevent any enemies from escaping";
			case VictoryCondition.PlayerEscape:
				return "Get everybody to an Escape Zone";
			case VictoryCondition.Survive5:
				return "Stay alive for 5 turns";
			case VictoryCondition.Survive10:
				return "Stay alive for 10 turns";
			case VictoryCondition.Survive20:
				return "Stay alive for 20 turns";
			case VictoryCondition.Elimination:
			default:
				return "Eliminate all enemies";
		}
	}

	/// <summary>
	/// Draws a one-pixel outline by drawing the text four times in outColor, shifted left, right,
	/// up and down, and then once in place with the style's own colour. For x = 10 the copies land
	/// at 9 and 11, then at y - 1 and y + 1. The style's text colour is restored after drawing.
	/// </summary>
	protected void DrawOutline(Rect position, GUIContent text, GUIStyle style, Color outColor)
	{
		GUIStyle backupStyle = style;
		Color textColor = style.normal.textColor;
	
		style.normal.textColor = outColor;
		
		position.x--;
		GUI.Label(position, text, style);
		position.x += 2;
		GUI.Label(position, text, style);
		position.x--;
		
		position.y--;
		GUI.Label(position, text, style);
		position.y += 2;
		GUI.Label(position, text, style);
		position.y--;
		
		style.normal.textColor = textColor;

		GUI.Label(position, text, style);
	
		style = backupStyle;
	}

	/// <summary>
	/// Same four offset copies in outColor, but the centre copy is drawn in mainColor; the style's
	/// original text colour is put back only after all five draws.
	/// </summary>
	protected void DrawOutline(Rect position, GUIContent text, GUIStyle style, Color mainColor, Color outColor)
	{
		GUIStyle backupStyle = style;
		Color textColor = style.normal.textColor;
	
		style.normal.textColor = outColor;
		
		position.x--;
		GUI.Label(position, text, style);
		position.x += 2;
		GUI.Label(position, text, style);
		position.x--;
		
		position.y--;
		GUI.Label(position, text, style);
		position.y += 2;
		GUI.Label(position, text, style);
		position.y--;
		
		style.normal.textColor = mainColor;
		GUI.Label(position, text, style);
		
		style.normal.textColor = textColor;
		
		// End GUI
		style = backupStyle;
	}
}
