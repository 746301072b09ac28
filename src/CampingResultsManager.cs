/*
 * Resolves a night of camping. ProcessCampingResultsManager locks the camping GUI, hands out food,
 * applies food consumption and starts the main event. CampingEventHandler is then called
 * repeatedly and steps through a CampingState machine, one state per call, while no event is
 * running. The ProccessCamping step runs the camp work in a fixed order: tasks, contextual tasks,
 * inventions, crafting, then treatment. That work mostly reads follower assignments from
 * CampingSystemGUI and writes results into PlayerInfo. Later states update goal deadlines, test
 * for mutiny, start camping, treatment and travel events, autosave, and finally clear CampingOn
 * and unlock the GUI.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Text;

/// <summary>
/// Plain C# object, not a MonoBehaviour; it finds its scene collaborators once in the constructor
/// and keeps them in the fields below for the whole camp cycle.
/// </summary>
public class CampingResultsManager {
	
	/// <summary>
	/// Source of follower assignments, success probabilities and the medicine cost list; it stays
	/// null when the manager is built on the title screen, so the camping methods need an instance
	/// made in a gameplay scene.
	/// </summary>
	private CampingSystemGUI campingsystemGUI;
	private GameObject camera;	
	/// <summary>
	/// Created only outside the title screen; ProcessTreatment uses it to price treatments and to
	/// register followers who have a doctor.
	/// </summary>
	private Treatment treatment;
	private PlayerInfo _playerInfo;
	private GamePlay _gameplay;
	private Rations _rations;
	private EventManager eventManager;
	private GoalManager goalManager;
	private EventInfoParser _eventInfoParser;
	/// <summary>
	/// Filled lazily by ProcessTasks from the OptionsMenu object; ProcessContextualTasks uses the
	/// same handler, so it relies on ProcessTasks having run first in the ProccessCamping step.
	/// </summary>
	private LanguageHandler _languageHandler;
	/// <summary>
	/// Set whenever an invention unlock popup is shown, and cleared only when the player accepts
	/// that popup through InventionUnlocked.
	/// </summary>
	private bool waitingToClosePopup;
	
	/// <summary>
	/// ProcessConstruction adds each crafted item type here once; nothing in this class clears it,
	/// so it accumulates across camps.
	/// </summary>
	List<CraftableItemType> typesGiven;
	
	private int areaDanger = 25;
	private int areaReward = 25;
	private int areaGame = 15;
		
	/// <summary>
	/// Scene objects are looked up by name, tag or type, so each must exist when the manager is
	/// constructed; the title-screen check guards only the GUI, Treatment and Rations lookups, and
	/// the remaining lookups run in every scene.
	/// </summary>
	public CampingResultsManager()
	{
		if(Application.loadedLevelName != "TitleScreen")
		{	
			campingsystemGUI = GameObject.Find("GUICampingSystem").GetComponent<CampingSystemGUI>();
			treatment = new Treatment();
			_rations = new Rations();
		}
			typesGiven = new List<CraftableItemType>();
			camera = GameObject.FindGameObjectWithTag("MainCamera");
				_playerInfo = GameObject.Find("PlayerInfo").GetComponent<PlayerInfo>();
				_gameplay = GameObject.Find("GamePlay").GetComponent<GamePlay>();
				_eventInfoParser = GameObject.Find("EventParser").GetComponent<EventInfoParser>();
				eventManager = (EventManager)GameObject.FindObjectOfType(typeof(EventManager));
				goalManager = (GoalManager)GameObject.FindObjectOfType(typeof(GoalManager));
	}
	
	/// <summary>
	/// Opens a camp. Meat is allocated before FoodConsumptionAfterCamping runs. The state and
	/// CampingOn are set last, and CampingEventHandler does nothing until the main event started
	/// here has finished, because it checks IsStartedEvent.
	/// </summary>
	public void ProcessCampingResultsManager()
	{		
		// The lock stays on until the Done state of CampingEventHandler releases it.
		campingsystemGUI.islocked = true;
		AutoAllocateMeat();
		
		PlayerInfo.instance.FoodConsumptionAfterCamping(PlayerInfo.instance.GetRationsConsumed(), PlayerInfo.instance.GetMeatConsumed());
		
		eventManager.SetEventProperties("Main Event", "MAINEVENTS", new int[]{0,0,0,0}, _eventInfoParser.EventsListRandoms);
		eventManager.StartEvent(true);
		
		// Set the camping state to ProccessCamping;
		_gameplay.CurrentCampingState = CampingState.ProccessCamping;
		_gameplay.CampingOn = true;
	}
	
	/// <summary>
	/// Acts only when the AutoAllocateMeat option is on; otherwise the follower food assignments
	/// are left as they are.
	/// </summary>
	void AutoAllocateMeat()
	{
		if (_gameplay.AutoAllocateMeat)
		{
			// Every follower is cleared before any is assigned, so while the loop below runs, the
			// followers it has not reached yet hold no food.
			foreach(Follower follower in campingsystemGUI.listofFollowers)
				{
					follower.RationsAssigned = 0;
					follower.MeatAssigned = 0;
				}
				
				// Meat is preferred. A follower gets one meat while consumed meat is below the
				// meat stock, otherwise one ration while consumed rations are below the ration
				// stock, otherwise nothing. The consumed totals are read again for each follower
				// rather than cached.
				foreach(Follower follower in campingsystemGUI.listofFollowers)
				{
					if(_playerInfo.GetMeatConsumed() < _playerInfo.materialMeat){
						follower.MeatAssigned = 1;
					}
					else if(_playerInfo.GetRationsConsumed() < _playerInfo.resourceRations){
						follower.RationsAssigned = 1;
					}
					else{
						follower.RationsAssigned = 0;
						follower.MeatAssigned = 0;
					}
				}
				
			}
	}
	
	/// <summary>
	/// Advances the camping state machine by at most one state per call, and only while CampingOn
	/// is set and no event is running, so the caller has to keep invoking it until the Done state
	/// clears CampingOn. The CampingRandoms and TreatmentRandoms cases leave the state unchanged
	/// when they start an event, so the same case runs again once that event ends.
	/// </summary>
	public void CampingEventHandler()
	{
		// If camping is on
		if (_gameplay.CampingOn && !eventManager.IsStartedEvent)
		{	
			switch(_gameplay.CurrentCampingState)
			{
					// Main Event 
					case CampingState.ProccessCamping:
						// An exception from the camp work is logged and swallowed. The state still
						// moves on below, so one failing step does not stall the camp, but the
						// steps after it in this block are skipped.
						try{
							
							// if scd1 hasn't been completed and Esteban is still an absent follower
							// remove Esteban
							if(!GamePlay.instance.CheckForSpecialContent("scd1.key"))
							{
								foreach(Follower follower in PlayerInfo.instance.followerList)
								{
									if(follower.GetFullName().StartsWith("Esteban") && follower.followerState == FollowerState.Normal)
									{
										PlayerInfo.instance.RemoveFollower(follower);
									}
								}
							}
							
							// Order matters. ProcessTasks caches _languageHandler, which
							// ProcessContextualTasks uses. Crafting runs after the task and
							// contextual rewards, so materials found or stolen tonight count
							// toward what can be built.
							ProcessTasks();
							ProcessContextualTasks();
							ProcessInvention();
							ProcessConstruction();
							
							try{
								
							} catch(Exception e)
							{
								Debug.LogError("Error happened here, in camping result manager: " + e);
							}
							
							// Treatment runs after the tasks, so medicine made from herbs, found
							// by patrols or lost to theft tonight is already in the stock it
							// checks.
							ProcessTreatment();
							// The sickness update runs while treatedPatients still holds this
							// camp's treated followers; the list is cleared only afterwards.
							campingsystemGUI.ResetAndProcessSicknessIncrement();
							campingsystemGUI.treatedPatients.Clear();

 					            campingsystemGUI.CalculateFoodMorale();
							// The camp has used the rations: each follower's share starts afresh from what is left.
							ClickedDestiny.ResetRationsAssigned();
 				          
 						  
							PlayerInfo.instance.DoneCampingMessage();
						}catch (Exception e)
						{
							Debug.LogError("Error happened here, in camping result manager: " + e);
						}
						// Reached even after an exception above, so the machine always leaves
						// ProccessCamping on this call.
						_gameplay.CurrentCampingState = CampingState.UpdateMovementNGoals;
						// MakeCamp and the horseshoe draw are outside the try block, so an
						// exception from them is not caught here.
						_playerInfo.MakeCamp();
						ItemsNHshoesGenerator.instance.DrawBlackHorseShoesAfterCamping();
						Debug.Log("CampingState.ProccessCamping");
						break;
					// One-call step: goal deadlines are updated and the mutiny test follows on the
					// next call.
					case CampingState.UpdateMovementNGoals:
						goalManager.UpdateDeadlines();				
						_gameplay.CurrentCampingState = CampingState.Mutiny;
						Debug.Log("CampingState.UpdateMovementNGoals");
						break;
					// A positive mutiny test skips CampingRandoms and goes straight to
					// CheckInjured; this case only chooses the next state and does nothing else
					// with the result.
					case CampingState.Mutiny:
						Debug.Log("CampingState.Mutiny");
						if (CheckMutiny())
							_gameplay.CurrentCampingState = CampingState.CheckInjured;
						else
							_gameplay.CurrentCampingState = CampingState.CampingRandoms;
						break;
					// Starts the camping random event while none has happened this camp. The state
					// moves to CheckInjured only once HasCampingRandomHappened is true and the
					// game has left the Event state; until then each call re-enters this case.
					case CampingState.CampingRandoms:
						Debug.Log("CampingState.CampingRandoms");
						if (!eventManager.IsStartedEvent 
							&& !_gameplay.HasCampingRandomHappened
							)
						{
							eventManager.SetEventProperties("Camping Event", "CAMPINGEVENTS", new int[]{0,0,0,0}, _eventInfoParser.EventsListRandoms);
							eventManager.StartEvent(true);
						}
						else if( _gameplay.CurrentGameState != GamePlay.GameState.Event ){
							Debug.Log("Already running an event CampingRandoms");
							_gameplay.CurrentCampingState = CampingState.CheckInjured;
						}
							
						break;
					// Treatment randoms are offered only when some follower has the Injured
					// condition and no random event has happened yet this camp; in every other
					// case camping goes straight to Done.
					case CampingState.CheckInjured:
						Debug.Log("CAMP: CheckInjured");
						if (_playerInfo.HasFollowerCondition("Injured"))
						{
							if (!_gameplay.HasCampingRandomHappened)
								_gameplay.CurrentCampingState = CampingState.TreatmentRandoms;
							else
								_gameplay.CurrentCampingState = CampingState.Done;
						}
						else
							_gameplay.CurrentCampingState = CampingState.Done;
						break;
					// Moves straight to Done with no work; the actual treatment was already
					// applied during ProccessCamping.
					case CampingState.Treatment:
						_gameplay.CurrentCampingState = CampingState.Done;
						break;
					// Mirrors CampingRandoms: it starts the treatment event while no random has
					// happened, and once HasCampingRandomHappened is true the next call moves to
					// Done.
					case CampingState.TreatmentRandoms:
						Debug.Log("CampingState.TreatmentRandoms");
						if (!_gameplay.HasCampingRandomHappened	&& !eventManager.IsStartedEvent)
						{	
							eventManager.SetEventProperties("Treatment Event", "TREATMENTEVENTS", new int[]{0,0,0,0}, _eventInfoParser.EventsListRandoms);
							eventManager.StartEvent(true);
						}
						else
						{
							_gameplay.CurrentCampingState = CampingState.Done;
						}
						break;
					// The autosave comes first, so it captures the camp's results before the
					// travel event is started below.
					case CampingState.Done:
						AutoSave();
							// Reset so the next camp can roll its random events again.
							_gameplay.HasCampingRandomHappened = false;
						
						Debug.Log("Check if random travel event in DONE state");
						CheckNrunRandomtravel();
						
						
						// clearing hovered events and items
						_gameplay.IsEventHovered = false;
						_gameplay.IsItemHovered = false;
						_gameplay.IsplayerTowardsItem = false;
						_gameplay.IsplayerTowardsEvent = false;
						
						// Clearing CampingOn stops CampingEventHandler from acting until the next
						// ProcessCampingResultsManager call; the GUI unlock pairs with the lock
						// set there.
						_gameplay.CampingOn = false;
						campingsystemGUI.islocked = false;
						break;				
			}
		}
	}
	
	// checking for running travel random event
	public void CheckNrunRandomtravel()
	{
		if (_gameplay.CurrentGUIState == GamePlay.MenuState.None )
		{	
				Debug.Log("Tavel: Check if random travel event");
				eventManager.SetEventProperties("Travel Event", "TRAVELEVENTS", new int[]{0,0,0,0}, _eventInfoParser.EventsListRandoms);
				eventManager.StartEvent(true);
		}
	}
	
	/// <summary>
	/// Counts Normal followers whose morale is below the negative of the leadership skill, and
	/// reports mutiny when they are at least half of the present followers (integer division) and
	/// more than one. Example: 5 present and leadership 2 means morale -3 or lower counts, 5/2 = 2,
	/// so two unhappy followers trigger it. With 3 present, 3/2 = 1 but the count must still exceed
	/// 1, so two are needed. A lone follower never triggers it.
	/// </summary>
	public bool CheckMutiny()
	{
		int counter = 0;
		foreach(Follower follower in _playerInfo.followerList)
		{
			if(follower.followerState == FollowerState.Normal && follower.followerMorale < -_playerInfo.skillLeadership)
			{
				counter++;
			}
		}
				
		if (counter >= (GetFollowerCount() /2) && counter > 1)
			return true;
		else
			return false;
	}
	
	void AutoSave()
	{
			SaveAndLoadManager.Instance.TryAutoSave();
	}
	
	/// <summary>
	/// Counts every follower that is neither Absent nor Dead. A follower in any state other than
	/// Normal, Absent or Dead adds to this total but can never be counted as unhappy by
	/// CheckMutiny.
	/// </summary>
	public int GetFollowerCount()
	{
		int count = 0;
		foreach (Follower f in _playerInfo.followerList){
			if(f.followerState != FollowerState.Absent  && f.followerState != FollowerState.Dead)
			{
				count++;
			}
		}
		
		return count;
	}
	
		/// <summary>
		/// Advances each invention with UnderDevelop set by one unlock step per camp. When the step
		/// count equals one of GamePlay's tinkeringLevel thresholds, it applies that tier, ends
		/// development and shows a popup. Each tier sets UnderDevelop to false, so after a tier the
		/// count stays put until UnderDevelop is set true again. Because the count rises by one at
		/// a time, the equality tests meet each threshold exactly.
		/// </summary>
		void ProcessInvention()
		{
			foreach( InventionTypes invention in Enum.GetValues( typeof( InventionTypes ) ) )
			{		
				
				if(invention == InventionTypes.None )
				{
					continue;	
				}
				else if(_playerInfo.CampingInventionsInfo[invention].UnderDevelop)
				{
					_playerInfo.CampingInventionsInfo[invention].UnlockLevel++;
					
					// Tier 1 (Bronze). The multipliers and ExtraMovement are assigned, replacing
					// earlier values rather than stacking. The Tent morale bonus is a one-off
					// addition to Normal followers at the moment of unlock.
					if(_playerInfo.CampingInventionsInfo[invention].UnlockLevel == GamePlay.instance.tinkeringLevel1)
					{
						// level 1 effects
						switch(invention)
						{
							
							case InventionTypes.Tent:
								foreach(Follower f in _playerInfo.followerList)
								{
									if(f.followerState == FollowerState.Normal)
									{
										f.followerMorale += 1;
									}
								}

							break;
							
							case InventionTypes.Axe:
								_playerInfo.WoodMultiplier = 1.15f;
							break;
							
							case InventionTypes.Cart:
								_playerInfo.ExtraMovement = 1;
							break;
							
							case InventionTypes.Pickaxe:
								_playerInfo.MetalMultiplier = 1.15f;
							break;								
						}
						
						// The popup's callback is InventionUnlocked, which clears this flag only
						// when the player accepts.
						waitingToClosePopup = true;
						GameObject _popup;
						_popup = (GameObject)GameObject.Instantiate(campingsystemGUI.popupMessage);
						
						ConfirmDelegate C;
						C = InventionUnlocked;
						
						StringBuilder sb = new StringBuilder();
						// The message is built from separately translated pieces: the lead text,
						// the invention's enum name, the word for level, and the tier digit
						// appended untranslated.
						_popup.GetComponent<PopupMultiMessage>().AssignVariables( (sb.Append( LanguageHandler.Instance.ShowTranslation("You have unlocked ", LanguagesSupported.en, false) ).Append( LanguageHandler.Instance.ShowTranslation(invention.ToString(), LanguagesSupported.en, false)  ).Append( LanguageHandler.Instance.ShowTranslation(" level ", LanguagesSupported.en, false) ).Append( "1" )).ToString( ),LanguageHandler.Instance.ShowTranslation("Accept", LanguagesSupported.en, false),LanguageHandler.Instance.ShowTranslation("No", LanguagesSupported.en, false),C );
						
						_playerInfo.CampingInventionsInfo[invention].UnderDevelop = false;
						_playerInfo.CampingInventionsInfo[invention].Level = InventionLevel.Bronze;
						if(campingsystemGUI.developingInventions.Contains(invention))
						{
							campingsystemGUI.developingInventions.Remove(invention);
						}
						
						
						// Only the first follower assigned to this invention is freed; the break
						// ends the search, so any further follower on it keeps the assignment.
						foreach(Follower f in _playerInfo.followerList)
						{
							if(f.CurrentinventionAssigned == invention )
							{
								f.CurrentinventionAssigned = InventionTypes.None;
								f.CurrentAction = Actions.None;
								break;
							}
						}
					}
					else if(_playerInfo.CampingInventionsInfo[invention].UnlockLevel == GamePlay.instance.tinkeringLevel2)
					{
						// level 2 effects
						_playerInfo.CampingInventionsInfo[invention].UnderDevelop = false;
						_playerInfo.CampingInventionsInfo[invention].Level = InventionLevel.Silver;
						if(campingsystemGUI.developingInventions.Contains(invention))
						{
							campingsystemGUI.developingInventions.Remove(invention);
						}
						switch(invention)
						{
							
							case InventionTypes.Tent:
								foreach(Follower f in _playerInfo.followerList)
								{
									if(f.followerState == FollowerState.Normal)
									{
										f.followerMorale += 2;
									}
								}

							break;
							
							case InventionTypes.Axe:
								_playerInfo.WoodMultiplier = 1.2f;
							break;
							
							case InventionTypes.Cart:
								_playerInfo.ExtraMovement = 4;
							break;
							
							case InventionTypes.Pickaxe:
								_playerInfo.MetalMultiplier = 1.2f;
							break;								
						}
						
						
						waitingToClosePopup = true;
						GameObject _popup;
						_popup = (GameObject)GameObject.Instantiate(campingsystemGUI.popupMessage);
						
						ConfirmDelegate C;
						C = InventionUnlocked;
						
						StringBuilder sb = new StringBuilder();
						_popup.GetComponent<PopupMultiMessage>().AssignVariables( (sb.Append( LanguageHandler.Instance.ShowTranslation("You have unlocked ", LanguagesSupported.en, false) ).Append( LanguageHandler.Instance.ShowTranslation(invention.ToString(), LanguagesSupported.en, false)  ).Append( LanguageHandler.Instance.ShowTranslation(" level ", LanguagesSupported.en, false) ).Append( "2" )).ToString( ),LanguageHandler.Instance.ShowTranslation("Accept", LanguagesSupported.en, false),LanguageHandler.Instance.ShowTranslation("No", LanguagesSupported.en, false),C );
						foreach(Follower f in _playerInfo.followerList)
						{
							if(f.CurrentinventionAssigned == invention )
							{
								f.CurrentinventionAssigned = InventionTypes.None;
								f.CurrentAction = Actions.None;
								break;
							}
						}
						
					}
					else if(_playerInfo.CampingInventionsInfo[invention].UnlockLevel == GamePlay.instance.tinkeringLevel3)
					{
						// level 3 effects
						_playerInfo.CampingInventionsInfo[invention].UnderDevelop = false;
						_playerInfo.CampingInventionsInfo[invention].Level = InventionLevel.Gold;
						switch(invention)
						{
							
							case InventionTypes.Tent:
								foreach(Follower f in _playerInfo.followerList)
								{
									if(f.followerState == FollowerState.Normal)
									{
										f.followerMorale += 3;
									}
								}
								GamePlay.instance.achievedGoldTent = true;
							break;
							
							case InventionTypes.Axe:
								_playerInfo.WoodMultiplier = 1.25f;
								GamePlay.instance.achievedGoldAxe = true;
							break;
							
							case InventionTypes.Cart:
								_playerInfo.ExtraMovement = 10;
								GamePlay.instance.achievedGoldCart = true;
							break;
							
							case InventionTypes.Pickaxe:
								GamePlay.instance.achievedGoldPickaxe = true;
								
								_playerInfo.MetalMultiplier = 1.25f;
							break;								
						}
						
						
						waitingToClosePopup = true;
						GameObject _popup;
						_popup = (GameObject)GameObject.Instantiate(campingsystemGUI.popupMessage);
						
						ConfirmDelegate C;
						C = InventionUnlocked;
						
						StringBuilder sb = new StringBuilder();
						_popup.GetComponent<PopupMultiMessage>().AssignVariables( (sb.Append( LanguageHandler.Instance.ShowTranslation("You have unlocked ", LanguagesSupported.en, false) ).Append( LanguageHandler.Instance.ShowTranslation(invention.ToString(), LanguagesSupported.en, false)  ).Append( LanguageHandler.Instance.ShowTranslation(" level ", LanguagesSupported.en, false) ).Append( "3" )).ToString( ),LanguageHandler.Instance.ShowTranslation("Accept", LanguagesSupported.en, false),LanguageHandler.Instance.ShowTranslation("No", LanguagesSupported.en, false),C );
						if(campingsystemGUI.developingInventions.Contains(invention))
						{
							campingsystemGUI.developingInventions.Remove(invention);
						}
						foreach(Follower f in _playerInfo.followerList)
						{
							if(f.CurrentinventionAssigned == invention )
							{
								f.CurrentinventionAssigned = InventionTypes.None;
								f.CurrentAction = Actions.None;
								break;
							}
						}
					}
					
				}
			}
		}
		
		void ProcessConstruction()
		{
			// Costs are summed as negative deltas and applied once after the loop. Each item is
			// checked against the stock less what the items before it in this loop take.
			Dictionary<CraftableItemType, int> toCraft = new Dictionary<CraftableItemType, int>();

			// These totals are zero or negative. Example: wood 10 and two followers each crafting
			// an item costing 6 wood. The first passes (6 > 10 + 0 is false) and woodUsed becomes
			// -6. The second fails (6 > 10 - 6 = 4), and that follower's craft task is unselected.
			int woodUsed = 0;
			int metalUsed = 0;
			int ropeUsed = 0;
			int oilUsed = 0;
			foreach( Follower f in _playerInfo.followerList )
			{
				// Only Normal followers on the Craft action build, and earlier followers in the
				// list get first claim on materials.
				if( f.CurrentAction == Actions.Craft && f.followerState == FollowerState.Normal )
				{
					CraftableItem item = campingsystemGUI.GetFollowerCraftableitem(f);
					bool resourcesAvailable = true;

					// If we have less of a needed resource than what's needed to craft the item.
					if( item.materialMetal > _playerInfo.materialMetal + metalUsed || 
					    item.materialOil > _playerInfo.materialOil + oilUsed || 
					    item.materialRope > _playerInfo.materialRope + ropeUsed ||
					    item.materialWood > _playerInfo.materialWood + woodUsed )
					{
						resourcesAvailable = false;
					}

					if(resourcesAvailable)
					{
					
						// Remove resources from inventory.
						woodUsed -= item.materialWood;
						metalUsed -= item.materialMetal;
						ropeUsed -= item.materialRope;
						oilUsed -= item.materialOil;
					
						if( toCraft.ContainsKey( item.type) )
						{
							toCraft[item.type] += 1; // Increment the item count by 1.
						}
						else
						{
							toCraft.Add(item.type, 1);
						}
					}
					else
					{
						campingsystemGUI.UnselectPreviousCraftTask(f);
					}
				}
			}

			// Items are handed over once per type with the summed count, and each type is
			// remembered in typesGiven.
			foreach(CraftableItemType craftableitem in toCraft.Keys)
			{
				_playerInfo.GiveItem( new CraftableItem(craftableitem), toCraft[craftableitem] );

				if( !typesGiven.Contains( craftableitem ) )
				{
					typesGiven.Add( craftableitem );
				}
			}

			// The negative totals go through the Update methods only when non-zero, so a night
			// without crafting leaves the stocks untouched by this method.
			if( woodUsed != 0 )
			{
				_playerInfo.UpdateWood( woodUsed );
				
			}
			if( metalUsed != 0 )
			{
				_playerInfo.UpdateMetal( metalUsed );
			}
			if( ropeUsed != 0 )
			{
				_playerInfo.UpdateRope( ropeUsed );
			}
			if( oilUsed != 0 )
			{
				_playerInfo.UpdateOil( oilUsed );
			}
		}
		
		/// <summary>
		/// Works in two passes over campingsystemGUI.minMaxList. First it pays for the treatments
		/// selected this camp when the stock covers minMaxList[0]. Then it empties the list,
		/// registers each follower who has a doctor through treatment.AddCostTreatment, and,
		/// against the medicine stock as reduced by the first pass, unselects the treatment task of
		/// each follower it can no longer afford. The list is emptied again on exit.
		/// </summary>
		void ProcessTreatment()
		{
			// Both branches below apply the same test: whatever the count, payment is skipped when
			// the stock is below minMaxList[0].
			bool cannotAffordworse = false;
			if (campingsystemGUI.minMaxList.Count == 1)
			{
				if (campingsystemGUI.minMaxList[0] > _playerInfo.resourceMedicine)
				{
					cannotAffordworse = true;
				}
				
			}
			else if (campingsystemGUI.minMaxList.Count > 1)
			{
				if (campingsystemGUI.minMaxList[0] > _playerInfo.resourceMedicine)
				{
					cannotAffordworse = true;
				}
			}
			
			
	  		// Also needs a positive first entry, so an empty list or a first cost of zero or less
	  		// pays nothing.
	  		if (cannotAffordworse == false && campingsystemGUI.minMaxList.Count > 0 && campingsystemGUI.minMaxList[0] > 0)
	  		{
					int candidateMedNeeded = campingsystemGUI.minMaxList[0];
					
						// Single-entry list: the stock already covers that cost, so every selected
						// patient is treated and the calculated cost is deducted.
						if (_playerInfo.resourceMedicine >= candidateMedNeeded && campingsystemGUI.minMaxList.Count == 1)
						{
							if (GameObject.FindWithTag("HUD").audio != null)
							GameObject.FindWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonClick);
							 campingsystemGUI.TreatPatients();
							 campingsystemGUI.GrayOutDoctors();
							 int actualMedicneUsed = treatment.CalculateCostTreatment(campingsystemGUI.minMaxList);
							 _playerInfo.totalMedicineUsed += actualMedicneUsed;
							 _playerInfo.UpdateMedicine(-actualMedicneUsed);
      						 campingsystemGUI.minMaxList.Clear();	
						}
				
	  					else if (campingsystemGUI.minMaxList.Count > 1)
							{
								// Can we afford the 2nd one?
						      if (campingsystemGUI.minMaxList[1] <= _playerInfo.resourceMedicine)
						      {
								if (GameObject.FindWithTag("HUD").audio != null)
								GameObject.FindWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonClick);
								campingsystemGUI.TreatPatients();
								campingsystemGUI.GrayOutDoctors();
								// The amount deducted is what CalculateCostTreatment returns for
								// the list, not minMaxList[1] itself.
								int actualMedicineUsed = treatment.CalculateCostTreatment(campingsystemGUI.minMaxList);
								_playerInfo.totalMedicineUsed += actualMedicineUsed;
								_playerInfo.UpdateMedicine(-actualMedicineUsed);
      							campingsystemGUI.minMaxList.Clear();
							  }
								// -OR- can we only afford the worse one?
								else if (campingsystemGUI.minMaxList[0] <= _playerInfo.resourceMedicine && campingsystemGUI.minMaxList[1] > _playerInfo.resourceMedicine)
								{
									// Run the severa case
									if (GameObject.FindWithTag("HUD").audio != null)
									GameObject.FindWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonClick);
									// Reached when the stock covers minMaxList[0] but not [1].
									// Example: list [3, 7] and medicine 5. If the full cost comes
									// to 6, which exceeds 5, TreatPatientsExceptOne leaves one
									// patient untreated and returns the cost saved; with a saving
									// of 2, 4 medicine is deducted. If the full cost fits, all
									// patients are treated.
									int candidateCost = treatment.CalculateCostTreatment(campingsystemGUI.minMaxList);
									int costSavings = 0;
									if (candidateCost > _playerInfo.resourceMedicine)
									{
										costSavings = campingsystemGUI.TreatPatientsExceptOne();
									}
									else
									{
										campingsystemGUI.TreatPatients();
									}
									
									// costSavings stays 0 when the full cost fits, so the whole
									// candidate cost is charged.
									int actualMedicineUsed = candidateCost - costSavings;
									
									campingsystemGUI.GrayOutDoctors();
									_playerInfo.totalMedicineUsed += actualMedicineUsed;
									_playerInfo.UpdateMedicine(-actualMedicineUsed);
      								campingsystemGUI.minMaxList.Clear();	
								}	
							}					
					}
			
			// clear loop
		    campingsystemGUI.minMaxList.Clear();

	  		// Each follower with a doctor is registered with the treatment; the affordability pass
	  		// below then reads minMaxList, which was emptied just above.
	  		foreach (Follower f in campingsystemGUI.listofFollowers)
				if (f.DoctorAssigned != null)
					treatment.AddCostTreatment(f);

	  		// how many can we afford? To do this we will use minMaxList, this time as our worst unaffordable list
			foreach (Follower f in campingsystemGUI.listofFollowers)
	  		{
				// A follower is unaffordable when minMaxList[0], plus its own minimum cost if it
				// has no doctor, exceeds the remaining medicine; with an empty list only its
				// minimum cost is compared. The one-entry and many-entry branches apply the same
				// test. Example: [0] = 4, medicine 6, and a follower without a doctor whose
				// minimum cost is 3: 7 > 6, so its treatment task is unselected.
				bool canAfford = true;
				if (campingsystemGUI.minMaxList.Count == 1)
				{
					if ((campingsystemGUI.minMaxList[0] + (f.DoctorAssigned == null ? treatment.GetMinimumCost(f) : 0)) > _playerInfo.resourceMedicine)
					{
						canAfford = false;
					}
				}
				else if (campingsystemGUI.minMaxList.Count > 1)
				{
					if (campingsystemGUI.minMaxList[0] + (f.DoctorAssigned == null ? treatment.GetMinimumCost(f) : 0) > _playerInfo.resourceMedicine)
					{
						Debug.Log ("campingSystemGUI.minMaxList[0]" + campingsystemGUI.minMaxList[0] + " GetMinimumCost(campingSystemGUI.lastSelectedFollower) : " + treatment.GetMinimumCost(f));
						canAfford = false;
					}
				}
				else if (treatment.GetMinimumCost(f) > _playerInfo.resourceMedicine)
				{
					canAfford = false;
				}
				if (!canAfford && f != null)
				{
					campingsystemGUI.UnselectPreviousTreatmentTask(f);
					Debug.LogError("!canAfford && f != null: " + f.GetFullName());
				}
			}
				// Clear the list
			    campingsystemGUI.minMaxList.Clear();
				
		}
		
		/// <summary>
		/// Resolves the nightly task results in a fixed order: meat preservation and spoilage,
		/// herbalism, the guard roll, patrols, then hunting. The guard and patrol steps start an
		/// event only when none is running and no camping random has happened, and otherwise fall
		/// back to a message. Hunting adds its catch whether or not its event started.
		/// </summary>
		void ProcessTasks()
		{
			// Looked up once and cached; ProcessContextualTasks uses the cached handler as well.
			if( this._languageHandler == null )
			{
				this._languageHandler = GameObject.Find("OptionsMenu").GetComponent<LanguageHandler>();
			}
			
			// Refreshed first because ProbabilityGuard, ProbabilityPatrol and ProbabilityHunt are
			// read further down.
			campingsystemGUI.UpdateProbabilities();
			
			// Check to see if anyone is preserving meat into rations today
			int MeatasRationsStats = 0;
				
			// Can we afford the preservation rate ?			
			if (campingsystemGUI.GetPreserveStats() < _playerInfo.materialMeat - _playerInfo.GetMeatConsumed())
				MeatasRationsStats = campingsystemGUI.GetPreserveStats();
			else		
				MeatasRationsStats = _playerInfo.materialMeat - _playerInfo.GetMeatConsumed();
				
			
			if (MeatasRationsStats > 0)
			{	
				StringBuilder mrs = new StringBuilder();
				// Plural wording is chosen for amounts above one.
				if (MeatasRationsStats > 1)
					PlayerMessage.Instance.ShowMessage(mrs.Append(_languageHandler.ShowTranslation("Your people preserve ",LanguagesSupported.en,false)).Append(MeatasRationsStats.ToString()).Append(_languageHandler.ShowTranslation(" Meat into Rations Plural",LanguagesSupported.en,false)).ToString());
				else
					PlayerMessage.Instance.ShowMessage(mrs.Append(_languageHandler.ShowTranslation("Your people preserve ",LanguagesSupported.en,false)).Append(MeatasRationsStats.ToString()).Append(_languageHandler.ShowTranslation(" Meat into Rations",LanguagesSupported.en,false)).ToString());
				
				CollectMessage.instance.ShowCollectionMessage( "+" + MeatasRationsStats.ToString(), true, SelectingItem.ItemType.Rations );
				_playerInfo.UpdateRations( MeatasRationsStats );
			}
			
			// Spoilage subtracts the full preservation capacity, not the amount actually
			// preserved. Example: meat 10, consumed 4 and capacity 3 spoil 3; capacity 8 gives -2,
			// so nothing is reported.
			int MeatSpoilt = _playerInfo.materialMeat - _playerInfo.GetMeatConsumed() - campingsystemGUI.GetPreserveStats();
			
			if (MeatSpoilt > 0)
			{
				StringBuilder mss = new StringBuilder();
				if (MeatSpoilt > 1)
					PlayerMessage.Instance.ShowMessage(mss.Append(_languageHandler.ShowTranslation("Your remaining Plural",LanguagesSupported.en,false)).Append(MeatSpoilt.ToString()).Append(_languageHandler.ShowTranslation(" Meat spoils during the night Plural",LanguagesSupported.en,false)).ToString());
				else
					PlayerMessage.Instance.ShowMessage(mss.Append(_languageHandler.ShowTranslation("Your remaining ",LanguagesSupported.en,false)).Append(MeatSpoilt.ToString()).Append(_languageHandler.ShowTranslation(" Meat spoils during the night",LanguagesSupported.en,false)).ToString());
			}
			
			// The meat stock is then emptied; meat carries into the next day only as the rations
			// added above.
			_playerInfo.materialMeat = 0;
			
			// Check and process any herbalism herbalists
			
			int herbalismStats = campingsystemGUI.GetHerbalism();
			// Converts herbs into medicine one for one, limited by the herbs in stock. Example:
			// capacity 6 with 4 herbs converts all 4 and leaves none; capacity 3 with 4 herbs
			// converts 3 and leaves 1.
			if( herbalismStats > 0 )
			{
				if( herbalismStats < _playerInfo.materialHerbs )
				{
					StringBuilder a = new StringBuilder();
					PlayerMessage.Instance.ShowMessage(a.Append(_languageHandler.ShowTranslation("Your people process ",LanguagesSupported.en,false)).Append(herbalismStats.ToString()).Append(_languageHandler.ShowTranslation(" Herbs into Medicine",LanguagesSupported.en,false)).ToString());
					CollectMessage.instance.ShowCollectionMessage( "+" + herbalismStats.ToString(), true, SelectingItem.ItemType.Medicine );
					_playerInfo.materialHerbs -= herbalismStats;
					// The stock fields are changed directly here rather than through
					// UpdateMedicine or an herbs update method.
					_playerInfo.resourceMedicine += herbalismStats;
				}
				else
				{
					StringBuilder b = new StringBuilder();
					PlayerMessage.Instance.ShowMessage(b.Append(_languageHandler.ShowTranslation("Your people process ",LanguagesSupported.en,false)).Append(_playerInfo.materialHerbs.ToString()).Append(_languageHandler.ShowTranslation(" Herbs into Medicine",LanguagesSupported.en,false)).ToString());
					CollectMessage.instance.ShowCollectionMessage( "+" + _playerInfo.materialHerbs.ToString(), true, SelectingItem.ItemType.Medicine );	
					_playerInfo.resourceMedicine += _playerInfo.materialHerbs;
					_playerInfo.materialHerbs = 0;
				}
			}
			
			
			
			// Check if we failed prtotecting from camp Security visitors
			int ProbabilityGuardcal = _gameplay.GetRandomNumberSkill( 1 , 100 );
	        // The guard fails when the skill-based roll from 1 to 100 exceeds ProbabilityGuard, so
	        // a higher ProbabilityGuard means fewer failures.
	        if ( ProbabilityGuardcal > campingsystemGUI.ProbabilityGuard)
	        {
				// UnityEngine.Random.Range with int arguments excludes the upper bound, so layOn
				// is 1 to 99. The else-if ladder splits it into bands: 1-5 guard event, 6-10 oil,
				// 11-15 rope, 16-25 metal, 26-35 wood, 36-45 equipment, 46-60 medicine, 61-75
				// rations, 76-95 valuables, 96-99 nothing.
				int layOn = UnityEngine.Random.Range( 1 , 100 );
				if (layOn < 6)
				{
					if (!eventManager.IsStartedEvent 
						&& !_gameplay.HasCampingRandomHappened
						)
					{
	   					Debug.Log("Starting guard event");
						eventManager.SetEventProperties("Guard Failure", "GUARDEVENTS", new int[]{0,0,0,0}, _eventInfoParser.EventsListRandoms);
						eventManager.StartEvent(true);
					}
					else
					{
						PlayerMessage.Instance.ShowMessage( _languageHandler.ShowTranslation("Fortunately despite weaknesses in your camp security nothing happened this time",LanguagesSupported.en,false), GUIStyleLibrary.Instance.TextColorGreenLight, false );
					}
				}
				else if (layOn < 11)
				{
					if (_playerInfo.materialOil > 0)
					{	
						PlayerMessage.Instance.ShowMessage( _languageHandler.ShowTranslation("Your guards failed to prevent the disappearance of a jar of oil during the night",LanguagesSupported.en,false) );
						// Each loss is a rounded-up share of the current stock: 20-35% for the
						// materials and 10-20% for equipment, medicine, rations and valuables,
						// scaled by 2 minus worldResources. Example: 10 oil, share 0.25 and
						// worldResources 1 give ceil(2.5) = 3 stolen.
						int stolen = Mathf.CeilToInt( _playerInfo.materialOil * UnityEngine.Random.Range( 0.2f, 0.35f ) * ( 2 - ( OptionsMenu.Instance.worldResources ) ) );
						CollectMessage.instance.ShowCollectionMessage( "-" + stolen.ToString(), true, SelectingItem.ItemType.Oil );
						_playerInfo.UpdateOil( -stolen );
					}
					else
					{
						PlayerMessage.Instance.ShowMessage( _languageHandler.ShowTranslation("Fortunately despite weaknesses in your camp security nothing happened this time",LanguagesSupported.en,false), GUIStyleLibrary.Instance.TextColorGreenLight, false );					
					}
				}
				else if (layOn < 16)
				{
					if (_playerInfo.materialRope > 0)
					{	
						PlayerMessage.Instance.ShowMessage( _languageHandler.ShowTranslation("Your guards failed to stop thieves from stealing some rope during the night",LanguagesSupported.en,false) );
						int stolen = Mathf.CeilToInt( _playerInfo.materialRope * UnityEngine.Random.Range( 0.2f, 0.35f ) * ( 2 - ( OptionsMenu.Instance.worldResources ) ) );
						CollectMessage.instance.ShowCollectionMessage( "-" + stolen.ToString(), true, SelectingItem.ItemType.Rope );
						_playerInfo.UpdateRope( -stolen );
					}
					else
					{
						PlayerMessage.Instance.ShowMessage( _languageHandler.ShowTranslation("Fortunately despite weaknesses in your camp security nothing happened this time",LanguagesSupported.en,false), GUIStyleLibrary.Instance.TextColorGreenLight, false );					
					}
				}
				else if (layOn < 26)
				{	
					if (_playerInfo.materialMetal > 0)
					{
						PlayerMessage.Instance.ShowMessage( _languageHandler.ShowTranslation("Your guards failed to notice the theft of some of your metal while you sleep",LanguagesSupported.en,false) );
						int stolen = Mathf.CeilToInt( _playerInfo.materialMetal * UnityEngine.Random.Range( 0.2f, 0.35f ) * ( 2 - ( OptionsMenu.Instance.worldResources ) ) );
						CollectMessage.instance.ShowCollectionMessage( "-" + stolen.ToString(), true, SelectingItem.ItemType.Metal );
						_playerInfo.UpdateMetal( -stolen );
					}
					else
					{
						PlayerMessage.Instance.ShowMessage( _languageHandler.ShowTranslation("Fortunately despite weaknesses in your camp security nothing happened this time",LanguagesSupported.en,false), GUIStyleLibrary.Instance.TextColorGreenLight, false );					
					}	
				}
				else if (layOn < 36)
				{
					if (_playerInfo.materialWood > 0)
					{
						PlayerMessage.Instance.ShowMessage( _languageHandler.ShowTranslation("Your guards failed to prevent some of your wood from going missing in the night",LanguagesSupported.en,false) );
						int stolen = Mathf.CeilToInt( _playerInfo.materialWood * UnityEngine.Random.Range( 0.2f, 0.35f ) * ( 2 - ( OptionsMenu.Instance.worldResources ) ) );
						CollectMessage.instance.ShowCollectionMessage( "-" + stolen.ToString(), true, SelectingItem.ItemType.Wood );
						_playerInfo.UpdateWood( -stolen );
					}
					else
					{
						PlayerMessage.Instance.ShowMessage( _languageHandler.ShowTranslation("Fortunately despite weaknesses in your camp security nothing happened this time",LanguagesSupported.en,false), GUIStyleLibrary.Instance.TextColorGreenLight, false );					
					}
				}
				else if (layOn < 46)
				{
					if (_playerInfo.resourceEquipment > 0)
					{
						PlayerMessage.Instance.ShowMessage( _languageHandler.ShowTranslation("Your guards have failed to catch some thieves that stole equipment from your carts",LanguagesSupported.en,false) );
						int stolen = Mathf.CeilToInt( _playerInfo.resourceEquipment * UnityEngine.Random.Range( 0.1f, 0.2f ) * ( 2 - ( OptionsMenu.Instance.worldResources ) ) );
						CollectMessage.instance.ShowCollectionMessage( "-" + stolen.ToString(), true, SelectingItem.ItemType.Equipment );
						_playerInfo.UpdateEquipment( -stolen );
					}
					else
					{
						PlayerMessage.Instance.ShowMessage( _languageHandler.ShowTranslation("Fortunately despite weaknesses in your camp security nothing happened this time",LanguagesSupported.en,false), GUIStyleLibrary.Instance.TextColorGreenLight, false );					
					}
				}
				else if (layOn < 61)
				{
					if (_playerInfo.resourceMedicine > 0)
					{
						PlayerMessage.Instance.ShowMessage( _languageHandler.ShowTranslation("Your guards failed to notice that some of your servants took medicine off the carts in the night",LanguagesSupported.en,false) );
						int stolen = Mathf.CeilToInt( _playerInfo.resourceMedicine * UnityEngine.Random.Range( 0.1f, 0.2f ) * ( 2 - ( OptionsMenu.Instance.worldResources ) ) );
						CollectMessage.instance.ShowCollectionMessage( "-" + stolen.ToString(), true, SelectingItem.ItemType.Medicine );
						_playerInfo.UpdateMedicine( -stolen );
					}
					else
					{
						PlayerMessage.Instance.ShowMessage( _languageHandler.ShowTranslation("Fortunately despite weaknesses in your camp security nothing happened this time",LanguagesSupported.en,false), GUIStyleLibrary.Instance.TextColorGreenLight, false );					
					}
				}
				else if (layOn < 76)
				{
					if (_playerInfo.resourceRations > 0)
					{
						PlayerMessage.Instance.ShowMessage( _languageHandler.ShowTranslation("Your guards have failed to stop wild animals from making off with some of your rations",LanguagesSupported.en,false) );
						int stolen = Mathf.CeilToInt( _playerInfo.resourceRations * UnityEngine.Random.Range( 0.1f, 0.2f ) * ( 2 - ( OptionsMenu.Instance.worldResources ) ) );
						CollectMessage.instance.ShowCollectionMessage( "-" + stolen.ToString(), true, SelectingItem.ItemType.Rations );
						_playerInfo.UpdateRations( -stolen );
					}
					else
					{
						PlayerMessage.Instance.ShowMessage( _languageHandler.ShowTranslation("Fortunately despite weaknesses in your camp security nothing happened this time",LanguagesSupported.en,false), GUIStyleLibrary.Instance.TextColorGreenLight, false );					
					}
				}
				else if (layOn < 96)
				{
					if (_playerInfo.resourceValuables > 0)
					{
						PlayerMessage.Instance.ShowMessage( _languageHandler.ShowTranslation("Your guards failed to prevent the theft of some of your treasure during the night",LanguagesSupported.en,false) );
						int stolen = Mathf.CeilToInt( _playerInfo.resourceValuables * UnityEngine.Random.Range( 0.1f, 0.2f ) * ( 2 - ( OptionsMenu.Instance.worldResources ) ) );
						CollectMessage.instance.ShowCollectionMessage( "-" + stolen.ToString(), true, SelectingItem.ItemType.Treasure );
						_playerInfo.UpdateValuables( -stolen );
					}
					else
					{
						PlayerMessage.Instance.ShowMessage( _languageHandler.ShowTranslation("Fortunately despite weaknesses in your camp security nothing happened this time",LanguagesSupported.en,false), GUIStyleLibrary.Instance.TextColorGreenLight, false );					
					}
				}
				else
				{
					PlayerMessage.Instance.ShowMessage( _languageHandler.ShowTranslation("Fortunately despite weaknesses in your camp security nothing happened this time",LanguagesSupported.en,false), GUIStyleLibrary.Instance.TextColorGreenLight, false );					
				}
			}
			else
			{
				// Else we found no problems to report
				PlayerMessage.Instance.ShowMessage( _languageHandler.ShowTranslation("Your camp defences hold up",LanguagesSupported.en,false) );
			}
			
			// Check to see if anyone has done the patrols
			if(campingsystemGUI.GetPatrolStats() > 0)
			{
				// Patrols succeed when the skill roll is at or below ProbabilityPatrol, and a
				// failed roll only reports empty hands. A success walks the same 1-99 band ladder
				// as the guard roll, but finds goods instead of losing them.
				if(_gameplay.GetRandomNumberSkill(1 , 100) <= campingsystemGUI.ProbabilityPatrol )
				{
					int rand = UnityEngine.Random.Range(1 , 100);
					if( rand < 6 )
					{
						int crand = UnityEngine.Random.Range(1,4);
						CraftableItems craftDict = new CraftableItems();
						switch(crand)
						{
							case 1:
								PlayerMessage.Instance.ShowMessage( _languageHandler.ShowTranslation("Your patrol has found and disarmed a Spike Trap!",LanguagesSupported.en,false) );
								_playerInfo.GiveItem( new InventoryItem(InventoryItemType.SpikeTrap) );
								CollectMessage.instance.ShowCollectionMessage( "+1 " + _languageHandler.ShowTranslation("Spike Trap",LanguagesSupported.en,false), false, SelectingItem.ItemType.None );
								break;
							case 2:
								PlayerMessage.Instance.ShowMessage( _languageHandler.ShowTranslation("Your patrol has found and disarmed a Net Trap!",LanguagesSupported.en,false) );
								_playerInfo.GiveItem( new InventoryItem(InventoryItemType.NetTrap) );
								CollectMessage.instance.ShowCollectionMessage( "+1 " + _languageHandler.ShowTranslation("Net Trap",LanguagesSupported.en,false), false, SelectingItem.ItemType.None );
								break;
							case 3:
								PlayerMessage.Instance.ShowMessage( _languageHandler.ShowTranslation("Your patrol has found three Torches!",LanguagesSupported.en,false) );
								_playerInfo.GiveItem( new InventoryItem(InventoryItemType.Torch), 3 );
								CollectMessage.instance.ShowCollectionMessage( "+3 " + _languageHandler.ShowTranslation("Torches",LanguagesSupported.en,false), false, SelectingItem.ItemType.None );
								break;
							case 4:
								PlayerMessage.Instance.ShowMessage( _languageHandler.ShowTranslation("Your patrol has found two old Barricades!",LanguagesSupported.en,false) );
								_playerInfo.GiveItem( new InventoryItem(InventoryItemType.Barricade), 2 );
								CollectMessage.instance.ShowCollectionMessage( "+2 " + _languageHandler.ShowTranslation("Barricades",LanguagesSupported.en,false), false, SelectingItem.ItemType.None );
								break;
						}
					}
					else if(rand < 11)
					{
						PlayerMessage.Instance.ShowMessage( _languageHandler.ShowTranslation("Your patrol has found a halfempty barrel of oil in a ruined Spanish cart",LanguagesSupported.en,false) );
						// The int overload excludes the upper bound, so this gives 4 to 7 oil; the
						// other finds below follow the same rule.
						int recovered = UnityEngine.Random.Range(4 , 8);
						CollectMessage.instance.ShowCollectionMessage( "+" + recovered, true, SelectingItem.ItemType.Oil );
						_playerInfo.UpdateOil( recovered );
					}
					else if( rand < 16 )
					{
						PlayerMessage.Instance.ShowMessage( _languageHandler.ShowTranslation("Your patrol has found a length of nativemade rope in an abandoned camp",LanguagesSupported.en,false) );
						int recovered = UnityEngine.Random.Range(4 , 8);
						CollectMessage.instance.ShowCollectionMessage( "+" + recovered, true, SelectingItem.ItemType.Rope );
						_playerInfo.UpdateRope( recovered );
					}
					else if( rand < 26 )
					{
						PlayerMessage.Instance.ShowMessage( _languageHandler.ShowTranslation("Your patrol has brought back some salvageable iron from the site of an old battle",LanguagesSupported.en,false) );
						int recovered = UnityEngine.Random.Range(5 , 10);
						CollectMessage.instance.ShowCollectionMessage( "+" + recovered, true, SelectingItem.ItemType.Metal );
						_playerInfo.UpdateMetal( recovered );
					}
					else if( rand < 36 )
					{
						PlayerMessage.Instance.ShowMessage( _languageHandler.ShowTranslation("Your patrol has recovered some wood from a brokendown old cart",LanguagesSupported.en,false) );
						int recovered = UnityEngine.Random.Range(5 , 10);
						CollectMessage.instance.ShowCollectionMessage( "+" + recovered, true, SelectingItem.ItemType.Wood );
						_playerInfo.UpdateWood( recovered );
					}
					else if( rand < 46 )
					{
						PlayerMessage.Instance.ShowMessage( _languageHandler.ShowTranslation("Your patrol encountered a pair of tribal scouts and confiscated their weapons",LanguagesSupported.en,false) );
						int recovered = UnityEngine.Random.Range(1 , 2);
						CollectMessage.instance.ShowCollectionMessage( "+" + recovered, true, SelectingItem.ItemType.Equipment );
						_playerInfo.UpdateEquipment( recovered );
					}
					else if( rand < 61 )
					{
						PlayerMessage.Instance.ShowMessage( _languageHandler.ShowTranslation("Your patrol discovered a pouch of medicine on a delapidated corpse",LanguagesSupported.en,false) );
						int recovered = UnityEngine.Random.Range(3 , 5);
						CollectMessage.instance.ShowCollectionMessage( "+" + recovered, true, SelectingItem.ItemType.Medicine );
						_playerInfo.UpdateMedicine( recovered );
					}
					else if( rand < 76 )
					{
						PlayerMessage.Instance.ShowMessage( _languageHandler.ShowTranslation("Your patrol found a packet of rations an Aztec soldier must have dropped",LanguagesSupported.en,false) );
						int recovered = UnityEngine.Random.Range(5 , 10);
						CollectMessage.instance.ShowCollectionMessage( "+" + recovered, true, SelectingItem.ItemType.Rations );
						_playerInfo.UpdateRations( recovered );
					}
					else if( rand < 96 )
					{
						PlayerMessage.Instance.ShowMessage( _languageHandler.ShowTranslation("Your patrol has taken some valuable trinkets from an abandoned hut",LanguagesSupported.en,false) );
						int recovered = UnityEngine.Random.Range(100 , 200);
						CollectMessage.instance.ShowCollectionMessage( "+" + recovered, true, SelectingItem.ItemType.Treasure );
						_playerInfo.UpdateValuables( recovered );
					}
					else
					{
						// A roll of 96-99 starts the patrol event when no event is running and no
						// camping random has happened; otherwise the patrol reports empty hands.
						if (!eventManager.IsStartedEvent 
							&& !_gameplay.HasCampingRandomHappened
							)
						{
							if (!eventManager.IsStartedEvent 
								&& !_gameplay.HasCampingRandomHappened
								)
							{
								eventManager.SetEventProperties("Patrol Event", "PATROLEVENTS", new int[]{0,0,0,0}, _eventInfoParser.EventsListRandoms);
								eventManager.StartEvent(true);
							}
							else
							{
								PlayerMessage.Instance.ShowMessage( _languageHandler.ShowTranslation("Despite your best efforts your patrols return emptyhanded",LanguagesSupported.en,false), GUIStyleLibrary.Instance.TextColorGreenLight, false );					
							}
						}
						else
						{
							PlayerMessage.Instance.ShowMessage( _languageHandler.ShowTranslation("Despite your best efforts your patrols return emptyhanded",LanguagesSupported.en,false) );
						}
					}
				}
				else
					PlayerMessage.Instance.ShowMessage( _languageHandler.ShowTranslation("Your patrols return emptyhanded",LanguagesSupported.en,false) );
			}
			
			// Hunting stats
			if(campingsystemGUI.GetHuntingStats() > 0)
			{
				// The hunting event is started when possible, but the catch below is computed and
				// added whether or not it started.
				if (!eventManager.IsStartedEvent 
					&& !_gameplay.HasCampingRandomHappened)
				{
						eventManager.SetEventProperties("Hunting Event", "HUNTINGEVENTS", new int[]{0,0,0,0}, _eventInfoParser.EventsListRandoms);
						eventManager.StartEvent(true);
				}
				
				int prey = 0;
				// On success the catch is drawn between the camp list's follower count minus 2 and
				// plus 2, times worldResources but never less than once. On failure it is drawn
				// between 0 and half that count, times worldResources with no floor. Example: with
				// 6 followers the bounds are 4 and 8 on success, 0 and 3 on failure. A catch of 0
				// only shows the empty-handed message.
				if(_gameplay.GetRandomNumberSkill(1 , 100) <= campingsystemGUI.ProbabilityHunt )
				{
					prey = Mathf.CeilToInt( _gameplay.GetRandomNumberSkill(campingsystemGUI.listofFollowers.Count - 2 , campingsystemGUI.listofFollowers.Count + 2 ) * Mathf.Max(OptionsMenu.Instance.worldResources, 1) );
					if( prey != 0 )
					{
						PlayerMessage.Instance.ShowMessage( _languageHandler.ShowTranslation("Your hunting party returns in good spirits with the evenings game",LanguagesSupported.en,false) );
						CollectMessage.instance.ShowCollectionMessage( "+" + prey, true, SelectingItem.ItemType.Hunting );
						_playerInfo.UpdateMeat( prey );
					}
					else
					{
						PlayerMessage.Instance.ShowMessage( _languageHandler.ShowTranslation("Your hunting party returns emptyhanded",LanguagesSupported.en,false) );	
					}
				}
				else
				{
					prey = Mathf.CeilToInt( _gameplay.GetRandomNumberSkill(0 , campingsystemGUI.listofFollowers.Count / 2 ) * OptionsMenu.Instance.worldResources );
					if( prey != 0 )
					{
						PlayerMessage.Instance.ShowMessage( _languageHandler.ShowTranslation("Your hunting party returns disappointed with a meagre catch",LanguagesSupported.en,false) );
						CollectMessage.instance.ShowCollectionMessage( "+" + prey, true, SelectingItem.ItemType.Hunting );
						_playerInfo.UpdateMeat( prey );
					}
					else
					{
						PlayerMessage.Instance.ShowMessage( _languageHandler.ShowTranslation("Your hunting party returns emptyhanded",LanguagesSupported.en,false) );	
					}
				}
			}
		}
		
		/// <summary>
		/// Resolves each follower's contextualTaskAssigned string. The cavern, fishing, herb and
		/// burial tasks are matched against ContextualTasks names with underscores turned into
		/// spaces, and they leave the assignment in place, so they repeat every camp. The repair,
		/// memorial and map tasks clear the follower's action and task once they take effect.
		/// </summary>
		void ProcessContextualTasks()
		{
			foreach (Follower f in _playerInfo.followerList)
			{
				// Check for exploration caverns
				if (f.contextualTaskAssigned == ContextualTasks.Explore_nearby_caverns.ToString().Replace("_"," "))
				{
					// The roll is 0 to 99: above 59 (40%) finds metal, 10-59 (50%) finds nothing,
					// and 0-9 (10%) causes an accident.
					int roll = UnityEngine.Random.Range(0,100); 
					if (roll > 59)
					{
						StringBuilder mess = new StringBuilder();
						PlayerMessage.Instance.ShowMessage(mess.Append(f.GetFullName()).Append(_languageHandler.ShowTranslation(" returns from the caverns with a sack of metal ore",LanguagesSupported.en,false)).ToString());
						// Uses integer halves of the skills. Example: scouting 5 and patrolling 3
						// give 1 or 2, plus 2, plus 1, so 4 or 5 metal.
						int reward = UnityEngine.Random.Range(1 , 3) + _playerInfo.skillScouting/2 + f.SkillPatrolling/2;
						_playerInfo.UpdateMetal(reward);
						CollectMessage.instance.ShowCollectionMessage( "+" + reward, true, SelectingItem.ItemType.Metal );
					}
					else if (roll > 9)
					{
						StringBuilder mess = new StringBuilder();
						PlayerMessage.Instance.ShowMessage(mess.Append(f.GetFullName()).Append(_languageHandler.ShowTranslation(" returns empty handed from exploring the caverns",LanguagesSupported.en,false)).ToString());
					}
					else
					{
						StringBuilder mess = new StringBuilder();
						PlayerMessage.Instance.ShowMessage(mess.Append(f.GetFullName()).Append(_languageHandler.ShowTranslation(" suffers an accident while exploring the caverns and returns with a harmless bone fracture",LanguagesSupported.en,false)).ToString());
						// The injury falls on a random Normal, uninjured follower, not necessarily
						// the explorer; if none qualifies, only the accident message appears.
						List<Follower> workableFollowers = new List<Follower>();
						foreach (Follower fol in _playerInfo.followerList)
						{
							if (fol.followerState == FollowerState.Normal && fol.injuryLevel == 0)
							{
								workableFollowers.Add(fol); 
							}
						}
						if (workableFollowers.Count > 0)
						{
							int target = UnityEngine.Random.Range(0,workableFollowers.Count); 
							workableFollowers[target].injuryLevel = 1;						
							workableFollowers[target].injuryType = "Bone fracture";
							mess = new StringBuilder();
							PlayerMessage.Instance.ShowMessage(mess.Append(workableFollowers[target].GetFullName()).Append(_languageHandler.ShowTranslation(" has sustained an injury",LanguagesSupported.en,false)).ToString(),GUIStyleLibrary.Instance.TextColorRedLight,false);
						}
					}
				}
				// Check for fishing in the harbour
				else if (f.contextualTaskAssigned == ContextualTasks.Go_fishing.ToString().Replace("_"," "))
				{
						// Range(0,2) gives 0 or 1, so the catch succeeds half the time.
						if (UnityEngine.Random.Range(0,2) > 0)
						{
							StringBuilder mess = new StringBuilder();
							PlayerMessage.Instance.ShowMessage(mess.Append(f.GetFullName()).Append(_languageHandler.ShowTranslation(" returns with the evenings catch",LanguagesSupported.en,false)).ToString());
							// Range(-2,2) gives -2 to 1, added to half the survival skill and the
							// follower's hunting skill. Example: survival 4 and hunting 2 give 2
							// to 5 meat.
							int reward = UnityEngine.Random.Range(-2,2) + _playerInfo.skillSurvival/2 + f.SkillHunting;
							_playerInfo.UpdateMeat(reward);
							CollectMessage.instance.ShowCollectionMessage( "+" + reward, true, SelectingItem.ItemType.Hunting );
						}
						else
						{
							StringBuilder mess = new StringBuilder();
							PlayerMessage.Instance.ShowMessage(mess.Append(f.GetFullName()).Append(_languageHandler.ShowTranslation(" returns empty handed from the fishing trip",LanguagesSupported.en,false)).ToString());
						}
					
				}
				// Check for harvesting herbs
				else if (f.contextualTaskAssigned == ContextualTasks.Harvest_medical_herbs.ToString().Replace("_"," "))
				{
					StringBuilder mess = new StringBuilder();
					PlayerMessage.Instance.ShowMessage(mess.Append(f.GetFullName()).Append(_languageHandler.ShowTranslation(" returns from harvesting herbs",LanguagesSupported.en,false)).ToString());
					// Same shape as fishing, with no failure roll. Example: healing 6 and
					// herbalism 1 give 3 + 1 plus -2 to 1, so 2 to 5 herbs.
					int reward = UnityEngine.Random.Range(-2,2) + _playerInfo.skillHealing/2 + f.SkillHerbalism;
					_playerInfo.UpdateHerbs(reward);
					CollectMessage.instance.ShowCollectionMessage( "+" + reward, true, SelectingItem.ItemType.Herbs );
				}
				else if (f.contextualTaskAssigned == ContextualTasks.Raid_burial_grounds.ToString().Replace("_"," "))
				{
					// Raids: above 79 (20%) bring 50-100 valuables plus twice the scouting and
					// patrolling skills; 10-79 bring nothing; 0-9 cost this follower 1 morale.
					int roll = UnityEngine.Random.Range(0,100); 
					if (roll > 79)
					{
						StringBuilder mess = new StringBuilder();
						PlayerMessage.Instance.ShowMessage(mess.Append(f.GetFullName()).Append(_languageHandler.ShowTranslation(" recovers some valuable trinkets from the burial site",LanguagesSupported.en,false)).ToString());
						int reward = UnityEngine.Random.Range(50, 101) + _playerInfo.skillScouting * 2 + f.SkillPatrolling * 2;
						_playerInfo.UpdateValuables(reward);
						CollectMessage.instance.ShowCollectionMessage( "+" + reward, true, SelectingItem.ItemType.Treasure );
					}
					else if (roll > 9)
					{
						StringBuilder mess = new StringBuilder();
						PlayerMessage.Instance.ShowMessage(mess.Append(f.GetFullName()).Append(_languageHandler.ShowTranslation(" returns empty handed from the burial site",LanguagesSupported.en,false)).ToString());
					}
					else
					{
						StringBuilder mess = new StringBuilder();
						PlayerMessage.Instance.ShowMessage(mess.Append(f.GetFullName()).Append(_languageHandler.ShowTranslation(" returns empty handed from the burial site, noticeably dismayed after the grim task",LanguagesSupported.en,false)).ToString());
						    _playerInfo.MoraleName(-1,f.followerGivenName);
					}
				}
				else if (f.contextualTaskAssigned == "Repair the cannon")
				{
					int brokenState;
					// Acts only if CannonBroken is present in FunctionDict; without that key the
					// follower keeps the task and nothing happens.
					if(GamePlay.instance.FunctionDict.TryGetValue("CannonBroken", out brokenState))
					{
						if (brokenState != 0)
						{
							GamePlay.instance.FunctionDict["CannonBroken"] = 0;
						}
						if (_playerInfo.ListContextualTask.ContainsKey(f.contextualTaskAssigned))
						{
							_playerInfo.ListContextualTask.Remove(f.contextualTaskAssigned);
						}
					
						f.CurrentAction = Actions.None;
						f.contextualTaskAssigned = string.Empty;
						StringBuilder mess = new StringBuilder();
						PlayerMessage.Instance.ShowMessage(mess.Append(f.GetFullName()).Append(_languageHandler.ShowTranslation(" has restored your cannon to working order",LanguagesSupported.en,false)).ToString(), GUIStyleLibrary.Instance.TextColorGreenLight, false);		
					}
				}
				else if (f.contextualTaskAssigned == "Repair broken equipment")
				{
					int completion;
					if(GamePlay.instance.FunctionDict.TryGetValue("EquipmentLost", out completion))
					{
						// Each run takes 6 off the EquipmentLost counter and pays 2 Equipment, and
						// the task leaves the list once fewer than 6 remain. Example: 14 drops to
						// 8 and the task stays; the next run drops it to 2 and removes it. The
						// follower is freed after every run.
						completion = completion - 6;
						GamePlay.instance.FunctionDict["EquipmentLost"] = completion;
						
						StringBuilder mess = new StringBuilder();
						PlayerMessage.Instance.ShowMessage(mess.Append(f.GetFullName()).Append(_languageHandler.ShowTranslation(" has salvaged two pieces of Equipment",LanguagesSupported.en,false)).ToString(), GUIStyleLibrary.Instance.TextColorGreenLight, false);
						_playerInfo.UpdateEquipment(2);
						CollectMessage.instance.ShowCollectionMessage( "+2", true, SelectingItem.ItemType.Equipment );
					
						if (completion < 6)
						{
							if (_playerInfo.ListContextualTask.ContainsKey(f.contextualTaskAssigned))
							{
								_playerInfo.ListContextualTask.Remove(f.contextualTaskAssigned);
							}	
						}
					
						f.CurrentAction = Actions.None;
						f.contextualTaskAssigned = string.Empty;
					}
				}
				else if (f.contextualTaskAssigned.StartsWith("Arrange memorial service for "))
				{
					// Takes the first follower whose given name ends the task text, marks them
					// Buried and stops. The general morale gain and the task clearing happen even
					// when no name matches.
					foreach (Follower dead in _playerInfo.followerList)
					{
						if (f.contextualTaskAssigned.EndsWith(dead.followerGivenName))
						{
							dead.Buried = true;
							StringBuilder mess = new StringBuilder();
							PlayerMessage.Instance.ShowMessage(mess.Append(dead.GetFullName()).Append(_languageHandler.ShowTranslation(" has been laid to rest",LanguagesSupported.en,false)).ToString());
							break;
						}
					}
					_playerInfo.MoraleGeneral(1);
					if (_playerInfo.ListContextualTask.ContainsKey(f.contextualTaskAssigned))
					{
						_playerInfo.ListContextualTask.Remove(f.contextualTaskAssigned);
					}
				
					f.CurrentAction = Actions.None;
					f.contextualTaskAssigned = string.Empty;
				}
				else if (f.contextualTaskAssigned.StartsWith("Consolidate your maps of the "))
				{
					// 29 is the length of the prefix "Consolidate your maps of the ", so region is
					// the text that follows it.
					string region = f.contextualTaskAssigned.Remove(0,29);			
					// Experience gained is ten times the region's CartographyProgress value in
					// FunctionDict.
					_playerInfo.UpdateExperience(GamePlay.instance.FunctionDict["CartographyProgress" + region] * 10);
					GameObject GOWM = GameObject.Find("WorldManager");
					if (GOWM != null)
					{
						// A local GoalManager taken from WorldManager shadows the field. The goal
						// is marked Completed under its English, Spanish, German and
						// custom-language names, and no goal is updated if WorldManager is absent.
						GoalManager goalManager = GOWM.GetComponent<GoalManager>();
						goalManager.UpdateGoal(_languageHandler.ShowTranslation("Chart the ",LanguagesSupported.en,true) + _languageHandler.ShowTranslationNoOptimization(region,LanguagesSupported.en,true),
							_languageHandler.ShowTranslationNoOptimization("Chart the ",LanguagesSupported.es,true) + _languageHandler.ShowTranslationNoOptimization(region,LanguagesSupported.es,true),
							_languageHandler.ShowTranslationNoOptimization("Chart the ",LanguagesSupported.de,true) + _languageHandler.ShowTranslationNoOptimization(region,LanguagesSupported.de,true),
							_languageHandler.ShowTranslationNoOptimization("Chart the ",LanguagesSupported.custom,true) + _languageHandler.ShowTranslationNoOptimization(region,LanguagesSupported.custom,true),
							_languageHandler.ShowTranslationNoOptimization("Consolidate your maps of the ",LanguagesSupported.en,true) + _languageHandler.ShowTranslationNoOptimization(region,LanguagesSupported.en,true) +  _languageHandler.ShowTranslationNoOptimization(" when you make camp",LanguagesSupported.en,true),
							_languageHandler.ShowTranslationNoOptimization("Consolidate your maps of the ",LanguagesSupported.es,true) + _languageHandler.ShowTranslationNoOptimization(region,LanguagesSupported.es,true) +  _languageHandler.ShowTranslationNoOptimization(" when you make camp",LanguagesSupported.es,true),
							_languageHandler.ShowTranslationNoOptimization("Consolidate your maps of the ",LanguagesSupported.de,true) + _languageHandler.ShowTranslationNoOptimization(region,LanguagesSupported.de,true) +  _languageHandler.ShowTranslationNoOptimization(" when you make camp",LanguagesSupported.de,true),
							_languageHandler.ShowTranslationNoOptimization("Consolidate your maps of the ",LanguagesSupported.custom,true) + _languageHandler.ShowTranslationNoOptimization(region,LanguagesSupported.custom,true) +  _languageHandler.ShowTranslationNoOptimization(" when you make camp",LanguagesSupported.custom,true),
							GoalStatus.Completed					
						);	
					}
				
					if (_playerInfo.ListContextualTask.ContainsKey(f.contextualTaskAssigned))
					{
						_playerInfo.ListContextualTask.Remove(f.contextualTaskAssigned);
					}
				
					f.CurrentAction = Actions.None;
					f.contextualTaskAssigned = string.Empty;				
				}
			}
		}
		
		/// <summary>
		/// Popup callback: only an accepting answer clears waitingToClosePopup, and declining
		/// leaves it set.
		/// </summary>
		void InventionUnlocked(bool confirmed)
		{
			if (confirmed)
			{
				waitingToClosePopup = false;
			}
		}
	}
