/*
 * Draws the follower setup screen for a two-player battle and launches the battle once both
 * players are ready. OnGUI builds a left page for player 1 and a right page for player 2. Each
 * page has follower slots, a Selection tab for class and rank, an Equipment tab for weapons and
 * slot counts, and a bottom bar with the remaining budgets and a ready toggle. In hotseat mode
 * both pages are edited locally. Otherwise the server edits only the left page and the client only
 * the right, and each sends its edits to the other through networkView RPCs.
 * SyncHotseatWeaponLists rebuilds the weapon lists and indices the two pages share.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Ionic.Zip;

public partial class PlayerSelectionMultipGUI : DialogGUI
{
	/// <summary>
	/// Unity calls OnGUI several times per frame, once per GUI event, so every rectangle here is
	/// recomputed on each call and clicks show up as GUI.Button returning true. The early returns
	/// below make sure each side reaches the code that dereferences its own selected follower only
	/// once that follower is non-null.
	/// </summary>
	void OnGUI()
	{
		// A lower GUI.depth draws on top, so this dialog is drawn above GUI with a larger depth
		// and below GUI with a smaller one.
		GUI.depth = 2;
		// The handler is looked up once and cached. GameObject.Find returns null when no object
		// named OptionsMenu exists, and the chained GetComponent would then throw, so that object
		// must be present in the scene.
		if (_languageHandler == null) 
		{
			_languageHandler = GameObject.Find ("OptionsMenu").GetComponent<LanguageHandler>();
		}
		
		// The mode comes from PlayerPrefs on every call and is matched against the enum member's
		// name, so the stored string must equal CombatMode.Hotseat.ToString() exactly.
		bool isMultiplayerHotseat = false;
		if (PlayerPrefs.GetString ("PlayMode") == CombatMode.Hotseat.ToString ())
		{	
			isMultiplayerHotseat = true;
		}
		
		// Once a launch has started, every later call logs and returns, so neither page is drawn
		// or handled again while the battle scene loads.
		if (loadingBattleLevel) 
		{
			Debug.Log("loadingBattleLevel:" + loadingBattleLevel);
			return;
		}
		
		// In hotseat both followers belong to this machine, so player 1's is initialized first and
		// player 2's on a later call. Each return skips the rest of this call.
		if(isMultiplayerHotseat)
		{
			// Nothing below runs until lastSelectedFollowerPlayer1 is non-null, because the
			// Selection and Equipment code reads its fields with no null check.
			if(lastSelectedFollowerPlayer1 == null)
			{
				InitializeSelectedFollowerServer();
				return;
			}
			else if(lastSelectedFollowerPlayer2 == null)
			{
				InitializeSelectedFollowerClient();
				return;
			}
		}
		else
		{
			// Over the network each machine waits only for its own side. The server checks only
			// player 1's follower and the client only player 2's, which is why the right-page
			// editing code is reached only under Network.isClient.
			if(Network.isServer && lastSelectedFollowerPlayer1 == null)
			{
				InitializeSelectedFollowerServer();
				return;
			}
			else if(Network.isClient && lastSelectedFollowerPlayer2 == null)
			{
				InitializeSelectedFollowerClient();
				return;
			}
		}
		
		// Cleared on every call. Any hover test below may set it, and the one set last is the one
		// DrawTooltip shows at the end of this method.
		tooltiptext = string.Empty;
		
		// The skin is set before any control is drawn, so every default-styled control on both
		// pages uses dialogui.guiSkin.
		GUI.skin = dialogui.guiSkin;
		
		// Both flags come from the two ready toggles at the bottom of the pages. Over the network
		// the remote side's flag is presumably set by the RPCs those toggles send.
		if(player1Ready == true && player2Ready == true)
		{
			// Time to launch the fight!!!!
			if(timing) 
			{
				// While timing is true the countdown drops by Time.deltaTime on each call. When it
				// reaches zero or below, timing turns false, and because the launch is an else-if
				// it runs on a later call.
				countdown -= Time.deltaTime;
				if(countdown <= 0)
				{
					timing = false;
				}
			}
			else if (GameObject.Find ("SceneTransitionManagerMulti") == null)
			{
				// The object's name works as the guard. Once an object named
				// SceneTransitionManagerMulti exists, this branch is skipped, so only one is
				// created even though both ready flags stay true on later calls.
				if (isMultiplayerHotseat)
				{
					// In hotseat the transition manager is a plain local Instantiate, since there
					// is no peer to replicate it to.
					GameObject sceneTransition = Instantiate(scenetransitionManagerMULTIPrefab) as GameObject;
					// The name is set right after creation so that the GameObject.Find guard above
					// sees this object on the next call.
					sceneTransition.name = "SceneTransitionManagerMulti"; 
					// Fresh lists replace any earlier ones before CreateFollowersPlayer1 and
					// CreateFollowersPlayer2 are called with true, and ChangeToCombat then
					// receives these same list objects.
					P1Followers = new List<Follower>();
					P2Followers = new List<Follower>();
					CreateFollowersPlayer1(true);
					CreateFollowersPlayer2(true);
					
					// The scene and the map index both come from HostGUI.instance.selectedMap, so
					// that index must be valid for listMPLevels.
					string level = HostGUI.instance.listMPLevels[HostGUI.instance.selectedMap].scene;
					TextAsset battleMap = HostGUI.instance.listMPLevels[HostGUI.instance.selectedMap].XML;
					int x = HostGUI.instance.selectedMap;
					
					// The timer duration is copied to the manager before ChangeToCombat is called
					// with the map index, level, both follower lists and both item lists from
					// HostGUI.instance.
					sceneTransition.GetComponent<SceneTransitionManagerMulti>().timerDuration = HostGUI.instance.maxTimer;
					sceneTransition.GetComponent<SceneTransitionManagerMulti>().ChangeToCombat(x, "eliminate enemies", false, level, P1Followers, P2Followers, HostGUI.instance.itemsListP1, HostGUI.instance.itemsListP2, false);
					// From here on the early return at the top of OnGUI stops all drawing on this
					// machine.
					loadingBattleLevel = true;
				}
				else if (Network.isServer)
				{
					// Network.Instantiate creates the object on every connected peer in network
					// group 0. Only the server runs this branch, so the client never creates one
					// of its own.
					GameObject sceneTransition = (GameObject)Network.Instantiate(scenetransitionManagerMULTIPrefab, transform.position, transform.rotation, 0);
					sceneTransition.name = "SceneTransitionManagerMulti"; 
					CreateFollowersPlayer1(false);
					CreateFollowersPlayer2(false);
					
					string level = HostGUI.instance.listMPLevels[HostGUI.instance.selectedMap].scene;
					TextAsset battleMap = HostGUI.instance.listMPLevels[HostGUI.instance.selectedMap].XML;
					int x = HostGUI.instance.selectedMap;
					// The player names are copied onto the server's instance of the transition
					// manager, together with the timer duration, before the combat change begins.
					Debug.Log("Setting NameServer Point A, = " + player1Name);
					sceneTransition.GetComponent<SceneTransitionManagerMulti>().nameServer = player1Name;
					sceneTransition.GetComponent<SceneTransitionManagerMulti>().nameClient = player2Name;
					sceneTransition.GetComponent<SceneTransitionManagerMulti>().timerDuration = HostGUI.instance.maxTimer;
					// These static flags are set before ChangeToCombat runs. The server marks
					// player 1 as the networked side and player 2 as not.
					CombatLoaderMulti.isPlayer1Networking = true;
					CombatLoaderMulti.isPlayer2Networking = false;
					
					// The server passes the same arguments as the hotseat branch. The client
					// reaches combat only through whatever the replicated transition manager does.
					sceneTransition.GetComponent<SceneTransitionManagerMulti>().ChangeToCombat(x, "eliminate enemies", false, level, P1Followers, P2Followers, HostGUI.instance.itemsListP1, HostGUI.instance.itemsListP2, false);
					
					loadingBattleLevel = true;
				}				
			}
		}
		
		// LEFT DIALOG
		int portraitWidth = (portraitResolution == PortraitResolution.Small)?(smallPortraitWidth):(tinyPortraitWidth);
		int portraitHeight = (portraitResolution == PortraitResolution.Small)?(smallPortraitHeight):(tinyPortraitHeight);
		// DisplayWindow draws the dialog frame and returns its size. Both pages and both bottom
		// bars are sized from that value on each call.
		Vector2 windowSize = guidrawer.DisplayWindow(true);
		int sizeX = (int)windowSize.x;
		int sizeY = (int)windowSize.y;
		
		// Each page takes half the window width, and the bottom bar height is taken off the page
		// height. For example, a 1200 by 800 window with bottomInfoBar 120 gives pages 600 wide
		// and 680 high.
		int pageWidth = sizeX / 2;
		int pageHeight = sizeY - bottomInfoBar;
		
		
		// Everything up to the matching EndGroup is drawn in coordinates relative to the left
		// page's top-left corner and is clipped to that page.
		GUI.BeginGroup(new Rect(0, 0, pageWidth, pageHeight));
		GUIStyle titleStyle = GUIStyleLibrary.Instance.headline28Style;
		// currentHeight is a running vertical cursor. Each section draws at it and then moves it
		// down by its own height plus margins.
		int currentHeight = 0;
		GUIContent title = new GUIContent(player1Name);
		// The title is sized with CalcSize so the label rectangle fits the player's name exactly.
		GUI.Label(new Rect(marginleft5, margintop5, titleStyle.CalcSize(title).x, titleStyle.CalcSize(title).y), title, titleStyle);
		// The trim line sits just under the title, at the title's top margin plus its measured
		// height.
		DrawTrimLine(pageWidth, margintop5 + (int)titleStyle.CalcSize(title).y, TrimBarDirection.Up, 5);
		
		// ------------------------
		// FOLLOWERS
		currentHeight = 3*margintop5 + (int)titleStyle.CalcSize(title).y + trimTopMiddle.height;
		
		// Translation keys are looked up with LanguagesSupported.en on every call, and the
		// translated text is measured before it is placed.
		String followers = _languageHandler.ShowTranslation("Followers", LanguagesSupported.en);;
		Rect rect = new Rect(marginleft5, currentHeight, headlineStyle.CalcSize(new GUIContent(followers)).x, headlineStyle.CalcSize(new GUIContent(followers)).y);
		GUI.Label(rect, new GUIContent(followers), headlineStyle);
		// After the header the cursor moves by the header's height plus 3 pixels, so the trim line
		// drawn next sits under the text.
		currentHeight += (int)headlineStyle.CalcSize(new GUIContent(followers)).y + 3;
		DrawTrimLine(pageWidth, currentHeight, TrimBarDirection.Up, 5);
		
		currentHeight += trimBottomMiddle.height + 2*margintop5;
		int massiveMarginLeft = pageWidth / 3;
		
		int portraitHorizMargin = 0;
		
		// Follower slots are laid out in rows of three. Slot i goes to column i % 3 and to row i /
		// 3, so with maxSlots 6 slots 0 to 2 form the first row and slots 3 to 5 the second.
		for(int i = 0; i < maxSlots; i++)
		{
			// The cursor moves down one slot height plus two margins at the start of each new row,
			// which is at i = 3, 6 and so on.
			if(i!=0 && i%3 == 0)
			{
				currentHeight += 2*margintop5 + characterSlotWidthHeight;
			}
			
			// Column x positions: the left column sits at a fixed inset of 2*marginleft5 + 32, the
			// middle one is centred on the page, and the right one mirrors the left inset from the
			// page's right edge less rightPageLeftOffset.
			if(i == 0 || i % 3 == 0)
			{
				portraitHorizMargin = 2*marginleft5 + (32);
			}
			else if(i == 1 || i % 3 == 1)
			{
				portraitHorizMargin = pageWidth /2 - characterSlotWidthHeight/2;
			}
			else
			{
				portraitHorizMargin = pageWidth - rightPageLeftOffset - characterSlotWidthHeight - 2*marginleft5 - (32);
			}
			
			// Only the first HostGUI.instance.maxUnits slots can be used. Later slots are drawn
			// with the locked texture and cannot be clicked.
			if(i < HostGUI.instance.maxUnits)
			{
				// followersPlayer1 must hold at least maxUnits entries, because it is indexed
				// directly for every usable slot.
				FollowerInfo f = followersPlayer1[i];
				
				// An empty slot is one whose follower type is None.
				if(f.type == FollowerType.None)
				{
					// The page that owns player 1 gets a clickable slot. In a networked client the
					// same slot is only a texture, so the client cannot select player 1's
					// followers.
					if(isMultiplayerHotseat || Network.isServer)
					{
						// The style is chosen by reference comparison with the selected follower,
						// so only the selected slot uses the highlighted empty style.
						if(GUI.Button(new Rect(portraitHorizMargin, currentHeight, characterSlotEmpty.normal.background.width, characterSlotEmpty.normal.background.height), string.Empty, f != lastSelectedFollowerPlayer1 ? characterSlotEmpty : characterSlotSelectedEmpty))
						{
							if(f.type == FollowerType.None)
							{
								// Choosing an empty follower moves the page to the Selection tab,
								// because the Equipment tab is disabled while the selected
								// follower's type is None.
								SwitchOptionP1(Options.Selection);
							}
							
							// Selecting a slot sets the follower that the Selection and Equipment
							// tabs below read and edit.
							lastSelectedFollowerPlayer1 = f;
							
							// A follower with no weapon yet gets the first entry of the current
							// shared lists, and only when those lists are non-empty, so the
							// Equipment tab has something to show.
							if(lastSelectedFollowerPlayer1.CurrentMeleeWeapon == null && weaponlistMelee.Count > 0)
							{
								lastSelectedFollowerPlayer1.CurrentMeleeWeapon = weaponlistMelee[0];
							}
							if(lastSelectedFollowerPlayer1.CurrentRangedWeapon == null && weaponlistRanged.Count > 0)
							{
								lastSelectedFollowerPlayer1.CurrentRangedWeapon = weaponlistRanged[0];
							}
							
						}
					}
					else
					{
						// Read-only view of an empty slot on the page the local machine does not
						// own.
						GUI.DrawTexture(new Rect(portraitHorizMargin, currentHeight, characterSlotEmpty.normal.background.width, characterSlotEmpty.normal.background.height), characterSlotEmpty.normal.background);
					}
				}
				else
				{
					// The slot rectangle takes the size of the empty-slot background for filled
					// slots too, so every slot has the same size.
					Rect rectCharacter = new Rect(portraitHorizMargin, currentHeight, characterSlotEmpty.normal.background.width, characterSlotEmpty.normal.background.height);
					// Both icons start as new blank textures, and the switches below replace them.
					// A rank or type that has no case here keeps the blank texture.
					Texture iconType = new Texture(), iconRank = new Texture();
					// Rank picks the small rank badge drawn at the slot's bottom-right corner.
					switch(f.rank)
					{
					case FollowerRank.Recruit:
						iconRank = GUIStyleLibrary.Instance.MultRankRecruitSmall;
						break;
					case FollowerRank.ManAtArms:
						iconRank = GUIStyleLibrary.Instance.MultRankManAtArmsSmall;
						break;
					case FollowerRank.Veteran:
						iconRank = GUIStyleLibrary.Instance.MultRankVeteranSmall;
						break;
					case FollowerRank.Sergeant:
						iconRank = GUIStyleLibrary.Instance.MultRankSergeantSmall;
						break;
					case FollowerRank.Lieutenant:
						iconRank = GUIStyleLibrary.Instance.MultRankTenienteSmall;
						break;
					}
					// Type picks the small class icon drawn at the slot's top-left corner.
					switch(f.type)
					{
					case FollowerType.Amazon:
						iconType = GUIStyleLibrary.Instance.MultTypeAmazonSmall;
						break;
					case FollowerType.Champion:
						iconType = GUIStyleLibrary.Instance.MultTypeChampionSmall;
						break;
					case FollowerType.Civilian:
						iconType = GUIStyleLibrary.Instance.MultTypeCivilianSmall;
						break;
					case FollowerType.Doctor:
						iconType = GUIStyleLibrary.Instance.MultTypeDoctorSmall;
						break;
					case FollowerType.Hunter:
						iconType = GUIStyleLibrary.Instance.MultTypeHunterSmall;
						break;
					case FollowerType.Scholar:
						iconType = GUIStyleLibrary.Instance.MultTypeScholarSmall;
						break;
					case FollowerType.Scout:
						iconType = GUIStyleLibrary.Instance.MultTypeScoutSmall;
						break;
					case FollowerType.Shaman:
						iconType = GUIStyleLibrary.Instance.MultTypeShamanSmall;
						break;
					case FollowerType.Soldier:
						iconType = GUIStyleLibrary.Instance.MultTypeSoldierSmall;
						break;
					case FollowerType.Trapper:
						iconType = GUIStyleLibrary.Instance.MultTypeTrapperSmall;
						break;
					case FollowerType.Warrior:
						iconType = GUIStyleLibrary.Instance.MultTypeWarriorSmall;
						break;
					}
					// The same ownership rule as for empty slots: only hotseat or the server may
					// click player 1's filled slots.
					if(isMultiplayerHotseat || Network.isServer)
					{
						// The highlighted filled style marks the selected follower, again by
						// reference comparison.
						if(GUI.Button(rectCharacter, string.Empty, f != lastSelectedFollowerPlayer1 ? characterSlotFilled : characterSlotSelectedFilled))
						{
							if(f.type == FollowerType.None)
							{
								SwitchOptionP1(Options.Selection);
							}
							lastSelectedFollowerPlayer1 = f;
							if(f.type != FollowerType.None)
							{
								// Selecting a filled follower rebuilds the weapon lists for player
								// 1. The loops below then find where the follower's current
								// weapons sit in those lists, so the selector arrows start from
								// the equipped weapon.
								GenerateAvailableWeaponsList("P1");
								int index = 0;
								// The loop stops at the first weapon whose type matches the
								// follower's melee weapon. If none matches, index ends equal to
								// the list count.
								foreach(Weapon we in weaponlistMelee)
								{
									if(we.type == lastSelectedFollowerPlayer1.CurrentMeleeWeapon.type)
										break;
									
									index++;
								}
								// meleeIndex and rangedIndex are shared fields, not kept per
								// follower, so they are only valid for the follower that was most
								// recently processed here.
								meleeIndex = index;
								index = 0;
								foreach(Weapon we in weaponlistRanged)
								{
									if(we.type == lastSelectedFollowerPlayer1.CurrentRangedWeapon.type)
										break;
									
									index++;
								}
								rangedIndex = index;
							}
							
							// The same fallback as for empty slots, taking the first weapon of
							// each list when the follower has none.
							if(lastSelectedFollowerPlayer1.CurrentMeleeWeapon == null && weaponlistMelee.Count > 0)
							{
								lastSelectedFollowerPlayer1.CurrentMeleeWeapon = weaponlistMelee[0];
							}
							if(lastSelectedFollowerPlayer1.CurrentRangedWeapon == null && weaponlistRanged.Count > 0)
							{
								lastSelectedFollowerPlayer1.CurrentRangedWeapon = weaponlistRanged[0];
							}
						}
					}
					else
					{
						// Read-only view of a filled slot for a networked client.
						GUI.DrawTexture(rectCharacter, characterSlotFilled.normal.background);
					}
					
					// The type icon is inset by two margins from the slot's top-left corner. The
					// rank icon is placed so its bottom-right sits two margins inside the slot's
					// bottom-right: x = slot left + characterSlotWidthHeight − icon width −
					// 2*marginleft5.
					GUI.DrawTexture(new Rect(rectCharacter.xMin + (2*marginleft5), rectCharacter.yMin + (2*margintop5), iconType.width, iconType.height), iconType);
					GUI.DrawTexture(new Rect(rectCharacter.xMin + characterSlotWidthHeight - iconRank.width - (2*marginleft5), rectCharacter.yMin + characterSlotWidthHeight - iconRank.height - (2*margintop5), iconRank.width, iconRank.height), iconRank);
					
				}
			}
			else
			{
				// A locked slot uses the empty-slot size with the library's locked texture and has
				// no button.
				GUI.DrawTexture (new Rect (portraitHorizMargin, currentHeight, characterSlotEmpty.normal.background.width, characterSlotEmpty.normal.background.height), GUIStyleLibrary.Instance.CharacterSlotLocked);
			}
			
			// This advance is overwritten at the top of the next iteration, where each column sets
			// its own x.
			portraitHorizMargin += massiveMarginLeft;
			
		}
		
		
		// After the loop the cursor is at the top of the last row, so one slot height and a margin
		// are added to move below it.
		currentHeight += characterSlotEmpty.normal.background.height + margintop5;
		DrawTrimLine(pageWidth, currentHeight, TrimBarDirection.Up, 5);
		
		
		// Tabs and their contents appear only on the page the local machine edits. A networked
		// client sees player 1's page with just its slots.
		if(isMultiplayerHotseat || Network.isServer)
		{
			currentHeight += trimTopMiddle.height + margintop5;
			int leftMarginEquipment = 2 * marginleft5;
			// One tab per buttonLabel entry, laid left to right. Clicks are handled by the label
			// text, so the labels must be exactly Selection and Equipment for their cases to fire.
			for(int i = 0; i < numButton; i++)
			{
				// The Equipment tab is shown at half alpha and its click result is ignored while
				// the selected follower's type is None.
				if(buttonLabel[i] == "Equipment" && lastSelectedFollowerPlayer1.type == FollowerType.None)
				{
					// GUI.color is saved and restored around the faded tab so the alpha change
					// does not reach later controls.
					Color oldColorbgGui = GUI.color;
					GUI.color = new Color(oldColorbgGui.r, oldColorbgGui.g, oldColorbgGui.b, 0.5f);
					GUI.Button(new Rect(leftMarginEquipment, currentHeight, GUIStyleLibrary.Instance.tabGUIStyleNormal.normal.background.width, GUIStyleLibrary.Instance.tabGUIStyleNormal.normal.background.height), _languageHandler.ShowTranslation(buttonLabel[i], LanguagesSupported.en), tabStyleOff);
					GUI.color = oldColorbgGui;
				}
				else if(GUI.Button(new Rect(leftMarginEquipment, currentHeight, ((i == activeTabP1) ? (GUIStyleLibrary.Instance.tabGUIStyleActive.normal.background.width) : (GUIStyleLibrary.Instance.tabGUIStyleNormal.normal.background.width)), (i == activeTabP1) ? (GUIStyleLibrary.Instance.tabGUIStyleActive.normal.background.height) : (GUIStyleLibrary.Instance.tabGUIStyleNormal.normal.background.height)), _languageHandler.ShowTranslation(buttonLabel[i], LanguagesSupported.en), (i == activeTabP1) ? (GUIStyleLibrary.Instance.tabGUIStyleActive) : (GUIStyleLibrary.Instance.tabGUIStyleNormal)))
				{
					// The active tab, matched by index against activeTabP1, uses the active style
					// and its own background size. The others use the normal style.
					switch(buttonLabel[i])
					{
					case "Selection":
						SwitchOptionP1(Options.Selection);
						break;
					case "Equipment":
						// Clicking Equipment again while it is already open does nothing, so the
						// weapon lists are only regenerated on entering the tab.
						if(selectedOptionP1 != Options.Equipment)
						{
							SwitchOptionP1(Options.Equipment);
							// GenerateAvailableWeaponsServer gets false when the follower already
							// has both weapons and true when either is missing.
							if(lastSelectedFollowerPlayer1.CurrentMeleeWeapon != null && lastSelectedFollowerPlayer1.CurrentRangedWeapon != null)
							{
								GenerateAvailableWeaponsServer(false);
							}
							else
							{
								GenerateAvailableWeaponsServer(true);
							}
						}
						break;
					}
				}
				// The x step uses the normal tab width plus a margin even for the active tab, so
				// tab positions do not move when the active tab changes.
				leftMarginEquipment += GUIStyleLibrary.Instance.tabGUIStyleNormal.normal.background.width + marginleft5;
			}		
			// The trim line under the tabs sits a margin above the bottom of a normal tab.
			currentHeight += GUIStyleLibrary.Instance.tabGUIStyleNormal.normal.background.height - margintop5;
			DrawTrimLine(pageWidth, currentHeight, TrimBarDirection.Up, 5);
			
			currentHeight += margintop5 + trimBottomMiddle.height;
			// Only the open tab's body is drawn. selectedOptionP1 is changed through
			// SwitchOptionP1.
			switch(selectedOptionP1)
			{
			case Options.Selection:
				
				currentHeight += margintop5;
				
				// The page's Selection body holds the class grid first and then the rank row.
				String type = _languageHandler.ShowTranslation("Class", LanguagesSupported.en);;
				rect = new Rect(marginleft5, currentHeight, headlineStyle.CalcSize(new GUIContent(type)).x, headlineStyle.CalcSize(new GUIContent(type)).y);
				
				
				GUI.Label(rect, new GUIContent(type), headlineStyle);
				currentHeight += (int)headlineStyle.CalcSize(new GUIContent(type)).y + 3;
				
				DrawTrimLine(pageWidth, currentHeight, TrimBarDirection.Up, 5);
				
				currentHeight += trimBottomMiddle.height + margintop5;
				
				
				
				// Width of one class column. For example, pageWidth 600, marginleft5 5 and
				// maxColumnstype 4 give (600 − 20) / 4 = 145 pixels.
				int divColumnType = (pageWidth - 4*marginleft5)/maxColumnstype;
				
				int horizMargin = marginleft5;
				int indexColumn2 = 0;
				
				// The grid lists every FollowerType value in the enum's declared order except
				// Player.
				foreach(FollowerType x in System.Enum.GetValues(typeof(FollowerType)))
				{
					if(x == FollowerType.Player)
					{
						continue;
					}
					
					// After every maxColumnstype entries the cursor moves down one icon height
					// plus a margin and x returns to the left margin. Player is skipped before
					// indexColumn2 is counted, so it leaves no gap.
					if(indexColumn2 != 0 && indexColumn2 % maxColumnstype == 0)
					{
						currentHeight += (GUIStyleLibrary.Instance.AmazonIconType.height + margintop5);
						horizMargin = marginleft5;
					}
					
					// As with the slot icons, these start blank and each case sets both textures.
					Texture iconNormal = new Texture(), iconSelected = new Texture();
					string label = string.Empty;
					// A greyed class cannot be chosen. With
					// HostGUI.instance.selectedunitTypesIndex 1, Amazon, Champion, Civilian,
					// Shaman, Trapper and Warrior are greyed. With 2, Doctor, Hunter, Scholar,
					// Scout and Soldier are greyed. With 3, Amazon and Champion are greyed. None
					// is never greyed.
					bool isGrey = false;
					switch(x)
					{	
					// The label holds a translation key, not display text. It is translated when
					// the name beside the icon is drawn.
					case FollowerType.None:
						label = "None";
						iconNormal = (Texture2D)GUIStyleLibrary.Instance.NoneIconType;
						iconSelected = (Texture2D)GUIStyleLibrary.Instance.NoneIconTypeSelected;
						break;
					case FollowerType.Amazon:
						label = "Amazon";
						if(HostGUI.instance.selectedunitTypesIndex == 3)
						{
							isGrey = true;
						}
						
						if(HostGUI.instance.selectedunitTypesIndex == 1)
						{
							isGrey = true;
						}
						iconNormal = (Texture2D)GUIStyleLibrary.Instance.AmazonIconType;
						iconSelected = (Texture2D)GUIStyleLibrary.Instance.AmazonIconTypeSelected;
						break;
					case FollowerType.Champion:
						label = "Champion";
						
						if(HostGUI.instance.selectedunitTypesIndex == 3)
						{
							isGrey = true;
						}
						
						if(HostGUI.instance.selectedunitTypesIndex == 1)
						{
							isGrey = true;
						}
						iconNormal = (Texture2D)GUIStyleLibrary.Instance.ChampionIconType;
						iconSelected = (Texture2D)GUIStyleLibrary.Instance.ChampionIconTypeSelected;
						break;
					case FollowerType.Civilian:
						label = "Civilian";
						
						if(HostGUI.instance.selectedunitTypesIndex == 1)
						{
							isGrey = true;
						}
						iconNormal = (Texture2D)GUIStyleLibrary.Instance.CivilianIconType;
						iconSelected = (Texture2D)GUIStyleLibrary.Instance.CivilianIconTypeSelected;
						break;
					case FollowerType.Doctor:
						
						label = "Doctor";
						
						if(HostGUI.instance.selectedunitTypesIndex == 2)
						{
							isGrey = true;
						}
						iconNormal = (Texture2D)GUIStyleLibrary.Instance.DoctorIconType;
						iconSelected = (Texture2D)GUIStyleLibrary.Instance.DoctorIconTypeSelected;
						break;
					case FollowerType.Hunter:
						
						label = "Hunter";
						
						if(HostGUI.instance.selectedunitTypesIndex == 2)
						{
							isGrey = true;
						}
						iconNormal = (Texture2D)GUIStyleLibrary.Instance.HunterIconType;
						iconSelected = (Texture2D)GUIStyleLibrary.Instance.HunterIconTypeSelected;
						break;
					case FollowerType.Scholar:
						
						label = "Scholar";
						
						if(HostGUI.instance.selectedunitTypesIndex == 2)
						{
							isGrey = true;
						}
						iconNormal = (Texture2D)GUIStyleLibrary.Instance.ScholarIconType;
						iconSelected = (Texture2D)GUIStyleLibrary.Instance.ScholarIconTypeSelected;
						break;
					case FollowerType.Scout:
						
						label = "Scout";
						
						if(HostGUI.instance.selectedunitTypesIndex == 2)
						{
							isGrey = true;
						}
						iconNormal = (Texture2D)GUIStyleLibrary.Instance.ScoutIconType;
						iconSelected = (Texture2D)GUIStyleLibrary.Instance.ScoutIconTypeSelected;
						break;
					case FollowerType.Shaman:
						
						if(HostGUI.instance.selectedunitTypesIndex == 1)
						{
							isGrey = true;
						}
						
						label = "Shaman";
						iconNormal = (Texture2D)GUIStyleLibrary.Instance.ShamanIconType;
						iconSelected = (Texture2D)GUIStyleLibrary.Instance.ShamanIconTypeSelected;
						break;
					case FollowerType.Soldier:
						
						label = "Soldier";
						
						if(HostGUI.instance.selectedunitTypesIndex == 2)
						{
							isGrey = true;
						}
						iconNormal = (Texture2D)GUIStyleLibrary.Instance.SoldierIconType;
						iconSelected = (Texture2D)GUIStyleLibrary.Instance.SoldierIconTypeSelected;
						break;
					case FollowerType.Trapper:
						label = "Trapper";
						
						if(HostGUI.instance.selectedunitTypesIndex == 1)
						{
							isGrey = true;
						}
						iconNormal = (Texture2D)GUIStyleLibrary.Instance.TrapperIconType;
						iconSelected = (Texture2D)GUIStyleLibrary.Instance.TrapperIconTypeSelected;
						break;
					case FollowerType.Warrior:
						
						if(HostGUI.instance.selectedunitTypesIndex == 1)
						{
							isGrey = true;
						}
						
						label = "Warrior";
						iconNormal = (Texture2D)GUIStyleLibrary.Instance.WarriorIconType;
						iconSelected = (Texture2D)GUIStyleLibrary.Instance.WarriorIconTypeSelected;
						break;
					}
					// Every class button is sized from the Warrior icon, so all class icons are
					// expected to share that size.
					Rect rectButtonType = new Rect(horizMargin, currentHeight, GUIStyleLibrary.Instance.WarriorIconType.width, GUIStyleLibrary.Instance.WarriorIconType.height);
					
					// buttonTypeStyle is one shared style whose backgrounds are rewritten for each
					// class on each call. That is why every branch below sets all three states,
					// since the previous class's textures would otherwise remain.
					Color oldColor = GUI.color;
					
					// A greyed class is drawn at half alpha with the normal icon in every state,
					// so hovering gives no feedback.
					if(isGrey)
					{
						GUI.color = new Color(oldColor.r, oldColor.g, oldColor.b, 0.5f);
						buttonTypeStyle.normal.background = (Texture2D)iconNormal;
						buttonTypeStyle.hover.background = (Texture2D)iconNormal;
						buttonTypeStyle.active.background = (Texture2D)iconNormal;
					}
					else if(lastSelectedFollowerPlayer1.type == x)
					{
						// The currently chosen class is tinted yellow and shows its selected icon
						// in every state.
						GUI.color = GUIStyleLibrary.Instance.TextColorYellow;
						buttonTypeStyle.normal.background = (Texture2D)iconSelected;
						buttonTypeStyle.hover.background = (Texture2D)iconSelected;
						buttonTypeStyle.active.background = (Texture2D)iconSelected;
					}
					else
					{
						// Any other class shows the normal icon and switches to the selected icon
						// on hover and press.
						buttonTypeStyle.normal.background = (Texture2D)iconNormal;
						buttonTypeStyle.hover.background = (Texture2D)iconSelected;
						buttonTypeStyle.active.background = (Texture2D)iconSelected;
					}
					// This label goes through LanguageHandler.Instance rather than the cached
					// _languageHandler field.
					GUIContent typeName = new GUIContent(LanguageHandler.Instance.ShowTranslation(label, LanguagesSupported.en));
					// The name sits just right of the icon and is centred on it vertically: y =
					// icon top + icon height / 2 − text height / 2.
					GUI.Label(new Rect(rectButtonType.xMax + marginleft5, rectButtonType.yMin + GUIStyleLibrary.Instance.WarriorIconType.height/2 - GUIStyleLibrary.Instance.headline14SerifStyle.CalcSize(typeName).y/2, GUIStyleLibrary.Instance.headline14SerifStyle.CalcSize(typeName).x, GUIStyleLibrary.Instance.headline14SerifStyle.CalcSize(typeName).y), 
					          typeName, GUIStyleLibrary.Instance.headline14SerifStyle);
					// Color is restored right after the name is drawn, so the yellow tint and half
					// alpha set above apply only to the name. The greyed icon sets its alpha again
					// when it is drawn.
					GUI.color = oldColor;
					// labelRect covers the text plus one margin, starting at the icon's right
					// edge, so clicking the class name works like clicking its icon.
					Rect labelRect = new Rect(rectButtonType.xMax, rectButtonType.yMin + GUIStyleLibrary.Instance.WarriorIconType.height/2 - GUIStyleLibrary.Instance.headline14SerifStyle.CalcSize(typeName).y/2, GUIStyleLibrary.Instance.headline14SerifStyle.CalcSize(typeName).x + marginleft5, GUIStyleLibrary.Instance.headline14SerifStyle.CalcSize(typeName).y);
					
					// This hit test is manual because a label does not respond to clicks. Hovering
					// the name also shows the selected icon on the button drawn below.
					if(isGrey == false && labelRect.Contains(Event.current.mousePosition))
					{
						buttonTypeStyle.normal.background = (Texture2D)iconSelected;
						// Only a left mouse-down over the name selects the class.
						if(Event.current.type == EventType.mouseDown && Event.current.button == 0)
						{
							// FindGameObjectWithTag returns null when no object is tagged HUD, and
							// reading audio from it would then throw, so a HUD-tagged object must
							// exist. The sound plays only when that object has an AudioSource.
							if(GameObject.FindGameObjectWithTag("HUD").audio != null)
							{
								GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundDialogChoice);
							}
							
							// Changing to a different class resets the follower's equipment and
							// weapons through ResetEquipmentNWeaponsServer. Choosing the same
							// class again keeps them.
							if(lastSelectedFollowerPlayer1.type != x)
							{
								lastSelectedFollowerPlayer1.type = x;
								ResetEquipmentNWeaponsServer();
							}
							else
							{
								lastSelectedFollowerPlayer1.type = x;
							}
							
							// Unlike a click on the icon, a click on the name also regenerates the
							// weapon lists with true.
							GenerateAvailableWeaponsServer(true);
							// In network play the other peers get the class name and the
							// follower's position in followersPlayer1. IndexOf returns −1 if the
							// selected follower is not in that list.
							if(!(isMultiplayerHotseat))
							{
								networkView.RPC("ServerUpdatesType", RPCMode.Others, x.ToString(), followersPlayer1.IndexOf(lastSelectedFollowerPlayer1));
							}
							// Choosing None recomputes the XP cost as for the Recruit rank, with
							// true marking player 1.
							if(x == FollowerType.None)
							{
								CalculateAndAssignXPCost(FollowerRank.Recruit, lastSelectedFollowerPlayer1, true);
							}
						}
						
					}
					
					// A greyed class is drawn as a plain texture, not a button, so its icon cannot
					// be clicked.
					if(isGrey)
					{
						GUI.color = new Color(oldColor.r, oldColor.g, oldColor.b, 0.5f);
						GUI.DrawTexture(rectButtonType, buttonTypeStyle.normal.background);
						GUI.color = oldColor;
					}
					else if(GUI.Button(rectButtonType, new GUIContent(), buttonTypeStyle))
					{
						// A click on the icon follows the same rules as a click on the name,
						// except that it does not regenerate the weapon lists.
						if(lastSelectedFollowerPlayer1.type != x)
						{
							lastSelectedFollowerPlayer1.type = x;
							ResetEquipmentNWeaponsServer();
						}
						else
						{
							lastSelectedFollowerPlayer1.type = x;
						}
						if(!(isMultiplayerHotseat))
						{
							networkView.RPC("ServerUpdatesType", RPCMode.Others, x.ToString(), followersPlayer1.IndexOf(lastSelectedFollowerPlayer1));
						}
						if(x == FollowerType.None)
						{
							CalculateAndAssignXPCost(FollowerRank.Recruit, lastSelectedFollowerPlayer1, true);
						}
					}
					
					// Move right by one column. indexColumn2 counts the drawn classes for the row
					// wrap above.
					horizMargin += divColumnType;
					indexColumn2++;
				}
				
				// The cursor moves past the grid by one infoStyle text height of the Class header
				// plus four margins. That text height is measured with a different style from the
				// one the header was drawn in.
				currentHeight += (int)infoStyle.CalcSize(new GUIContent(type)).y + 4 * margintop5;
				
				
				
				DrawTrimLine(pageWidth, currentHeight, TrimBarDirection.Up, 5);
				
				currentHeight += 4 * margintop5;
				
				// The rank section follows: a header, a trim line, and then one row of five rank
				// icons.
				String rankMult = _languageHandler.ShowTranslation("RankMult", LanguagesSupported.en);;
				rect = new Rect(marginleft5, currentHeight, headlineStyle.CalcSize(new GUIContent(rankMult)).x, headlineStyle.CalcSize(new GUIContent(rankMult)).y);
				GUI.Label(rect, new GUIContent(rankMult), headlineStyle);
				currentHeight += (int)headlineStyle.CalcSize(new GUIContent(rankMult)).y + margintop5;
				
				DrawTrimLine(pageWidth, currentHeight, TrimBarDirection.Up, 5);
				
				currentHeight += trimBottomMiddle.height + margintop5;
				
				// All five rank icons share this y, so later cursor changes do not affect the row.
				int currentHeightFinal = currentHeight;
				// A trim bar runs behind the row, from one iconAbilityWidth in from the left to
				// one iconAbilityWidth short of the page's usable right edge, centred on
				// iconAbilityHeight.
				GUI.DrawTexture(new Rect(iconAbilityWidth, currentHeightFinal + iconAbilityHeight/2 - trimBottomMiddle.height/2, pageWidth - rightPageLeftOffset - iconAbilityWidth*2, trimBottomMiddle.height), trimBottomMiddle);
				
				// These off textures are used only to size the ManAtArms through Lieutenant icon
				// rectangles.
				Texture2D manAtArms = (Texture2D)GUIStyleLibrary.Instance.RankLargeManAtArmsOff;
				Texture2D veteran = (Texture2D)GUIStyleLibrary.Instance.RankLargeVeteranOff;
				Texture2D sergeant = (Texture2D)GUIStyleLibrary.Instance.RankLargeSergeantOff;
				Texture2D lieutenant = (Texture2D)GUIStyleLibrary.Instance.RankLargeTenienteOff;
				
				// The icons sit at 10, 30, 50, 70 and 90 percent of the usable width, each shifted
				// left by half of iconAbilityWidth. With a usable width of 560 and
				// iconAbilityWidth 64 the x values are 24, 136, 248, 360 and 472.
				Rect rectIcon = new Rect((pageWidth - rightPageLeftOffset)*0.1f - iconAbilityWidth/2, currentHeightFinal, GUIStyleLibrary.Instance.RankLargeRecruitOn.width, GUIStyleLibrary.Instance.RankLargeRecruitOn.height);
				
				// Recruit has no XP or maxRank test. It is off for a None follower, a button when
				// the follower has a higher rank, and shown as selected otherwise.
				if(lastSelectedFollowerPlayer1.type == FollowerType.None)
				{
					GUI.DrawTexture(rectIcon, GUIStyleLibrary.Instance.RankLargeRecruitOff);
				}
				else if(lastSelectedFollowerPlayer1.rank != FollowerRank.Recruit)
				{
					if(GUI.Button(rectIcon, string.Empty, GUIStyleLibrary.Instance.RankLargeRecruitButton))
					{
						if(GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonTap);
						}
						// A change of rank resets the follower's equipment before the new XP cost
						// is assigned.
						if(lastSelectedFollowerPlayer1.rank != FollowerRank.Recruit)
						{
							ResetEquipmentServer();
						}
						
						// The true argument marks player 1's side. Player 2's page passes false.
						CalculateAndAssignXPCost(FollowerRank.Recruit, lastSelectedFollowerPlayer1, true);
						
						if(!(isMultiplayerHotseat))
						{
							// Other peers get the rank's enum name and the follower's list
							// position.
							networkView.RPC ("ServerUpdatesRank", RPCMode.Others, FollowerRank.Recruit.ToString(), followersPlayer1.IndexOf(lastSelectedFollowerPlayer1));
						}
					}
				}
				else
				{
					GUI.DrawTexture(rectIcon, GUIStyleLibrary.Instance.RankLargeRecruitSelected);
				}
				
				// Hovering any rank icon sets a tooltip that joins the rank's text with the
				// promotion ability for the follower's current class.
				if(rectIcon.Contains(Event.current.mousePosition))
				{
					tooltiptext = _languageHandler.ShowTranslation("rankRecruitFull", LanguagesSupported.en) + tooltipsbase.GetPromotionAbility(lastSelectedFollowerPlayer1.type, FollowerRank.Recruit);
				}
				
				rectIcon = new Rect((pageWidth - rightPageLeftOffset)*0.3f - iconAbilityWidth/2, currentHeightFinal, manAtArms.width, manAtArms.height);
				
				// The rank is off when the total after the change would exceed the budget,
				// computed as this rank's promotion cost plus acumulatedXPCostP1 minus
				// CurrentRankCost of the follower. For example, maxXP 100, accumulated 60, current
				// value 20 and a cost of 50 give 90, so the rank is available. A cost of 70 gives
				// 110, so it is off.
				if(lastSelectedFollowerPlayer1.type == FollowerType.None || HostGUI.instance.maxXP < (promotionCostManAtArms + acumulatedXPCostP1) - CurrentRankCost(lastSelectedFollowerPlayer1))
				{
					GUI.DrawTexture(rectIcon, GUIStyleLibrary.Instance.RankLargeManAtArmsOff);
				}
				else if(lastSelectedFollowerPlayer1.rank == FollowerRank.ManAtArms)
				{
					// The budget test runs first, so whenever it fails the icon of the follower's
					// current rank is also drawn as off.
					GUI.DrawTexture(rectIcon, GUIStyleLibrary.Instance.RankLargeManAtArmsSelected);
				}
				else if(HostGUI.instance.maxRank >= 1)
				{
					// A rank can be bought only up to HostGUI.instance.maxRank: ManAtArms needs at
					// least 1, Veteran 2, Sergeant 3, and Lieutenant exactly 4.
					if(GUI.Button(rectIcon, string.Empty, GUIStyleLibrary.Instance.RankLargeManAtArmsButton))
					{
						if(GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonTap);
						}
						if(lastSelectedFollowerPlayer1.rank != FollowerRank.ManAtArms)
						{
							ResetEquipmentServer();
						}
						CalculateAndAssignXPCost(FollowerRank.ManAtArms, lastSelectedFollowerPlayer1, true);
						if(!(isMultiplayerHotseat))
						{
							networkView.RPC ("ServerUpdatesRank", RPCMode.Others, FollowerRank.ManAtArms.ToString(), followersPlayer1.IndexOf(lastSelectedFollowerPlayer1));
						}
					}
				}
				else
				{
					// Affordable but above maxRank, so the rank is shown as off and cannot be
					// clicked.
					GUI.DrawTexture(rectIcon, GUIStyleLibrary.Instance.RankLargeManAtArmsOff);
				}
				
				// This tooltip uses the multiplayer key for ManAtArms, while Recruit uses its
				// plain key.
				if(rectIcon.Contains(Event.current.mousePosition))
				{
					tooltiptext = _languageHandler.ShowTranslation("rankManAtArmsFullMult", LanguagesSupported.en) + tooltipsbase.GetPromotionAbility(lastSelectedFollowerPlayer1.type, FollowerRank.ManAtArms);
				}
				
				
				
				rectIcon = new Rect((pageWidth - rightPageLeftOffset)*0.5f - iconAbilityWidth/2, currentHeightFinal, veteran.width, veteran.height);
				
				// Veteran follows the same three steps with promotionCostVeteran: budget test,
				// current rank, then the maxRank check.
				if(lastSelectedFollowerPlayer1.type == FollowerType.None || HostGUI.instance.maxXP <(promotionCostVeteran + acumulatedXPCostP1) - CurrentRankCost(lastSelectedFollowerPlayer1))
				{
					GUI.DrawTexture(rectIcon, GUIStyleLibrary.Instance.RankLargeVeteranOff);
				}
				else if(lastSelectedFollowerPlayer1.rank == FollowerRank.Veteran)
				{
					GUI.DrawTexture(rectIcon, GUIStyleLibrary.Instance.RankLargeVeteranSelected);
				}
				else if(HostGUI.instance.maxRank >= 2)
				{
					if(GUI.Button(rectIcon, string.Empty, GUIStyleLibrary.Instance.RankLargeVeteranButton))
					{
						if(GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonTap);
						}
						if(lastSelectedFollowerPlayer1.rank != FollowerRank.Veteran)
						{
							ResetEquipmentServer();
						}
						CalculateAndAssignXPCost(FollowerRank.Veteran, lastSelectedFollowerPlayer1, true);
						if(!(isMultiplayerHotseat))
						{
							networkView.RPC ("ServerUpdatesRank", RPCMode.Others, FollowerRank.Veteran.ToString(), followersPlayer1.IndexOf(lastSelectedFollowerPlayer1));
						}
					}
				}
				else
				{
					GUI.DrawTexture(rectIcon, GUIStyleLibrary.Instance.RankLargeVeteranOff);
				}
				
				if(rectIcon.Contains(Event.current.mousePosition))
				{
					tooltiptext = _languageHandler.ShowTranslation("rankVeteranFullMult", LanguagesSupported.en) + tooltipsbase.GetPromotionAbility(lastSelectedFollowerPlayer1.type, FollowerRank.Veteran);
				}
				
				rectIcon = new Rect((pageWidth - rightPageLeftOffset)*0.7f - iconAbilityWidth/2, currentHeightFinal, sergeant.width, sergeant.height);
				
				// Sergeant follows the same three steps with promotionCostSergeant.
				if(lastSelectedFollowerPlayer1.type == FollowerType.None || HostGUI.instance.maxXP < (promotionCostSergeant + acumulatedXPCostP1) - CurrentRankCost(lastSelectedFollowerPlayer1))
				{
					GUI.DrawTexture(rectIcon, GUIStyleLibrary.Instance.RankLargeSergeantOff);
				}
				else if(lastSelectedFollowerPlayer1.rank == FollowerRank.Sergeant)
				{
					GUI.DrawTexture(rectIcon, GUIStyleLibrary.Instance.RankLargeSergeantSelected);
				}
				else if(HostGUI.instance.maxRank >= 3)
				{
					if(GUI.Button(rectIcon, string.Empty, GUIStyleLibrary.Instance.RankLargeSergeantButton))
					{
						if(GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonTap);
						}
						if(lastSelectedFollowerPlayer1.rank != FollowerRank.Sergeant)
						{
							ResetEquipmentServer();
						}
						CalculateAndAssignXPCost(FollowerRank.Sergeant, lastSelectedFollowerPlayer1, true);
						if(!(isMultiplayerHotseat))
						{
							networkView.RPC ("ServerUpdatesRank", RPCMode.Others, FollowerRank.Sergeant.ToString(), followersPlayer1.IndexOf(lastSelectedFollowerPlayer1));
						}
					}
				}
				else
				{
					GUI.DrawTexture(rectIcon, GUIStyleLibrary.Instance.RankLargeSergeantOff);
				}
				
				if(rectIcon.Contains(Event.current.mousePosition))
				{
					tooltiptext = _languageHandler.ShowTranslation("rankSergeantFullMult", LanguagesSupported.en) + tooltipsbase.GetPromotionAbility(lastSelectedFollowerPlayer1.type, FollowerRank.Sergeant);
				}
				
				rectIcon = new Rect((pageWidth - rightPageLeftOffset)*0.9f - iconAbilityWidth/2, currentHeightFinal, lieutenant.width, lieutenant.height);
				
				// Lieutenant follows the same three steps with promotionCostLieutenant.
				if(lastSelectedFollowerPlayer1.type == FollowerType.None || HostGUI.instance.maxXP < (promotionCostLieutenant + acumulatedXPCostP1) - CurrentRankCost(lastSelectedFollowerPlayer1))
				{
					GUI.DrawTexture(rectIcon, GUIStyleLibrary.Instance.RankLargeTenienteOff);
				}
				else if(lastSelectedFollowerPlayer1.rank == FollowerRank.Lieutenant)
				{
					GUI.DrawTexture(rectIcon, GUIStyleLibrary.Instance.RankLargeTenienteSelected);
				}
				else if(HostGUI.instance.maxRank == 4)
				{
					// Unlike the lower ranks, Lieutenant's test is an equality, so it is clickable
					// only when maxRank is exactly 4.
					if(GUI.Button(rectIcon, string.Empty, GUIStyleLibrary.Instance.RankLargeTenienteButton))
					{
						if(GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonTap);
						}
						if(lastSelectedFollowerPlayer1.rank != FollowerRank.Lieutenant)
						{
							ResetEquipmentServer();
						}
						CalculateAndAssignXPCost(FollowerRank.Lieutenant, lastSelectedFollowerPlayer1, true);
						if(!(isMultiplayerHotseat))
						{
							networkView.RPC ("ServerUpdatesRank", RPCMode.Others, FollowerRank.Lieutenant.ToString(), followersPlayer1.IndexOf(lastSelectedFollowerPlayer1));
						}
					}
				}
				else
				{
					GUI.DrawTexture(rectIcon, GUIStyleLibrary.Instance.RankLargeTenienteOff);
				}
				
				if(rectIcon.Contains(Event.current.mousePosition))
				{
					tooltiptext = _languageHandler.ShowTranslation("rankLieutenantFullMult", LanguagesSupported.en) + tooltipsbase.GetPromotionAbility(lastSelectedFollowerPlayer1.type, FollowerRank.Lieutenant);
				}

				break;

			// The Equipment body has three rows: melee and ranged, each with a weapon selector,
			// slot boxes, plus and minus buttons and three band labels, then a defence row of slot
			// boxes only.
			case Options.Equipment:
				//Melee
				
				int currentHeightMelee = margintop5 + currentHeight + (int)labelsEquipmentStyle.CalcSize(new GUIContent("T")).y + 4;
				
				
				// Left x of the weapon icon column. The left selector arrow starts half of
				// rankIconRealHeigh left of it.
				int horizMarginMelee = marginleft5 * 6;
				
				// The weapon icon rectangle takes the armour icon's size for all three rows.
				Rect rectIconMelee = new Rect(horizMarginMelee, currentHeightMelee, GUIStyleLibrary.Instance.EquipmentIconArmour.width, GUIStyleLibrary.Instance.EquipmentIconArmour.height);
				
				// The arrows sit half of rankIconRealHeigh either side of the icon's left edge and
				// are centred vertically on rankIconRealHeigh, not on the icon texture.
				Rect rectMeleeWeaponSelectorLeft =  new Rect(horizMarginMelee - rankIconRealHeigh/2, currentHeightMelee + rankIconRealHeigh/2 - GUIStyleLibrary.Instance.weaponSelectorLeftStyle.normal.background.height/2, GUIStyleLibrary.Instance.weaponSelectorLeftStyle.normal.background.width, GUIStyleLibrary.Instance.weaponSelectorLeftStyle.normal.background.height);
				Rect rectMeleeWeaponSelectorRight =  new Rect(horizMarginMelee + rankIconRealHeigh/2, currentHeightMelee + rankIconRealHeigh/2 - GUIStyleLibrary.Instance.weaponSelectorLeftStyle.normal.background.height/2, GUIStyleLibrary.Instance.weaponSelectorRightStyle.normal.background.width, GUIStyleLibrary.Instance.weaponSelectorRightStyle.normal.background.height);
				
				// In hotseat the weapon lists and indices are shared by both pages, so they are
				// rebuilt here for player 1's follower before use.
				if(isMultiplayerHotseat)
				{
					SyncHotseatWeaponLists("P1", lastSelectedFollowerPlayer1);
				}
				// With exactly one melee weapon the arrows are drawn greyed and their clicks are
				// ignored. The follower is set to that weapon on every call that reaches this
				// point, and in network play the RPC with index 0 is sent each time as well.
				if(weaponlistMelee.Count == 1)
				{
					GUI.Button(rectMeleeWeaponSelectorRight, string.Empty, GUIStyleLibrary.Instance.weaponSelectorRightStyleGrayed);
					GUI.Button(rectMeleeWeaponSelectorLeft, string.Empty, GUIStyleLibrary.Instance.weaponSelectorLeftStyleGrayed);
					lastSelectedFollowerPlayer1.CurrentMeleeWeapon = weaponlistMelee[0];
						if(!(isMultiplayerHotseat))
						{
							networkView.RPC ("ServerUpdatesMeleeWeapon", RPCMode.Others, 0, followersPlayer1.IndexOf(lastSelectedFollowerPlayer1));
						}
				}
				else
				{
					// Right arrow: step forward and wrap with modulo. With 3 weapons, index 2
					// becomes 3 and then 3 % 3 = 0.
					if(GUI.Button(rectMeleeWeaponSelectorRight, string.Empty, GUIStyleLibrary.Instance.weaponSelectorRightStyle))
					{
						if(GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundInventoryItemEquip);
						}
						meleeIndex++;
						lastSelectedFollowerPlayer1.CurrentMeleeWeapon = weaponlistMelee[meleeIndex = (meleeIndex % weaponlistMelee.Count)];
						if(!(isMultiplayerHotseat))
						{
							networkView.RPC ("ServerUpdatesMeleeWeapon", RPCMode.Others, meleeIndex, followersPlayer1.IndexOf(lastSelectedFollowerPlayer1));
						}
					}
					// Left arrow: step back and wrap to the end. With 3 weapons, index 0 becomes
					// −1 and is then set to 2. The modulo that follows leaves an in-range value
					// unchanged.
					if(GUI.Button(rectMeleeWeaponSelectorLeft, string.Empty, GUIStyleLibrary.Instance.weaponSelectorLeftStyle))
					{
						if(GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundInventoryItemEquip);
						}
						meleeIndex--;
						if(meleeIndex < 0)
						{
							meleeIndex = weaponlistMelee.Count - 1;
						}
						lastSelectedFollowerPlayer1.CurrentMeleeWeapon = weaponlistMelee[meleeIndex = (meleeIndex % weaponlistMelee.Count)];
						if(!(isMultiplayerHotseat))
						{
							networkView.RPC ("ServerUpdatesMeleeWeapon", RPCMode.Others, meleeIndex, followersPlayer1.IndexOf(lastSelectedFollowerPlayer1));
						}
					}
				}				
				
				// The header is centred on the icon: x = icon left + rankIconRealHeigh / 2 − text
				// width / 2, placed one text height plus two margins above the icon.
				GUIContent headerContentMelee = new GUIContent(_languageHandler.ShowTranslation("Melee", LanguagesSupported.en));
				GUI.Label(new Rect(rectIconMelee.xMin + rankIconRealHeigh/2 - headersEquipmentStyle.CalcSize(headerContentMelee).x / 2, rectIconMelee.yMin - headersEquipmentStyle.CalcSize(headerContentMelee).y - 2*marginleft5, headersEquipmentStyle.CalcSize(headerContentMelee).x , headersEquipmentStyle.CalcSize(headerContentMelee).y), headerContentMelee, headersEquipmentStyle);
				
				// The follower's melee weapon must be non-null by now, because its icon is read
				// directly.
				GUI.DrawTexture(rectIconMelee, lastSelectedFollowerPlayer1.CurrentMeleeWeapon.iconNormal);
				
				// Hovering the weapon icon shows the weapon's own tooltip key, translated.
				if(rectIconMelee.Contains(Event.current.mousePosition))
				{
					tooltiptext = _languageHandler.ShowTranslation(lastSelectedFollowerPlayer1.CurrentMeleeWeapon.tooltipKey, LanguagesSupported.en);
				}
				
				// Width of one slot column: the page width minus the left part taken by the icon,
				// selector and arrow widths and twelve margins, divided among maxMeleeRangedSlots
				// slots.
				int divColumnMelee = (pageWidth - (horizMarginMelee + GUIStyleLibrary.Instance.equipmentIconAddedValue.width/2 + GUIStyleLibrary.Instance.weaponSelectorRightStyle.normal.background.width + 12*marginleft5 + buttonArrowLeftStyle.normal.background.width))/(maxMeleeRangedSlots);
				
				// The first slot box starts right of the weapon icon, past half a slot icon, the
				// right selector and the arrow style widths.
				int horizMarginEquipmentMelee = horizMarginMelee + GUIStyleLibrary.Instance.equipmentIconAddedValue.width/2 + GUIStyleLibrary.Instance.weaponSelectorRightStyle.normal.background.width + buttonArrowLeftStyle.normal.background.width;
				// lastMargin and lastMargin2 record where the second and third band labels start.
				// They are set when the dividers are drawn in the loop.
				int lastMargin = 0;
				int lastMargin2 = 0;
				int lastMargin3 = 0;
				// marginSaver keeps the first slot's x, where the first band label goes.
				int marginSaver = horizMarginEquipmentMelee;
				
				
				// Each slot is drawn in one of three states: filled when its index is below the
				// follower's count, empty when below MaxEquipmentMelee, and faded when at or above
				// that maximum.
				for(int i = 0; i < maxMeleeRangedSlots; i++)
				{
					
					if((MaxEquipmentMelee(lastSelectedFollowerPlayer1)) > i)
					{
						if(lastSelectedFollowerPlayer1.EquipmentMelee > i)
						{
							Rect equipmentPlaceRect = new Rect(horizMarginEquipmentMelee, currentHeightMelee + rankIconRealHeigh/2 - GUIStyleLibrary.Instance.equipmentIconAddedValue.height/2, GUIStyleLibrary.Instance.equipmentIconAddedValue.width, GUIStyleLibrary.Instance.equipmentIconAddedValue.height);
							GUI.DrawTexture(equipmentPlaceRect, GUIStyleLibrary.Instance.equipmentIconAddedValue);
						}
						else
						{
							GUI.DrawTexture(new Rect(horizMarginEquipmentMelee, currentHeightMelee + rankIconRealHeigh/2 - GUIStyleLibrary.Instance.equipmentIconEmpty.height/2, GUIStyleLibrary.Instance.equipmentIconEmpty.width, GUIStyleLibrary.Instance.equipmentIconEmpty.height), GUIStyleLibrary.Instance.equipmentIconEmpty);
						}
					}
					else
					{
						// Slots past the follower's maximum are drawn at half alpha here. The
						// ranged and defence rows use 0.3.
						Color oldColor = GUI.color;
						GUI.color = new Color(1, 1, 1, 0.5f);
						GUI.DrawTexture(new Rect(horizMarginEquipmentMelee, currentHeightMelee + rankIconRealHeigh/2 - GUIStyleLibrary.Instance.equipmentIconAddedValue.height/2, GUIStyleLibrary.Instance.equipmentIconEmpty.width, GUIStyleLibrary.Instance.equipmentIconEmpty.height), GUIStyleLibrary.Instance.equipmentIconEmpty);
						GUI.color = oldColor;
					}
					
					// After slot index 2, which is the third slot, a divider is drawn halfway into
					// the gap and every later slot shifts right by marginTypeWeapon. Index 6 does
					// the same, so the row falls into bands of 3, 4 and the remaining slots.
					if(i == 2)
					{
						// The second band label starts marginTypeWeapon past the divider's x.
						lastMargin = marginTypeWeapon + horizMarginEquipmentMelee + GUIStyleLibrary.Instance.equipmentIconEmpty.width -2 + (divColumnMelee - GUIStyleLibrary.Instance.equipmentIconEmpty.width + marginTypeWeapon)/2;
						GUI.DrawTexture(new Rect(horizMarginEquipmentMelee + GUIStyleLibrary.Instance.equipmentIconEmpty.width -2 + (divColumnMelee - GUIStyleLibrary.Instance.equipmentIconEmpty.width + marginTypeWeapon)/2, currentHeightMelee + rankIconRealHeigh/2 - verticalBarDivider.height/2, verticalBarDivider.width, verticalBarDivider.height), verticalBarDivider);
						horizMarginEquipmentMelee += marginTypeWeapon;
					}
					else if(i == 6 )
					{
						lastMargin2 = marginTypeWeapon + horizMarginEquipmentMelee + GUIStyleLibrary.Instance.equipmentIconEmpty.width -2 + (divColumnMelee - GUIStyleLibrary.Instance.equipmentIconEmpty.width + marginTypeWeapon)/2;
						GUI.DrawTexture(new Rect(horizMarginEquipmentMelee + GUIStyleLibrary.Instance.equipmentIconEmpty.width -2 + (divColumnMelee - GUIStyleLibrary.Instance.equipmentIconEmpty.width + marginTypeWeapon)/2, currentHeightMelee + rankIconRealHeigh/2 - verticalBarDivider.height/2, verticalBarDivider.width, verticalBarDivider.height), verticalBarDivider);
						horizMarginEquipmentMelee += marginTypeWeapon;
					}
					
					// Each slot advances by one column. The divider gaps add marginTypeWeapon on
					// top of this.
					horizMarginEquipmentMelee += divColumnMelee;
				}
				
				lastMargin3 = horizMarginEquipmentMelee;
				
				
				// Plus is shown greyed and inert when the follower is at its maximum or when no
				// equipment budget is left, that is, when maxEquipment minus the accumulated cost
				// is zero.
				if(lastSelectedFollowerPlayer1.EquipmentMelee == MaxEquipmentMelee(lastSelectedFollowerPlayer1) || HostGUI.instance.maxEquipment - acumulatedEquipCostP1 == 0)
				{
					GUI.Button(new Rect(pageWidth - marginleft5 - rightPageLeftOffset - GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.width, currentHeightMelee + rankIconRealHeigh/2 - GUIStyleLibrary.Instance.equipmentIconEmpty.height/2 + GUIStyleLibrary.Instance.equipmentIconEmpty.height/2 - GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.height - 2, GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.width, GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.height), string.Empty, GUIStyleLibrary.Instance.buttonArrowPlusGreyedStyle);
				}
				else if(GUI.Button(new Rect(pageWidth - marginleft5 - rightPageLeftOffset - GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.width, currentHeightMelee + rankIconRealHeigh/2 - GUIStyleLibrary.Instance.equipmentIconEmpty.height/2 + GUIStyleLibrary.Instance.equipmentIconEmpty.height/2 - GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.height - 2, GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.width, GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.height), string.Empty, GUIStyleLibrary.Instance.buttonArrowPlusStyle))
				{
					// The click checks the maximum again and requires a positive maxEquipment
					// before adding a point.
					if(lastSelectedFollowerPlayer1.EquipmentMelee < MaxEquipmentMelee(lastSelectedFollowerPlayer1) && HostGUI.instance.maxEquipment > 0)
					{
						if(GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundEquipmentIncrease);
						}
						// One point goes to the follower and one to the page's shared equipment
						// total. The Equipment Left figure in the bottom bar is derived from that
						// total.
						lastSelectedFollowerPlayer1.EquipmentMelee += 1;
						acumulatedEquipCostP1++;
						if(!(isMultiplayerHotseat))
						{
							// The RPC sends all three counts together with the follower's list
							// position, so the receiver gets the whole equipment state, not the
							// change.
							networkView.RPC ("ServerUpdatesEquipment", RPCMode.Others, lastSelectedFollowerPlayer1.EquipmentMelee, lastSelectedFollowerPlayer1.EquipmentRanged, lastSelectedFollowerPlayer1.EquipmentArmour, followersPlayer1.IndexOf(lastSelectedFollowerPlayer1));
						}
					}
				}
				
				
				// Minus is shown greyed at zero, so counts never go below zero through this page.
				if(lastSelectedFollowerPlayer1.EquipmentMelee == 0)
				{
					GUI.Button(new Rect(pageWidth - marginleft5 - rightPageLeftOffset - GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.width, currentHeightMelee + rankIconRealHeigh/2 - GUIStyleLibrary.Instance.equipmentIconEmpty.height/2 + GUIStyleLibrary.Instance.equipmentIconEmpty.height/2 + 2, GUIStyleLibrary.Instance.buttonArrowMinusGreyedStyle.normal.background.width, GUIStyleLibrary.Instance.buttonArrowMinusGreyedStyle.normal.background.height), string.Empty, GUIStyleLibrary.Instance.buttonArrowMinusGreyedStyle);
				}
				else if(GUI.Button(new Rect(pageWidth - marginleft5 - rightPageLeftOffset - GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.width, currentHeightMelee + rankIconRealHeigh/2 - GUIStyleLibrary.Instance.equipmentIconEmpty.height/2 + GUIStyleLibrary.Instance.equipmentIconEmpty.height/2 + 2, GUIStyleLibrary.Instance.buttonArrowMinusStyle.normal.background.width, GUIStyleLibrary.Instance.buttonArrowMinusStyle.normal.background.height), string.Empty, GUIStyleLibrary.Instance.buttonArrowMinusStyle))
				{
					if(lastSelectedFollowerPlayer1.EquipmentMelee > 0)
					{
						if(GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundEquipmentDecrease);
						}
						// Removing a point returns it to the shared equipment total.
						lastSelectedFollowerPlayer1.EquipmentMelee -= 1;
						acumulatedEquipCostP1--;
						if(!(isMultiplayerHotseat))
						{
							networkView.RPC ("ServerUpdatesEquipment", RPCMode.Others, lastSelectedFollowerPlayer1.EquipmentMelee, lastSelectedFollowerPlayer1.EquipmentRanged, lastSelectedFollowerPlayer1.EquipmentArmour, followersPlayer1.IndexOf(lastSelectedFollowerPlayer1));
						}
					}
				}
				
				// The band captions come from the current weapon's listMaterials entries 0, 1 and
				// 2, so every weapon needs at least three. Entry 0 goes with the first band, entry
				// 1 with the second and entry 2 with the third.
				String meleeAmmountHeavy = _languageHandler.ShowTranslation(lastSelectedFollowerPlayer1.CurrentMeleeWeapon.listMaterials[2], LanguagesSupported.en);
				String meleeAmmountMedium = _languageHandler.ShowTranslation(lastSelectedFollowerPlayer1.CurrentMeleeWeapon.listMaterials[0], LanguagesSupported.en);
				String meleeAmmountLight = _languageHandler.ShowTranslation(lastSelectedFollowerPlayer1.CurrentMeleeWeapon.listMaterials[1], LanguagesSupported.en);
				
				
				// The GUI colour is saved once here and restored after every tinted label in all
				// three rows.
				Color oldoldcolor = GUI.color;
				
				// Bands follow the slot dividers: counts 0 to 3 tint the first caption, 4 to 7 the
				// second, and 8 or more the third. For any non-negative count exactly one caption
				// is yellow. A count of 5, for example, tints the second.
				if(lastSelectedFollowerPlayer1.EquipmentMelee >= 0 && lastSelectedFollowerPlayer1.EquipmentMelee <= 3)
				{
					GUI.color = GUIStyleLibrary.Instance.TextColorYellow;
					GUI.Label(new Rect(marginSaver, currentHeightMelee - margintop5, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountMedium)).x, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountMedium)).y), meleeAmmountMedium, labelsEquipmentStyle);
					GUI.color = oldoldcolor;
				}
				else
				{
					GUI.Label(new Rect(marginSaver, currentHeightMelee - margintop5, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountMedium)).x, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountMedium)).y), meleeAmmountMedium, labelsEquipmentStyle);
				}
				if(lastSelectedFollowerPlayer1.EquipmentMelee > 3 && lastSelectedFollowerPlayer1.EquipmentMelee <= 7)
				{
					GUI.color = GUIStyleLibrary.Instance.TextColorYellow;
					// The second caption starts at lastMargin plus the small divider's width, just
					// past the first divider.
					GUI.Label(new Rect(lastMargin + verticalBarDividerSmallTop.width, currentHeightMelee - margintop5, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountLight)).x, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountLight)).y), meleeAmmountLight, labelsEquipmentStyle);
					GUI.color = oldoldcolor;
				}
				else
				{
					GUI.Label(new Rect(lastMargin + verticalBarDividerSmallTop.width, currentHeightMelee - margintop5, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountLight)).x, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountLight)).y), meleeAmmountLight, labelsEquipmentStyle);
				}
				// The third caption is tinted above 7 and is placed from lastMargin2, the second
				// divider.
				if(lastSelectedFollowerPlayer1.EquipmentMelee > 7)
				{
					GUI.color = GUIStyleLibrary.Instance.TextColorYellow;
					GUI.Label(new Rect(lastMargin2 + verticalBarDividerSmallTop.width, currentHeightMelee - margintop5, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountHeavy)).x, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountHeavy)).y), meleeAmmountHeavy, labelsEquipmentStyle);
					GUI.color = oldoldcolor;
				}
				else
				{
					GUI.Label(new Rect(lastMargin2 + verticalBarDividerSmallTop.width, currentHeightMelee - margintop5, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountHeavy)).x, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountHeavy)).y), meleeAmmountHeavy, labelsEquipmentStyle);
				}
				
				// The melee row takes two margins, one rankIconRealHeigh and 2 pixels, and a trim
				// line closes it.
				currentHeightMelee += 2* margintop5 + rankIconRealHeigh + 2;
				
				DrawTrimLine(pageWidth, currentHeightMelee, TrimBarDirection.Down, 5);
				
				//Ranged
				
				int currentHeightRanged = currentHeightMelee;
				// The ranged row starts three margins plus one caption height below the trim line,
				// leaving room for its captions above the slots.
				currentHeightRanged += 3*margintop5 + (int)labelsEquipmentStyle.CalcSize(new GUIContent("T")).y;
				// The melee-named selector rectangles are reused for the ranged row with only the
				// y changed.
				rectMeleeWeaponSelectorLeft =  new Rect(horizMarginMelee - rankIconRealHeigh/2, currentHeightRanged + rankIconRealHeigh/2 - GUIStyleLibrary.Instance.weaponSelectorLeftStyle.normal.background.height/2, GUIStyleLibrary.Instance.weaponSelectorLeftStyle.normal.background.width, GUIStyleLibrary.Instance.weaponSelectorLeftStyle.normal.background.height);
				rectMeleeWeaponSelectorRight =  new Rect(horizMarginMelee + rankIconRealHeigh/2, currentHeightRanged + rankIconRealHeigh/2 - GUIStyleLibrary.Instance.weaponSelectorLeftStyle.normal.background.height/2, GUIStyleLibrary.Instance.weaponSelectorRightStyle.normal.background.width, GUIStyleLibrary.Instance.weaponSelectorRightStyle.normal.background.height);
				
				// The same single-weapon rule as for melee, using weaponlistRanged and
				// rangedIndex.
				if(weaponlistRanged.Count == 1)
				{
					GUI.Button(rectMeleeWeaponSelectorRight, string.Empty, GUIStyleLibrary.Instance.weaponSelectorRightStyleGrayed);
					GUI.Button(rectMeleeWeaponSelectorLeft, string.Empty, GUIStyleLibrary.Instance.weaponSelectorLeftStyleGrayed);
					lastSelectedFollowerPlayer1.CurrentRangedWeapon = weaponlistRanged[0];
						if(!(isMultiplayerHotseat))
						{
							networkView.RPC ("ServerUpdatesRangedWeapon", RPCMode.Others, 0, followersPlayer1.IndexOf(lastSelectedFollowerPlayer1));
						}
				}
				else
				{
					if(GUI.Button(rectMeleeWeaponSelectorRight, string.Empty, GUIStyleLibrary.Instance.weaponSelectorRightStyle))
					{
						if(GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundInventoryItemEquip);
						}
						// Ranged cycling wraps exactly as melee does, but with rangedIndex and the
						// ranged list count.
						rangedIndex++;
						lastSelectedFollowerPlayer1.CurrentRangedWeapon = weaponlistRanged[rangedIndex = (rangedIndex % weaponlistRanged.Count)];
						if(!(isMultiplayerHotseat))
						{
							networkView.RPC ("ServerUpdatesRangedWeapon", RPCMode.Others, rangedIndex, followersPlayer1.IndexOf(lastSelectedFollowerPlayer1));
						}
					}
					if(GUI.Button(rectMeleeWeaponSelectorLeft, string.Empty, GUIStyleLibrary.Instance.weaponSelectorLeftStyle))
					{
						if(GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundInventoryItemEquip);
						}
						// Wrap to the last ranged weapon when stepping back from the first.
						rangedIndex--;
						if(rangedIndex < 0)
						{
							rangedIndex = weaponlistRanged.Count - 1;
						}
						lastSelectedFollowerPlayer1.CurrentRangedWeapon = weaponlistRanged[rangedIndex = (rangedIndex % weaponlistRanged.Count)];
						if(!(isMultiplayerHotseat))
						{
							networkView.RPC ("ServerUpdatesRangedWeapon", RPCMode.Others, rangedIndex, followersPlayer1.IndexOf(lastSelectedFollowerPlayer1));
						}
					}
				}
				
				// The icon rectangle moves to the ranged row. Its size is still the armour icon's.
				rectIconMelee = new Rect(horizMarginMelee, currentHeightRanged, GUIStyleLibrary.Instance.EquipmentIconArmour.width, GUIStyleLibrary.Instance.EquipmentIconArmour.height);
				
				GUIContent headerContentRanged = new GUIContent(_languageHandler.ShowTranslation("Ranged", LanguagesSupported.en));
				// The Ranged header sits a little closer to its icon than Melee does: one margin
				// plus 4 pixels above it instead of two margins.
				GUI.Label(new Rect(rectIconMelee.xMin + rankIconRealHeigh/2 - headersEquipmentStyle.CalcSize(headerContentRanged).x / 2, rectIconMelee.yMin - headersEquipmentStyle.CalcSize(headerContentRanged).y - marginleft5 - 4, headersEquipmentStyle.CalcSize(headerContentRanged).x , headersEquipmentStyle.CalcSize(headerContentRanged).y), headerContentRanged, headersEquipmentStyle);
				
				// The ranged weapon's icon must be present, because CurrentRangedWeapon is
				// dereferenced without a check.
				GUI.DrawTexture(rectIconMelee, lastSelectedFollowerPlayer1.CurrentRangedWeapon.iconNormal);
				
				if(rectIconMelee.Contains(Event.current.mousePosition))
				{
					tooltiptext = _languageHandler.ShowTranslation(lastSelectedFollowerPlayer1.CurrentRangedWeapon.tooltipKey, LanguagesSupported.en);
				}
				
				// The column width and start x are recomputed with the same formula as for melee,
				// so ranged slots line up under melee slots.
				divColumnMelee = (pageWidth - (horizMarginMelee + GUIStyleLibrary.Instance.equipmentIconAddedValue.width/2 + GUIStyleLibrary.Instance.weaponSelectorRightStyle.normal.background.width + 12*marginleft5 + buttonArrowLeftStyle.normal.background.width))/(maxMeleeRangedSlots);
				
				horizMarginEquipmentMelee = horizMarginMelee + GUIStyleLibrary.Instance.equipmentIconAddedValue.width/2 + GUIStyleLibrary.Instance.weaponSelectorRightStyle.normal.background.width + buttonArrowLeftStyle.normal.background.width;
				lastMargin = 0;
				lastMargin2 = 0;
				lastMargin3 = 0;
				marginSaver = horizMarginEquipmentMelee;
				
				
				// Ranged slots use the same three states, band dividers at indices 2 and 6, and
				// ranged counts and maximum.
				for(int i = 0; i < maxMeleeRangedSlots; i++)
				{
					
					if((MaxEquipmentRanged(lastSelectedFollowerPlayer1)) > i)
					{
						if(lastSelectedFollowerPlayer1.EquipmentRanged > i)
						{
							Rect equipmentPlaceRect = new Rect(horizMarginEquipmentMelee, currentHeightRanged + rankIconRealHeigh/2 - GUIStyleLibrary.Instance.equipmentIconAddedValue.height/2, GUIStyleLibrary.Instance.equipmentIconAddedValue.width, GUIStyleLibrary.Instance.equipmentIconAddedValue.height);
							GUI.DrawTexture(equipmentPlaceRect, GUIStyleLibrary.Instance.equipmentIconAddedValue);
						}
						else
						{
							GUI.DrawTexture(new Rect(horizMarginEquipmentMelee, currentHeightRanged + rankIconRealHeigh/2 - GUIStyleLibrary.Instance.equipmentIconEmpty.height/2, GUIStyleLibrary.Instance.equipmentIconEmpty.width, GUIStyleLibrary.Instance.equipmentIconEmpty.height), GUIStyleLibrary.Instance.equipmentIconEmpty);
						}
					}
					else
					{
						Color oldColor = GUI.color;
						GUI.color = new Color(1, 1, 1, 0.3f);
						GUI.DrawTexture(new Rect(horizMarginEquipmentMelee, currentHeightRanged + rankIconRealHeigh/2 - GUIStyleLibrary.Instance.equipmentIconAddedValue.height/2, GUIStyleLibrary.Instance.equipmentIconEmpty.width, GUIStyleLibrary.Instance.equipmentIconEmpty.height), GUIStyleLibrary.Instance.equipmentIconEmpty);
						GUI.color = oldColor;
					}
					
					if(i == 2)
					{
						lastMargin = marginTypeWeapon + horizMarginEquipmentMelee + GUIStyleLibrary.Instance.equipmentIconEmpty.width -2 + (divColumnMelee - GUIStyleLibrary.Instance.equipmentIconEmpty.width + marginTypeWeapon)/2;
						GUI.DrawTexture(new Rect(horizMarginEquipmentMelee + GUIStyleLibrary.Instance.equipmentIconEmpty.width -2 + (divColumnMelee - GUIStyleLibrary.Instance.equipmentIconEmpty.width + marginTypeWeapon)/2, currentHeightRanged + rankIconRealHeigh/2 - verticalBarDivider.height/2, verticalBarDivider.width, verticalBarDivider.height), verticalBarDivider);
						horizMarginEquipmentMelee += marginTypeWeapon;
					}
					else if(i == 6 )
					{
						lastMargin2 = marginTypeWeapon + horizMarginEquipmentMelee + GUIStyleLibrary.Instance.equipmentIconEmpty.width -2 + (divColumnMelee - GUIStyleLibrary.Instance.equipmentIconEmpty.width + marginTypeWeapon)/2;
						GUI.DrawTexture(new Rect(horizMarginEquipmentMelee + GUIStyleLibrary.Instance.equipmentIconEmpty.width -2 + (divColumnMelee - GUIStyleLibrary.Instance.equipmentIconEmpty.width + marginTypeWeapon)/2, currentHeightRanged + rankIconRealHeigh/2 - verticalBarDivider.height/2, verticalBarDivider.width, verticalBarDivider.height), verticalBarDivider);
						horizMarginEquipmentMelee += marginTypeWeapon;
					}
					
					horizMarginEquipmentMelee += divColumnMelee;
				}
				
				lastMargin3 = horizMarginEquipmentMelee;
				
				
				// The plus button's rules are those of melee, applied to EquipmentRanged and
				// MaxEquipmentRanged. Every category draws on the same acumulatedEquipCostP1
				// budget.
				if(lastSelectedFollowerPlayer1.EquipmentRanged == MaxEquipmentRanged(lastSelectedFollowerPlayer1) || HostGUI.instance.maxEquipment - acumulatedEquipCostP1 == 0)
				{
					GUI.Button(new Rect(pageWidth - marginleft5 - rightPageLeftOffset - GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.width, currentHeightRanged + rankIconRealHeigh/2 - GUIStyleLibrary.Instance.equipmentIconEmpty.height/2 + GUIStyleLibrary.Instance.equipmentIconEmpty.height/2 - GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.height - 2, GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.width, GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.height), string.Empty, GUIStyleLibrary.Instance.buttonArrowPlusGreyedStyle);
				}
				else if(GUI.Button(new Rect(pageWidth - marginleft5 - rightPageLeftOffset - GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.width, currentHeightRanged + rankIconRealHeigh/2 - GUIStyleLibrary.Instance.equipmentIconEmpty.height/2 + GUIStyleLibrary.Instance.equipmentIconEmpty.height/2 - GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.height - 2, GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.width, GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.height), string.Empty, GUIStyleLibrary.Instance.buttonArrowPlusStyle))
				{
					if(lastSelectedFollowerPlayer1.EquipmentRanged < MaxEquipmentRanged(lastSelectedFollowerPlayer1) && HostGUI.instance.maxEquipment > 0)
					{
						if(GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundEquipmentIncrease);
						}
						// A ranged point is taken from the same equipment budget as a melee point.
						lastSelectedFollowerPlayer1.EquipmentRanged += 1;
						acumulatedEquipCostP1++;
						if(!(isMultiplayerHotseat))
						{
							networkView.RPC ("ServerUpdatesEquipment", RPCMode.Others, lastSelectedFollowerPlayer1.EquipmentMelee, lastSelectedFollowerPlayer1.EquipmentRanged, lastSelectedFollowerPlayer1.EquipmentArmour, followersPlayer1.IndexOf(lastSelectedFollowerPlayer1));
						}
					}
				}
				
				
				if(lastSelectedFollowerPlayer1.EquipmentRanged == 0)
				{
					GUI.Button(new Rect(pageWidth - marginleft5 - rightPageLeftOffset - GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.width, currentHeightRanged + rankIconRealHeigh/2 - GUIStyleLibrary.Instance.equipmentIconEmpty.height/2 + GUIStyleLibrary.Instance.equipmentIconEmpty.height/2 + 2, GUIStyleLibrary.Instance.buttonArrowMinusGreyedStyle.normal.background.width, GUIStyleLibrary.Instance.buttonArrowMinusGreyedStyle.normal.background.height), string.Empty, GUIStyleLibrary.Instance.buttonArrowMinusGreyedStyle);
				}
				else if(GUI.Button(new Rect(pageWidth - marginleft5 - rightPageLeftOffset - GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.width, currentHeightRanged + rankIconRealHeigh/2 - GUIStyleLibrary.Instance.equipmentIconEmpty.height/2 + GUIStyleLibrary.Instance.equipmentIconEmpty.height/2 + 2, GUIStyleLibrary.Instance.buttonArrowMinusStyle.normal.background.width, GUIStyleLibrary.Instance.buttonArrowMinusStyle.normal.background.height), string.Empty, GUIStyleLibrary.Instance.buttonArrowMinusStyle))
				{
					if(lastSelectedFollowerPlayer1.EquipmentRanged > 0)
					{
						if(GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundEquipmentDecrease);
						}
						lastSelectedFollowerPlayer1.EquipmentRanged -= 1;
						acumulatedEquipCostP1--;
						if(!(isMultiplayerHotseat))
						{
							networkView.RPC ("ServerUpdatesEquipment", RPCMode.Others, lastSelectedFollowerPlayer1.EquipmentMelee, lastSelectedFollowerPlayer1.EquipmentRanged, lastSelectedFollowerPlayer1.EquipmentArmour, followersPlayer1.IndexOf(lastSelectedFollowerPlayer1));
						}
					}
				}
				
				// The captions are taken again from the ranged weapon's listMaterials, with the
				// same index-to-band order as melee.
				meleeAmmountHeavy = _languageHandler.ShowTranslation(lastSelectedFollowerPlayer1.CurrentRangedWeapon.listMaterials[2], LanguagesSupported.en);
				meleeAmmountMedium = _languageHandler.ShowTranslation(lastSelectedFollowerPlayer1.CurrentRangedWeapon.listMaterials[0], LanguagesSupported.en);
				meleeAmmountLight = _languageHandler.ShowTranslation(lastSelectedFollowerPlayer1.CurrentRangedWeapon.listMaterials[1], LanguagesSupported.en);
				
				
				// Ranged bands match melee: 0 to 3, 4 to 7, and above 7.
				if(lastSelectedFollowerPlayer1.EquipmentRanged >= 0 && lastSelectedFollowerPlayer1.EquipmentRanged <= 3)
				{
					GUI.color = GUIStyleLibrary.Instance.TextColorYellow;
					GUI.Label(new Rect(marginSaver, currentHeightRanged - margintop5, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountMedium)).x, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountMedium)).y), meleeAmmountMedium, labelsEquipmentStyle);
					GUI.color = oldoldcolor;
				}
				else
				{
					GUI.Label(new Rect(marginSaver, currentHeightRanged - margintop5, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountMedium)).x, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountMedium)).y), meleeAmmountMedium, labelsEquipmentStyle);
				}
				if(lastSelectedFollowerPlayer1.EquipmentRanged > 3 && lastSelectedFollowerPlayer1.EquipmentRanged <= 7)
				{
					GUI.color = GUIStyleLibrary.Instance.TextColorYellow;
					GUI.Label(new Rect(lastMargin + verticalBarDividerSmallTop.width, currentHeightRanged - margintop5, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountLight)).x, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountLight)).y), meleeAmmountLight, labelsEquipmentStyle);
					GUI.color = oldoldcolor;
				}
				else
				{
					GUI.Label(new Rect(lastMargin + verticalBarDividerSmallTop.width, currentHeightRanged - margintop5, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountLight)).x, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountLight)).y), meleeAmmountLight, labelsEquipmentStyle);
				}
				if(lastSelectedFollowerPlayer1.EquipmentRanged > 7)
				{
					GUI.color = GUIStyleLibrary.Instance.TextColorYellow;
					GUI.Label(new Rect(lastMargin2 + verticalBarDividerSmallTop.width, currentHeightRanged - margintop5, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountHeavy)).x, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountHeavy)).y), meleeAmmountHeavy, labelsEquipmentStyle);
					GUI.color = oldoldcolor;
				}
				else
				{
					GUI.Label(new Rect(lastMargin2 + verticalBarDividerSmallTop.width, currentHeightRanged - margintop5, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountHeavy)).x, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountHeavy)).y), meleeAmmountHeavy, labelsEquipmentStyle);
				}
				
				// The ranged row is closed with the same height step and trim line as melee.
				currentHeightRanged += 2* margintop5 + rankIconRealHeigh + 2;
				
				DrawTrimLine(pageWidth, currentHeightRanged, TrimBarDirection.Down, 5);
				
				
				// armor
				
				currentHeightRanged += 2*margintop5 + 3;
				// The defence row is centred in the space left on the page: cursor += (pageHeight
				// − cursor) / 2 − rankIconRealHeigh / 2. For example, pageHeight 680, cursor 480
				// and rankIconRealHeigh 64 move it to 480 + 100 − 32 = 548.
				currentHeightRanged += (pageHeight - currentHeightRanged)/2 - (rankIconRealHeigh/2);
				
				// Defence has only one item, so its selector arrows are always drawn greyed and
				// ignore clicks.
				rectMeleeWeaponSelectorLeft =  new Rect(horizMarginMelee - rankIconRealHeigh/2, currentHeightRanged + rankIconRealHeigh/2 - GUIStyleLibrary.Instance.weaponSelectorLeftStyle.normal.background.height/2, GUIStyleLibrary.Instance.weaponSelectorLeftStyle.normal.background.width, GUIStyleLibrary.Instance.weaponSelectorLeftStyle.normal.background.height);
				rectMeleeWeaponSelectorRight =  new Rect(horizMarginMelee + rankIconRealHeigh/2, currentHeightRanged + rankIconRealHeigh/2 - GUIStyleLibrary.Instance.weaponSelectorLeftStyle.normal.background.height/2, GUIStyleLibrary.Instance.weaponSelectorRightStyle.normal.background.width, GUIStyleLibrary.Instance.weaponSelectorRightStyle.normal.background.height);
				GUI.Button(rectMeleeWeaponSelectorRight, string.Empty, GUIStyleLibrary.Instance.weaponSelectorRightStyleGrayed);
				GUI.Button(rectMeleeWeaponSelectorLeft, string.Empty, GUIStyleLibrary.Instance.weaponSelectorLeftStyleGrayed);
				
				// The defence icon is the fixed armour texture, not a per-follower item.
				rectIconMelee = new Rect(horizMarginMelee, currentHeightRanged, GUIStyleLibrary.Instance.EquipmentIconArmour.width, GUIStyleLibrary.Instance.EquipmentIconArmour.height);
				
				// The Defence header is centred over the icon like Melee, two margins above it.
				GUIContent headerContent = new GUIContent(_languageHandler.ShowTranslation("Defense", LanguagesSupported.en));
				GUI.Label(new Rect(rectIconMelee.xMin + rankIconRealHeigh/2 - headersEquipmentStyle.CalcSize(headerContent).x / 2, rectIconMelee.yMin - headersEquipmentStyle.CalcSize(headerContent).y - 2*marginleft5, headersEquipmentStyle.CalcSize(headerContent).x , headersEquipmentStyle.CalcSize(headerContent).y), headerContent, headersEquipmentStyle);
				
				// Hovering the armour icon shows the fixed equipmentArmour tooltip.
				GUI.DrawTexture(rectIconMelee, GUIStyleLibrary.Instance.EquipmentIconArmour);
				if(rectIconMelee.Contains(Event.current.mousePosition))
				{
					tooltiptext = _languageHandler.ShowTranslation("equipmentArmour", LanguagesSupported.en);
				}
				
				// Defence slots use the same column width and start x as the weapon rows, but can
				// wrap onto more rows.
				divColumnMelee = (pageWidth - (horizMarginMelee + GUIStyleLibrary.Instance.equipmentIconAddedValue.width/2 + GUIStyleLibrary.Instance.weaponSelectorRightStyle.normal.background.width + 12*marginleft5 + buttonArrowLeftStyle.normal.background.width))/(maxMeleeRangedSlots);
				
				horizMarginEquipmentMelee = horizMarginMelee + GUIStyleLibrary.Instance.equipmentIconAddedValue.width/2 + GUIStyleLibrary.Instance.weaponSelectorRightStyle.normal.background.width + buttonArrowLeftStyle.normal.background.width;
				lastMargin = 0;
				lastMargin2 = 0;
				lastMargin3 = 0;
				int heightAddArmour = currentHeightRanged;
				// heightAddArmour keeps the first defence row's y, because the loop below moves
				// currentHeightRanged down on each wrap. The plus and minus buttons and the upper
				// captions use this saved y.
				marginSaver = horizMarginEquipmentMelee;
				
				
				for(int i = 0; i < maxDefSlots; i++)
				{
					// A new row starts every maxMeleeRangedSlots slots. x returns to the first
					// column and y moves by rankIconRealHeigh minus the slot icon height. With 10
					// slots per row, index 10 starts the second row.
					if(i % maxMeleeRangedSlots == 0 && i > 0)
					{
						horizMarginEquipmentMelee = marginSaver;
						currentHeightRanged += rankIconRealHeigh - GUIStyleLibrary.Instance.equipmentIconAddedValue.height;
					}
					// The same three slot states as the weapon rows, using EquipmentArmour and
					// MaxEquipmentArmour, with faded slots at 0.3 alpha.
					if((MaxEquipmentArmour(lastSelectedFollowerPlayer1)) > i)
					{
						if(lastSelectedFollowerPlayer1.EquipmentArmour > i)
						{						
							Rect equipmentPlaceRect = new Rect(horizMarginEquipmentMelee, currentHeightRanged, GUIStyleLibrary.Instance.equipmentIconAddedValue.width, GUIStyleLibrary.Instance.equipmentIconAddedValue.height);
							GUI.DrawTexture(equipmentPlaceRect, GUIStyleLibrary.Instance.equipmentIconAddedValue);
						}
						else
						{
							GUI.DrawTexture(new Rect(horizMarginEquipmentMelee, currentHeightRanged, GUIStyleLibrary.Instance.equipmentIconEmpty.width, GUIStyleLibrary.Instance.equipmentIconEmpty.height), GUIStyleLibrary.Instance.equipmentIconEmpty);
						}
					}
					else
					{
						Color oldColor = GUI.color;
						GUI.color = new Color(1, 1, 1, 0.3f);
						GUI.DrawTexture(new Rect(horizMarginEquipmentMelee, currentHeightRanged, GUIStyleLibrary.Instance.equipmentIconEmpty.width, GUIStyleLibrary.Instance.equipmentIconEmpty.height), GUIStyleLibrary.Instance.equipmentIconEmpty);
						GUI.color = oldColor;
					}
					
					// In the defence row a divider is drawn only after index 4, the fifth slot,
					// which splits the first row into 5 and the rest.
					if(i == 4)
					{
						lastMargin = marginTypeWeapon + horizMarginEquipmentMelee + GUIStyleLibrary.Instance.equipmentIconEmpty.width -2 + (divColumnMelee - GUIStyleLibrary.Instance.equipmentIconEmpty.width + marginTypeWeapon)/2;
						GUI.DrawTexture(new Rect(horizMarginEquipmentMelee + GUIStyleLibrary.Instance.equipmentIconEmpty.width -2 + (divColumnMelee - GUIStyleLibrary.Instance.equipmentIconEmpty.width + marginTypeWeapon)/2, currentHeightRanged - 3, verticalBarDividerSmallTop.width, verticalBarDivider.height), verticalBarDivider);
						horizMarginEquipmentMelee += marginTypeWeapon;
					}
					else if( i == 9)
					{
						// At index 9 lastMargin2 becomes the first column's x, so the third
						// caption is drawn at the left edge under the second row.
						lastMargin2 = marginSaver;
					}
					else if(i == 14 )
					{
						// At index 14 lastMargin is recomputed without drawing a divider. When
						// maxDefSlots is above 14, the second caption and the last caption both
						// use this value rather than the one from index 4.
						lastMargin = marginTypeWeapon + horizMarginEquipmentMelee + GUIStyleLibrary.Instance.equipmentIconEmpty.width -2 + (divColumnMelee - GUIStyleLibrary.Instance.equipmentIconEmpty.width + marginTypeWeapon)/2;
						horizMarginEquipmentMelee += marginTypeWeapon;
					}
					
					horizMarginEquipmentMelee += divColumnMelee;
				}
				
				lastMargin3 = horizMarginEquipmentMelee;
				
				
				// Defence plus and minus follow the same rules as the weapon rows, but they are
				// positioned from heightAddArmour so they stay next to the first defence row.
				if(lastSelectedFollowerPlayer1.EquipmentArmour == MaxEquipmentArmour(lastSelectedFollowerPlayer1) || HostGUI.instance.maxEquipment - acumulatedEquipCostP1 == 0)
				{
					GUI.Button(new Rect(pageWidth - marginleft5 - rightPageLeftOffset - GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.width, heightAddArmour + rankIconRealHeigh/2 - GUIStyleLibrary.Instance.equipmentIconEmpty.height/2 + GUIStyleLibrary.Instance.equipmentIconEmpty.height/2 - GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.height - 2, GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.width, GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.height), string.Empty, GUIStyleLibrary.Instance.buttonArrowPlusGreyedStyle);
				}
				else if(GUI.Button(new Rect(pageWidth - marginleft5 - rightPageLeftOffset - GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.width, heightAddArmour + rankIconRealHeigh/2 - GUIStyleLibrary.Instance.equipmentIconEmpty.height/2 + GUIStyleLibrary.Instance.equipmentIconEmpty.height/2 - GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.height - 2, GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.width, GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.height), string.Empty, GUIStyleLibrary.Instance.buttonArrowPlusStyle))
				{
					if(lastSelectedFollowerPlayer1.EquipmentArmour < MaxEquipmentArmour(lastSelectedFollowerPlayer1) && HostGUI.instance.maxEquipment > 0)
					{
						if(GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundEquipmentIncrease);
						}
						// A defence point is taken from the same acumulatedEquipCostP1 budget as
						// the weapon points.
						lastSelectedFollowerPlayer1.EquipmentArmour += 1;
						acumulatedEquipCostP1++;
						if(!(isMultiplayerHotseat))
						{
							networkView.RPC ("ServerUpdatesEquipment", RPCMode.Others, lastSelectedFollowerPlayer1.EquipmentMelee, lastSelectedFollowerPlayer1.EquipmentRanged, lastSelectedFollowerPlayer1.EquipmentArmour, followersPlayer1.IndexOf(lastSelectedFollowerPlayer1));
						}
					}
				}
				
				if(lastSelectedFollowerPlayer1.EquipmentArmour == 0)
				{
					GUI.Button(new Rect(pageWidth - marginleft5 - rightPageLeftOffset - GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.width, heightAddArmour + rankIconRealHeigh/2 - GUIStyleLibrary.Instance.equipmentIconEmpty.height/2 + GUIStyleLibrary.Instance.equipmentIconEmpty.height/2 + 2, GUIStyleLibrary.Instance.buttonArrowMinusGreyedStyle.normal.background.width, GUIStyleLibrary.Instance.buttonArrowMinusGreyedStyle.normal.background.height), string.Empty, GUIStyleLibrary.Instance.buttonArrowMinusGreyedStyle);
				}
				else if(GUI.Button(new Rect(pageWidth - marginleft5 - rightPageLeftOffset - GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.width, heightAddArmour + rankIconRealHeigh/2 - GUIStyleLibrary.Instance.equipmentIconEmpty.height/2 + GUIStyleLibrary.Instance.equipmentIconEmpty.height/2 + 2, GUIStyleLibrary.Instance.buttonArrowMinusStyle.normal.background.width, GUIStyleLibrary.Instance.buttonArrowMinusStyle.normal.background.height), string.Empty, GUIStyleLibrary.Instance.buttonArrowMinusStyle))
				{
					if(lastSelectedFollowerPlayer1.EquipmentArmour > 0)
					{
						if(GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundEquipmentDecrease);
						}
						lastSelectedFollowerPlayer1.EquipmentArmour -= 1;
						acumulatedEquipCostP1--;
						if(!(isMultiplayerHotseat))
						{
							networkView.RPC ("ServerUpdatesEquipment", RPCMode.Others, lastSelectedFollowerPlayer1.EquipmentMelee, lastSelectedFollowerPlayer1.EquipmentRanged, lastSelectedFollowerPlayer1.EquipmentArmour, followersPlayer1.IndexOf(lastSelectedFollowerPlayer1));
						}
					}
				}
				
				// Defence captions use fixed translation keys instead of a weapon's material list.
				meleeAmmountHeavy = _languageHandler.ShowTranslation("Heavy", LanguagesSupported.en);
				meleeAmmountMedium = _languageHandler.ShowTranslation("None", LanguagesSupported.en);
				meleeAmmountLight = _languageHandler.ShowTranslation("Light", LanguagesSupported.en);
				// The fourth caption uses this literal as it stands, without translation.
				String addedValueText = "Toledo";
				
				// Defence bands: 0 to 5 tint the first caption, 6 up to maxMeleeRangedSlots the
				// second, then up to 15 the third, and above 15 the fourth. With
				// maxMeleeRangedSlots 10, a count of 12 tints the third.
				if(lastSelectedFollowerPlayer1.EquipmentArmour >= 0 && lastSelectedFollowerPlayer1.EquipmentArmour <= 5)
				{
					GUI.color = GUIStyleLibrary.Instance.TextColorYellow;
					GUI.Label(new Rect(marginSaver, heightAddArmour - 3*margintop5 - 2, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountMedium)).x, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountMedium)).y), meleeAmmountMedium, labelsEquipmentStyle);
					GUI.color = oldoldcolor;
				}
				else
				{
					GUI.Label(new Rect(marginSaver, heightAddArmour - 3*margintop5 - 2, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountMedium)).x, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountMedium)).y), meleeAmmountMedium, labelsEquipmentStyle);
				}
				
				
				// The second caption sits in the first row's caption line, just past whichever
				// lastMargin is left after the loop.
				if(lastSelectedFollowerPlayer1.EquipmentArmour > 5 && lastSelectedFollowerPlayer1.EquipmentArmour <= maxMeleeRangedSlots)
				{
					GUI.color = GUIStyleLibrary.Instance.TextColorYellow;
					GUI.Label(new Rect(lastMargin + verticalBarDividerSmallTop.width, heightAddArmour - 3*margintop5 - 2, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountLight)).x, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountLight)).y), meleeAmmountLight, labelsEquipmentStyle);
					GUI.color = oldoldcolor;
				}
				else
				{
					GUI.Label(new Rect(lastMargin + verticalBarDividerSmallTop.width, heightAddArmour - 3*margintop5 - 2, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountLight)).x, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountLight)).y), meleeAmmountLight, labelsEquipmentStyle);
				}
				// The third and fourth captions go one slot height plus a margin below the last
				// defence row.
				if(lastSelectedFollowerPlayer1.EquipmentArmour > maxMeleeRangedSlots && lastSelectedFollowerPlayer1.EquipmentArmour <= 15)
				{
					GUI.color = GUIStyleLibrary.Instance.TextColorYellow;
					GUI.Label(new Rect(lastMargin2, currentHeightRanged + margintop5 + GUIStyleLibrary.Instance.equipmentIconEmpty.height, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountHeavy)).x, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountHeavy)).y), meleeAmmountHeavy, labelsEquipmentStyle);
					GUI.color = oldoldcolor;
				}
				else
				{
					GUI.Label(new Rect(lastMargin2, currentHeightRanged + margintop5 + GUIStyleLibrary.Instance.equipmentIconEmpty.height, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountHeavy)).x, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountHeavy)).y), meleeAmmountHeavy, labelsEquipmentStyle);
				}
				
				if(lastSelectedFollowerPlayer1.EquipmentArmour > 15)
				{
					GUI.color = GUIStyleLibrary.Instance.TextColorYellow;
					GUI.Label(new Rect(lastMargin + verticalBarDividerSmallTop.width, currentHeightRanged + margintop5 + GUIStyleLibrary.Instance.equipmentIconEmpty.height, labelsEquipmentStyle.CalcSize(new GUIContent(addedValueText)).x, labelsEquipmentStyle.CalcSize(new GUIContent(addedValueText)).y), addedValueText, labelsEquipmentStyle);
					GUI.color = oldoldcolor;
				}
				else
				{
					GUI.Label(new Rect(lastMargin + verticalBarDividerSmallTop.width, currentHeightRanged + margintop5 + GUIStyleLibrary.Instance.equipmentIconEmpty.height, labelsEquipmentStyle.CalcSize(new GUIContent(addedValueText)).x, labelsEquipmentStyle.CalcSize(new GUIContent(addedValueText)).y), addedValueText, labelsEquipmentStyle);
				}
				break;
			}
		}
		// Closes the left page group that started after the window was drawn.
		GUI.EndGroup();
		
		
		
		// The bottom bar sits below the left page, spans the page width and is bottomInfoBar tall,
		// in its own coordinate group.
		GUI.BeginGroup(new Rect(0f, pageHeight, pageWidth, bottomInfoBar)); //bottom info bar
		int bottomHeight = bottomInfoBar - (DoctorIcon.height + topmargin5);
		int cH = 2 * marginleft5;
		int horizMarginEquipment = cH;
		// The trim line's y is derived from the bar height minus the Doctor icon height,
		// topmargin5 and three margins.
		int height50 = bottomHeight - (3*margintop5);
		DrawTrimLine (pageWidth, height50, TrimBarDirection.Down, 5);
		
		// The Back button is centred vertically in the bar. Its rectangle is also used to line up
		// the XP labels and the ready toggle.
		Rect rectButton = new Rect(marginleft5, bottomInfoBar/2 - button.fixedHeight/2, button.fixedWidth, button.fixedHeight);
		if(isMultiplayerHotseat || Network.isServer)
		{
			// Back is triggered by a click or by the Escape key being released. Because this sits
			// inside the owner check, a networked client's Escape does nothing here.
			if(GUI.Button(rectButton, _languageHandler.ShowTranslation("Back", LanguagesSupported.en), button) || Event.current.type == EventType.KeyUp && Event.current.keyCode == KeyCode.Escape)
			{
				if(GameObject.FindGameObjectWithTag("HUD").audio != null)
				{
					GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick1);
				}
				if(isMultiplayerHotseat)
				{
					
					// In hotseat, going back only switches the menu state to HostGUI.
					GamePlay.instance.SwitchGUIState(GamePlay.MenuState.HostGUI, 0f, false);
				}
				else
				{
					GamePlay.instance.SwitchGUIState(GamePlay.MenuState.HostGUI, 0f, false);
					// The server also resets earlier selections and sends ClientGoBackToHost
					// buffered, so a peer that connects later still receives the call.
					ResetPlayerPreviousSelections();
					networkView.RPC ("ClientGoBackToHost", RPCMode.OthersBuffered);
				}
			}
			
			
			// The remaining XP, maxXP minus acumulatedXPCostP1, is appended to the translated
			// text. For example, maxXP 100 with 35 spent shows 65.
			GUIContent xpFinalValue = new GUIContent( _languageHandler.ShowTranslation(" XP Left", LanguagesSupported.en) + (HostGUI.instance.maxXP - acumulatedXPCostP1).ToString());	
			Rect xpRectH = new Rect(xPosOffsetWPEquip, rectButton.yMax - infoStyle.CalcSize(xpFinalValue).y - 2*margintop5, infoStyle.CalcSize(xpFinalValue).x, infoStyle.CalcSize(xpFinalValue).y);
			GUI.Label(xpRectH, xpFinalValue, infoStyle);
			
			// The remaining equipment is maxEquipment minus acumulatedEquipCostP1, the total
			// changed by the plus and minus buttons of all three rows.
			GUIContent equipmentFinalValue = new GUIContent( _languageHandler.ShowTranslation(" Equipment Left", LanguagesSupported.en) + (HostGUI.instance.maxEquipment - acumulatedEquipCostP1).ToString());
			GUI.Label(new Rect(xPosOffsetWPEquip, xpRectH.yMax + margintop5, infoStyle.CalcSize(equipmentFinalValue).x, infoStyle.CalcSize(equipmentFinalValue).y), equipmentFinalValue, infoStyle);
		}
		// The Ready caption and toggle are drawn for every mode. Only the toggle's interactivity
		// changes.
		GUIContent playerreadyText = new GUIContent(_languageHandler.ShowTranslation("Ready ", LanguagesSupported.en));
		// The toggle is right-aligned to the usable page width and centred vertically on the Back
		// button's rectangle.
		Rect rectReady = new Rect(pageWidth - rightPageLeftOffset - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width, rectButton.yMin + rectButton.height/2 - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height/2, GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width, GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height);
		
		// The colour is saved because some branches below fade the toggle to half alpha. It is
		// restored after the caption.
		Color tempoldcolor = GUI.color;
		// In hotseat player 1 can toggle ready only once HasSelectedAnyFollower("P1") is true.
		if(isMultiplayerHotseat)
		{
			
			// With no follower chosen, the toggle is a faded texture and cannot be clicked.
			if(!(HasSelectedAnyFollower("P1")))
			{
				
				GUI.color = new Color(tempoldcolor.r, tempoldcolor.g, tempoldcolor.b, 0.5f);
				if(player1Ready == true && HasSelectedAnyFollower("P1"))
				{
					GUI.DrawTexture(rectReady, GUIStyleLibrary.Instance.toggleOnStyle.normal.background);
				}
				else
				{
					GUI.DrawTexture(rectReady, GUIStyleLibrary.Instance.toggleOffStyle.normal.background);
				}
			}
			else if(player1Ready == true)
			{
				// Clicking the on-state toggle clears player 1's ready flag. In hotseat no RPC is
				// needed because the launch check reads both flags locally.
				if(GUI.Button(rectReady, string.Empty, GUIStyleLibrary.Instance.toggleOnStyle))
				{
					if(GameObject.FindGameObjectWithTag("HUD").audio != null)
					{
						GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonToggle);
					}
					player1Ready = false;
					
				}
			}
			else
			{
				if(GUI.Button(rectReady, string.Empty, GUIStyleLibrary.Instance.toggleOffStyle))
				{
					if(GameObject.FindGameObjectWithTag("HUD").audio != null)
					{
						GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonToggle);
					}
					player1Ready = true;
				}
			}
			
		}
		else if(Network.isClient || !HasSelectedAnyFollower(string.Empty))
		{
			// A networked client, or a server for which HasSelectedAnyFollower with an empty
			// string is false, sees player 1's toggle as a faded texture that shows the current
			// flag.
			GUI.color = new Color(tempoldcolor.r, tempoldcolor.g, tempoldcolor.b, 0.5f);
			if(player1Ready == true)
			{
				GUI.DrawTexture(rectReady, GUIStyleLibrary.Instance.toggleOnStyle.normal.background);
			}
			else
			{
				GUI.DrawTexture(rectReady, GUIStyleLibrary.Instance.toggleOffStyle.normal.background);
			}
		}
		else if(player1Ready == true)
		{
			// The server toggles its own flag and sends the new value to the other peers through
			// ServerIsReady.
			if(GUI.Button(rectReady, string.Empty, GUIStyleLibrary.Instance.toggleOnStyle))
			{
				if(GameObject.FindGameObjectWithTag("HUD").audio != null)
				{
					GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonToggle);
				}
				Debug.Log("Reporting that Server is Ready");
				player1Ready = false;
				networkView.RPC ("ServerIsReady", RPCMode.Others , player1Ready);
				
			}
		}
		else
		{
			// Setting ready on the server takes effect locally at once and is sent to the client,
			// and the launch check at the top of OnGUI reads both flags.
			if(GUI.Button(rectReady, string.Empty, GUIStyleLibrary.Instance.toggleOffStyle))
			{
				if(GameObject.FindGameObjectWithTag("HUD").audio != null)
				{
					GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonToggle);
				}
				Debug.Log("Reporting that Server is Ready");
				player1Ready = true;
				networkView.RPC ("ServerIsReady", RPCMode.Others , player1Ready);
				
			}
		}
		
		// The caption's x is placed left of the toggle by four margins plus the caption width
		// measured with infoStyle, though the caption is drawn with headlineStyle.
		float posXpla = pageWidth - rightPageLeftOffset - 4*marginleft5 - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width - infoStyle.CalcSize(playerreadyText).x;
		GUI.Label(new Rect(posXpla, rectReady.yMin + rectReady.height/2 - headlineStyle.CalcSize(playerreadyText).y/2, headlineStyle.CalcSize(playerreadyText).x, headlineStyle.CalcSize(playerreadyText).y), playerreadyText, headlineStyle);
		
		// Restores the colour saved before the toggle, removing any fade applied to the toggle and
		// its caption.
		GUI.color = tempoldcolor;
		
		GUI.EndGroup();
		
		
		// RIGHT DIALOG
		GUI.BeginGroup(new Rect(pageWidth + rightPageLeftOffset, 0, pageWidth - rightPageLeftOffset, pageHeight));
		// The right page repeats the left page's layout for player 2. Its group starts at
		// pageWidth + rightPageLeftOffset and is pageWidth − rightPageLeftOffset wide.
		title = new GUIContent(player2Name);
		GUI.Label(new Rect(marginleft5, margintop5, titleStyle.CalcSize(title).x, titleStyle.CalcSize(title).y), title, titleStyle);
		DrawTrimLine(pageWidth, margintop5 + (int)titleStyle.CalcSize(title).y, TrimBarDirection.Up, 5);
		
		// FOLLOWERS
		currentHeight = 3*margintop5 + (int)titleStyle.CalcSize(title).y + trimTopMiddle.height;
		
		followers = _languageHandler.ShowTranslation("Followers", LanguagesSupported.en);
		rect = new Rect(marginleft5, currentHeight, headlineStyle.CalcSize(new GUIContent(followers)).x, headlineStyle.CalcSize(new GUIContent(followers)).y);
		GUI.Label(rect, new GUIContent(followers), headlineStyle);
		currentHeight += (int)headlineStyle.CalcSize(new GUIContent(followers)).y + 3;
		DrawTrimLine(pageWidth, currentHeight, TrimBarDirection.Up, 5);
		
		currentHeight += trimBottomMiddle.height + 2*margintop5;
		// The column step is reset for the right page, but each slot still sets its x inside the
		// loop.
		massiveMarginLeft = pageWidth / 3;
		
		portraitHorizMargin = 0;
		
		// Player 2's slots use the same three-column grid as the left page and read
		// followersPlayer2.
		for(int i = 0; i < maxSlots; i++)
		{
			if(i!=0 && i%3 == 0)
			{
				currentHeight += 2*margintop5 + characterSlotWidthHeight;
			}
			
			if(i == 0 || i % 3 == 0)
			{
				portraitHorizMargin = 2*marginleft5 + (32);
			}
			else if(i == 1 || i % 3 == 1)
			{
				portraitHorizMargin = pageWidth /2 - characterSlotWidthHeight/2;
			}
			else
			{
				portraitHorizMargin = pageWidth - rightPageLeftOffset - characterSlotWidthHeight - 2*marginleft5 - (32);
			}
			
			// Usable slots are capped by the same HostGUI.instance.maxUnits as player 1's.
			if(i < HostGUI.instance.maxUnits)
			{
				FollowerInfo f = followersPlayer2[i];
				
				if(f.type == FollowerType.None)
				{
					// Player 2's empty slots can be clicked in hotseat or on the networked client.
					// The server sees them as textures only.
					if(isMultiplayerHotseat || Network.isClient)
					{
						if(GUI.Button(new Rect(portraitHorizMargin, currentHeight, characterSlotEmpty.normal.background.width, characterSlotEmpty.normal.background.height), string.Empty, f != lastSelectedFollowerPlayer2 ? characterSlotEmpty : characterSlotSelectedEmpty))
						{
							if(f.type == FollowerType.None)
							{
								SwitchOptionP2(Options.Selection);
							}
							
							lastSelectedFollowerPlayer2 = f;
							
							if(lastSelectedFollowerPlayer2.CurrentMeleeWeapon == null && weaponlistMelee.Count > 0)
							{
								lastSelectedFollowerPlayer2.CurrentMeleeWeapon = weaponlistMelee[0];
							}
							if(lastSelectedFollowerPlayer2.CurrentRangedWeapon == null && weaponlistRanged.Count > 0)
							{
								lastSelectedFollowerPlayer2.CurrentRangedWeapon = weaponlistRanged[0];
							}
						}
					}
					else
					{
						GUI.DrawTexture(new Rect(portraitHorizMargin, currentHeight, characterSlotEmpty.normal.background.width, characterSlotEmpty.normal.background.height), characterSlotEmpty.normal.background);
					}
				}
				else
				{
					Rect rectCharacter = new Rect(portraitHorizMargin, currentHeight, characterSlotEmpty.normal.background.width, characterSlotEmpty.normal.background.height);
					Texture iconType = new Texture(), iconRank = new Texture();
					switch(f.rank)
					{
					case FollowerRank.Recruit:
						iconRank = GUIStyleLibrary.Instance.MultRankRecruitSmall;
						break;
					case FollowerRank.ManAtArms:
						iconRank = GUIStyleLibrary.Instance.MultRankManAtArmsSmall;
						break;
					case FollowerRank.Veteran:
						iconRank = GUIStyleLibrary.Instance.MultRankVeteranSmall;
						break;
					case FollowerRank.Sergeant:
						iconRank = GUIStyleLibrary.Instance.MultRankSergeantSmall;
						break;
					case FollowerRank.Lieutenant:
						iconRank = GUIStyleLibrary.Instance.MultRankTenienteSmall;
						break;
					}
					switch(f.type)
					{
					case FollowerType.Amazon:
						iconType = GUIStyleLibrary.Instance.MultTypeAmazonSmall;
						break;
					case FollowerType.Champion:
						iconType = GUIStyleLibrary.Instance.MultTypeChampionSmall;
						break;
					case FollowerType.Civilian:
						iconType = GUIStyleLibrary.Instance.MultTypeCivilianSmall;
						break;
					case FollowerType.Doctor:
						iconType = GUIStyleLibrary.Instance.MultTypeDoctorSmall;
						break;
					case FollowerType.Hunter:
						iconType = GUIStyleLibrary.Instance.MultTypeHunterSmall;
						break;
					case FollowerType.Scholar:
						iconType = GUIStyleLibrary.Instance.MultTypeScholarSmall;
						break;
					case FollowerType.Scout:
						iconType = GUIStyleLibrary.Instance.MultTypeScoutSmall;
						break;
					case FollowerType.Shaman:
						iconType = GUIStyleLibrary.Instance.MultTypeShamanSmall;
						break;
					case FollowerType.Soldier:
						iconType = GUIStyleLibrary.Instance.MultTypeSoldierSmall;
						break;
					case FollowerType.Trapper:
						iconType = GUIStyleLibrary.Instance.MultTypeTrapperSmall;
						break;
					case FollowerType.Warrior:
						iconType = GUIStyleLibrary.Instance.MultTypeWarriorSmall;
						break;
					}
					// The owner check for filled slots mirrors the left page: hotseat or client.
					if(isMultiplayerHotseat || Network.isClient)
					{
						if(GUI.Button(rectCharacter, string.Empty, f != lastSelectedFollowerPlayer2 ? characterSlotFilled : characterSlotSelectedFilled))
						{
							if(f.type == FollowerType.None)
							{
								SwitchOptionP2(Options.Selection);
							}
							lastSelectedFollowerPlayer2 = f;
							if(f.type != FollowerType.None)
							{
								// The weapon lists and meleeIndex and rangedIndex are the same
								// fields the left page uses, now rebuilt for player 2's follower.
								GenerateAvailableWeaponsList("P2");
								int index = 0;
								foreach(Weapon we in weaponlistMelee)
								{
									if(we.type == lastSelectedFollowerPlayer2.CurrentMeleeWeapon.type)
										break;
									
									index++;
								}
								meleeIndex = index;
								index = 0;
								foreach(Weapon we in weaponlistRanged)
								{
									if(we.type == lastSelectedFollowerPlayer2.CurrentRangedWeapon.type)
										break;
									
									index++;
								}
								rangedIndex = index;
							}
							
							if(lastSelectedFollowerPlayer2.CurrentMeleeWeapon == null && weaponlistMelee.Count > 0)
							{
								lastSelectedFollowerPlayer2.CurrentMeleeWeapon = weaponlistMelee[0];
							}
							if(lastSelectedFollowerPlayer2.CurrentRangedWeapon == null && weaponlistRanged.Count > 0)
							{
								lastSelectedFollowerPlayer2.CurrentRangedWeapon = weaponlistRanged[0];
							}
						}
					}
					else
					{
						GUI.DrawTexture(rectCharacter, characterSlotFilled.normal.background);
					}
					
					GUI.DrawTexture(new Rect(rectCharacter.xMin + (2*marginleft5), rectCharacter.yMin + (2*margintop5), iconType.width, iconType.height), iconType);
					GUI.DrawTexture(new Rect(rectCharacter.xMin + characterSlotWidthHeight - iconRank.width - (2*marginleft5), rectCharacter.yMin + characterSlotWidthHeight - iconRank.height - (2*margintop5), iconRank.width, iconRank.height), iconRank);
				}
			}
			else
			{
				GUI.DrawTexture (new Rect (portraitHorizMargin, currentHeight, characterSlotEmpty.normal.background.width, characterSlotEmpty.normal.background.height), GUIStyleLibrary.Instance.CharacterSlotLocked);
			}
			
			portraitHorizMargin += massiveMarginLeft;
		}
		
		currentHeight += characterSlotEmpty.normal.background.height + margintop5;
		DrawTrimLine(pageWidth, currentHeight, TrimBarDirection.Up, 5);
		
		// Player 2's tabs and tab bodies are shown only in hotseat or on the client. Inside this
		// block lastSelectedFollowerPlayer2 is dereferenced freely.
		if(isMultiplayerHotseat || Network.isClient)
		{
			currentHeight += trimTopMiddle.height + margintop5;
			int leftMarginEquipment = 2 * marginleft5;
			for(int i = 0; i < numButton; i++)
			{
				// The Equipment tab is disabled for a None follower, as on the left page, and uses
				// activeTabP2 for highlighting.
				if(buttonLabel[i] == "Equipment" && lastSelectedFollowerPlayer2.type == FollowerType.None)
				{
					Color oldColorbgGui = GUI.color;
					GUI.color = new Color(oldColorbgGui.r, oldColorbgGui.g, oldColorbgGui.b, 0.5f);
					GUI.Button(new Rect(leftMarginEquipment, currentHeight, GUIStyleLibrary.Instance.tabGUIStyleNormal.normal.background.width, GUIStyleLibrary.Instance.tabGUIStyleNormal.normal.background.height), _languageHandler.ShowTranslation(buttonLabel[i], LanguagesSupported.en), tabStyleOff);
					GUI.color = oldColorbgGui;
				}
				else if(GUI.Button(new Rect(leftMarginEquipment, currentHeight, ((i == activeTabP2) ? (GUIStyleLibrary.Instance.tabGUIStyleActive.normal.background.width) : (GUIStyleLibrary.Instance.tabGUIStyleNormal.normal.background.width)), (i == activeTabP2) ? (GUIStyleLibrary.Instance.tabGUIStyleActive.normal.background.height) : (GUIStyleLibrary.Instance.tabGUIStyleNormal.normal.background.height)), _languageHandler.ShowTranslation(buttonLabel[i], LanguagesSupported.en), (i == activeTabP2) ? (GUIStyleLibrary.Instance.tabGUIStyleActive) : (GUIStyleLibrary.Instance.tabGUIStyleNormal)))
				{
					// Player 2's tab clicks play the tab sound before switching.
					if(GameObject.FindGameObjectWithTag("HUD").audio != null)
					{
						GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonTab);
					}
					switch(buttonLabel[i])
					{
					case "Selection":
						SwitchOptionP2(Options.Selection);
						break;
					case "Equipment":
						if(selectedOptionP2 != Options.Equipment)
						{
							SwitchOptionP2(Options.Equipment);
							// GenerateAvailableWeaponsClient gets false when both weapons are set
							// and true otherwise, like the server call on the left page.
							if(lastSelectedFollowerPlayer2.CurrentMeleeWeapon != null && lastSelectedFollowerPlayer2.CurrentRangedWeapon != null)
							{
								GenerateAvailableWeaponsClient(false);
							}
							else
							{
								GenerateAvailableWeaponsClient(true);
							}
						}
						break;
					}
				}
				leftMarginEquipment += GUIStyleLibrary.Instance.tabGUIStyleNormal.normal.background.width + marginleft5;
			}
			currentHeight += GUIStyleLibrary.Instance.tabGUIStyleNormal.normal.background.height - margintop5;
			DrawTrimLine(pageWidth, currentHeight, TrimBarDirection.Up, 5);
			
			currentHeight += margintop5 + trimBottomMiddle.height;
			// The body is chosen by selectedOptionP2, set through SwitchOptionP2.
			switch(selectedOptionP2)
			{
			case Options.Selection:
				
				currentHeight += margintop5;
				
				String type = _languageHandler.ShowTranslation("Class", LanguagesSupported.en);
				rect = new Rect(marginleft5, currentHeight, headlineStyle.CalcSize(new GUIContent(type)).x, headlineStyle.CalcSize(new GUIContent(type)).y);
				
				GUI.Label(rect, new GUIContent(type), headlineStyle);
				currentHeight += (int)headlineStyle.CalcSize(new GUIContent(type)).y + 3;
				
				DrawTrimLine(pageWidth, currentHeight, TrimBarDirection.Up, 5);
				
				currentHeight += trimBottomMiddle.height + margintop5;
				
				// Same column width formula as player 1's class grid.
				int divColumnType = (pageWidth - 4*marginleft5)/maxColumnstype;
				
				int horizMargin = marginleft5;
				int indexColumn2 = 0;
				
				// Player 2's class grid has the same order, wrapping and greying rules as player
				// 1's, all driven by HostGUI.instance.selectedunitTypesIndex.
				foreach(FollowerType x in System.Enum.GetValues(typeof(FollowerType)))
				{
					if(x == FollowerType.Player)
					{
						continue;
					}
					
					if(indexColumn2 != 0 && indexColumn2 % maxColumnstype == 0)
					{
						currentHeight += (GUIStyleLibrary.Instance.AmazonIconType.height + margintop5);
						horizMargin = marginleft5;
					}
					
					Texture iconNormal = new Texture(), iconSelected = new Texture();
					string label = string.Empty;
					bool isGrey = false;
					switch(x)
					{	
					case FollowerType.None:
						label = "None";
						iconNormal = (Texture2D)GUIStyleLibrary.Instance.NoneIconType;
						iconSelected = (Texture2D)GUIStyleLibrary.Instance.NoneIconTypeSelected;
						break;
					case FollowerType.Amazon:
						label = "Amazon";
						if(HostGUI.instance.selectedunitTypesIndex == 3)
						{
							isGrey = true;
						}
						
						if(HostGUI.instance.selectedunitTypesIndex == 1)
						{
							isGrey = true;
						}
						iconNormal = (Texture2D)GUIStyleLibrary.Instance.AmazonIconType;
						iconSelected = (Texture2D)GUIStyleLibrary.Instance.AmazonIconTypeSelected;
						break;
					case FollowerType.Champion:
						label = "Champion";
						
						if(HostGUI.instance.selectedunitTypesIndex == 3)
						{
							isGrey = true;
						}
						
						if(HostGUI.instance.selectedunitTypesIndex == 1)
						{
							isGrey = true;
						}
						iconNormal = (Texture2D)GUIStyleLibrary.Instance.ChampionIconType;
						iconSelected = (Texture2D)GUIStyleLibrary.Instance.ChampionIconTypeSelected;
						break;
					case FollowerType.Civilian:
						label = "Civilian";
						
						if(HostGUI.instance.selectedunitTypesIndex == 1)
						{
							isGrey = true;
						}
						iconNormal = (Texture2D)GUIStyleLibrary.Instance.CivilianIconType;
						iconSelected = (Texture2D)GUIStyleLibrary.Instance.CivilianIconTypeSelected;
						break;
					case FollowerType.Doctor:
						
						label = "Doctor";
						
						if(HostGUI.instance.selectedunitTypesIndex == 2)
						{
							isGrey = true;
						}
						iconNormal = (Texture2D)GUIStyleLibrary.Instance.DoctorIconType;
						iconSelected = (Texture2D)GUIStyleLibrary.Instance.DoctorIconTypeSelected;
						break;
					case FollowerType.Hunter:
						
						label = "Hunter";
						
						if(HostGUI.instance.selectedunitTypesIndex == 2)
						{
							isGrey = true;
						}
						iconNormal = (Texture2D)GUIStyleLibrary.Instance.HunterIconType;
						iconSelected = (Texture2D)GUIStyleLibrary.Instance.HunterIconTypeSelected;
						break;
					case FollowerType.Scholar:
						
						label = "Scholar";
						
						if(HostGUI.instance.selectedunitTypesIndex == 2)
						{
							isGrey = true;
						}
						iconNormal = (Texture2D)GUIStyleLibrary.Instance.ScholarIconType;
						iconSelected = (Texture2D)GUIStyleLibrary.Instance.ScholarIconTypeSelected;
						break;
					case FollowerType.Scout:
						
						label = "Scout";
						
						if(HostGUI.instance.selectedunitTypesIndex == 2)
						{
							isGrey = true;
						}
						iconNormal = (Texture2D)GUIStyleLibrary.Instance.ScoutIconType;
						iconSelected = (Texture2D)GUIStyleLibrary.Instance.ScoutIconTypeSelected;
						break;
					case FollowerType.Shaman:
						
						if(HostGUI.instance.selectedunitTypesIndex == 1)
						{
							isGrey = true;
						}
						
						label = "Shaman";
						iconNormal = (Texture2D)GUIStyleLibrary.Instance.ShamanIconType;
						iconSelected = (Texture2D)GUIStyleLibrary.Instance.ShamanIconTypeSelected;
						break;
					case FollowerType.Soldier:
						
						label = "Soldier";
						
						if(HostGUI.instance.selectedunitTypesIndex == 2)
						{
							isGrey = true;
						}
						iconNormal = (Texture2D)GUIStyleLibrary.Instance.SoldierIconType;
						iconSelected = (Texture2D)GUIStyleLibrary.Instance.SoldierIconTypeSelected;
						break;
					case FollowerType.Trapper:
						label = "Trapper";
						
						if(HostGUI.instance.selectedunitTypesIndex == 1)
						{
							isGrey = true;
						}
						iconNormal = (Texture2D)GUIStyleLibrary.Instance.TrapperIconType;
						iconSelected = (Texture2D)GUIStyleLibrary.Instance.TrapperIconTypeSelected;
						break;
					case FollowerType.Warrior:
						
						if(HostGUI.instance.selectedunitTypesIndex == 1)
						{
							isGrey = true;
						}
						
						label = "Warrior";
						iconNormal = (Texture2D)GUIStyleLibrary.Instance.WarriorIconType;
						iconSelected = (Texture2D)GUIStyleLibrary.Instance.WarriorIconTypeSelected;
						break;
					}
					Rect rectButtonType = new Rect(horizMargin, currentHeight, GUIStyleLibrary.Instance.WarriorIconType.width, GUIStyleLibrary.Instance.WarriorIconType.height);
					
					Color oldColor = GUI.color;
					
					if(isGrey)
					{
						GUI.color = new Color(oldColor.r, oldColor.g, oldColor.b, 0.5f);
						buttonTypeStyle.normal.background = (Texture2D)iconNormal;
						buttonTypeStyle.hover.background = (Texture2D)iconNormal;
						buttonTypeStyle.active.background = (Texture2D)iconNormal;
					}
					else if(lastSelectedFollowerPlayer2.type == x)
					{
						GUI.color = GUIStyleLibrary.Instance.TextColorYellow;
						buttonTypeStyle.normal.background = (Texture2D)iconSelected;
						buttonTypeStyle.hover.background = (Texture2D)iconSelected;
						buttonTypeStyle.active.background = (Texture2D)iconSelected;
					}
					else
					{
						buttonTypeStyle.normal.background = (Texture2D)iconNormal;
						buttonTypeStyle.hover.background = (Texture2D)iconSelected;
						buttonTypeStyle.active.background = (Texture2D)iconSelected;
					}
					GUIContent typeName = new GUIContent(LanguageHandler.Instance.ShowTranslation(label, LanguagesSupported.en));
					GUI.Label(new Rect(rectButtonType.xMax + marginleft5, rectButtonType.yMin + GUIStyleLibrary.Instance.WarriorIconType.height/2 - GUIStyleLibrary.Instance.headline14SerifStyle.CalcSize(typeName).y/2, GUIStyleLibrary.Instance.headline14SerifStyle.CalcSize(typeName).x, GUIStyleLibrary.Instance.headline14SerifStyle.CalcSize(typeName).y), 
					          typeName, GUIStyleLibrary.Instance.headline14SerifStyle);
					GUI.color = oldColor;
					Rect labelRect = new Rect(rectButtonType.xMax, rectButtonType.yMin + GUIStyleLibrary.Instance.WarriorIconType.height/2 - GUIStyleLibrary.Instance.headline14SerifStyle.CalcSize(typeName).y/2, GUIStyleLibrary.Instance.headline14SerifStyle.CalcSize(typeName).x + marginleft5, GUIStyleLibrary.Instance.headline14SerifStyle.CalcSize(typeName).y);
					
					// Clicking the name selects the class for player 2, resetting equipment and
					// weapons through the client reset method when the class changes.
					if(isGrey == false && labelRect.Contains(Event.current.mousePosition))
					{
						buttonTypeStyle.normal.background = (Texture2D)iconSelected;
						if(Event.current.type == EventType.mouseDown && Event.current.button == 0)
						{
							if(GameObject.FindGameObjectWithTag("HUD").audio != null)
							{
								GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundDialogChoice);
							}
							
							if(lastSelectedFollowerPlayer2.type != x)
							{
								lastSelectedFollowerPlayer2.type = x;
								ResetEquipmentNWeaponsClient();
							}
							else
							{
								lastSelectedFollowerPlayer2.type = x;
							}
							
							// As on the left page, a click on the name also regenerates the
							// weapons with true.
							GenerateAvailableWeaponsClient(true);
							if(x == FollowerType.None)
							{
								// Choosing None recomputes the Recruit cost with false, which
								// marks player 2.
								CalculateAndAssignXPCost(FollowerRank.Recruit, lastSelectedFollowerPlayer2, false);
							}
							if(!(isMultiplayerHotseat))
							{
								// A client sends class changes only to the server, with the class
								// name and the follower's position in followersPlayer2.
								networkView.RPC("ClientUpdatesType", RPCMode.Server, x.ToString(), followersPlayer2.IndexOf(lastSelectedFollowerPlayer2));
							}
						}
					}
					
					if(isGrey)
					{
						GUI.color = new Color(oldColor.r, oldColor.g, oldColor.b, 0.5f);
						GUI.DrawTexture(rectButtonType, buttonTypeStyle.normal.background);
						GUI.color = oldColor;
					}
					else if(GUI.Button(rectButtonType, new GUIContent(), buttonTypeStyle))
					{
						// A click on the icon applies the same changes, without regenerating the
						// weapons.
						if(lastSelectedFollowerPlayer2.type != x)
						{
							lastSelectedFollowerPlayer2.type = x;
							ResetEquipmentNWeaponsClient();
						}
						else
						{
							lastSelectedFollowerPlayer2.type = x;
						}
						if(x == FollowerType.None)
						{
							CalculateAndAssignXPCost(FollowerRank.Recruit, lastSelectedFollowerPlayer2, false);
						}
						if(!(isMultiplayerHotseat))
						{
							networkView.RPC("ClientUpdatesType", RPCMode.Server, x.ToString(), followersPlayer2.IndexOf(lastSelectedFollowerPlayer2));
						}
					}
					
					horizMargin += divColumnType;
					indexColumn2++;
				}
				
				currentHeight += (int)infoStyle.CalcSize(new GUIContent(type)).y + 4 * margintop5;
				
				DrawTrimLine(pageWidth, currentHeight, TrimBarDirection.Up, 5);
				
				currentHeight += 4 * margintop5;
				
				String rankMult = _languageHandler.ShowTranslation("RankMult", LanguagesSupported.en);
				rect = new Rect(marginleft5, currentHeight, headlineStyle.CalcSize(new GUIContent(rankMult)).x, headlineStyle.CalcSize(new GUIContent(rankMult)).y);
				GUI.Label(rect, new GUIContent(rankMult), headlineStyle);
				currentHeight += (int)headlineStyle.CalcSize(new GUIContent(rankMult)).y + margintop5;
				
				DrawTrimLine(pageWidth, currentHeight, TrimBarDirection.Up, 5);
				
				currentHeight += trimBottomMiddle.height + margintop5;
				
				int currentHeightFinal = currentHeight;
				GUI.DrawTexture(new Rect(iconAbilityWidth, currentHeightFinal + iconAbilityHeight/2 - trimBottomMiddle.height/2, pageWidth - rightPageLeftOffset - iconAbilityWidth*2, trimBottomMiddle.height), trimBottomMiddle);
				
				Texture2D manAtArms = (Texture2D)GUIStyleLibrary.Instance.RankLargeManAtArmsOff;
				Texture2D veteran = (Texture2D)GUIStyleLibrary.Instance.RankLargeVeteranOff;
				Texture2D sergeant = (Texture2D)GUIStyleLibrary.Instance.RankLargeSergeantOff;
				Texture2D lieutenant = (Texture2D)GUIStyleLibrary.Instance.RankLargeTenienteOff;
				
				Rect rectIcon = new Rect((pageWidth - rightPageLeftOffset)*0.1f - iconAbilityWidth/2, currentHeightFinal, GUIStyleLibrary.Instance.RankLargeRecruitOn.width, GUIStyleLibrary.Instance.RankLargeRecruitOn.height);
				
				// Player 2's rank row uses the same positions and states as player 1's.
				if(lastSelectedFollowerPlayer2.type == FollowerType.None)
				{
					GUI.DrawTexture(rectIcon, GUIStyleLibrary.Instance.RankLargeRecruitOff);
				}
				else if(lastSelectedFollowerPlayer2.rank != FollowerRank.Recruit)
				{
					if(GUI.Button(rectIcon, string.Empty, GUIStyleLibrary.Instance.RankLargeRecruitButton))
					{
						if(GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonTap);
						}
						if(lastSelectedFollowerPlayer2.rank != FollowerRank.Recruit)
						{
							// A rank change resets player 2's equipment through the client reset
							// method.
							ResetEquipmentClient();
						}
						
						// The false argument marks player 2's side in the XP cost calculation.
						CalculateAndAssignXPCost(FollowerRank.Recruit, lastSelectedFollowerPlayer2, false);
						
						if(!(isMultiplayerHotseat))
						{
							// Rank changes from the client go to the server only, as an enum name
							// and list position.
							networkView.RPC ("ClientUpdatesRank", RPCMode.Server, FollowerRank.Recruit.ToString(), followersPlayer2.IndexOf(lastSelectedFollowerPlayer2));
						}
					}
				}
				else
				{
					GUI.DrawTexture(rectIcon, GUIStyleLibrary.Instance.RankLargeRecruitSelected);
				}
				
				if(rectIcon.Contains(Event.current.mousePosition))
				{
					tooltiptext = _languageHandler.ShowTranslation("rankRecruitFull", LanguagesSupported.en) + tooltipsbase.GetPromotionAbility(lastSelectedFollowerPlayer2.type, FollowerRank.Recruit);
				}
				
				rectIcon = new Rect((pageWidth - rightPageLeftOffset)*0.3f - iconAbilityWidth/2, currentHeightFinal, manAtArms.width, manAtArms.height);
				
				// The budget test uses acumulatedXPCostP2 but the same HostGUI.instance.maxXP as
				// player 1, so both players share one XP limit and each has a separate running
				// total.
				if(lastSelectedFollowerPlayer2.type == FollowerType.None || HostGUI.instance.maxXP < (promotionCostManAtArms + acumulatedXPCostP2) - CurrentRankCost(lastSelectedFollowerPlayer2))
				{
					GUI.DrawTexture(rectIcon, GUIStyleLibrary.Instance.RankLargeManAtArmsOff);
				}
				else if(lastSelectedFollowerPlayer2.rank == FollowerRank.ManAtArms)
				{
					GUI.DrawTexture(rectIcon, GUIStyleLibrary.Instance.RankLargeManAtArmsSelected);
				}
				else if(HostGUI.instance.maxRank >= 1)
				{
					// The same maxRank limits apply to player 2: ManAtArms at 1 or more, Veteran
					// 2, Sergeant 3.
					if(GUI.Button(rectIcon, string.Empty, GUIStyleLibrary.Instance.RankLargeManAtArmsButton))
					{
						if(GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonTap);
						}
						if(lastSelectedFollowerPlayer2.rank != FollowerRank.ManAtArms)
						{
							ResetEquipmentClient();
						}
						CalculateAndAssignXPCost(FollowerRank.ManAtArms, lastSelectedFollowerPlayer2, false);
						if(!(isMultiplayerHotseat))
						{
							networkView.RPC ("ClientUpdatesRank", RPCMode.Server, FollowerRank.ManAtArms.ToString(), followersPlayer2.IndexOf(lastSelectedFollowerPlayer2));
						}
					}
				}
				else
				{
					GUI.DrawTexture(rectIcon, GUIStyleLibrary.Instance.RankLargeManAtArmsOff);
				}
				
				if(rectIcon.Contains(Event.current.mousePosition))
				{
					tooltiptext = _languageHandler.ShowTranslation("rankManAtArmsFullMult", LanguagesSupported.en) + tooltipsbase.GetPromotionAbility(lastSelectedFollowerPlayer2.type, FollowerRank.ManAtArms);
				}
				
				rectIcon = new Rect((pageWidth - rightPageLeftOffset)*0.5f - iconAbilityWidth/2, currentHeightFinal, veteran.width, veteran.height);
				
				if(lastSelectedFollowerPlayer2.type == FollowerType.None || HostGUI.instance.maxXP < (promotionCostVeteran + acumulatedXPCostP2) - CurrentRankCost(lastSelectedFollowerPlayer2))
				{
					GUI.DrawTexture(rectIcon, GUIStyleLibrary.Instance.RankLargeVeteranOff);
				}
				else if(lastSelectedFollowerPlayer2.rank == FollowerRank.Veteran)
				{
					GUI.DrawTexture(rectIcon, GUIStyleLibrary.Instance.RankLargeVeteranSelected);
				}
				else if(HostGUI.instance.maxRank >= 2)
				{
					if(GUI.Button(rectIcon, string.Empty, GUIStyleLibrary.Instance.RankLargeVeteranButton))
					{
						if(GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonTap);
						}
						if(lastSelectedFollowerPlayer2.rank != FollowerRank.Veteran)
						{
							ResetEquipmentClient();
						}
						CalculateAndAssignXPCost(FollowerRank.Veteran, lastSelectedFollowerPlayer2, false);
						if(!(isMultiplayerHotseat))
						{
							networkView.RPC ("ClientUpdatesRank", RPCMode.Server, FollowerRank.Veteran.ToString(), followersPlayer2.IndexOf(lastSelectedFollowerPlayer2));
						}
					}
				}
				else
				{
					GUI.DrawTexture(rectIcon, GUIStyleLibrary.Instance.RankLargeVeteranOff);
				}
				
				if(rectIcon.Contains(Event.current.mousePosition))
				{
					tooltiptext = _languageHandler.ShowTranslation("rankVeteranFullMult", LanguagesSupported.en) + tooltipsbase.GetPromotionAbility(lastSelectedFollowerPlayer2.type, FollowerRank.Veteran);
				}
				
				rectIcon = new Rect((pageWidth - rightPageLeftOffset)*0.7f - iconAbilityWidth/2, currentHeightFinal, sergeant.width, sergeant.height);
				
				if(lastSelectedFollowerPlayer2.type == FollowerType.None || HostGUI.instance.maxXP < (promotionCostSergeant + acumulatedXPCostP2) - CurrentRankCost(lastSelectedFollowerPlayer2))
				{
					GUI.DrawTexture(rectIcon, GUIStyleLibrary.Instance.RankLargeSergeantOff);
				}
				else if(lastSelectedFollowerPlayer2.rank == FollowerRank.Sergeant)
				{
					GUI.DrawTexture(rectIcon, GUIStyleLibrary.Instance.RankLargeSergeantSelected);
				}
				else if(HostGUI.instance.maxRank >= 3)
				{
					if(GUI.Button(rectIcon, string.Empty, GUIStyleLibrary.Instance.RankLargeSergeantButton))
					{
						if(GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonTap);
						}
						if(lastSelectedFollowerPlayer2.rank != FollowerRank.Sergeant)
						{
							ResetEquipmentClient();
						}
						CalculateAndAssignXPCost(FollowerRank.Sergeant, lastSelectedFollowerPlayer2, false);
						if(!(isMultiplayerHotseat))
						{
							networkView.RPC ("ClientUpdatesRank", RPCMode.Server, FollowerRank.Sergeant.ToString(), followersPlayer2.IndexOf(lastSelectedFollowerPlayer2));
						}
					}
				}
				else
				{
					GUI.DrawTexture(rectIcon, GUIStyleLibrary.Instance.RankLargeSergeantOff);
				}
				
				if(rectIcon.Contains(Event.current.mousePosition))
				{
					tooltiptext = _languageHandler.ShowTranslation("rankSergeantFullMult", LanguagesSupported.en) + tooltipsbase.GetPromotionAbility(lastSelectedFollowerPlayer2.type, FollowerRank.Sergeant);
				}
				
				rectIcon = new Rect((pageWidth - rightPageLeftOffset)*0.9f - iconAbilityWidth/2, currentHeightFinal, lieutenant.width, lieutenant.height);
				
				if(lastSelectedFollowerPlayer2.type == FollowerType.None || HostGUI.instance.maxXP < (promotionCostLieutenant + acumulatedXPCostP2) - CurrentRankCost(lastSelectedFollowerPlayer2))
				{
					GUI.DrawTexture(rectIcon, GUIStyleLibrary.Instance.RankLargeTenienteOff);
				}
				else if(lastSelectedFollowerPlayer2.rank == FollowerRank.Lieutenant)
				{
					GUI.DrawTexture(rectIcon, GUIStyleLibrary.Instance.RankLargeTenienteSelected);
				}
				else if(HostGUI.instance.maxRank == 4)
				{
					// Lieutenant again needs maxRank exactly 4.
					if(GUI.Button(rectIcon, string.Empty, GUIStyleLibrary.Instance.RankLargeTenienteButton))
					{
						if(GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonTap);
						}
						if(lastSelectedFollowerPlayer2.rank != FollowerRank.Lieutenant)
						{
							ResetEquipmentClient();
						}
						CalculateAndAssignXPCost(FollowerRank.Lieutenant, lastSelectedFollowerPlayer2, false);
						if(!(isMultiplayerHotseat))
						{
							networkView.RPC ("ClientUpdatesRank", RPCMode.Server, FollowerRank.Lieutenant.ToString(), followersPlayer2.IndexOf(lastSelectedFollowerPlayer2));
						}
					}
				}
				else
				{
					GUI.DrawTexture(rectIcon, GUIStyleLibrary.Instance.RankLargeTenienteOff);
				}
				
				if(rectIcon.Contains(Event.current.mousePosition))
				{
					tooltiptext = _languageHandler.ShowTranslation("rankLieutenantFullMult", LanguagesSupported.en) + tooltipsbase.GetPromotionAbility(lastSelectedFollowerPlayer2.type, FollowerRank.Lieutenant);
				}
				
				break;
				
			// Player 2's Equipment body has the same three-row layout as player 1's, using player
			// 2's follower and acumulatedEquipCostP2.
			case Options.Equipment:
				//Melee
				
				int currentHeightMelee = margintop5 + currentHeight + (int)labelsEquipmentStyle.CalcSize(new GUIContent("T")).y + 4;
				
				int horizMarginMelee = marginleft5 * 6;
				
				Rect rectIconMelee = new Rect(horizMarginMelee, currentHeightMelee, GUIStyleLibrary.Instance.EquipmentIconArmour.width, GUIStyleLibrary.Instance.EquipmentIconArmour.height);
				
				Rect rectMeleeWeaponSelectorLeft =  new Rect(horizMarginMelee - rankIconRealHeigh/2, currentHeightMelee + rankIconRealHeigh/2 - GUIStyleLibrary.Instance.weaponSelectorLeftStyle.normal.background.height/2, GUIStyleLibrary.Instance.weaponSelectorLeftStyle.normal.background.width, GUIStyleLibrary.Instance.weaponSelectorLeftStyle.normal.background.height);
				Rect rectMeleeWeaponSelectorRight =  new Rect(horizMarginMelee + rankIconRealHeigh/2, currentHeightMelee + rankIconRealHeigh/2 - GUIStyleLibrary.Instance.weaponSelectorLeftStyle.normal.background.height/2, GUIStyleLibrary.Instance.weaponSelectorRightStyle.normal.background.width, GUIStyleLibrary.Instance.weaponSelectorRightStyle.normal.background.height);
				
				// In hotseat the shared weapon lists are rebuilt for player 2's follower, since
				// the left page has just rebuilt them for player 1 in the same call.
				if(isMultiplayerHotseat)
				{
					SyncHotseatWeaponLists("P2", lastSelectedFollowerPlayer2);
				}
				// A single melee weapon forces index 0. A client sends ClientUpdatesMeleeWeapon to
				// the server on every call that reaches this point.
				if(weaponlistMelee.Count == 1)
				{
					GUI.Button(rectMeleeWeaponSelectorRight, string.Empty, GUIStyleLibrary.Instance.weaponSelectorRightStyleGrayed);
					GUI.Button(rectMeleeWeaponSelectorLeft, string.Empty, GUIStyleLibrary.Instance.weaponSelectorLeftStyleGrayed);
					lastSelectedFollowerPlayer2.CurrentMeleeWeapon = weaponlistMelee[0];
					if(!(isMultiplayerHotseat))
					{
						networkView.RPC ("ClientUpdatesMeleeWeapon", RPCMode.Server, 0, followersPlayer2.IndexOf(lastSelectedFollowerPlayer2));
					}
				}
				else
				{
					// Same wrap-around cycling as on the left page, using the shared meleeIndex.
					if(GUI.Button(rectMeleeWeaponSelectorRight, string.Empty, GUIStyleLibrary.Instance.weaponSelectorRightStyle))
					{
						if(GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundInventoryItemEquip);
						}
						meleeIndex++;
						lastSelectedFollowerPlayer2.CurrentMeleeWeapon = weaponlistMelee[meleeIndex = (meleeIndex % weaponlistMelee.Count)];
						if(!(isMultiplayerHotseat))
						{
							networkView.RPC ("ClientUpdatesMeleeWeapon", RPCMode.Server, meleeIndex, followersPlayer2.IndexOf(lastSelectedFollowerPlayer2));
						}
					}
					// Stepping back from index 0 wraps to the last melee weapon.
					if(GUI.Button(rectMeleeWeaponSelectorLeft, string.Empty, GUIStyleLibrary.Instance.weaponSelectorLeftStyle))
					{
						if(GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundInventoryItemEquip);
						}
						meleeIndex--;
						if(meleeIndex < 0)
						{
							meleeIndex = weaponlistMelee.Count - 1;
						}
						lastSelectedFollowerPlayer2.CurrentMeleeWeapon = weaponlistMelee[meleeIndex = (meleeIndex % weaponlistMelee.Count)];
						if(!(isMultiplayerHotseat))
						{
							networkView.RPC ("ClientUpdatesMeleeWeapon", RPCMode.Server, meleeIndex, followersPlayer2.IndexOf(lastSelectedFollowerPlayer2));
						}
					}
				}
				
				GUIContent headerContentMelee = new GUIContent(_languageHandler.ShowTranslation("Melee", LanguagesSupported.en));
				GUI.Label(new Rect(rectIconMelee.xMin + rankIconRealHeigh/2 - headersEquipmentStyle.CalcSize(headerContentMelee).x / 2, rectIconMelee.yMin - headersEquipmentStyle.CalcSize(headerContentMelee).y - 2*marginleft5, headersEquipmentStyle.CalcSize(headerContentMelee).x , headersEquipmentStyle.CalcSize(headerContentMelee).y), headerContentMelee, headersEquipmentStyle);
				
				GUI.DrawTexture(rectIconMelee, lastSelectedFollowerPlayer2.CurrentMeleeWeapon.iconNormal);
				
				if(rectIconMelee.Contains(Event.current.mousePosition))
				{
					tooltiptext = _languageHandler.ShowTranslation(lastSelectedFollowerPlayer2.CurrentMeleeWeapon.tooltipKey, LanguagesSupported.en);
				}
				
				// Same column width and start x as player 1's melee row.
				int divColumnMelee = (pageWidth - (horizMarginMelee + GUIStyleLibrary.Instance.equipmentIconAddedValue.width/2 + GUIStyleLibrary.Instance.weaponSelectorRightStyle.normal.background.width + 12*marginleft5 + buttonArrowLeftStyle.normal.background.width))/(maxMeleeRangedSlots);
				
				int horizMarginEquipmentMelee = horizMarginMelee + GUIStyleLibrary.Instance.equipmentIconAddedValue.width/2 + GUIStyleLibrary.Instance.weaponSelectorRightStyle.normal.background.width + buttonArrowLeftStyle.normal.background.width;
				int lastMargin = 0;
				int lastMargin2 = 0;
				int lastMargin3 = 0;
				int marginSaver = horizMarginEquipmentMelee;
				
				// Player 2's melee slots use the same states and dividers, at indices 2 and 6.
				for(int i = 0; i < maxMeleeRangedSlots; i++)
				{
					if((MaxEquipmentMelee(lastSelectedFollowerPlayer2)) > i)
					{
						if(lastSelectedFollowerPlayer2.EquipmentMelee > i)
						{
							Rect equipmentPlaceRect = new Rect(horizMarginEquipmentMelee, currentHeightMelee + rankIconRealHeigh/2 - GUIStyleLibrary.Instance.equipmentIconAddedValue.height/2, GUIStyleLibrary.Instance.equipmentIconAddedValue.width, GUIStyleLibrary.Instance.equipmentIconAddedValue.height);
							GUI.DrawTexture(equipmentPlaceRect, GUIStyleLibrary.Instance.equipmentIconAddedValue);
						}
						else
						{
							GUI.DrawTexture(new Rect(horizMarginEquipmentMelee, currentHeightMelee + rankIconRealHeigh/2 - GUIStyleLibrary.Instance.equipmentIconEmpty.height/2, GUIStyleLibrary.Instance.equipmentIconEmpty.width, GUIStyleLibrary.Instance.equipmentIconEmpty.height), GUIStyleLibrary.Instance.equipmentIconEmpty);
						}
					}
					else
					{
						Color oldColor = GUI.color;
						GUI.color = new Color(1, 1, 1, 0.5f);
						GUI.DrawTexture(new Rect(horizMarginEquipmentMelee, currentHeightMelee + rankIconRealHeigh/2 - GUIStyleLibrary.Instance.equipmentIconAddedValue.height/2, GUIStyleLibrary.Instance.equipmentIconEmpty.width, GUIStyleLibrary.Instance.equipmentIconEmpty.height), GUIStyleLibrary.Instance.equipmentIconEmpty);
						GUI.color = oldColor;
					}
					
					if(i == 2)
					{
						lastMargin = marginTypeWeapon + horizMarginEquipmentMelee + GUIStyleLibrary.Instance.equipmentIconEmpty.width -2 + (divColumnMelee - GUIStyleLibrary.Instance.equipmentIconEmpty.width + marginTypeWeapon)/2;
						GUI.DrawTexture(new Rect(horizMarginEquipmentMelee + GUIStyleLibrary.Instance.equipmentIconEmpty.width -2 + (divColumnMelee - GUIStyleLibrary.Instance.equipmentIconEmpty.width + marginTypeWeapon)/2, currentHeightMelee + rankIconRealHeigh/2 - verticalBarDivider.height/2, verticalBarDivider.width, verticalBarDivider.height), verticalBarDivider);
						horizMarginEquipmentMelee += marginTypeWeapon;
					}
					else if(i == 6 )
					{
						lastMargin2 = marginTypeWeapon + horizMarginEquipmentMelee + GUIStyleLibrary.Instance.equipmentIconEmpty.width -2 + (divColumnMelee - GUIStyleLibrary.Instance.equipmentIconEmpty.width + marginTypeWeapon)/2;
						GUI.DrawTexture(new Rect(horizMarginEquipmentMelee + GUIStyleLibrary.Instance.equipmentIconEmpty.width -2 + (divColumnMelee - GUIStyleLibrary.Instance.equipmentIconEmpty.width + marginTypeWeapon)/2, currentHeightMelee + rankIconRealHeigh/2 - verticalBarDivider.height/2, verticalBarDivider.width, verticalBarDivider.height), verticalBarDivider);
						horizMarginEquipmentMelee += marginTypeWeapon;
					}
					
					horizMarginEquipmentMelee += divColumnMelee;
				}
				
				lastMargin3 = horizMarginEquipmentMelee;
				
				// Plus is greyed at the follower's maximum or when player 2's equipment budget,
				// maxEquipment minus acumulatedEquipCostP2, is zero.
				if(lastSelectedFollowerPlayer2.EquipmentMelee == MaxEquipmentMelee(lastSelectedFollowerPlayer2) || HostGUI.instance.maxEquipment - acumulatedEquipCostP2 == 0)
				{
					GUI.Button(new Rect(pageWidth - marginleft5 - rightPageLeftOffset - GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.width, currentHeightMelee + rankIconRealHeigh/2 - GUIStyleLibrary.Instance.equipmentIconEmpty.height/2 + GUIStyleLibrary.Instance.equipmentIconEmpty.height/2 - GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.height - 2, GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.width, GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.height), string.Empty, GUIStyleLibrary.Instance.buttonArrowPlusGreyedStyle);
				}
				else if(GUI.Button(new Rect(pageWidth - marginleft5 - rightPageLeftOffset - GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.width, currentHeightMelee + rankIconRealHeigh/2 - GUIStyleLibrary.Instance.equipmentIconEmpty.height/2 + GUIStyleLibrary.Instance.equipmentIconEmpty.height/2 - GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.height - 2, GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.width, GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.height), string.Empty, GUIStyleLibrary.Instance.buttonArrowPlusStyle))
				{
					// A point is added only while below the maximum and with a positive
					// maxEquipment.
					if(lastSelectedFollowerPlayer2.EquipmentMelee < MaxEquipmentMelee(lastSelectedFollowerPlayer2) && HostGUI.instance.maxEquipment > 0)
					{
						if(GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundEquipmentIncrease);
						}
						lastSelectedFollowerPlayer2.EquipmentMelee += 1;
						acumulatedEquipCostP2++;
						if(!(isMultiplayerHotseat))
						{
							networkView.RPC ("ClientUpdatesEquipment", RPCMode.Server, lastSelectedFollowerPlayer2.EquipmentMelee, lastSelectedFollowerPlayer2.EquipmentRanged, lastSelectedFollowerPlayer2.EquipmentArmour, followersPlayer2.IndexOf(lastSelectedFollowerPlayer2));
						}
					}
				}
				
				if(lastSelectedFollowerPlayer2.EquipmentMelee == 0)
				{
					GUI.Button(new Rect(pageWidth - marginleft5 - rightPageLeftOffset - GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.width, currentHeightMelee + rankIconRealHeigh/2 - GUIStyleLibrary.Instance.equipmentIconEmpty.height/2 + GUIStyleLibrary.Instance.equipmentIconEmpty.height/2 + 2, GUIStyleLibrary.Instance.buttonArrowMinusGreyedStyle.normal.background.width, GUIStyleLibrary.Instance.buttonArrowMinusGreyedStyle.normal.background.height), string.Empty, GUIStyleLibrary.Instance.buttonArrowMinusGreyedStyle);
				}
				else if(GUI.Button(new Rect(pageWidth - marginleft5 - rightPageLeftOffset - GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.width, currentHeightMelee + rankIconRealHeigh/2 - GUIStyleLibrary.Instance.equipmentIconEmpty.height/2 + GUIStyleLibrary.Instance.equipmentIconEmpty.height/2 + 2, GUIStyleLibrary.Instance.buttonArrowMinusStyle.normal.background.width, GUIStyleLibrary.Instance.buttonArrowMinusStyle.normal.background.height), string.Empty, GUIStyleLibrary.Instance.buttonArrowMinusStyle))
				{
					if(lastSelectedFollowerPlayer2.EquipmentMelee > 0)
					{
						if(GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundEquipmentDecrease);
						}
						lastSelectedFollowerPlayer2.EquipmentMelee -= 1;
						acumulatedEquipCostP2--;
						if(!(isMultiplayerHotseat))
						{
							networkView.RPC ("ClientUpdatesEquipment", RPCMode.Server, lastSelectedFollowerPlayer2.EquipmentMelee, lastSelectedFollowerPlayer2.EquipmentRanged, lastSelectedFollowerPlayer2.EquipmentArmour, followersPlayer2.IndexOf(lastSelectedFollowerPlayer2));
						}
					}
				}
				
				// Captions come from player 2's melee weapon listMaterials, in the same index
				// order as on the left page.
				String meleeAmmountHeavy = _languageHandler.ShowTranslation(lastSelectedFollowerPlayer2.CurrentMeleeWeapon.listMaterials[2], LanguagesSupported.en);
				String meleeAmmountMedium = _languageHandler.ShowTranslation(lastSelectedFollowerPlayer2.CurrentMeleeWeapon.listMaterials[0], LanguagesSupported.en);
				String meleeAmmountLight = _languageHandler.ShowTranslation(lastSelectedFollowerPlayer2.CurrentMeleeWeapon.listMaterials[1], LanguagesSupported.en);
				
				Color oldoldcolor = GUI.color;
				
				// Melee bands 0 to 3, 4 to 7 and above 7, as for player 1.
				if(lastSelectedFollowerPlayer2.EquipmentMelee >= 0 && lastSelectedFollowerPlayer2.EquipmentMelee <= 3)
				{
					GUI.color = GUIStyleLibrary.Instance.TextColorYellow;
					GUI.Label(new Rect(marginSaver, currentHeightMelee - margintop5, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountMedium)).x, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountMedium)).y), meleeAmmountMedium, labelsEquipmentStyle);
					GUI.color = oldoldcolor;
				}
				else
				{
					GUI.Label(new Rect(marginSaver, currentHeightMelee - margintop5, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountMedium)).x, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountMedium)).y), meleeAmmountMedium, labelsEquipmentStyle);
				}
				if(lastSelectedFollowerPlayer2.EquipmentMelee > 3 && lastSelectedFollowerPlayer2.EquipmentMelee <= 7)
				{
					GUI.color = GUIStyleLibrary.Instance.TextColorYellow;
					GUI.Label(new Rect(lastMargin + verticalBarDividerSmallTop.width, currentHeightMelee - margintop5, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountLight)).x, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountLight)).y), meleeAmmountLight, labelsEquipmentStyle);
					GUI.color = oldoldcolor;
				}
				else
				{
					GUI.Label(new Rect(lastMargin + verticalBarDividerSmallTop.width, currentHeightMelee - margintop5, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountLight)).x, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountLight)).y), meleeAmmountLight, labelsEquipmentStyle);
				}
				if(lastSelectedFollowerPlayer2.EquipmentMelee > 7)
				{
					GUI.color = GUIStyleLibrary.Instance.TextColorYellow;
					GUI.Label(new Rect(lastMargin2 + verticalBarDividerSmallTop.width, currentHeightMelee - margintop5, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountHeavy)).x, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountHeavy)).y), meleeAmmountHeavy, labelsEquipmentStyle);
					GUI.color = oldoldcolor;
				}
				else
				{
					GUI.Label(new Rect(lastMargin2 + verticalBarDividerSmallTop.width, currentHeightMelee - margintop5, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountHeavy)).x, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountHeavy)).y), meleeAmmountHeavy, labelsEquipmentStyle);
				}
				
				currentHeightMelee += 2* margintop5 + rankIconRealHeigh + 2;
				
				DrawTrimLine(pageWidth, currentHeightMelee, TrimBarDirection.Down, 5);
				
				//Ranged
				
				int currentHeightRanged = currentHeightMelee;
				// The ranged row is placed the same way as on the left page.
				currentHeightRanged += 3*margintop5 + (int)labelsEquipmentStyle.CalcSize(new GUIContent("T")).y;
				rectMeleeWeaponSelectorLeft =  new Rect(horizMarginMelee - rankIconRealHeigh/2, currentHeightRanged + rankIconRealHeigh/2 - GUIStyleLibrary.Instance.weaponSelectorLeftStyle.normal.background.height/2, GUIStyleLibrary.Instance.weaponSelectorLeftStyle.normal.background.width, GUIStyleLibrary.Instance.weaponSelectorLeftStyle.normal.background.height);
				rectMeleeWeaponSelectorRight =  new Rect(horizMarginMelee + rankIconRealHeigh/2, currentHeightRanged + rankIconRealHeigh/2 - GUIStyleLibrary.Instance.weaponSelectorLeftStyle.normal.background.height/2, GUIStyleLibrary.Instance.weaponSelectorRightStyle.normal.background.width, GUIStyleLibrary.Instance.weaponSelectorRightStyle.normal.background.height);
				
				// With a single ranged weapon, index 0 is forced and reported to the server on
				// each call.
				if(weaponlistRanged.Count == 1)
				{
					GUI.Button(rectMeleeWeaponSelectorRight, string.Empty, GUIStyleLibrary.Instance.weaponSelectorRightStyleGrayed);
					GUI.Button(rectMeleeWeaponSelectorLeft, string.Empty, GUIStyleLibrary.Instance.weaponSelectorLeftStyleGrayed);
					lastSelectedFollowerPlayer2.CurrentRangedWeapon = weaponlistRanged[0];
					if(!(isMultiplayerHotseat))
					{
						networkView.RPC ("ClientUpdatesRangedWeapon", RPCMode.Server, 0, followersPlayer2.IndexOf(lastSelectedFollowerPlayer2));
					}
				}
				else
				{
					if(GUI.Button(rectMeleeWeaponSelectorRight, string.Empty, GUIStyleLibrary.Instance.weaponSelectorRightStyle))
					{
						if(GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundInventoryItemEquip);
						}
						rangedIndex++;
						lastSelectedFollowerPlayer2.CurrentRangedWeapon = weaponlistRanged[rangedIndex = (rangedIndex % weaponlistRanged.Count)];
						if(!(isMultiplayerHotseat))
						{
							networkView.RPC ("ClientUpdatesRangedWeapon", RPCMode.Server, rangedIndex, followersPlayer2.IndexOf(lastSelectedFollowerPlayer2));
						}
					}
					if(GUI.Button(rectMeleeWeaponSelectorLeft, string.Empty, GUIStyleLibrary.Instance.weaponSelectorLeftStyle))
					{
						if(GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundInventoryItemEquip);
						}
						rangedIndex--;
						if(rangedIndex < 0)
						{
							rangedIndex = weaponlistRanged.Count - 1;
						}
						lastSelectedFollowerPlayer2.CurrentRangedWeapon = weaponlistRanged[rangedIndex = (rangedIndex % weaponlistRanged.Count)];
						if(!(isMultiplayerHotseat))
						{
							networkView.RPC ("ClientUpdatesRangedWeapon", RPCMode.Server, rangedIndex, followersPlayer2.IndexOf(lastSelectedFollowerPlayer2));
						}
					}
				}
				
				rectIconMelee = new Rect(horizMarginMelee, currentHeightRanged, GUIStyleLibrary.Instance.EquipmentIconArmour.width, GUIStyleLibrary.Instance.EquipmentIconArmour.height);
				
				GUIContent headerContentRanged = new GUIContent(_languageHandler.ShowTranslation("Ranged", LanguagesSupported.en));
				GUI.Label(new Rect(rectIconMelee.xMin + rankIconRealHeigh/2 - headersEquipmentStyle.CalcSize(headerContentRanged).x / 2, rectIconMelee.yMin - headersEquipmentStyle.CalcSize(headerContentRanged).y - marginleft5 - 4, headersEquipmentStyle.CalcSize(headerContentRanged).x , headersEquipmentStyle.CalcSize(headerContentRanged).y), headerContentRanged, headersEquipmentStyle);
				
				// Player 2's ranged weapon must be non-null here, because its icon is read
				// directly.
				GUI.DrawTexture(rectIconMelee, lastSelectedFollowerPlayer2.CurrentRangedWeapon.iconNormal);
				
				if(rectIconMelee.Contains(Event.current.mousePosition))
				{
					tooltiptext = _languageHandler.ShowTranslation(lastSelectedFollowerPlayer2.CurrentRangedWeapon.tooltipKey, LanguagesSupported.en);
				}
				
				divColumnMelee = (pageWidth - (horizMarginMelee + GUIStyleLibrary.Instance.equipmentIconAddedValue.width/2 + GUIStyleLibrary.Instance.weaponSelectorRightStyle.normal.background.width + 12*marginleft5 + buttonArrowLeftStyle.normal.background.width))/(maxMeleeRangedSlots);
				
				horizMarginEquipmentMelee = horizMarginMelee + GUIStyleLibrary.Instance.equipmentIconAddedValue.width/2 + GUIStyleLibrary.Instance.weaponSelectorRightStyle.normal.background.width + buttonArrowLeftStyle.normal.background.width;
				lastMargin = 0;
				lastMargin2 = 0;
				lastMargin3 = 0;
				marginSaver = horizMarginEquipmentMelee;
				
				// Ranged slots fade at 0.3 alpha past MaxEquipmentRanged, the same as the left
				// page.
				for(int i = 0; i < maxMeleeRangedSlots; i++)
				{
					if((MaxEquipmentRanged(lastSelectedFollowerPlayer2)) > i)
					{
						if(lastSelectedFollowerPlayer2.EquipmentRanged > i)
						{
							Rect equipmentPlaceRect = new Rect(horizMarginEquipmentMelee, currentHeightRanged + rankIconRealHeigh/2 - GUIStyleLibrary.Instance.equipmentIconAddedValue.height/2, GUIStyleLibrary.Instance.equipmentIconAddedValue.width, GUIStyleLibrary.Instance.equipmentIconAddedValue.height);
							GUI.DrawTexture(equipmentPlaceRect, GUIStyleLibrary.Instance.equipmentIconAddedValue);
						}
						else
						{
							GUI.DrawTexture(new Rect(horizMarginEquipmentMelee, currentHeightRanged + rankIconRealHeigh/2 - GUIStyleLibrary.Instance.equipmentIconEmpty.height/2, GUIStyleLibrary.Instance.equipmentIconEmpty.width, GUIStyleLibrary.Instance.equipmentIconEmpty.height), GUIStyleLibrary.Instance.equipmentIconEmpty);
						}
					}
					else
					{
						Color oldColor = GUI.color;
						GUI.color = new Color(1, 1, 1, 0.3f);
						GUI.DrawTexture(new Rect(horizMarginEquipmentMelee, currentHeightRanged + rankIconRealHeigh/2 - GUIStyleLibrary.Instance.equipmentIconAddedValue.height/2, GUIStyleLibrary.Instance.equipmentIconEmpty.width, GUIStyleLibrary.Instance.equipmentIconEmpty.height), GUIStyleLibrary.Instance.equipmentIconEmpty);
						GUI.color = oldColor;
					}
					
					if(i == 2)
					{
						lastMargin = marginTypeWeapon + horizMarginEquipmentMelee + GUIStyleLibrary.Instance.equipmentIconEmpty.width -2 + (divColumnMelee - GUIStyleLibrary.Instance.equipmentIconEmpty.width + marginTypeWeapon)/2;
						GUI.DrawTexture(new Rect(horizMarginEquipmentMelee + GUIStyleLibrary.Instance.equipmentIconEmpty.width -2 + (divColumnMelee - GUIStyleLibrary.Instance.equipmentIconEmpty.width + marginTypeWeapon)/2, currentHeightRanged + rankIconRealHeigh/2 - verticalBarDivider.height/2, verticalBarDivider.width, verticalBarDivider.height), verticalBarDivider);
						horizMarginEquipmentMelee += marginTypeWeapon;
					}
					else if(i == 6 )
					{
						lastMargin2 = marginTypeWeapon + horizMarginEquipmentMelee + GUIStyleLibrary.Instance.equipmentIconEmpty.width -2 + (divColumnMelee - GUIStyleLibrary.Instance.equipmentIconEmpty.width + marginTypeWeapon)/2;
						GUI.DrawTexture(new Rect(horizMarginEquipmentMelee + GUIStyleLibrary.Instance.equipmentIconEmpty.width -2 + (divColumnMelee - GUIStyleLibrary.Instance.equipmentIconEmpty.width + marginTypeWeapon)/2, currentHeightRanged + rankIconRealHeigh/2 - verticalBarDivider.height/2, verticalBarDivider.width, verticalBarDivider.height), verticalBarDivider);
						horizMarginEquipmentMelee += marginTypeWeapon;
					}
					
					horizMarginEquipmentMelee += divColumnMelee;
				}
				
				lastMargin3 = horizMarginEquipmentMelee;
				
				// Player 2's ranged plus button draws on the same acumulatedEquipCostP2 budget as
				// melee and defence.
				if(lastSelectedFollowerPlayer2.EquipmentRanged == MaxEquipmentRanged(lastSelectedFollowerPlayer2) || HostGUI.instance.maxEquipment - acumulatedEquipCostP2 == 0)
				{
					GUI.Button(new Rect(pageWidth - marginleft5 - rightPageLeftOffset - GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.width, currentHeightRanged + rankIconRealHeigh/2 - GUIStyleLibrary.Instance.equipmentIconEmpty.height/2 + GUIStyleLibrary.Instance.equipmentIconEmpty.height/2 - GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.height - 2, GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.width, GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.height), string.Empty, GUIStyleLibrary.Instance.buttonArrowPlusGreyedStyle);
				}
				else if(GUI.Button(new Rect(pageWidth - marginleft5 - rightPageLeftOffset - GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.width, currentHeightRanged + rankIconRealHeigh/2 - GUIStyleLibrary.Instance.equipmentIconEmpty.height/2 + GUIStyleLibrary.Instance.equipmentIconEmpty.height/2 - GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.height - 2, GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.width, GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.height), string.Empty, GUIStyleLibrary.Instance.buttonArrowPlusStyle))
				{
					if(lastSelectedFollowerPlayer2.EquipmentRanged < MaxEquipmentRanged(lastSelectedFollowerPlayer2) && HostGUI.instance.maxEquipment > 0)
					{
						if(GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundEquipmentIncrease);
						}
						lastSelectedFollowerPlayer2.EquipmentRanged += 1;
						acumulatedEquipCostP2++;
						if(!(isMultiplayerHotseat))
						{
							networkView.RPC ("ClientUpdatesEquipment", RPCMode.Server, lastSelectedFollowerPlayer2.EquipmentMelee, lastSelectedFollowerPlayer2.EquipmentRanged, lastSelectedFollowerPlayer2.EquipmentArmour, followersPlayer2.IndexOf(lastSelectedFollowerPlayer2));
						}
					}
				}
				
				if(lastSelectedFollowerPlayer2.EquipmentRanged == 0)
				{
					GUI.Button(new Rect(pageWidth - marginleft5 - rightPageLeftOffset - GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.width, currentHeightRanged + rankIconRealHeigh/2 - GUIStyleLibrary.Instance.equipmentIconEmpty.height/2 + GUIStyleLibrary.Instance.equipmentIconEmpty.height/2 + 2, GUIStyleLibrary.Instance.buttonArrowMinusGreyedStyle.normal.background.width, GUIStyleLibrary.Instance.buttonArrowMinusGreyedStyle.normal.background.height), string.Empty, GUIStyleLibrary.Instance.buttonArrowMinusGreyedStyle);
				}
				else if(GUI.Button(new Rect(pageWidth - marginleft5 - rightPageLeftOffset - GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.width, currentHeightRanged + rankIconRealHeigh/2 - GUIStyleLibrary.Instance.equipmentIconEmpty.height/2 + GUIStyleLibrary.Instance.equipmentIconEmpty.height/2 + 2, GUIStyleLibrary.Instance.buttonArrowMinusStyle.normal.background.width, GUIStyleLibrary.Instance.buttonArrowMinusStyle.normal.background.height), string.Empty, GUIStyleLibrary.Instance.buttonArrowMinusStyle))
				{
					if(lastSelectedFollowerPlayer2.EquipmentRanged > 0)
					{
						if(GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundEquipmentDecrease);
						}
						lastSelectedFollowerPlayer2.EquipmentRanged -= 1;
						acumulatedEquipCostP2--;
						if(!(isMultiplayerHotseat))
						{
							networkView.RPC ("ClientUpdatesEquipment", RPCMode.Server, lastSelectedFollowerPlayer2.EquipmentMelee, lastSelectedFollowerPlayer2.EquipmentRanged, lastSelectedFollowerPlayer2.EquipmentArmour, followersPlayer2.IndexOf(lastSelectedFollowerPlayer2));
						}
					}
				}
				
				// Ranged captions again use listMaterials entries 2, 0 and 1 for the named
				// strings.
				meleeAmmountHeavy = _languageHandler.ShowTranslation(lastSelectedFollowerPlayer2.CurrentRangedWeapon.listMaterials[2], LanguagesSupported.en);
				meleeAmmountMedium = _languageHandler.ShowTranslation(lastSelectedFollowerPlayer2.CurrentRangedWeapon.listMaterials[0], LanguagesSupported.en);
				meleeAmmountLight = _languageHandler.ShowTranslation(lastSelectedFollowerPlayer2.CurrentRangedWeapon.listMaterials[1], LanguagesSupported.en);
				
				if(lastSelectedFollowerPlayer2.EquipmentRanged >= 0 && lastSelectedFollowerPlayer2.EquipmentRanged <= 3)
				{
					GUI.color = GUIStyleLibrary.Instance.TextColorYellow;
					GUI.Label(new Rect(marginSaver, currentHeightRanged - margintop5, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountMedium)).x, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountMedium)).y), meleeAmmountMedium, labelsEquipmentStyle);
					GUI.color = oldoldcolor;
				}
				else
				{
					GUI.Label(new Rect(marginSaver, currentHeightRanged - margintop5, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountMedium)).x, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountMedium)).y), meleeAmmountMedium, labelsEquipmentStyle);
				}
				if(lastSelectedFollowerPlayer2.EquipmentRanged > 3 && lastSelectedFollowerPlayer2.EquipmentRanged <= 7)
				{
					GUI.color = GUIStyleLibrary.Instance.TextColorYellow;
					GUI.Label(new Rect(lastMargin + verticalBarDividerSmallTop.width, currentHeightRanged - margintop5, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountLight)).x, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountLight)).y), meleeAmmountLight, labelsEquipmentStyle);
					GUI.color = oldoldcolor;
				}
				else
				{
					GUI.Label(new Rect(lastMargin + verticalBarDividerSmallTop.width, currentHeightRanged - margintop5, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountLight)).x, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountLight)).y), meleeAmmountLight, labelsEquipmentStyle);
				}
				if(lastSelectedFollowerPlayer2.EquipmentRanged > 7)
				{
					GUI.color = GUIStyleLibrary.Instance.TextColorYellow;
					GUI.Label(new Rect(lastMargin2 + verticalBarDividerSmallTop.width, currentHeightRanged - margintop5, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountHeavy)).x, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountHeavy)).y), meleeAmmountHeavy, labelsEquipmentStyle);
					GUI.color = oldoldcolor;
				}
				else
				{
					GUI.Label(new Rect(lastMargin2 + verticalBarDividerSmallTop.width, currentHeightRanged - margintop5, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountHeavy)).x, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountHeavy)).y), meleeAmmountHeavy, labelsEquipmentStyle);
				}
				
				currentHeightRanged += 2* margintop5 + rankIconRealHeigh + 2;
				
				DrawTrimLine(pageWidth, currentHeightRanged, TrimBarDirection.Down, 5);
				
				// armor
				
				currentHeightRanged += 2*margintop5 + 3;
				// Player 2's defence row is centred in the remaining page height with the same
				// formula as player 1's.
				currentHeightRanged += (pageHeight - currentHeightRanged)/2 - (rankIconRealHeigh/2);
				
				rectMeleeWeaponSelectorLeft =  new Rect(horizMarginMelee - rankIconRealHeigh/2, currentHeightRanged + rankIconRealHeigh/2 - GUIStyleLibrary.Instance.weaponSelectorLeftStyle.normal.background.height/2, GUIStyleLibrary.Instance.weaponSelectorLeftStyle.normal.background.width, GUIStyleLibrary.Instance.weaponSelectorLeftStyle.normal.background.height);
				rectMeleeWeaponSelectorRight =  new Rect(horizMarginMelee + rankIconRealHeigh/2, currentHeightRanged + rankIconRealHeigh/2 - GUIStyleLibrary.Instance.weaponSelectorLeftStyle.normal.background.height/2, GUIStyleLibrary.Instance.weaponSelectorRightStyle.normal.background.width, GUIStyleLibrary.Instance.weaponSelectorRightStyle.normal.background.height);
				// Defence arrows are always greyed on this page too.
				GUI.Button(rectMeleeWeaponSelectorRight, string.Empty, GUIStyleLibrary.Instance.weaponSelectorRightStyleGrayed);
				GUI.Button(rectMeleeWeaponSelectorLeft, string.Empty, GUIStyleLibrary.Instance.weaponSelectorLeftStyleGrayed);
				
				rectIconMelee = new Rect(horizMarginMelee, currentHeightRanged, GUIStyleLibrary.Instance.EquipmentIconArmour.width, GUIStyleLibrary.Instance.EquipmentIconArmour.height);
				
				GUIContent headerContent = new GUIContent(_languageHandler.ShowTranslation("Defense", LanguagesSupported.en));
				GUI.Label(new Rect(rectIconMelee.xMin + rankIconRealHeigh/2 - headersEquipmentStyle.CalcSize(headerContent).x / 2, rectIconMelee.yMin - headersEquipmentStyle.CalcSize(headerContent).y - 2*marginleft5, headersEquipmentStyle.CalcSize(headerContent).x , headersEquipmentStyle.CalcSize(headerContent).y), headerContent, headersEquipmentStyle);
				
				GUI.DrawTexture(rectIconMelee, GUIStyleLibrary.Instance.EquipmentIconArmour);
				if(rectIconMelee.Contains(Event.current.mousePosition))
				{
					tooltiptext = _languageHandler.ShowTranslation("equipmentArmour", LanguagesSupported.en);
				}
				
				divColumnMelee = (pageWidth - (horizMarginMelee + GUIStyleLibrary.Instance.equipmentIconAddedValue.width/2 + GUIStyleLibrary.Instance.weaponSelectorRightStyle.normal.background.width + 12*marginleft5 + buttonArrowLeftStyle.normal.background.width))/(maxMeleeRangedSlots);
				
				horizMarginEquipmentMelee = horizMarginMelee + GUIStyleLibrary.Instance.equipmentIconAddedValue.width/2 + GUIStyleLibrary.Instance.weaponSelectorRightStyle.normal.background.width + buttonArrowLeftStyle.normal.background.width;
				lastMargin = 0;
				lastMargin2 = 0;
				lastMargin3 = 0;
				// The first defence row's y is kept for the buttons and upper captions while the
				// loop moves down.
				int heightAddArmour = currentHeightRanged;
				marginSaver = horizMarginEquipmentMelee;
				
				// Defence slots wrap every maxMeleeRangedSlots slots, as on the left page.
				for(int i = 0; i < maxDefSlots; i++)
				{
					if(i % maxMeleeRangedSlots == 0 && i > 0)
					{
						horizMarginEquipmentMelee = marginSaver;
						currentHeightRanged += rankIconRealHeigh - GUIStyleLibrary.Instance.equipmentIconAddedValue.height;
					}
					if((MaxEquipmentArmour(lastSelectedFollowerPlayer2)) > i)
					{
						if(lastSelectedFollowerPlayer2.EquipmentArmour > i)
						{
							Rect equipmentPlaceRect = new Rect(horizMarginEquipmentMelee, currentHeightRanged, GUIStyleLibrary.Instance.equipmentIconAddedValue.width, GUIStyleLibrary.Instance.equipmentIconAddedValue.height);
							GUI.DrawTexture(equipmentPlaceRect, GUIStyleLibrary.Instance.equipmentIconAddedValue);
						}
						else
						{
							GUI.DrawTexture(new Rect(horizMarginEquipmentMelee, currentHeightRanged, GUIStyleLibrary.Instance.equipmentIconEmpty.width, GUIStyleLibrary.Instance.equipmentIconEmpty.height), GUIStyleLibrary.Instance.equipmentIconEmpty);
						}
					}
					else
					{
						Color oldColor = GUI.color;
						GUI.color = new Color(1, 1, 1, 0.3f);
						GUI.DrawTexture(new Rect(horizMarginEquipmentMelee, currentHeightRanged, GUIStyleLibrary.Instance.equipmentIconEmpty.width, GUIStyleLibrary.Instance.equipmentIconEmpty.height), GUIStyleLibrary.Instance.equipmentIconEmpty);
						GUI.color = oldColor;
					}
					
					if(i == 4)
					{
						lastMargin = marginTypeWeapon + horizMarginEquipmentMelee + GUIStyleLibrary.Instance.equipmentIconEmpty.width -2 + (divColumnMelee - GUIStyleLibrary.Instance.equipmentIconEmpty.width + marginTypeWeapon)/2;
						GUI.DrawTexture(new Rect(horizMarginEquipmentMelee + GUIStyleLibrary.Instance.equipmentIconEmpty.width -2 + (divColumnMelee - GUIStyleLibrary.Instance.equipmentIconEmpty.width + marginTypeWeapon)/2, currentHeightRanged - 3, verticalBarDividerSmallTop.width, verticalBarDivider.height), verticalBarDivider);
						horizMarginEquipmentMelee += marginTypeWeapon;
					}
					else if( i == 9)
					{
						// Index 9 puts the third caption at the first column's x.
						lastMargin2 = marginSaver;
					}
					else if(i == 14 )
					{
						// Index 14 recomputes lastMargin without a divider, matching the left
						// page.
						lastMargin = marginTypeWeapon + horizMarginEquipmentMelee + GUIStyleLibrary.Instance.equipmentIconEmpty.width -2 + (divColumnMelee - GUIStyleLibrary.Instance.equipmentIconEmpty.width + marginTypeWeapon)/2;
						horizMarginEquipmentMelee += marginTypeWeapon;
					}
					
					horizMarginEquipmentMelee += divColumnMelee;
				}
				
				lastMargin3 = horizMarginEquipmentMelee;
				
				// Defence plus and minus are positioned from heightAddArmour and use player 2's
				// budget.
				if(lastSelectedFollowerPlayer2.EquipmentArmour == MaxEquipmentArmour(lastSelectedFollowerPlayer2) || HostGUI.instance.maxEquipment - acumulatedEquipCostP2 == 0)
				{
					GUI.Button(new Rect(pageWidth - marginleft5 - rightPageLeftOffset - GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.width, heightAddArmour + rankIconRealHeigh/2 - GUIStyleLibrary.Instance.equipmentIconEmpty.height/2 + GUIStyleLibrary.Instance.equipmentIconEmpty.height/2 - GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.height - 2, GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.width, GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.height), string.Empty, GUIStyleLibrary.Instance.buttonArrowPlusGreyedStyle);
				}
				else if(GUI.Button(new Rect(pageWidth - marginleft5 - rightPageLeftOffset - GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.width, heightAddArmour + rankIconRealHeigh/2 - GUIStyleLibrary.Instance.equipmentIconEmpty.height/2 + GUIStyleLibrary.Instance.equipmentIconEmpty.height/2 - GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.height - 2, GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.width, GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.height), string.Empty, GUIStyleLibrary.Instance.buttonArrowPlusStyle))
				{
					if(lastSelectedFollowerPlayer2.EquipmentArmour < MaxEquipmentArmour(lastSelectedFollowerPlayer2) && HostGUI.instance.maxEquipment > 0)
					{
						if(GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundEquipmentIncrease);
						}
						lastSelectedFollowerPlayer2.EquipmentArmour += 1;
						acumulatedEquipCostP2++;
						if(!(isMultiplayerHotseat))
						{
							networkView.RPC ("ClientUpdatesEquipment", RPCMode.Server, lastSelectedFollowerPlayer2.EquipmentMelee, lastSelectedFollowerPlayer2.EquipmentRanged, lastSelectedFollowerPlayer2.EquipmentArmour, followersPlayer2.IndexOf(lastSelectedFollowerPlayer2));
						}
					}
				}
				
				if(lastSelectedFollowerPlayer2.EquipmentArmour == 0)
				{
					GUI.Button(new Rect(pageWidth - marginleft5 - rightPageLeftOffset - GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.width, heightAddArmour + rankIconRealHeigh/2 - GUIStyleLibrary.Instance.equipmentIconEmpty.height/2 + GUIStyleLibrary.Instance.equipmentIconEmpty.height/2 + 2, GUIStyleLibrary.Instance.buttonArrowMinusGreyedStyle.normal.background.width, GUIStyleLibrary.Instance.buttonArrowMinusGreyedStyle.normal.background.height), string.Empty, GUIStyleLibrary.Instance.buttonArrowMinusGreyedStyle);
				}
				else if(GUI.Button(new Rect(pageWidth - marginleft5 - rightPageLeftOffset - GUIStyleLibrary.Instance.buttonArrowPlusStyle.normal.background.width, heightAddArmour + rankIconRealHeigh/2 - GUIStyleLibrary.Instance.equipmentIconEmpty.height/2 + GUIStyleLibrary.Instance.equipmentIconEmpty.height/2 + 2, GUIStyleLibrary.Instance.buttonArrowMinusStyle.normal.background.width, GUIStyleLibrary.Instance.buttonArrowMinusStyle.normal.background.height), string.Empty, GUIStyleLibrary.Instance.buttonArrowMinusStyle))
				{
					if(lastSelectedFollowerPlayer2.EquipmentArmour > 0)
					{
						if(GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundEquipmentDecrease);
						}
						lastSelectedFollowerPlayer2.EquipmentArmour -= 1;
						acumulatedEquipCostP2--;
						if(!(isMultiplayerHotseat))
						{
							networkView.RPC ("ClientUpdatesEquipment", RPCMode.Server, lastSelectedFollowerPlayer2.EquipmentMelee, lastSelectedFollowerPlayer2.EquipmentRanged, lastSelectedFollowerPlayer2.EquipmentArmour, followersPlayer2.IndexOf(lastSelectedFollowerPlayer2));
						}
					}
				}
				
				meleeAmmountHeavy = _languageHandler.ShowTranslation("Heavy", LanguagesSupported.en);
				meleeAmmountMedium = _languageHandler.ShowTranslation("None", LanguagesSupported.en);
				meleeAmmountLight = _languageHandler.ShowTranslation("Light", LanguagesSupported.en);
				// The fourth defence caption is the same untranslated literal as on the left page.
				String addedValueText = "Toledo";
				
				// Player 2's defence bands match player 1's: 0 to 5, up to maxMeleeRangedSlots, up
				// to 15, and above 15.
				if(lastSelectedFollowerPlayer2.EquipmentArmour >= 0 && lastSelectedFollowerPlayer2.EquipmentArmour <= 5)
				{
					GUI.color = GUIStyleLibrary.Instance.TextColorYellow;
					GUI.Label(new Rect(marginSaver, heightAddArmour - 3*margintop5 - 2, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountMedium)).x, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountMedium)).y), meleeAmmountMedium, labelsEquipmentStyle);
					GUI.color = oldoldcolor;
				}
				else
				{
					GUI.Label(new Rect(marginSaver, heightAddArmour - 3*margintop5 - 2, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountMedium)).x, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountMedium)).y), meleeAmmountMedium, labelsEquipmentStyle);
				}
				
				if(lastSelectedFollowerPlayer2.EquipmentArmour > 5 && lastSelectedFollowerPlayer2.EquipmentArmour <= maxMeleeRangedSlots)
				{
					GUI.color = GUIStyleLibrary.Instance.TextColorYellow;
					GUI.Label(new Rect(lastMargin + verticalBarDividerSmallTop.width, heightAddArmour - 3*margintop5 - 2, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountLight)).x, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountLight)).y), meleeAmmountLight, labelsEquipmentStyle);
					GUI.color = oldoldcolor;
				}
				else
				{
					GUI.Label(new Rect(lastMargin + verticalBarDividerSmallTop.width, heightAddArmour - 3*margintop5 - 2, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountLight)).x, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountLight)).y), meleeAmmountLight, labelsEquipmentStyle);
				}
				if(lastSelectedFollowerPlayer2.EquipmentArmour > maxMeleeRangedSlots && lastSelectedFollowerPlayer2.EquipmentArmour <= 15)
				{
					GUI.color = GUIStyleLibrary.Instance.TextColorYellow;
					GUI.Label(new Rect(lastMargin2, currentHeightRanged + margintop5 + GUIStyleLibrary.Instance.equipmentIconEmpty.height, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountHeavy)).x, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountHeavy)).y), meleeAmmountHeavy, labelsEquipmentStyle);
					GUI.color = oldoldcolor;
				}
				else
				{
					GUI.Label(new Rect(lastMargin2, currentHeightRanged + margintop5 + GUIStyleLibrary.Instance.equipmentIconEmpty.height, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountHeavy)).x, labelsEquipmentStyle.CalcSize(new GUIContent(meleeAmmountHeavy)).y), meleeAmmountHeavy, labelsEquipmentStyle);
				}
				
				if(lastSelectedFollowerPlayer2.EquipmentArmour > 15)
				{
					GUI.color = GUIStyleLibrary.Instance.TextColorYellow;
					GUI.Label(new Rect(lastMargin + verticalBarDividerSmallTop.width, currentHeightRanged + margintop5 + GUIStyleLibrary.Instance.equipmentIconEmpty.height, labelsEquipmentStyle.CalcSize(new GUIContent(addedValueText)).x, labelsEquipmentStyle.CalcSize(new GUIContent(addedValueText)).y), addedValueText, labelsEquipmentStyle);
					GUI.color = oldoldcolor;
				}
				else
				{
					GUI.Label(new Rect(lastMargin + verticalBarDividerSmallTop.width, currentHeightRanged + margintop5 + GUIStyleLibrary.Instance.equipmentIconEmpty.height, labelsEquipmentStyle.CalcSize(new GUIContent(addedValueText)).x, labelsEquipmentStyle.CalcSize(new GUIContent(addedValueText)).y), addedValueText, labelsEquipmentStyle);
				}
				break;
			}
		}
		// Closes the right page group.
		GUI.EndGroup();
		
		
		// The bottom bar below the right page, with the right page's offset and width.
		GUI.BeginGroup(new Rect(pageWidth + rightPageLeftOffset, pageHeight, pageWidth - rightPageLeftOffset, bottomInfoBar)); //bottom info bar
		bottomHeight = bottomInfoBar - (DoctorIcon.height + topmargin5);
		cH = 2 * marginleft5;
		horizMarginEquipment = cH;
		height50 = bottomHeight - (3*margintop5);
		DrawTrimLine (pageWidth, height50, TrimBarDirection.Down, 5);
		
		// The buttons and budgets here are drawn only in hotseat or on the client. The server sees
		// only player 2's ready toggle.
		if(isMultiplayerHotseat || Network.isClient)
		{
			// rectButton is recomputed only in this block. Otherwise it keeps the left page's
			// value, which uses the same formula, so the toggle below lines up in every mode.
			rectButton = new Rect(marginleft5, bottomInfoBar/2 - button.fixedHeight/2, button.fixedWidth, button.fixedHeight);
			// Only a networked client gets a Disconnect button. In hotseat this page has no
			// button, because the left page's Back covers both players.
			if(!isMultiplayerHotseat && GUI.Button(rectButton, _languageHandler.ShowTranslation("Disconnect", LanguagesSupported.en), button))
			{
				if(GameObject.FindGameObjectWithTag("HUD").audio != null)
				{
					GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick1);
				}
				// The flag is set before the confirmation dialog is created from confirmGUI. The
				// dialog gets translated question and answer texts and a delegate that calls
				// DisconnectClientConfirm.
				awaitingConfirmationClientDisconnect = true;
				GameObject confirmDialog = (GameObject)Instantiate(confirmGUI);
				ConfirmDelegate confirmDelegate = new ConfirmDelegate(DisconnectClientConfirm);
				confirmDialog.GetComponent<ConfirmGUI>().AssignVariables(_languageHandler.ShowTranslation("Do you want to disconnect?", LanguagesSupported.en), _languageHandler.ShowTranslation("Yes", LanguagesSupported.en), _languageHandler.ShowTranslation("No", LanguagesSupported.en), confirmDelegate);
			}
			
			// Player 2's remaining XP and equipment come from the shared maxXP and maxEquipment
			// minus player 2's own totals.
			GUIContent xpFinalValue = new GUIContent( _languageHandler.ShowTranslation(" XP Left", LanguagesSupported.en) + (HostGUI.instance.maxXP - acumulatedXPCostP2).ToString());
			Rect xpRectH = new Rect(xPosOffsetWPEquip, rectButton.yMax - infoStyle.CalcSize(xpFinalValue).y - 2*margintop5, infoStyle.CalcSize(xpFinalValue).x, infoStyle.CalcSize(xpFinalValue).y);
			GUI.Label(xpRectH, xpFinalValue, infoStyle);
			
			GUIContent equipmentFinalValue = new GUIContent( _languageHandler.ShowTranslation(" Equipment Left", LanguagesSupported.en) + (HostGUI.instance.maxEquipment - acumulatedEquipCostP2).ToString());
			GUI.Label(new Rect(xPosOffsetWPEquip, xpRectH.yMax + margintop5, infoStyle.CalcSize(equipmentFinalValue).x, infoStyle.CalcSize(equipmentFinalValue).y), equipmentFinalValue, infoStyle);
		}
		playerreadyText = new GUIContent(_languageHandler.ShowTranslation("Ready ", LanguagesSupported.en));
		// The toggle is placed from the right page's usable width and the Back or Disconnect
		// button's vertical centre.
		rectReady = new Rect(pageWidth - rightPageLeftOffset - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width, rectButton.yMin + rectButton.height/2 - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height/2, GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width, GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height);
		
		// Colour is saved for this toggle and restored after its caption.
		Color tempoldcolor2 = GUI.color;
		// In hotseat player 2 can toggle ready only after choosing a follower.
		if(isMultiplayerHotseat)
		{
			if(!(HasSelectedAnyFollower("P2")))
			{
				GUI.color = new Color(tempoldcolor.r, tempoldcolor.g, tempoldcolor.b, 0.5f);
				if(player2Ready == true && HasSelectedAnyFollower("P2"))
				{
					GUI.DrawTexture(rectReady, GUIStyleLibrary.Instance.toggleOnStyle.normal.background);
				}
				else
				{
					GUI.DrawTexture(rectReady, GUIStyleLibrary.Instance.toggleOffStyle.normal.background);
				}
			}
			else if(player2Ready == true)
			{
				if(GUI.Button(rectReady, string.Empty, GUIStyleLibrary.Instance.toggleOnStyle))
				{
					if(GameObject.FindGameObjectWithTag("HUD").audio != null)
					{
						GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonToggle);
					}
					player2Ready = false;
				}
			}
			else
			{
				if(GUI.Button(rectReady, string.Empty, GUIStyleLibrary.Instance.toggleOffStyle))
				{
					if(GameObject.FindGameObjectWithTag("HUD").audio != null)
					{
						GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonToggle);
					}
					player2Ready = true;
				}
			}
		}
		else if(Network.isServer || !HasSelectedAnyFollower(string.Empty))
		{
			// The server, or a client for which HasSelectedAnyFollower with an empty string is
			// false, sees player 2's toggle as a faded read-only texture.
			GUI.color = new Color(tempoldcolor2.r, tempoldcolor2.g, tempoldcolor2.b, 0.5f);
			if(player2Ready == true)
			{
				GUI.DrawTexture(rectReady, GUIStyleLibrary.Instance.toggleOnStyle.normal.background);
			}
			else
			{
				GUI.DrawTexture(rectReady, GUIStyleLibrary.Instance.toggleOffStyle.normal.background);
			}
		}
		else if(player2Ready == true)
		{
			// The client toggles player 2's flag and sends the new value to the server through
			// ClientIsReady.
			if(GUI.Button(rectReady, string.Empty, GUIStyleLibrary.Instance.toggleOnStyle))
			{
				if(GameObject.FindGameObjectWithTag("HUD").audio != null)
				{
					GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonToggle);
				}
				player2Ready = false;
				networkView.RPC ("ClientIsReady", RPCMode.Server , player2Ready);
			}
		}
		else
		{
			// Setting ready on the client updates its own flag at once. The server's copy of the
			// flag changes only through the RPC.
			if(GUI.Button(rectReady, string.Empty, GUIStyleLibrary.Instance.toggleOffStyle))
			{
				if(GameObject.FindGameObjectWithTag("HUD").audio != null)
				{
					GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonToggle);
				}
				player2Ready = true;
				networkView.RPC ("ClientIsReady", RPCMode.Server , player2Ready);
			}
		}
		
		// Caption placement is the same as on the left page, relative to this page's toggle.
		posXpla = pageWidth - rightPageLeftOffset - 4*marginleft5 - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width - infoStyle.CalcSize(playerreadyText).x;
		GUI.Label(new Rect(posXpla, rectReady.yMin + rectReady.height/2 - headlineStyle.CalcSize(playerreadyText).y/2, headlineStyle.CalcSize(playerreadyText).x, headlineStyle.CalcSize(playerreadyText).y), playerreadyText, headlineStyle);
		
		GUI.color = tempoldcolor2;
		
		// Closes the right bottom bar group.
		GUI.EndGroup();
		// These two calls close groups this method did not open itself, which empties the group
		// stack before the tooltip is drawn in screen space.
		GUI.EndGroup();
		GUI.EndGroup();//close UI.Group
		
		// The tooltip is drawn last so it appears above both pages. It shows whatever tooltiptext
		// the last hovered element set on this call, or nothing if none did.
		DrawTooltip(tooltiptext);
	}
	
	// In hotseat both pages share the weapon lists and indices, so each page rebuilds them for
	// its own follower before using them.
	private void SyncHotseatWeaponLists(string player, FollowerInfo follower)
	{
		// Rebuilds the shared weapon lists for the given player's follower, then finds that
		// follower's current weapons in them so the selector arrows start from the equipped
		// weapon.
		GenerateAvailableWeaponsList(player);
		// The search restarts from zero on each call, so an index left by the other page does not
		// carry over.
		meleeIndex = 0;
		// The index stops at the first weapon whose type matches the follower's melee weapon. If
		// the follower has none or no type matches, it ends equal to the list count.
		foreach(Weapon we in weaponlistMelee)
		{
			// The null check lets a follower without a melee weapon pass through the whole list
			// instead of throwing.
			if(follower.CurrentMeleeWeapon != null && we.type == follower.CurrentMeleeWeapon.type)
				break;
			meleeIndex++;
		}
		// Ranged weapons are searched the same way, so rangedIndex likewise ends at the list count
		// when nothing matches.
		rangedIndex = 0;
		foreach(Weapon we in weaponlistRanged)
		{
			if(follower.CurrentRangedWeapon != null && we.type == follower.CurrentRangedWeapon.type)
				break;
			rangedIndex++;
		}
	}
}
