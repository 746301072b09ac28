/*
 * Draws the camping screen's tinkering page with Unity's immediate-mode GUI and applies the
 * player's clicks to the selected follower and to shared camping state. A tab row switches between
 * two views. The construction view lists each known recipe with its icon, its name and four
 * material columns. The invention view lists each invention type with three level icons, progress
 * text and an assign or unassign button. Whether an item is affordable depends on the player's
 * stock minus the running totals in costWood, costMetal, costRope and costOil, and the
 * UpdateConstructionCosts methods move those totals whenever a follower's craft choice changes.
 * TinkeringGUI must run inside an OnGUI pass and returns the tooltip text for whatever the mouse
 * is over.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// This class handles all camping tasks related to items that can be crafted such as spike traps, torches, spears...
/// </summary>
public class Tinkering 
{
	/// <summary>
	/// Pixel sizes of the artwork, used for hover rectangles and layout offsets: requirement icons
	/// are 48x48, craft icons 48x52, and main invention textures are 66 high.
	/// </summary>
	const int requirementIconRealWidth = 48;
	const int tinkerIconRealHeight = 52;
	const int mainInventionIconRealHeight = 66;
	const int tinkerIconRealWidth = 48;
	const int requirementIconRealHeight = 48;

	/// <summary>
	/// Scene components found once in the constructor. Every draw and every selection change goes
	/// through campingSystemGUI, which holds the selected follower, the shared styles, the
	/// developingInventions list and the developer name for each invention type.
	/// </summary>
	private CampingSystemGUI campingSystemGUI;
	private GUIStyleLibrary guiStyleLib;
	
	/// <summary>
	/// Rebuilt on each TinkeringGUI call. It is cleared at the start and then overwritten by each
	/// hovered element in drawing order, so the element drawn last under the mouse decides the
	/// text.
	/// </summary>
	private string tooltiptext;
	private Tooltips tooltipsbase;
	private PlayerInfo _playerInfo;
	private GamePlay gameplay;
	private GameObject camera;
	
	private Vector2 scrollviewposition;
	/// <summary>
	/// Scroll offset of the page's scroll view. It is kept between calls so the list stays scrolled
	/// from frame to frame, and only the constructor resets it to the top.
	/// </summary>
	private Vector2 scrollviewpositionTinker;

	/// <summary>
	/// Column headers, in the same left-to-right order that each row draws its material icons:
	/// wood, metal, rope, oil.
	/// </summary>
	private string[] titlesmaterials = new string[]{"Wood","Metal","Rope","Oil"};

	/// <summary>
	/// Keyed by craftable item name. Each array holds the normal, hover and greyed textures at
	/// indexes 0, 1 and 2.
	/// </summary>
	private Dictionary<string, Texture[]> iconsConstruction;
	/// <summary>
	/// Keyed by material name, with one icon per material. The wood icon's width also feeds the
	/// column spacing.
	/// </summary>
	private Dictionary<string, Texture> requierementConstruction;
	private List<CraftableItem> craftableItemList;
	/// <summary>
	/// Materials held back by pending craft choices. The amount available for any item is the
	/// player's stock minus these totals. For example, 10 wood with costWood 6 leaves 4, so an item
	/// needing 5 wood is drawn greyed and can't be picked.
	/// </summary>
	public int costWood;
	public int costMetal;
	public int costRope;
	public int costOil;

	/// <summary>
	/// Keyed by invention type name followed by level name, such as "AxeSilver". TinkeringGUI
	/// builds the key as inventionType.ToString()+ivl, so the enum member names must spell these
	/// keys exactly. Texture 0 of each array is drawn for levels already reached and texture 1 for
	/// levels not yet reached.
	/// </summary>
	private Dictionary <string, InventionItem> inventionTextures;

	/// <summary>
	/// Fetched on the first TinkeringGUI call rather than in the constructor.
	/// </summary>
	private LanguageHandler _languageHandler;

	/// <summary>
	/// 0 shows construction and 1 shows inventions. The value indexes tabbuttonsContruction and is
	/// kept between calls.
	/// </summary>
	private int activeTab;
	private string[] tabbuttonsContruction = new string[]{"Construction","Invention"};

	/// <summary>
	/// An invention is within a follower's reach while its UnlockLevel is at most SkillTinkering
	/// times this factor. A skill of 5 gives 24, so an UnlockLevel of 30 is out of reach. A skill
	/// of 10 gives 48, which equals maxInventiondays.
	/// </summary>
	public float tinkeringskillInventRelation = 4.8f; //time required to invent

	/// <summary>
	/// One description per invention, in tent, axe, pickaxe, cart order. TinkeringGUI passes only
	/// the first one to ParseTextPages.
	/// </summary>
	private string[] descriptionsInvention = new string[]{"Develop more comfortable tents to raise morale among your troops.","Invent better axes that will grant you more wood during exploration.",
														  "Invent better pick axes that give you more metal during exploration.","Create better carts that allow you to move farther every day."};

	/// <summary>
	/// margintop8 shifts the invention level icons right and margintop6 shifts them down. Remaining
	/// days are maxInventiondays minus UnlockLevel, so an UnlockLevel of 30 shows 18 days.
	/// </summary>
	int margintop8 = 8;
	int margintop6 = 6;
	int maxInventiondays = 48;

	/// <summary>
	/// Looks up scene objects by name and tag, so objects named GUICampingSystem, GUIStyleLibrary,
	/// PlayerInfo and GamePlay, each carrying the matching component, must exist before
	/// construction. GameObject.Find returns null for a missing object, and the GetComponent call
	/// that follows then throws.
	/// </summary>
	public Tinkering ()
	{
		camera = GameObject.FindGameObjectWithTag("MainCamera");
		campingSystemGUI = GameObject.Find("GUICampingSystem").GetComponent<CampingSystemGUI>();
		guiStyleLib = GameObject.Find("GUIStyleLibrary").GetComponent<GUIStyleLibrary>();
		
		tooltipsbase = new Tooltips();
		_playerInfo = GameObject.Find("PlayerInfo").GetComponent<PlayerInfo>();
		gameplay = GameObject.Find("GamePlay").GetComponent<GamePlay>();

		// The list comes from CraftableItems. Its order defines the indexes stored in a follower's
		// SelectedContructionItem and used by the cost methods.
		craftableItemList = new List<CraftableItem>();
		craftableItemList = new CraftableItems().GetItemList();
		
		scrollviewpositionTinker = Vector2.zero;

		// These keys must equal each CraftableItem name, because the rows index this dictionary by
		// name and a Dictionary throws KeyNotFoundException for an absent key. Each array holds
		// the normal, hover and greyed textures in that order.
		iconsConstruction = new Dictionary<string, Texture[]>();
		requierementConstruction = new Dictionary<string, Texture>();

		Texture[] textureBarricades = {guiStyleLib.constructBarricades,guiStyleLib.constructBarricadesHover,guiStyleLib.constructBarricadesGreyed};
		iconsConstruction.Add("Barricade",textureBarricades);
		Texture[] textureCaltrops={guiStyleLib.constructCaltrops, guiStyleLib.constructCaltropsHover, guiStyleLib.constructCaltropsGreyed};
		iconsConstruction.Add("Caltrop Trap",textureCaltrops);
		Texture[] textureSpiketrap = {guiStyleLib.constructSpikeTrap,guiStyleLib.constructSpikeTrapHover,guiStyleLib.constructSpikeTrapGreyed};
		iconsConstruction.Add("Spike Trap",textureSpiketrap);
		Texture[] textureNetTrap = {guiStyleLib.constructNetTrap,guiStyleLib.constructNetTrapHover,guiStyleLib.constructNetTrapGreyed};
		iconsConstruction.Add("Net Trap",textureNetTrap);
		Texture[] textureTorch= {guiStyleLib.constructTorch,guiStyleLib.constructTorchHover,guiStyleLib.constructTorchGreyed};
		iconsConstruction.Add("Torch",textureTorch);
		Texture[] textureLantern = {guiStyleLib.constructLantern,guiStyleLib.constructLanternHover,guiStyleLib.constructLanternGreyed};
		iconsConstruction.Add("Lantern",textureLantern);
		Texture[] textureCannonball= {guiStyleLib.constructCannonball,guiStyleLib.constructCannonballHover,guiStyleLib.constructCannonballGreyed};
		iconsConstruction.Add("Cannonball",textureCannonball);
		
		// The keys match the lookups made by the construction rows: Oil, Wood, Metal and Rope.
		requierementConstruction.Add("Oil",guiStyleLib.requirementOil);
		requierementConstruction.Add("Wood",guiStyleLib.requirementWood);
		requierementConstruction.Add("Metal",guiStyleLib.requirementMetal);
		requierementConstruction.Add("Rope",guiStyleLib.requirementRope);
		
		// Twelve entries: three levels for each of four types. Each array holds four textures in
		// the order base, grey, hover and hover-unlock, and the reward text travels in the same
		// InventionItem.
		inventionTextures = new Dictionary <string, InventionItem>();
		//Bronze tents
		Texture[] textureTentBronze= {guiStyleLib.inventTent1,guiStyleLib.inventTent1Grey,guiStyleLib.inventTent1Hover,guiStyleLib.inventTent1HoverUnlock};
		string reward = "+1 morale";
		inventionTextures.Add("TentBronze", new InventionItem(textureTentBronze,reward));

		Texture[] textureTentSilver= {guiStyleLib.inventTent2,guiStyleLib.inventTent2Grey,guiStyleLib.inventTent2Hover,guiStyleLib.inventTent2HoverUnlock};
		reward = "+2 morale";
		inventionTextures.Add("TentSilver", new InventionItem(textureTentSilver,reward)); 

		Texture[] textureTentGold= {guiStyleLib.inventTent3,guiStyleLib.inventTent3Grey,guiStyleLib.inventTent3Hover,guiStyleLib.inventTent3HoverUnlock};
		reward = "+3 morale";
		inventionTextures.Add("TentGold", new InventionItem(textureTentGold,reward));

		//Axe
		Texture[] textureAxeBronze= {guiStyleLib.inventAxe1,guiStyleLib.inventAxe1Grey,guiStyleLib.inventAxe1Hover,guiStyleLib.inventAxe1HoverUnlock};
		reward = "+5% wood";
		inventionTextures.Add("AxeBronze", new InventionItem(textureAxeBronze,reward));
		
		Texture[] textureAxeSilver= {guiStyleLib.inventAxe2,guiStyleLib.inventAxe2Grey,guiStyleLib.inventAxe2Hover,guiStyleLib.inventAxe2HoverUnlock};
		reward = "+10% wood";
		inventionTextures.Add("AxeSilver", new InventionItem(textureAxeSilver,reward));
		
		Texture[] textureAxeGold= {guiStyleLib.inventAxe3,guiStyleLib.inventAxe3Grey,guiStyleLib.inventAxe3Hover,guiStyleLib.inventAxe3HoverUnlock};
		reward = "+15% wood";
		inventionTextures.Add("AxeGold", new InventionItem(textureAxeGold,reward));

		//Pickaxe
		Texture[] texturePickAxeBronze= {guiStyleLib.inventPickAxe1,guiStyleLib.inventPickAxe1Grey,guiStyleLib.inventPickAxe1Hover,guiStyleLib.inventPickAxe1HoverUnlock};
		reward = "+5% metal";
		inventionTextures.Add("PickaxeBronze", new InventionItem(texturePickAxeBronze,reward));
		
		Texture[] texturePickAxeSilver= {guiStyleLib.inventPickAxe2,guiStyleLib.inventPickAxe2Grey,guiStyleLib.inventPickAxe2Hover,guiStyleLib.inventPickAxe2HoverUnlock};
		reward = "+10% metal";
		inventionTextures.Add("PickaxeSilver", new InventionItem(texturePickAxeSilver,reward));
		
		Texture[] texturePickAxeGold= {guiStyleLib.inventPickAxe3,guiStyleLib.inventPickAxe3Grey,guiStyleLib.inventPickAxe3Hover,guiStyleLib.inventPickAxe3HoverUnlock};
		reward = "+15% metal";
		inventionTextures.Add("PickaxeGold", new InventionItem(texturePickAxeGold,reward));

		//Carts
		Texture[] textureCartBronze= {guiStyleLib.inventCart1,guiStyleLib.inventCart1Grey,guiStyleLib.inventCart1Hover,guiStyleLib.inventCart1HoverUnlock};
		reward = "+1 movement";
		inventionTextures.Add("CartBronze", new InventionItem(textureCartBronze,reward));
		
		Texture[] textureCartSilver= {guiStyleLib.inventCart2,guiStyleLib.inventCart2Grey,guiStyleLib.inventCart2Hover,guiStyleLib.inventCart2HoverUnlock};
		reward = "+3 movement";
		inventionTextures.Add("CartSilver", new InventionItem(textureCartSilver,reward));
		
		Texture[] textureCartGold= {guiStyleLib.inventCart3,guiStyleLib.inventCart3Grey,guiStyleLib.inventCart3Hover,guiStyleLib.inventCart3HoverUnlock};
		reward = "+6 movement";
		inventionTextures.Add("CartGold", new InventionItem(textureCartGold,reward));
	}

	/// <summary>
	/// Returns the list instance itself. Any change a caller makes to it alters the indexes that
	/// follower selections and cost updates rely on.
	/// </summary>
	public List<CraftableItem> CraftableItemList{
		get{
			return craftableItemList;
		}
	}

	/// <summary>
	/// Tinkering Menu, here you can craft items and also invent new gear.
	/// </summary>
	/// <returns>Tooltip Item(material) description/tooltipKey</returns> 
	public string TinkeringGUI(int pagewidth, int pageheight, int theight, int scrollviewwidth)
	{
		// Must be called during OnGUI because it uses GUI.Button, GUI.Label and a scroll view.
		// Unity calls OnGUI more than once per frame, so every state change below can happen on
		// any of those passes. The theight argument is overwritten before use. The return value
		// stays empty unless the mouse is over an item, material or invention icon.
		if (_languageHandler == null) {
			_languageHandler = LanguageHandler.Instance;
		}
		tooltiptext = string.Empty;
		// The content height is computed first because BeginScrollView needs the full inner height
		// before any row is drawn.
		theight = (4*campingSystemGUI.margintop5)+ (int)campingSystemGUI.buttonGUIstyle.fixedHeight;
		theight += campingSystemGUI.offsetTinkerIcons;

		// tempPosY starts one header line plus a margin below the page top. The measured height of
		// the string "TT" serves as a line height.
		int tempPosY = (int)campingSystemGUI.headerStyle.CalcSize(new GUIContent("TT")).y+campingSystemGUI.margintop5;
		int tempPosX= 0;
			
		//The row of tabs
		int tabh = tempPosY+campingSystemGUI.tabGUIStyleActive.normal.background.height;
		// tabStart works out to tempPosY + header height + two margins, which is where the second
		// trim line is drawn later. Each tab therefore starts the active tab's height plus 2 px
		// above that line, and tabs step right by the normal tab width plus 10.
		int tabStart = tabh +((int)campingSystemGUI.headerStyle.CalcSize(new GUIContent("TT")).y)+(2*campingSystemGUI.margintop5)-campingSystemGUI.tabGUIStyleActive.normal.background.height;
		for(int t=0;t<tabbuttonsContruction.Length;t++){
			if(GUI.Button(new Rect(5+tempPosX,(tabStart-campingSystemGUI.tabGUIStyleActive.normal.background.height)-2,(t==activeTab)?campingSystemGUI.tabGUIStyleActive.normal.background.width : campingSystemGUI.tabGUIStyleNormal.normal.background.width, (t==activeTab)? campingSystemGUI.tabGUIStyleActive.normal.background.height:campingSystemGUI.tabGUIStyleNormal.normal.background.height),
				           _languageHandler.ShowTranslation(tabbuttonsContruction[t], LanguagesSupported.en),(t==activeTab)?campingSystemGUI.tabGUIStyleActive : campingSystemGUI.tabGUIStyleNormal))
			{
				// The tab sound plays only when the HUD object has an audio source. activeTab
				// changes on the click, and the rest of this same call already draws the new tab.
				if(GameObject.FindGameObjectWithTag("HUD").audio != null){
					GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonTab);
				}
				activeTab=t;
			}
			tempPosX+=campingSystemGUI.tabGUIStyleNormal.normal.background.width+10;
		}

		// The construction height counts every item in the list at 52 plus the icon offset each,
		// including items that the rows later skip because their recipe is unknown.
		if (activeTab == 0) {
			for (int i = 0; i < craftableItemList.Count; i++) {
				theight += tinkerIconRealHeight + campingSystemGUI.offsetTinkerIcons;
			}
		} else { //inventions
			// The invention branch replaces the base height. Subtracting one from the enum length
			// removes InventionTypes.None, so with None plus four types the loop adds four rows.
			// Each row is an offset, the 66 px icon, an offset, the headline18Style height of
			// "Tent", and another offset.
			theight = campingSystemGUI.offsetTinkerIcons + campingSystemGUI.margintop5*2;
			int description1 = 0;
			campingSystemGUI.ParseTextPages(descriptionsInvention[0], guiStyleLib.headline16Style, campingSystemGUI.margintop5*2, pagewidth - campingSystemGUI.margintop5*2, out description1);

			for(int invention=0;invention < System.Enum.GetValues(typeof(InventionTypes)).Length-1; invention++){
				theight += campingSystemGUI.offsetTinkerIcons + mainInventionIconRealHeight + campingSystemGUI.offsetTinkerIcons + (int)guiStyleLib.headline18Style.CalcSize(new GUIContent("Tent")).y + campingSystemGUI.offsetTinkerIcons;
			}
		}
		
		// The first trim line marks the top of the tabs. The second is drawn at the tabs' lower
		// edge, and the assignment inside that call moves tempPosY there. The scroll view then
		// opens 2 px below it and reaches down to the bottom info bar.
		campingSystemGUI.DrawTrimLine(pagewidth,tempPosY,DialogGUI.TrimBarDirection.Down);
		campingSystemGUI.DrawTrimLine(pagewidth,tempPosY=tempPosY+campingSystemGUI.tabGUIStyleActive.normal.background.height
		                              +(int)campingSystemGUI.headerStyle.CalcSize(new GUIContent("TT")).y+(2*campingSystemGUI.margintop5)-campingSystemGUI.tabGUIStyleActive.normal.background.height,DialogGUI.TrimBarDirection.Down);

		// The viewport is 30 px wider than the content rectangle. Inside the scroll view,
		// positions are relative to the content, which is why tempPosY restarts near zero.
		scrollviewpositionTinker = GUI.BeginScrollView(new Rect(0, tempPosY+2, scrollviewwidth+30,pageheight-tempPosY-campingSystemGUI.bottomInfoBar), scrollviewpositionTinker, new Rect(0,0,scrollviewwidth,theight));
		tempPosY = campingSystemGUI.offsetTinkerIcons+campingSystemGUI.margintop5;

		if (activeTab == 0) {
			// itemsButtonStyle is a style shared through campingSystemGUI. Each row below
			// overwrites its backgrounds before drawing its button.
			campingSystemGUI.itemsButtonStyle.normal.background = null;
			campingSystemGUI.itemsButtonStyle.hover.background = null;
			
			// Spacing between the four material columns: the width left after the name area and
			// one wood icon, split four ways. With pagewidth 600, offsetXRequierements 200 and a
			// 48 px icon, the columns are (600-200-48)/4 = 88 px apart.
			int offsetRequirementsX = (pagewidth-campingSystemGUI.offsetXRequierements-requierementConstruction["Wood"].width)/4;
			
			//First row: name, with1, White1, wood,metal, rope,oil
			GUI.Label (new Rect(campingSystemGUI.marginleft5+tinkerIconRealWidth/2 - guiStyleLib.headline14Style.CalcSize(new GUIContent(_languageHandler.ShowTranslation("Item", LanguagesSupported.en))).x/2, tempPosY,guiStyleLib.headline14Style.CalcSize(new GUIContent(_languageHandler.ShowTranslation("Item", LanguagesSupported.en))).x,guiStyleLib.headline14Style.CalcSize(new GUIContent(_languageHandler.ShowTranslation("Item", LanguagesSupported.en))).y), new GUIContent(_languageHandler.ShowTranslation("Item", LanguagesSupported.en)),guiStyleLib.headline14Style);
			// Headers start at offsetXRequierements + 48 + 2*marginleft5. Each row reaches the
			// same x after its icon, a margin and the name offset, so every title is centred over
			// its material icon.
			int materialPosX = campingSystemGUI.offsetXRequierements + requirementIconRealWidth + 2*campingSystemGUI.marginleft5;
			for(int i=0;i<titlesmaterials.Length;i++){
				GUI.Label (new Rect((materialPosX+requirementIconRealWidth/2) - guiStyleLib.headline14Style.CalcSize(new GUIContent(_languageHandler.ShowTranslation(titlesmaterials[i], LanguagesSupported.en))).x/2,tempPosY,guiStyleLib.headline14Style.CalcSize(new GUIContent(_languageHandler.ShowTranslation(titlesmaterials[i], LanguagesSupported.en))).x,guiStyleLib.headline14Style.CalcSize(new GUIContent(_languageHandler.ShowTranslation(titlesmaterials[i], LanguagesSupported.en))).y), _languageHandler.ShowTranslation(titlesmaterials[i], LanguagesSupported.en), guiStyleLib.headline14Style);
				materialPosX+= offsetRequirementsX;
			}
			// Two steps down: past the header text to the trim line, then three margins and
			// another header height to the first row.
			tempPosY+=campingSystemGUI.margintop5+(int)guiStyleLib.headline14Style.CalcSize(new GUIContent(_languageHandler.ShowTranslation("Item", LanguagesSupported.en))).y;
			campingSystemGUI.DrawTrimLine(pagewidth,tempPosY,DialogGUI.TrimBarDirection.Down);
			tempPosY+=3*campingSystemGUI.margintop5+(int)guiStyleLib.headline14Style.CalcSize(new GUIContent(_languageHandler.ShowTranslation("Item", LanguagesSupported.en))).y;
			for(int i=0;i<craftableItemList.Count;i++){
				// Rows appear only for recipes the player knows. tempPosY advances only for rows
				// that are shown, so the index i stays tied to craftableItemList rather than to
				// the order on screen.
				if(!_playerInfo.Listcraftingrecipes.Contains(craftableItemList[i].type)) continue;
				int tempPosX2 = campingSystemGUI.marginleft5;
				
				bool validOperation = true;
				// An item is affordable only if, for every material, its need is at most the stock
				// minus what is reserved. Example: metal 7, costMetal 4 and a need of 2 passes,
				// since 2 <= 3. Rope 1, costRope 0 and a need of 2 fails, so the whole item is
				// greyed.
				if (craftableItemList [i].materialMetal > _playerInfo.materialMetal - costMetal ||
					craftableItemList [i].materialOil > _playerInfo.materialOil - costOil ||
					craftableItemList [i].materialRope > _playerInfo.materialRope - costRope ||
					craftableItemList [i].materialWood > _playerInfo.materialWood - costWood) {
					validOperation = false;
				}
				
				// An affordable row uses the normal and hover images. An unaffordable row uses the
				// greyed image with no hover. The follower's current pick shows the hover image as
				// its resting look.
				campingSystemGUI.itemsButtonStyle.normal.background = (Texture2D)iconsConstruction[craftableItemList[i].name][0];
				campingSystemGUI.itemsButtonStyle.hover.background = (Texture2D)iconsConstruction[craftableItemList[i].name][1];
				if(!validOperation){
					campingSystemGUI.itemsButtonStyle.normal.background = (Texture2D)iconsConstruction[craftableItemList[i].name][2];
					campingSystemGUI.itemsButtonStyle.hover.background = null;
					
				}else if(campingSystemGUI.lastSelectedFollower.SelectedContructionItem == i){
					campingSystemGUI.itemsButtonStyle.normal.background = (Texture2D)iconsConstruction[craftableItemList[i].name][1];
					campingSystemGUI.itemsButtonStyle.hover.background = null;
				}
				//Icon itself
				if(GUI.Button(new Rect(tempPosX2,tempPosY,campingSystemGUI.itemsButtonStyle.normal.background.width,campingSystemGUI.itemsButtonStyle.normal.background.height),string.Empty,campingSystemGUI.itemsButtonStyle)){
					// Clicking the follower's current craft pick while crafting releases it
					// through UnselectPreviousCraftTask. Clicking an affordable item clears the
					// follower's other kinds of task, moves the reservations and then records the
					// choice. Clicking an unaffordable item does nothing.
					if(campingSystemGUI.lastSelectedFollower.SelectedContructionItem == i && campingSystemGUI.lastSelectedFollower.CurrentAction == Actions.Craft){
						if(GameObject.FindGameObjectWithTag("HUD").audio != null){
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonTap);
						}
						campingSystemGUI.UnselectPreviousCraftTask();
					} else if(validOperation){
						if(GameObject.FindGameObjectWithTag("HUD").audio != null){
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonTap);
						}
						campingSystemGUI.UnselectPreviousPostTask();
						campingSystemGUI.UnselectPreviousTreatmentTask();
						campingSystemGUI.UnassignInventionDevelopment();
						// This call must come before SelectedContructionItem is set, because it
						// reads the old selection to give that item's materials back before
						// reserving item i. With the two lines swapped, item i would be subtracted
						// and added again, and the old item would stay reserved.
						UpdateConstructionCosts(i);
						campingSystemGUI.lastSelectedFollower.SelectedContructionItem = i;
						campingSystemGUI.lastSelectedFollower.CurrentAction = Actions.Craft;
					}
				}
				
				// The highlight overlay needs both affordability and the Craft action, while the
				// yellow name below needs only the selection index.
				if(validOperation){
					if(campingSystemGUI.lastSelectedFollower.SelectedContructionItem == i && campingSystemGUI.lastSelectedFollower.CurrentAction == Actions.Craft){
						GUI.DrawTexture(new Rect(tempPosX2,tempPosY,campingSystemGUI.itemsButtonStyle.normal.background.width,campingSystemGUI.itemsButtonStyle.normal.background.height),guiStyleLib.highlightEffectTexture);
					}
				}
				// The hover area is the nominal 48x52 icon size. The tooltip text loses its
				// hotkey, stack and plural markers before it is returned.
				Rect itemRect = new Rect(tempPosX2,tempPosY,tinkerIconRealWidth,tinkerIconRealHeight);
				if(itemRect.Contains(Event.current.mousePosition))
				{
					tooltiptext = _languageHandler.ShowTranslation(craftableItemList[i].tooltipKey, LanguagesSupported.en);
					tooltiptext = tooltiptext.Replace("[HOTKEY] "+_languageHandler.ShowTranslation("Free action", LanguagesSupported.en),string.Empty);
					tooltiptext = tooltiptext.Replace("[Stack] ", string.Empty);
					tooltiptext = tooltiptext.Replace("[s] ", string.Empty);
					tooltiptext = tooltiptext.Replace("[es] ", string.Empty);
				}
				//NAME
				tempPosX2+=tinkerIconRealWidth+campingSystemGUI.marginleft5;
				// GUI.color is global GUI state, so each tint is restored from savedColor right
				// after its label or icon. Without the restore, everything drawn later in the pass
				// would keep the tint.
				Color savedColor = GUI.color;
				if(campingSystemGUI.lastSelectedFollower.SelectedContructionItem == i){
					GUI.color = guiStyleLib.TextColorYellow;
					// Name labels are centred vertically on y+26, half the 52 px icon height.
					// Yellow marks the follower's pick and 30% alpha marks an unaffordable item.
					GUI.Label (new Rect(tempPosX2,tempPosY+26-(int)campingSystemGUI.nameStyle.CalcSize(new GUIContent(_languageHandler.ShowTranslation(craftableItemList[i].name, LanguagesSupported.en))).y/2,campingSystemGUI.nameStyle.CalcSize(new GUIContent(_languageHandler.ShowTranslation(craftableItemList[i].name, LanguagesSupported.en))).x,campingSystemGUI.nameStyle.CalcSize(new GUIContent(_languageHandler.ShowTranslation(craftableItemList[i].name, LanguagesSupported.en))).y),new GUIContent(_languageHandler.ShowTranslation(craftableItemList[i].name, LanguagesSupported.en)),campingSystemGUI.nameStyle);
					GUI.color = savedColor;
				}else if(!validOperation){
					GUI.color = new Color(1f,1f,1f,0.3f);
					GUI.Label (new Rect(tempPosX2,tempPosY+26-(int)campingSystemGUI.nameStyle.CalcSize(new GUIContent(_languageHandler.ShowTranslation(craftableItemList[i].name, LanguagesSupported.en))).y/2,campingSystemGUI.nameStyle.CalcSize(new GUIContent(_languageHandler.ShowTranslation(craftableItemList[i].name, LanguagesSupported.en))).x,campingSystemGUI.nameStyle.CalcSize(new GUIContent(_languageHandler.ShowTranslation(craftableItemList[i].name, LanguagesSupported.en))).y),new GUIContent(_languageHandler.ShowTranslation(craftableItemList[i].name, LanguagesSupported.en)),campingSystemGUI.nameStyle);
					GUI.color = savedColor;
				}else{
					GUI.Label (new Rect(tempPosX2,tempPosY+26-(int)campingSystemGUI.nameStyle.CalcSize(new GUIContent(_languageHandler.ShowTranslation(craftableItemList[i].name, LanguagesSupported.en))).y/2,campingSystemGUI.nameStyle.CalcSize(new GUIContent(_languageHandler.ShowTranslation(craftableItemList[i].name, LanguagesSupported.en))).x,campingSystemGUI.nameStyle.CalcSize(new GUIContent(_languageHandler.ShowTranslation(craftableItemList[i].name, LanguagesSupported.en))).y),new GUIContent(_languageHandler.ShowTranslation(craftableItemList[i].name, LanguagesSupported.en)),campingSystemGUI.nameStyle);
				}
				
				// From here the four material cells follow in wood, metal, rope, oil order, each
				// offsetRequirementsX to the right of the one before.
				tempPosX2 +=campingSystemGUI.offsetXRequierements;
				
				
				// A material the item doesn't need is still drawn, at 30% alpha, so the columns
				// stay aligned. Hovering any material icon replaces the item tooltip with that
				// material's inventory text.
				if(craftableItemList [i].materialWood > 0) {
					GUI.DrawTexture(new Rect(tempPosX2,tempPosY,requierementConstruction["Wood"].width,requierementConstruction["Wood"].height),requierementConstruction["Wood"]);
					
				}else{
					GUI.color = new Color(1f,1f,1f,0.3f);
					GUI.DrawTexture(new Rect(tempPosX2,tempPosY,requierementConstruction["Wood"].width,requierementConstruction["Wood"].height),requierementConstruction["Wood"]);
					GUI.color = savedColor;
				}
				Rect requirementRect = new Rect(tempPosX2,tempPosY,requirementIconRealWidth,requirementIconRealHeight);
				if(requirementRect.Contains(Event.current.mousePosition))
				{
					tooltiptext = _languageHandler.ShowTranslation("inventoryWood", LanguagesSupported.en);
				}
				
				//OnIcon TEXT (WOOD)
				string value =  (_playerInfo.materialWood-costWood).ToString();
				// Numbers appear only for materials the item needs. The available amount (stock
				// minus reservations) sits near the icon's top-left and turns red when short. The
				// required amount sits near the bottom-right, where 48 is the icon size. With wood
				// 12, costWood 5 and a need of 9, a red 7 appears above a 9.
				if(craftableItemList [i].materialWood>0){
					if(craftableItemList [i].materialWood>_playerInfo.materialWood-costWood){
						GUI.color = guiStyleLib.TextColorRed;
						GUI.Label (new Rect(tempPosX2+3*campingSystemGUI.marginleft5 - campingSystemGUI.numbersStyleRequierements.CalcSize(new GUIContent(value)).x/2-2,tempPosY-2+2*campingSystemGUI.margintop5,campingSystemGUI.numbersStyleRequierements.CalcSize(new GUIContent(value)).x,campingSystemGUI.numbersStyleRequierements.CalcSize(new GUIContent(value)).y),new GUIContent((_playerInfo.materialWood-costWood).ToString()),campingSystemGUI.numbersStyleRequierements);
						GUI.color = savedColor;
					}else{
						GUI.Label (new Rect(tempPosX2+3*campingSystemGUI.marginleft5 - campingSystemGUI.numbersStyleRequierements.CalcSize(new GUIContent(value)).x/2-2,tempPosY-2+2*campingSystemGUI.margintop5,campingSystemGUI.numbersStyleRequierements.CalcSize(new GUIContent(value)).x,campingSystemGUI.numbersStyleRequierements.CalcSize(new GUIContent(value)).y),new GUIContent((_playerInfo.materialWood-costWood).ToString()),campingSystemGUI.numbersStyleRequierements);
					}
					//OnIcon TEXT (NUMBER COST)
					GUI.Label (new Rect(tempPosX2+48 - 3*campingSystemGUI.marginleft5 - campingSystemGUI.numbersStyleRequierements.CalcSize(new GUIContent(craftableItemList [i].materialWood.ToString())).x/2,tempPosY+48 -2*campingSystemGUI.margintop5-campingSystemGUI.numbersStyleRequierements.CalcSize(new GUIContent(craftableItemList [i].materialWood.ToString())).y,campingSystemGUI.numbersStyleRequierements.CalcSize(new GUIContent(craftableItemList [i].materialWood.ToString())).x,campingSystemGUI.numbersStyleRequierements.CalcSize(new GUIContent(craftableItemList [i].materialWood.ToString())).y),new GUIContent(craftableItemList [i].materialWood.ToString()),campingSystemGUI.numbersStyleRequierements);
				}
				
				//StarMetal
				tempPosX2 +=offsetRequirementsX;
				
				// Metal follows the wood pattern: faded when not needed, tooltip from
				// inventoryMetal, and available and required amounts when needed.
				if(craftableItemList [i].materialMetal>0){
					GUI.DrawTexture(new Rect(tempPosX2,tempPosY,requierementConstruction["Metal"].width,requierementConstruction["Metal"].height),requierementConstruction["Metal"]);
				}else{
					GUI.color = new Color(1f,1f,1f,0.3f);
					GUI.DrawTexture(new Rect(tempPosX2,tempPosY,requierementConstruction["Metal"].width,requierementConstruction["Metal"].height),requierementConstruction["Metal"]);
					GUI.color = savedColor;
				}
				Rect requirementRectMetal = new Rect(tempPosX2,tempPosY,requirementIconRealWidth,requirementIconRealHeight);
				if(requirementRectMetal.Contains(Event.current.mousePosition))
				{
					tooltiptext = _languageHandler.ShowTranslation("inventoryMetal", LanguagesSupported.en);
				}
				//OnIcon TEXT (Metal)
				string value1 = (_playerInfo.materialMetal-costMetal).ToString();
				if(craftableItemList [i].materialMetal>0){
					if(craftableItemList [i].materialMetal>_playerInfo.materialMetal-costMetal){
						GUI.color = guiStyleLib.TextColorRed;
						GUI.Label (new Rect(tempPosX2+3*campingSystemGUI.marginleft5 - campingSystemGUI.numbersStyleRequierements.CalcSize(new GUIContent(value1)).x/2-2,tempPosY-2+2*campingSystemGUI.margintop5,campingSystemGUI.numbersStyleRequierements.CalcSize(new GUIContent(value1)).x,campingSystemGUI.numbersStyleRequierements.CalcSize(new GUIContent(value1)).y),new GUIContent(value1),campingSystemGUI.numbersStyleRequierements);
						GUI.color = savedColor;
					}else{
						GUI.Label (new Rect(tempPosX2+3*campingSystemGUI.marginleft5 - campingSystemGUI.numbersStyleRequierements.CalcSize(new GUIContent(value1)).x/2-2,tempPosY-2+2*campingSystemGUI.margintop5,campingSystemGUI.numbersStyleRequierements.CalcSize(new GUIContent(value1)).x,campingSystemGUI.numbersStyleRequierements.CalcSize(new GUIContent(value1)).y),new GUIContent(value1),campingSystemGUI.numbersStyleRequierements);
					}
					//OnIcon TEXT (NUMBER)
					GUI.Label (new Rect(tempPosX2+48 - 3*campingSystemGUI.marginleft5 - campingSystemGUI.numbersStyleRequierements.CalcSize(new GUIContent(craftableItemList [i].materialMetal.ToString())).x/2,tempPosY+48 -2*campingSystemGUI.margintop5-campingSystemGUI.numbersStyleRequierements.CalcSize(new GUIContent(craftableItemList [i].materialMetal.ToString())).y,campingSystemGUI.numbersStyleRequierements.CalcSize(new GUIContent(craftableItemList [i].materialMetal.ToString())).x,campingSystemGUI.numbersStyleRequierements.CalcSize(new GUIContent(craftableItemList [i].materialMetal.ToString())).y),new GUIContent(craftableItemList [i].materialMetal.ToString()),campingSystemGUI.numbersStyleRequierements);
				}
				
				//DrawRope
				tempPosX2 +=offsetRequirementsX;
				
				// Rope follows the same pattern as wood and metal, with its tooltip from
				// inventoryRope.
				if(craftableItemList [i].materialRope>0){
					GUI.DrawTexture(new Rect(tempPosX2,tempPosY,requierementConstruction["Rope"].width,requierementConstruction["Rope"].height),requierementConstruction["Rope"]);
				}else{
					GUI.color = new Color(1f,1f,1f,0.3f);
					GUI.DrawTexture(new Rect(tempPosX2,tempPosY,requierementConstruction["Rope"].width,requierementConstruction["Rope"].height),requierementConstruction["Rope"]);
					GUI.color = savedColor;
				}
				
				Rect requirementRectDiseases = new Rect(tempPosX2,tempPosY,requirementIconRealWidth,requirementIconRealHeight);
				if(requirementRectDiseases.Contains(Event.current.mousePosition))
				{
					tooltiptext = _languageHandler.ShowTranslation("inventoryRope", LanguagesSupported.en);
				}
				
				//OnIcon TEXT (Rope)
				string value2 = (_playerInfo.materialRope-costRope).ToString();
				if(craftableItemList [i].materialRope>0){
					if(craftableItemList [i].materialRope>_playerInfo.materialRope-costRope){
						GUI.color = guiStyleLib.TextColorRed;
						GUI.Label (new Rect(tempPosX2+3*campingSystemGUI.marginleft5 - campingSystemGUI.numbersStyleRequierements.CalcSize(new GUIContent(value2)).x/2-2,tempPosY-2+2*campingSystemGUI.margintop5,campingSystemGUI.numbersStyleRequierements.CalcSize(new GUIContent(value2)).x,campingSystemGUI.numbersStyleRequierements.CalcSize(new GUIContent(value2)).y),new GUIContent(value2),campingSystemGUI.numbersStyleRequierements);
						GUI.color = savedColor;
					}else{
						GUI.Label (new Rect(tempPosX2+3*campingSystemGUI.marginleft5 - campingSystemGUI.numbersStyleRequierements.CalcSize(new GUIContent(value2)).x/2-2,tempPosY-2+2*campingSystemGUI.margintop5,campingSystemGUI.numbersStyleRequierements.CalcSize(new GUIContent(value2)).x,campingSystemGUI.numbersStyleRequierements.CalcSize(new GUIContent(value2)).y),new GUIContent(value2),campingSystemGUI.numbersStyleRequierements);
					}
					//OnIcon TEXT (NUMBER)
					GUI.Label (new Rect(tempPosX2+48 - 3*campingSystemGUI.marginleft5 - campingSystemGUI.numbersStyleRequierements.CalcSize(new GUIContent(craftableItemList [i].materialRope.ToString())).x/2,tempPosY+48 -2*campingSystemGUI.margintop5 - campingSystemGUI.numbersStyleRequierements.CalcSize(new GUIContent(craftableItemList [i].materialRope.ToString())).y,campingSystemGUI.numbersStyleRequierements.CalcSize(new GUIContent(craftableItemList [i].materialRope.ToString())).x,campingSystemGUI.numbersStyleRequierements.CalcSize(new GUIContent(craftableItemList [i].materialRope.ToString())).y),new GUIContent(craftableItemList [i].materialRope.ToString()),campingSystemGUI.numbersStyleRequierements);
				}
				
				//DrawOil
				tempPosX2 +=offsetRequirementsX;
				
				// Oil, the last column, follows the same pattern, with its tooltip from
				// inventoryOil.
				if(craftableItemList [i].materialOil>0){
					GUI.DrawTexture(new Rect(tempPosX2,tempPosY,requierementConstruction["Oil"].width,requierementConstruction["Oil"].height),requierementConstruction["Oil"]);
				}else{
					GUI.color = new Color(1f,1f,1f,0.3f);
					GUI.DrawTexture(new Rect(tempPosX2,tempPosY,requierementConstruction["Oil"].width,requierementConstruction["Oil"].height),requierementConstruction["Oil"]);
					GUI.color = savedColor;
				}
				
				Rect requirementRectChemicals = new Rect(tempPosX2,tempPosY,requirementIconRealWidth,requirementIconRealHeight);
				if(requirementRectChemicals.Contains(Event.current.mousePosition))
				{
					tooltiptext = _languageHandler.ShowTranslation("inventoryOil", LanguagesSupported.en);
				}
				
				//OnIcon TEXT (OIL)
				string value3 = (_playerInfo.materialOil-costOil).ToString();
				if(craftableItemList [i].materialOil>0){
					if(craftableItemList [i].materialOil>_playerInfo.materialOil-costOil){
						GUI.color = guiStyleLib.TextColorRed;
						GUI.Label (new Rect(tempPosX2+3*campingSystemGUI.marginleft5 - campingSystemGUI.numbersStyleRequierements.CalcSize(new GUIContent(value3)).x/2-2,tempPosY-2+2*campingSystemGUI.margintop5,campingSystemGUI.numbersStyleRequierements.CalcSize(new GUIContent(value3)).x,campingSystemGUI.numbersStyleRequierements.CalcSize(new GUIContent(value3)).y),new GUIContent(value3),campingSystemGUI.numbersStyleRequierements);
						GUI.color = savedColor;
					}else{
						GUI.Label (new Rect(tempPosX2+3*campingSystemGUI.marginleft5 - campingSystemGUI.numbersStyleRequierements.CalcSize(new GUIContent(value3)).x/2-2,tempPosY-2+2*campingSystemGUI.margintop5,campingSystemGUI.numbersStyleRequierements.CalcSize(new GUIContent(value3)).x,campingSystemGUI.numbersStyleRequierements.CalcSize(new GUIContent(value3)).y),new GUIContent(value3),campingSystemGUI.numbersStyleRequierements);
					}
					
					//OnIcon TEXT (NUMBER)
					GUI.Label (new Rect(tempPosX2+48 - 3*campingSystemGUI.marginleft5 - campingSystemGUI.numbersStyleRequierements.CalcSize(new GUIContent(craftableItemList [i].materialOil.ToString())).x/2,tempPosY+48 -2*campingSystemGUI.margintop5-campingSystemGUI.numbersStyleRequierements.CalcSize(new GUIContent(craftableItemList [i].materialOil.ToString())).y,campingSystemGUI.numbersStyleRequierements.CalcSize(new GUIContent(craftableItemList [i].materialOil.ToString())).x,campingSystemGUI.numbersStyleRequierements.CalcSize(new GUIContent(craftableItemList [i].materialOil.ToString())).y),new GUIContent(craftableItemList [i].materialOil.ToString()),campingSystemGUI.numbersStyleRequierements);
				}
				
				tempPosX2 +=offsetRequirementsX;
				
				//ENDiconrow
				tempPosY+=tinkerIconRealHeight+campingSystemGUI.offsetTinkerIcons;
			}
		} else {		
			// The invention rows are centred as one block. Its width is two slots of 48 plus the
			// progress texture width, plus one 48 px icon and two margins. With pagewidth 600,
			// marginleft5 5 and a 100 px progress texture, the block is 354 wide and starts at
			// 595/2 - 354/2 = 297 - 177 = 120 in integer arithmetic.
			int tempDevInvenPosX =  (pagewidth-campingSystemGUI.marginleft5)/2 - ((2*(48+guiStyleLib.inventionProgress4[0].width) + tinkerIconRealWidth + 2*campingSystemGUI.marginleft5)/2);
			int inventionIconX = tempDevInvenPosX;

			// Rows follow the enum's declared order and skip None. Every other member needs
			// matching entries in CampingInventionsInfo and inventionTextures.
			foreach(InventionTypes inventionType in System.Enum.GetValues(typeof(InventionTypes))){
				if(inventionType == InventionTypes.None){
					continue;
				}
				bool corrspondsCarrerLevel = true;
				if((_playerInfo.CampingInventionsInfo[inventionType].UnlockLevel > campingSystemGUI.lastSelectedFollower.SkillTinkering*tinkeringskillInventRelation)){							
					corrspondsCarrerLevel = false;
				}
				// When campingSystemGUI holds a developer name for this type, the name is shown in
				// brackets after the type name.
				string inventionName = _languageHandler.ShowTranslation(inventionType.ToString(), LanguagesSupported.en);
				System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
				switch(inventionType){
				case InventionTypes.Axe:
					if(campingSystemGUI.NameTinkeringAxe != string.Empty){
						inventionName = stringBuilder.Append(inventionName).Append(" ("+campingSystemGUI.NameTinkeringAxe+")").ToString();	
					}	
					break;
				case InventionTypes.Pickaxe:
					if(campingSystemGUI.NameTinkeringPickaxe != string.Empty){
						inventionName = stringBuilder.Append(inventionName).Append(" ("+campingSystemGUI.NameTinkeringPickaxe+")").ToString();	
					}	
					break;
				case InventionTypes.Cart:
					if(campingSystemGUI.NameTinkeringCart != string.Empty){
						inventionName = stringBuilder.Append(inventionName).Append(" ("+campingSystemGUI.NameTinkeringCart+")").ToString();	
					}	
					break;
				case InventionTypes.Tent:
					if(campingSystemGUI.NameTinkeringTent != string.Empty){
						inventionName = stringBuilder.Append(inventionName).Append(" ("+campingSystemGUI.NameTinkeringTent+")").ToString();	
					}	
					break;		
				}				

				GUI.Label (new Rect(tempDevInvenPosX,tempPosY,guiStyleLib.headline16Style.CalcSize(new GUIContent(inventionName)).x,guiStyleLib.headline16Style.CalcSize(new GUIContent(inventionName)).y),new GUIContent(inventionName),guiStyleLib.headline16Style);
				tempPosY+=campingSystemGUI.offsetTinkerIcons+(int)guiStyleLib.headline16Style.CalcSize(new GUIContent(inventionName)).y;

				// Each row starts its level icons again at the block's left edge.
				inventionIconX =  (pagewidth-campingSystemGUI.marginleft5)/2 - ((2*(48+guiStyleLib.inventionProgress4[0].width) + tinkerIconRealWidth + 2*campingSystemGUI.marginleft5)/2);

				// assignCostsEnough requires a non-zero tinkering skill and an UnlockLevel within
				// reach.
				bool assignCostsEnough = true;

				if(campingSystemGUI.lastSelectedFollower.SkillTinkering == 0 || (_playerInfo.CampingInventionsInfo[inventionType].UnlockLevel > campingSystemGUI.lastSelectedFollower.SkillTinkering*tinkeringskillInventRelation)){							
					assignCostsEnough = false;
				}

				// canBeAssigned turns false only when this follower already holds this invention
				// and it has moved out of reach. Drawing then cancels the work: the type is marked
				// as not under development, removed from developingInventions, and the follower's
				// action is reset to None. This runs on every GUI pass for as long as the
				// condition holds.
				bool canBeAssigned = true;
				if(campingSystemGUI.lastSelectedFollower.CurrentinventionAssigned == inventionType && (_playerInfo.CampingInventionsInfo[inventionType].UnlockLevel > campingSystemGUI.lastSelectedFollower.SkillTinkering*tinkeringskillInventRelation)){
					canBeAssigned = false;
				}

				if(!canBeAssigned){
					_playerInfo.CampingInventionsInfo[inventionType].UnderDevelop = false;
					if(campingSystemGUI.developingInventions.Contains(inventionType)){
						campingSystemGUI.developingInventions.Remove(inventionType);
					}
					campingSystemGUI.lastSelectedFollower.CurrentAction = Actions.None;
				}
				
				// Three level slots in enum order, skipping None. A slot shows texture 0 and sets
				// greenBar once the player's level for this type has reached it, and texture 1
				// otherwise. At Silver, Bronze and Silver use texture 0 and Gold uses texture 1.
				// At Gold, all three use texture 0.
				foreach(InventionLevel ivl in System.Enum.GetValues(typeof(InventionLevel))){
					if(ivl == InventionLevel.None){
						continue;
					}		

					campingSystemGUI.inventionIconsStyle.normal.background = null;
					campingSystemGUI.inventionIconsStyle.hover.background = null;
					bool nextIcons = true;
					bool greenBar = false;
					switch(_playerInfo.CampingInventionsInfo[inventionType].Level){
					case InventionLevel.None:
						nextIcons = true;
						switch(ivl){
						case InventionLevel.Bronze:
						case InventionLevel.Silver:
						case InventionLevel.Gold:
							campingSystemGUI.inventionIconsStyle.normal.background = (Texture2D)inventionTextures[inventionType.ToString()+ivl].textures[1];//grey
							nextIcons= false;
							break;
						}
						break;
					case InventionLevel.Bronze:
						nextIcons = true;
						switch(ivl){
						case InventionLevel.Bronze:
							campingSystemGUI.inventionIconsStyle.normal.background = (Texture2D)inventionTextures[inventionType.ToString()+ivl].textures[0];//green
							greenBar = true;
							break;
						case InventionLevel.Silver:
						case InventionLevel.Gold:
							campingSystemGUI.inventionIconsStyle.normal.background = (Texture2D)inventionTextures[inventionType.ToString()+ivl].textures[1];//grey
							nextIcons = false;
							break;
						}
						break;
					case InventionLevel.Silver:
						nextIcons = true;
						switch(ivl){
						case InventionLevel.Bronze:
							campingSystemGUI.inventionIconsStyle.normal.background = (Texture2D)inventionTextures[inventionType.ToString()+ivl].textures[0];//green
							greenBar = true;
							break;
						case InventionLevel.Silver:
							campingSystemGUI.inventionIconsStyle.normal.background = (Texture2D)inventionTextures[inventionType.ToString()+ivl].textures[0];//green
							greenBar = true;
							break;
						case InventionLevel.Gold:
							nextIcons = false;
							campingSystemGUI.inventionIconsStyle.normal.background = (Texture2D)inventionTextures[inventionType.ToString()+ivl].textures[1];//grey
							break;
						}
						break;
					case InventionLevel.Gold:
						greenBar = true;
						campingSystemGUI.inventionIconsStyle.normal.background = (Texture2D)inventionTextures[inventionType.ToString()+ivl].textures[0];//green 
						break;
					}

					// With no tinkering skill, or after the work was just cancelled, hovering a
					// slot shows a shortfall message with the follower's given and family names in
					// place of [NAME]. Otherwise the tooltip key is "invention" followed by the
					// type and level, for example inventionCartGold.
					if(!canBeAssigned || campingSystemGUI.lastSelectedFollower.SkillTinkering == 0){
						Rect inventionRect = new Rect(inventionIconX,tempPosY+margintop6,tinkerIconRealWidth,tinkerIconRealHeight);
						if(inventionRect.Contains(Event.current.mousePosition))
						{
							tooltiptext = _languageHandler.ShowTranslation("insufficientTinkering", LanguagesSupported.en);
							tooltiptext = tooltiptext.Replace("[NAME]", campingSystemGUI.lastSelectedFollower.followerGivenName+" "+campingSystemGUI.lastSelectedFollower.followerFamilyName);
						}
					}else{
						Rect inventionRect = new Rect(inventionIconX,tempPosY+margintop6,tinkerIconRealWidth,tinkerIconRealHeight);
						if(inventionRect.Contains(Event.current.mousePosition))
						{
							switch(inventionType){
							case InventionTypes.Tent:
								switch(ivl){
								case InventionLevel.Bronze:
									tooltiptext = _languageHandler.ShowTranslation("inventionTentBronze", LanguagesSupported.en);
									break;
								case InventionLevel.Silver:
									tooltiptext = _languageHandler.ShowTranslation("inventionTentSilver", LanguagesSupported.en);
									break;
								case InventionLevel.Gold:
									tooltiptext = _languageHandler.ShowTranslation("inventionTentGold", LanguagesSupported.en);
									break;
								}	
								break;
							case InventionTypes.Axe:
								switch(ivl){
								case InventionLevel.Bronze:
									tooltiptext = _languageHandler.ShowTranslation("inventionAxeBronze", LanguagesSupported.en);
									break;
								case InventionLevel.Silver:
									tooltiptext = _languageHandler.ShowTranslation("inventionAxeSilver", LanguagesSupported.en);
									break;
								case InventionLevel.Gold:
									tooltiptext = _languageHandler.ShowTranslation("inventionAxeGold", LanguagesSupported.en);
									break;
								}	
								break;
							case InventionTypes.Cart:
								switch(ivl){
								case InventionLevel.Bronze:
									tooltiptext = _languageHandler.ShowTranslation("inventionCartBronze", LanguagesSupported.en);
									break;
								case InventionLevel.Silver:
									tooltiptext = _languageHandler.ShowTranslation("inventionCartSilver", LanguagesSupported.en);
									break;
								case InventionLevel.Gold:
									tooltiptext = _languageHandler.ShowTranslation("inventionCartGold", LanguagesSupported.en);
									break;
								}	
								break;
							case InventionTypes.Pickaxe:
								switch(ivl){
								case InventionLevel.Bronze:
									tooltiptext = _languageHandler.ShowTranslation("inventionPickaxeBronze", LanguagesSupported.en);
									break;
								case InventionLevel.Silver:
									tooltiptext =_languageHandler.ShowTranslation("inventionPickaxeSilver", LanguagesSupported.en);
									break;
								case InventionLevel.Gold:
									tooltiptext = _languageHandler.ShowTranslation("inventionPickaxeGold", LanguagesSupported.en);
									break;
								}
								break;
							}					
						}
					}
					// The slot is drawn 8 px right, and half the axe texture's height minus 33
					// plus 6 down. With a 66 px axe texture the first two terms cancel, leaving 6
					// px below the row top. A reached slot gets the highlight overlay, 1 px lower,
					// only while this follower is developing this type.
					GUI.DrawTexture(new Rect(inventionIconX+margintop8,tempPosY+campingSystemGUI.tinkeringTextureAxe[0].height/2-33+margintop6,campingSystemGUI.inventionIconsStyle.normal.background.width,campingSystemGUI.inventionIconsStyle.normal.background.height),campingSystemGUI.inventionIconsStyle.normal.background);
					if(greenBar && campingSystemGUI.lastSelectedFollower.CurrentinventionAssigned == inventionType && campingSystemGUI.developingInventions.Contains(inventionType)){
						GUI.DrawTexture(new Rect(inventionIconX+margintop8,tempPosY+campingSystemGUI.tinkeringTextureAxe[0].height/2-33+margintop6+1,campingSystemGUI.inventionIconsStyle.normal.background.width,campingSystemGUI.inventionIconsStyle.normal.background.height),guiStyleLib.highlightEffectTexture);
					}
					// Slots step right by half the axe texture's width minus 32. With a 200 px
					// texture that is 100 - 24 - 8 = 68 px.
					inventionIconX+=(-24 + campingSystemGUI.tinkeringTextureAxe[0].width/2 - margintop8);
				}
				
				// The main texture uses index 1 while this follower is developing the type, and
				// index 0 otherwise. Each type has its own pair of textures in campingSystemGUI.
				bool isCurrentlyDeveloping = false;

				if(campingSystemGUI.lastSelectedFollower.CurrentinventionAssigned == inventionType && (campingSystemGUI.developingInventions.Contains(inventionType))){
					isCurrentlyDeveloping = true;
					switch(inventionType){
					case InventionTypes.Tent:
						GUI.DrawTexture(new Rect(tempDevInvenPosX,tempPosY,campingSystemGUI.tinkeringTextureTent[0].width,campingSystemGUI.tinkeringTextureTent[0].height),campingSystemGUI.tinkeringTextureTent[1]);//tiendas grano
						break;
					case InventionTypes.Pickaxe:
						GUI.DrawTexture(new Rect(tempDevInvenPosX,tempPosY,campingSystemGUI.tinkeringTexturePickaxe[0].width,campingSystemGUI.tinkeringTexturePickaxe[0].height),campingSystemGUI.tinkeringTexturePickaxe[1]);//picar grano (en visita)
						break;
					case InventionTypes.Cart:
						GUI.DrawTexture(new Rect(tempDevInvenPosX,tempPosY,campingSystemGUI.tinkeringTextureCart[0].width,campingSystemGUI.tinkeringTextureCart[0].height),campingSystemGUI.tinkeringTextureCart[1]);//carros grano
						break;
					case InventionTypes.Axe:
						GUI.DrawTexture(new Rect(tempDevInvenPosX,tempPosY,campingSystemGUI.tinkeringTextureAxe[0].width,campingSystemGUI.tinkeringTextureAxe[0].height),campingSystemGUI.tinkeringTextureAxe[1]);//hacha grano
						break;
					}
				}else{
					switch(inventionType){
					case InventionTypes.Tent:						
						GUI.DrawTexture(new Rect(tempDevInvenPosX,tempPosY,campingSystemGUI.tinkeringTextureTent[0].width,campingSystemGUI.tinkeringTextureTent[0].height),campingSystemGUI.tinkeringTextureTent[0]);//tiendas desati
						break;
					case InventionTypes.Pickaxe:						
						GUI.DrawTexture(new Rect(tempDevInvenPosX,tempPosY,campingSystemGUI.tinkeringTexturePickaxe[0].width,campingSystemGUI.tinkeringTexturePickaxe[0].height),campingSystemGUI.tinkeringTexturePickaxe[0]);//picar desati
						break;
					case InventionTypes.Cart:						
						GUI.DrawTexture(new Rect(tempDevInvenPosX,tempPosY,campingSystemGUI.tinkeringTextureCart[0].width,campingSystemGUI.tinkeringTextureCart[0].height),campingSystemGUI.tinkeringTextureCart[0]);//carros desati
						break;
					case InventionTypes.Axe:						
						GUI.DrawTexture(new Rect(tempDevInvenPosX,tempPosY,campingSystemGUI.tinkeringTextureAxe[0].width,campingSystemGUI.tinkeringTextureAxe[0].height),campingSystemGUI.tinkeringTextureAxe[0]);//hacha desati
						break;	
					}
				}

				// Level label: Bronze shows 2, Silver and Gold show 3, no level with some progress
				// shows 1, and no level with an UnlockLevel of zero shows Not Started.
				string levelText = LanguageHandler.Instance.ShowTranslation("Level ", LanguagesSupported.en);
				stringBuilder = new System.Text.StringBuilder();
				switch(_playerInfo.CampingInventionsInfo[inventionType].Level){
				case InventionLevel.Bronze:
					levelText = stringBuilder.Append(levelText).Append("2").ToString();								
					break;
				case InventionLevel.Silver:
					levelText = stringBuilder.Append(levelText).Append("3").ToString();							
					break;
				case InventionLevel.Gold:
					levelText = stringBuilder.Append(levelText).Append("3").ToString();
					Debug.Log("Gold here");
					break;
				default:
					if(_playerInfo.CampingInventionsInfo[inventionType].UnlockLevel > 0){
						levelText =  stringBuilder.Append(levelText).Append("1").ToString();
					}else{
						levelText = LanguageHandler.Instance.ShowTranslation("Not Started", LanguagesSupported.en);
					}
					break;
				}
				// Text and buttons sit 5 px right of the main texture, measured with the cart
				// texture's width for every type, so the layout assumes all four main textures
				// share one width.
				GUI.Label (new Rect(tempDevInvenPosX +campingSystemGUI.tinkeringTextureCart[0].width+5, tempPosY, guiStyleLib.buttonStyle.normal.background.width, guiStyleLib.buttonStyle.normal.background.height),new GUIContent(levelText),guiStyleLib.headline14Style);
				//Remaining days
				int remainingDays = maxInventiondays - _playerInfo.CampingInventionsInfo[inventionType].UnlockLevel;
				string remainingDaysShow = string.Empty;
				// Zero remaining days reads Completed. Any other value is printed followed by the
				// translated Days Remain text.
				if(remainingDays == 0){
					remainingDaysShow = LanguageHandler.Instance.ShowTranslation("Completed", LanguagesSupported.en);
				}else{
					remainingDaysShow = remainingDays.ToString()+LanguageHandler.Instance.ShowTranslation("Days Remain", LanguagesSupported.en);
				}
				GUI.Label (new Rect(tempDevInvenPosX +campingSystemGUI.tinkeringTextureCart[0].width+5, tempPosY+guiStyleLib.headline13Style.CalcSize(new GUIContent(remainingDaysShow)).y+5, guiStyleLib.buttonStyle.normal.background.width, guiStyleLib.buttonStyle.normal.background.height),new GUIContent(remainingDaysShow),guiStyleLib.headline13Style);

				// Buttons, in order of priority: Unassign while this follower develops the type. A
				// greyed Assign, which ignores clicks, while the follower's action is already
				// Invent. An active Assign when nobody develops the type, it is below Gold and
				// within reach. A greyed Unreachable when it is below Gold but out of reach. A
				// type another follower is developing, or one already at Gold, gets no button.
				if(isCurrentlyDeveloping){//invention being developed
					string assignText = LanguageHandler.Instance.ShowTranslation("Unassign", LanguagesSupported.en);	
					if(GUI.Button(new Rect(tempDevInvenPosX+ campingSystemGUI.tinkeringTextureCart[0].width + 5,tempPosY+campingSystemGUI.tinkeringTextureAxe[0].height-guiStyleLib.buttonStyle.normal.background.height,guiStyleLib.buttonStyle.normal.background.width,guiStyleLib.buttonStyle.normal.background.height),new GUIContent(assignText),guiStyleLib.buttonStyle)){
						if(GameObject.FindGameObjectWithTag("HUD").audio != null){
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonTap);
						}
						// Unassign clears the developer name for the follower's assigned type and
						// releases every other kind of task through campingSystemGUI. It then
						// resets the follower's task, action, invention and contextual task
						// fields.
						switch(campingSystemGUI.lastSelectedFollower.CurrentinventionAssigned){
						case InventionTypes.Axe:
							campingSystemGUI.NameTinkeringAxe = string.Empty;
							break;
						case InventionTypes.Pickaxe:
							campingSystemGUI.NameTinkeringPickaxe = string.Empty;
							break;
						case InventionTypes.Cart:
							campingSystemGUI.NameTinkeringCart = string.Empty;
							break;
						case InventionTypes.Tent:
							campingSystemGUI.NameTinkeringTent = string.Empty;
							break;						
						}
						campingSystemGUI.UnselectPreviousCraftTask();
						campingSystemGUI.UnselectPreviousPostTask();
						campingSystemGUI.UnselectPreviousTreatmentTask();
						campingSystemGUI.UnassignInventionDevelopment();
						campingSystemGUI.lastSelectedFollower.taskAssigned = global::Task.None;
						campingSystemGUI.lastSelectedFollower.CurrentAction = Actions.None;
						campingSystemGUI.lastSelectedFollower.CurrentinventionAssigned = InventionTypes.None;
						campingSystemGUI.lastSelectedFollower.contextualTaskAssigned = string.Empty;
					}
				}
				else if(campingSystemGUI.lastSelectedFollower.CurrentAction == Actions.Invent && !campingSystemGUI.developingInventions.Contains(inventionType) && _playerInfo.CampingInventionsInfo[inventionType].Level!=InventionLevel.Gold){//unavailable
					string assignText = LanguageHandler.Instance.ShowTranslation("Assign", LanguagesSupported.en);
					GUI.Button(new Rect(tempDevInvenPosX+ campingSystemGUI.tinkeringTextureCart[0].width + 5,tempPosY+campingSystemGUI.tinkeringTextureAxe[0].height-guiStyleLib.buttonStyle.normal.background.height,guiStyleLib.buttonStyle.normal.background.width,guiStyleLib.buttonStyle.normal.background.height),new GUIContent(assignText),guiStyleLib.buttonGreyedStyle);								
				}else if(!campingSystemGUI.developingInventions.Contains(inventionType) && _playerInfo.CampingInventionsInfo[inventionType].Level!=InventionLevel.Gold){//can be assigned			
					if(assignCostsEnough && canBeAssigned && campingSystemGUI.lastSelectedFollower.SkillTinkering != 0){
						string assignText = LanguageHandler.Instance.ShowTranslation("Assign", LanguagesSupported.en);					
						if(GUI.Button(new Rect(tempDevInvenPosX+ campingSystemGUI.tinkeringTextureCart[0].width + 5,tempPosY+campingSystemGUI.tinkeringTextureAxe[0].height-guiStyleLib.buttonStyle.normal.background.height,guiStyleLib.buttonStyle.normal.background.width,guiStyleLib.buttonStyle.normal.background.height),new GUIContent(assignText),guiStyleLib.buttonStyle)){
							if(GameObject.FindGameObjectWithTag("HUD").audio != null){
								GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonTap);
							}
							// Assign clears the other kinds of task and sets the action to Invent
							// before choosing the invention. The remaining rows later in this same
							// pass therefore fall into the greyed Assign branch.
							campingSystemGUI.UnselectPreviousTreatmentTask();
							campingSystemGUI.UnselectPreviousPostTask();
							campingSystemGUI.UnselectPreviousCraftTask();						
							campingSystemGUI.lastSelectedFollower.CurrentAction = Actions.Invent;	
							
							// A follower with no invention simply takes this type. A follower
							// still holding another type hands it over; that only happens here
							// when its action is not Invent. The old developer name is cleared,
							// the old type leaves developingInventions and loses UnderDevelop, and
							// the new type is added. The Contains checks keep developingInventions
							// free of duplicates.
							if(campingSystemGUI.lastSelectedFollower.CurrentinventionAssigned == InventionTypes.None){
								campingSystemGUI.lastSelectedFollower.CurrentinventionAssigned = inventionType;		
								if(!campingSystemGUI.developingInventions.Contains(campingSystemGUI.lastSelectedFollower.CurrentinventionAssigned)){
									campingSystemGUI.developingInventions.Add(campingSystemGUI.lastSelectedFollower.CurrentinventionAssigned);
								}
							}else{
								// The loop walks every type except None until it reaches the
								// follower's current one. The developer-name switch inside it runs
								// on every step, but it always targets that same current type.
								foreach(InventionTypes innerInventionType in System.Enum.GetValues(typeof(InventionTypes))){
									if(innerInventionType == InventionTypes.None){
										continue;
									}
									switch(campingSystemGUI.lastSelectedFollower.CurrentinventionAssigned){
									case InventionTypes.Axe:
										campingSystemGUI.NameTinkeringAxe = string.Empty;
										break;
									case InventionTypes.Pickaxe:
										campingSystemGUI.NameTinkeringPickaxe = string.Empty;
										break;
									case InventionTypes.Cart:
										campingSystemGUI.NameTinkeringCart = string.Empty;
										break;
									case InventionTypes.Tent:
										campingSystemGUI.NameTinkeringTent = string.Empty;
										break;						
									}
									Debug.Log("New task2: "+inventionType+ " lastSelectedFollower.CurrentinventionAssigned: "+campingSystemGUI.lastSelectedFollower.CurrentinventionAssigned);
									if(campingSystemGUI.lastSelectedFollower.CurrentinventionAssigned == innerInventionType){
										Debug.Log("New task2: "+innerInventionType.ToString()+ "_playerInfo.CampingInventionsInfo[i] "+ _playerInfo.CampingInventionsInfo[innerInventionType].UnlockLevel);
										if(campingSystemGUI.developingInventions.Contains(campingSystemGUI.lastSelectedFollower.CurrentinventionAssigned)){
											campingSystemGUI.developingInventions.Remove(campingSystemGUI.lastSelectedFollower.CurrentinventionAssigned);								
										}
										_playerInfo.CampingInventionsInfo[innerInventionType].UnderDevelop = false;
										campingSystemGUI.lastSelectedFollower.CurrentinventionAssigned = inventionType;	
										if(!campingSystemGUI.developingInventions.Contains(campingSystemGUI.lastSelectedFollower.CurrentinventionAssigned)){
											campingSystemGUI.developingInventions.Add(campingSystemGUI.lastSelectedFollower.CurrentinventionAssigned);
										}
										break;
									}
								}
							}		
							// The new developer name is the follower's family name, or the given
							// name when the family name is empty. This row's heading was already
							// drawn, so the name shows from the next pass.
							switch(campingSystemGUI.lastSelectedFollower.CurrentinventionAssigned){
							case InventionTypes.Axe:
								campingSystemGUI.NameTinkeringAxe = campingSystemGUI.lastSelectedFollower.followerFamilyName != string.Empty ? campingSystemGUI.lastSelectedFollower.followerFamilyName : campingSystemGUI.lastSelectedFollower.followerGivenName;	
								break;
							case InventionTypes.Pickaxe:
								campingSystemGUI.NameTinkeringPickaxe = campingSystemGUI.lastSelectedFollower.followerFamilyName != string.Empty ? campingSystemGUI.lastSelectedFollower.followerFamilyName : campingSystemGUI.lastSelectedFollower.followerGivenName;						
								break;
							case InventionTypes.Cart:
								campingSystemGUI.NameTinkeringCart = campingSystemGUI.lastSelectedFollower.followerFamilyName != string.Empty ? campingSystemGUI.lastSelectedFollower.followerFamilyName : campingSystemGUI.lastSelectedFollower.followerGivenName;
								break;
							case InventionTypes.Tent:
								campingSystemGUI.NameTinkeringTent = campingSystemGUI.lastSelectedFollower.followerFamilyName != string.Empty ? campingSystemGUI.lastSelectedFollower.followerFamilyName : campingSystemGUI.lastSelectedFollower.followerGivenName;							
								break;					
							}
							// UnderDevelop on the player's invention record is set last, once the
							// follower and developingInventions agree on the new type.
							_playerInfo.CampingInventionsInfo[inventionType].UnderDevelop = true;
						}			
					}else{
						// Unreachable is drawn with the greyed style, and its click result is
						// ignored.
						string assignText = LanguageHandler.Instance.ShowTranslation("Unreachable", LanguagesSupported.en);
						GUI.Button(new Rect(tempDevInvenPosX+ campingSystemGUI.tinkeringTextureCart[0].width + 5,tempPosY+campingSystemGUI.tinkeringTextureAxe[0].height-guiStyleLib.buttonStyle.normal.background.height,guiStyleLib.buttonStyle.normal.background.width,guiStyleLib.buttonStyle.normal.background.height),new GUIContent(assignText),guiStyleLib.buttonGreyedStyle);
					}
				}
				// Each invention row ends after one icon offset plus the 66 px main icon height.
				tempPosY+= campingSystemGUI.offsetTinkerIcons + mainInventionIconRealHeight;
			}
		}
		// The tooltip returned is the last one set during this pass, or empty if none was set.
		GUI.EndScrollView();
		return tooltiptext;
	}
	
	/// <summary>
	/// Updates the construction costs.
	/// </summary>
	/// <param name="newConstuction">New constuction.</param>
	public void UpdateConstructionCosts(int newConstuction, Follower f){
		// Works on the given follower rather than lastSelectedFollower. Each total drops only if
		// it is above zero, so a zero total stays at zero. A total smaller than the item's need
		// can still go below zero: costRope 1 minus a need of 3 gives -2.
		// f.SelectedContructionItem is not changed here, so calling this twice without updating it
		// subtracts the old item twice.
		if(f.SelectedContructionItem != -1){
			CraftableItem data = craftableItemList [f.SelectedContructionItem];
			if(costMetal>0){
				costMetal-=data.materialMetal;
			}
			if(costOil>0){
				costOil-=data.materialOil;
			}
			if(costRope>0){
				costRope-=data.materialRope;
			}
			if(costWood>0){
				costWood-=data.materialWood;
			}		
		}
		// The new item's full needs are added with no stock check; affordability is judged only
		// when the rows are drawn. An index of -1 on either side means no item.
		if(newConstuction != -1){
			CraftableItem data = craftableItemList [newConstuction];
			costMetal+=data.materialMetal;
			costOil+=data.materialOil;
			costRope+=data.materialRope;
			costWood+=data.materialWood;
		}
	}

	/// <summary>
	/// Updates the construction costs.
	/// </summary>
	/// <param name="newConstuction">New constuction.</param>
	public void UpdateConstructionCosts(int newConstuction){
		// Subtracts the selected follower's previous item without any check, then adds the new
		// one. Switching from an item needing 5 wood to one needing 3, with costWood at 8, leaves
		// 8 - 5 + 3 = 6. Passing -1 only releases the old item.
		if(campingSystemGUI.lastSelectedFollower.SelectedContructionItem != -1){
			CraftableItem data = craftableItemList [campingSystemGUI.lastSelectedFollower.SelectedContructionItem];
			costMetal-=data.materialMetal;
			costOil-=data.materialOil;
			costRope-=data.materialRope;
			costWood-=data.materialWood;		
			Debug.Log("_playerInfo.materialRope: "+_playerInfo.materialRope+" costRope: "+costRope);				
		}
		if(newConstuction != -1){
			CraftableItem data = craftableItemList [newConstuction];
			costMetal+=data.materialMetal;
			costOil+=data.materialOil;
			costRope+=data.materialRope;
			costWood+=data.materialWood;
		}
	}

	/// <summary>
	/// Updates the construction costes when only a tinker input has been selected previously not assigned.
	/// </summary>
	/// <param name="currentConstuction">Current constuction.</param>
	public void UpdateConstructionCostsSelectedDevelopment(int currentConstuction){		
		// Only adds; nothing here gives materials back, so calling it twice for the same index
		// reserves them twice. -1 leaves the totals unchanged.
		if(currentConstuction != -1){
			CraftableItem data = craftableItemList [currentConstuction];
			costMetal+=data.materialMetal;
			costOil+=data.materialOil;
			costRope+=data.materialRope;
			costWood+=data.materialWood;
		}
	}
}
