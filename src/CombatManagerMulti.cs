/*
 * Runs turn-based combat for two human players, either sharing one machine (Hotseat) or over the
 * network, where the host plays the Player side and the connected client plays the Enemy side.
 * Turn changes, event resolution, victory and retreat are decided on the host or locally in
 * Hotseat. The client sends move requests as index-encoded RPCs and receives turn changes and
 * results as RPCs that are queued through CombatStepManagerMulti and replayed in order. An
 * optional turn timer counts down on the host, pauses while an event executes, and is synced to
 * the client as a whole-second display value. Disconnects from either side end in a confirmation
 * popup that returns to the title screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class CombatManagerMulti : CombatManager {

	/// <summary>
	/// Public flag that is not read or written anywhere in this class.
	/// </summary>
	public bool clientStandIn;
	/// <summary>
	/// Set on the host when the client retreats. CheckForElimination then treats the match as a
	/// host victory even if enemy focus remains.
	/// </summary>
	public bool clientSignalToRetreat;

	/// <summary>
	/// Gates the host's timer countdown and networked elimination checks, so neither runs before
	/// both teams exist.
	/// </summary>
	private bool hasFinishedSpawning;
	public bool HasFinishedSpawning {
		get {
			return hasFinishedSpawning;
		}
		set {
			hasFinishedSpawning = value;
		}
	}

	private static CombatManagerMulti instance;
	/// <summary>
	/// Lazily finds the manager by the exact object name "CombatManagerMulti". Awake strips a
	/// network "(Clone)" suffix so this lookup still works. The `new` keyword hides the base
	/// class's Instance, so callers get the multiplayer subclass.
	/// </summary>
	public static new CombatManagerMulti Instance {
		get {
			if(instance == null) {
				instance = (CombatManagerMulti)GameObject.Find("CombatManagerMulti").GetComponent(typeof(CombatManagerMulti));
			}
			return instance;
		}
	}
	
	/// <summary>
	/// Records which side moves first in enemyStarts, which StartFirstTurn reads. When the
	/// preparation phase is kept, StartFirstTurn is not called here and the first turn must be
	/// started elsewhere.
	/// </summary>
	public void DetermineStartingPhaseMulti(bool includePreparationPhase, bool player1Starts) {
		if(player1Starts) {
			enemyStarts = false;
		} else {
			enemyStarts = true;
		}
		
		if(includePreparationPhase && CombatLoader.combatMode != CombatMode.Hotseat) {
        	Debug.LogError("PreparationPhase was enabled, although game is Hotseat. Why...? Just, why?! I thought we agreed on this! :)");
			includePreparationPhase = false;
		}
		if(includePreparationPhase) {
			// just so that we don't miss an alternative
		} 
		else {
			StartFirstTurn();
		}

	}
	
	private bool awaitingConfirmationClientDisconnect;
	public GameObject confirmGUI;

	/// <summary>
	/// Creates the event queue and unit, barricade and cannon lists before any Start or RPC can add
	/// to them.
	/// </summary>
	void Awake() {
        events = new Queue<StepEvent>();
        friendlyunits = new List<soStrategyCharacter>();
        enemyunits = new List<soStrategyCharacter>();
        barricades = new List<soBarricade>();
        cannons = new List<soCannon>();

		CombatLoader.RemoveCloneSuffixInName(gameObject); // if this Manager had been spawned over the Network,it got a "(Clone)" - which breaks the lookup by name
	}

	// Use this for initialization
	void Start() {

	}
	
	// Update is called once per frame
	void Update() {	
		// Only two machines run the countdown: the host once spawning is done and the client has
		// acknowledged the last turn change, and any Hotseat game. A networked client just shows
		// the displayableTimer it receives.
		if(playingWithTimer) {
			if(Network.isServer && hasFinishedSpawning && !waitingForClientTimerFeedback) {
				// The clock freezes while an event resolves or the game is paused. Returning on a
				// zero timeScale also keeps the division below from dividing by zero.
				if(isExecuting || Time.timeScale == 0f) {
					return;
				}

				// Dividing by timeScale turns scaled deltaTime back into real seconds. For
				// example, at timeScale 2 a real 0.02 s frame reports deltaTime 0.04, and 0.04/2 =
				// 0.02 is subtracted. Clamping at 0 keeps the timer from going negative.
				currentTimer = Mathf.Max(currentTimer -Time.deltaTime/Time.timeScale, 0f);
				displayableTimer = Mathf.FloorToInt(currentTimer);
				
				// The threshold sits under 0.1 s rather than exactly 0 to allow for float steps.
				// SwapTurn refills currentTimer from maxTimer, which stops this firing again.
				if(currentTimer < 0.1f) {
					TrySwapTurn();
				}
			} else if(CombatLoader.combatMode == CombatMode.Hotseat) {
				if(isExecuting || Time.timeScale == 0f) {
					return;
				}

				currentTimer = Mathf.Max(currentTimer -Time.deltaTime/Time.timeScale, 0f);
				displayableTimer = Mathf.FloorToInt(currentTimer);
				
				if(currentTimer < 0.1f) {
					TrySwapTurn();
				}
			}
		}
	}

	/// <summary>
	/// In Hotseat it also switches the shared inventory to the starting side and points the camera
	/// at that side's first living unit. If that side has none alive, the camera is left alone.
	/// Networked games only set currentturn.
	/// </summary>
	public override void StartFirstTurn() {
		if(CombatLoader.combatMode == CombatMode.Hotseat) {	
			if(!enemyStarts) {
				currentturn = Turn.Player;
				CombatInventoryMulti.Instance.SetCurrentInventory(true);
				
				for (int i = 0; i < friendlyunits.Count; ++i) {
					if(friendlyunits[i].isAlive()) {
						GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraBattle>().SwitchCameraStateFirstToFollow(friendlyunits[i].transform.position);
						break;
					}
				}
			} else {
				currentturn = Turn.Enemy;	
				CombatInventoryMulti.Instance.SetCurrentInventory(false);
				
				for(int i=0; i<enemyunits.Count; i++) {
					if(enemyunits[i].isAlive()) {
						GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraBattle>().SwitchCameraStateFirstToFollow(enemyunits[i].transform.position);
						break;
					}
				}
			}
		} else {
			if(!enemyStarts) {
				currentturn = Turn.Player;
			}
			else {
				currentturn = Turn.Enemy;	
			}
		}
	}
	
	/// <summary>
	/// The side whose turn is ending gets an automatic Defend on each living unit that still has
	/// actions and no Defend active. Then every unit on both sides has its turn resources reset,
	/// and the turn flips. turnCount rises only on Enemy→Player, so one count covers a full round.
	/// </summary>
	protected override void SwapTurn() {
		if(CombatLoader.combatMode == CombatMode.Hotseat) {
            if(_languageHandler == null) {
                _languageHandler = (LanguageHandler)GameObject.Find("OptionsMenu").GetComponent(typeof(LanguageHandler));
            }
            ClearAllSelections();
            CombatItemManager.Instance.TryDeselect();
			CombatGUIManager.Instance.ExitHover();
			CombatSpawnManager.Instance.UpdateTemporarySpawns();
            foreach (soStrategyCharacter friendlychar in friendlyunits) {
                // Example: a living Player unit with 1 action left and no Defend effect at the end
                // of Player's turn gets Defend with 2 and 5.0f and an on-screen message. A unit
                // with 0 actions gets nothing.
                if (currentturn == Turn.Player && friendlychar.isAlive() && friendlychar.actionsRemaining > 0 && friendlychar.GetStatusEffects("Defend").Count <= 0) {
                    friendlychar.AddStatusEffect(new CombatStatusEffect("Defend", 2, null, 5.0f));
                    PlayerMessage.Instance.ShowMessage(friendlychar.characterName + _languageHandler.ShowTranslation(" uses Defend increasing Defence by Five", LanguagesSupported.en));

                }
                friendlychar.ResetTurnRelatedRessources();
            }

            foreach (soStrategyCharacter enemychar in enemyunits) {
                if (currentturn == Turn.Enemy && enemychar.isAlive() && enemychar.actionsRemaining > 0 && enemychar.GetStatusEffects("Defend").Count <= 0) {
                    enemychar.AddStatusEffect(new CombatStatusEffect("Defend", 2, null, 5.0f));
                    PlayerMessage.Instance.ShowMessage(enemychar.characterName + _languageHandler.ShowTranslation(" uses Defend increasing Defence by Five", LanguagesSupported.en));
                }
                enemychar.ResetTurnRelatedRessources();
            }
			
			// characterList ends up as the side that now acts. ExecuteCooldown below then advances
			// only that side's cooldowns.
			List<soStrategyCharacter> characterList = new List<soStrategyCharacter>();
			
			//switch turns
			if(currentturn == Turn.Player) {
				currentturn = Turn.Enemy;
				characterList = enemyunits;
                
                // false hands barricades to the Enemy side for its turn, and the Player branch
                // passes true.
                SetBarricadeAllegiance(false);
				
		       	PlayerMessage.Instance.ShowTitle("Player twos Turn", 3.0f);
				CombatInventoryMulti.Instance.UpdateAllCooldownsMulti(false);
				BattleHUDMulti.Instance.SetCurrentPCListMulti(true);
				CombatInventoryMulti.Instance.SetCurrentInventory(false);
			} else {
				turnCount++;
				currentturn = Turn.Player;
				characterList = friendlyunits;
				
                SetBarricadeAllegiance(true);
		    	
		 		PlayerMessage.Instance.ShowTitle("Player ones Turn", 3.0f);
				CombatInventoryMulti.Instance.UpdateAllCooldownsMulti(true);
				BattleHUDMulti.Instance.SetCurrentPCListMulti(false);
				CombatInventoryMulti.Instance.SetCurrentInventory(true);
			}
			
	        CombatAudioManager.Instance.PlaySoundOneShot("SwapTurn", GameObject.FindGameObjectWithTag("MainCamera").transform);
	        CombatGridManager.instance.RedrawHexes();
			
			// The timer is refilled only after the flip, so each side starts with the full
			// maxTimer.
			if(playingWithTimer) {
				currentTimer = maxTimer;
				displayableTimer = Mathf.FloorToInt(currentTimer);
			}
	        ExecuteCooldown(characterList);
	        ExecuteUpkeep();
		} else {
            if(_languageHandler == null) {
                _languageHandler = (LanguageHandler)GameObject.Find("OptionsMenu").GetComponent(typeof(LanguageHandler));
            }
            ClearAllSelections();
            CombatItemManager.Instance.TryDeselect();
			CombatGUIManager.Instance.ExitHover();
			CombatSpawnManager.Instance.UpdateTemporarySpawns();
            foreach (soStrategyCharacter friendlychar in friendlyunits) {
                if (currentturn == Turn.Player && friendlychar.isAlive() && friendlychar.actionsRemaining > 0 && friendlychar.GetStatusEffects("Defend").Count <= 0) {
                    friendlychar.AddStatusEffect(new CombatStatusEffect("Defend", 2, null, 5.0f));
                    PlayerMessage.Instance.ShowMessage(friendlychar.characterName + _languageHandler.ShowTranslation(" uses Defend increasing Defence by Five", LanguagesSupported.en));
                }
                friendlychar.ResetTurnRelatedRessources();
            }

            foreach (soStrategyCharacter enemychar in enemyunits) {
                if (currentturn == Turn.Enemy && enemychar.isAlive() && enemychar.actionsRemaining > 0 && enemychar.GetStatusEffects("Defend").Count <= 0) {
                    enemychar.AddStatusEffect(new CombatStatusEffect("Defend", 2, null, 5.0f));
                    PlayerMessage.Instance.ShowMessage(enemychar.characterName + _languageHandler.ShowTranslation(" uses Defend increasing Defence by Five", LanguagesSupported.en));
                }
                enemychar.ResetTurnRelatedRessources();
            }
			
			List<soStrategyCharacter> characterList = new List<soStrategyCharacter>();
			
			//switch turns
			if(currentturn == Turn.Player) {
				currentturn = Turn.Enemy;
				characterList = enemyunits;
                
                SetBarricadeAllegiance(false);
				
		       	PlayerMessage.Instance.ShowTitle("Opponent's Turn", 3.0f);
				CombatInventoryMulti.Instance.UpdateAllCooldownsMulti(false);
				BattleHUDMulti.Instance.SetCurrentPCListMulti(true);
				CombatInventoryMulti.Instance.SetCurrentInventory(false);
				// The client is told the new turn by string. On the client, "Enemy" means its own
				// turn begins. With a timer, the host stops counting until the client acknowledges
				// through ReportClientTimerFeedback.
				base.networkView.RPC("ChangeTurn", RPCMode.Others, "Enemy");
				if(playingWithTimer) {
					waitingForClientTimerFeedback = true;
				}
				
			} else {
				turnCount++;
				currentturn = Turn.Player;
				characterList = friendlyunits;
				
                SetBarricadeAllegiance(true);
				
		       	PlayerMessage.Instance.ShowTitle("Your Turn", 3.0f);	
				CombatInventoryMulti.Instance.UpdateAllCooldownsMulti(true);
				BattleHUDMulti.Instance.SetCurrentPCListMulti(false);
				CombatInventoryMulti.Instance.SetCurrentInventory(true);
			
		        // In this branch the swap sound plays only when the turn returns to Player. The
		        // client plays its own sound in ChangeTurnQ when its turn starts.
		        CombatAudioManager.Instance.PlaySoundOneShot("SwapTurn", GameObject.FindGameObjectWithTag("MainCamera").transform);
				base.networkView.RPC("ChangeTurn", RPCMode.Others, "Player");
			}
		
	        CombatGridManager.instance.RedrawHexes();	

			// Only the host resets the timer and runs cooldown and upkeep. The client's state
			// follows from the host's RPCs and synced view data.
			if(Network.isServer) {
				if(playingWithTimer) {
					currentTimer = maxTimer;
					displayableTimer = Mathf.FloorToInt(currentTimer);
				}
				ExecuteCooldown(characterList);
	        	ExecuteUpkeep();
			}
		}
    }
	
	/// <summary>
	/// The turn change is queued rather than applied at once, so it runs after any replays the
	/// client still has pending and the client never flips turns mid-animation.
	/// </summary>
	[RPC] private void ChangeTurn(string turn) {
		System.Action replay = () => this.ChangeTurnQ(turn);
		CombatStepManagerMulti.Instance.AddReplayToQueue(replay);
	}
	
	/// <summary>
	/// Mirrors the host's turn flip on the client from the client's point of view: "Enemy" shows
	/// "Your Turn", and anything else shows "Opponent's Turn" and increments turnCount. It must end
	/// with FinishedClientReplay so the replay queue advances.
	/// </summary>
	[RPC] private void ChangeTurnQ(string turn) {
		CombatSpawnManager.Instance.UpdateTemporarySpawns();
		if(turn == "Enemy") {
			currentturn = Turn.Enemy;
			
            SetBarricadeAllegiance(false);
			
       		PlayerMessage.Instance.ShowTitle("Your Turn", 3.0f);
			CombatInventoryMulti.Instance.UpdateAllCooldownsMulti(false);
			BattleHUDMulti.Instance.SetCurrentPCListMulti(true);
			CombatInventoryMulti.Instance.SetCurrentInventory(false);
			instance.ClearAllSelections();
	        CombatGridManager.instance.RedrawHexes();
			
	        CombatAudioManager.Instance.PlaySoundOneShot("SwapTurn", GameObject.FindGameObjectWithTag("MainCamera").transform);
			
			if(playingWithTimer) {
				// Acknowledges the turn change so the host's timer, paused by
				// waitingForClientTimerFeedback, resumes counting.
				base.networkView.RPC("ReportClientTimerFeedback", RPCMode.Server);
			}
		} else {
			turnCount++;
			currentturn = Turn.Player;
			
            SetBarricadeAllegiance(true);
			
			PlayerMessage.Instance.ShowTitle("Opponent's Turn", 3.0f);	
			CombatInventoryMulti.Instance.UpdateAllCooldownsMulti(true);
			BattleHUDMulti.Instance.SetCurrentPCListMulti(false);
			CombatInventoryMulti.Instance.SetCurrentInventory(true);
			instance.ClearAllSelections();
	        CombatGridManager.instance.RedrawHexes();
		}
		
		CombatStepManagerMulti.Instance.FinishedClientReplay();
	}
	
	[RPC] private void ReportClientTimerFeedback() {
		if(waitingForClientTimerFeedback) {
			waitingForClientTimerFeedback = false;
		}
	}
	
	/// <summary>
	/// Any listUnits value other than "friendlyunits" selects enemyunits. Out-of-range indices are
	/// ignored.
	/// </summary>
	[RPC] private void ResetTurnRelatedRessources(string listUnits, int indexInList) {
		List<soStrategyCharacter> units = listUnits == "friendlyunits" ? friendlyunits : enemyunits;
		if(indexInList < 0 || indexInList >= units.Count) {
			return;
		}
		units[indexInList].ResetTurnRelatedRessources();
	}

	//clear the event's list and check for victory/goal
	//set flag for ending the execution, if necessary
	//finalize ability
	public override void FinishedEvent() {
		if(CombatLoader.combatMode == CombatMode.Hotseat) {
			StepEvent finishedevent = events.Dequeue();
            List<soStrategyCharacter> deads = CombatStepManager.Instance.deadcharacters;
			bool currentunitdied = false;
            // For each dead character, consecutive events at the head of the queue whose mainchar
            // is that character are dequeued. A queued "Terrify" from a dead character empties the
            // whole queue. The scan stops at the first event owned by someone else, so later
            // events of a dead unit further back stay queued.
            for (int i = 0; i < deads.Count; i++) {
				if(deads.Contains(currentunit)) {
					currentunitdied = true;
				}
				while (events.Count > 0) {
					if (events.Peek().mainchar == deads[i]) {
						if (events.Peek().eventname == "Terrify") {
							events.Clear();
						}
						else {
							events.Dequeue();
						}
					}
					else {
						break;
					}
				}		
			}
			
			// A met goal ends processing here. Remaining events, dead characters and isExecuting
			// are left as they are.
			if (CheckForGoal()) {
				return;
			}
			// With events still queued, the next one starts and this method runs again when it
			// finishes. The "Abort Event" final phase instead falls through to the cleanup below,
			// which empties the queue.
			if (events.Count > 0) {
				if (CombatStepManager.Instance.finalphase != null && CombatStepManager.Instance.finalphase.phasename == "Abort Event") {
					//do nothing for the moment
				}
				else {
					ExecuteNextEvent();
					return;
				}
			}
			
            CombatStepManager.Instance.deadcharacters.Clear();
			// Clearing isExecuting lets Update resume the timer and allows new moves, turn swaps
			// and unit selection.
			isExecuting = false;
            CombatItemManager.Instance.TryDeselect();
			if (CombatStepManager.Instance.finalphase != null && CombatStepManager.Instance.finalphase.phasename == "Abort Event") {
				events.Clear();
			}
			if(currentunitdied) {
				ClearAllSelections();
			}
            else if (currentunit == null) {
                ClearAllSelections();
            }
            else if (currentskill == "Quick Shot" && currentunit.GetStatusEffects("Quick Shot").Count == 1) {
                ClearTargetSelections();
            }
            else if (currentunit.actionsRemaining > 0 || currentunit.movesRemaining > 0) {
                ClearTargetSelections();
                //restore state before event execution 
                if (currentunit.InRangedMode == true) {
                    currentskill = "Ranged Attack";
                }
                else {
                    currentskill = "Melee Attack";
                }
            }
            else {
                ClearTargetSelections();
                //restore state before event execution 
                if (currentunit.InRangedMode == true) {
                    currentskill = "Ranged Attack";
                }
                else {
                    currentskill = "Melee Attack";
                }
            }
			CombatGUIManager.Instance.ExitHover();
			
	        CombatGridManager.instance.RedrawHexes();
			
			// showTut stays true only when no friendly unit still has full moves and exactly one
			// action. Then the "all acted" tutorial set is activated, if a SceneTransitionManager
			// exists.
			bool showTut = true;
			foreach (soStrategyCharacter friendlychar in friendlyunits) {
				if (friendlychar != null) {
					
					friendlychar.GetComponentInChildren<CombatFocusDisplay>().Render = false;
				}
				if (friendlychar.movesRemaining == friendlychar.maxMoves && friendlychar.actionsRemaining == 1) {
					showTut = false;
				}
			}
			if (showTut&&GameObject.Find("SceneTransitionManager")!=null) {

				GameObject.Find("SceneTransitionManager").GetComponent<TutorialController>().AddSetToActive(TutorialSetID.CombatAllActed);
			}
			foreach(soStrategyCharacter enemychar in enemyunits) {
				if (enemychar != null) {
					
					enemychar.GetComponentInChildren<CombatFocusDisplay>().Render = false;
				}
			}
		} else {
			if(Network.isServer) {
				StepEvent finishedevent = events.Dequeue();
	            List<soStrategyCharacter> deads = CombatStepManager.Instance.deadcharacters;
				bool currentunitdied = false;
	            for (int i = 0; i < deads.Count; i++) {
					if(deads.Contains(currentunit)) {
						currentunitdied = true;
					}
					while (events.Count > 0) {
						if (events.Peek().mainchar == deads[i]) {
							if (events.Peek().eventname == "Terrify") {
								events.Clear();
							}
							else {
								events.Dequeue();
							}
						}
						else {
							break;
						}
					}		
				}
				
				if (CheckForGoal()) {
					return;
				}
				if (events.Count > 0) {
					if (CombatStepManager.Instance.finalphase != null && CombatStepManager.Instance.finalphase.phasename == "Abort Event") {
						//do nothing for the moment
					}
					else {
						ExecuteNextEvent();
						return;
					}
				}
				
	            CombatStepManager.Instance.deadcharacters.Clear();
				isExecuting = false;
	            CombatItemManager.Instance.TryDeselect();
				if (CombatStepManager.Instance.finalphase != null && CombatStepManager.Instance.finalphase.phasename == "Abort Event") {
					events.Clear();
				}
				if(currentunitdied) {
					ClearAllSelections();
				}
	            else if (currentunit == null || currentunit.isNPC) {
	                ClearAllSelections();
	            }
	            else if (currentskill == "Quick Shot" && currentunit.GetStatusEffects("Quick Shot").Count == 1) {
	                ClearTargetSelections();
	            }
	            else if (!currentunit.isNPC && (currentunit.actionsRemaining > 0 || currentunit.movesRemaining > 0)) {
	                ClearTargetSelections();
	                //restore state before event execution 
	                if (currentunit.InRangedMode == true) {
	                    currentskill = "Ranged Attack";
	                }
	                else {
	                    currentskill = "Melee Attack";
	                }
	            }
	            else {
	                ClearTargetSelections();
	                //restore state before event execution 
	                if (currentunit.InRangedMode == true) {
	                    currentskill = "Ranged Attack";
	                }
	                else {
	                    currentskill = "Melee Attack";
	                }
	            }
				CombatGUIManager.Instance.ExitHover();
				
		        CombatGridManager.instance.RedrawHexes();
				
				bool showTut = true;
				foreach (soStrategyCharacter friendlychar in friendlyunits) {
					if (friendlychar != null) {
						
						friendlychar.GetComponentInChildren<CombatFocusDisplay>().Render = false;
					}
					if (friendlychar.movesRemaining == friendlychar.maxMoves && friendlychar.actionsRemaining == 1) {
						showTut = false;
					}
				}
				if (showTut&&GameObject.Find("SceneTransitionManager")!=null) {
	
					GameObject.Find("SceneTransitionManager").GetComponent<TutorialController>().AddSetToActive(TutorialSetID.CombatAllActed);
				}
				foreach(soStrategyCharacter enemychar in enemyunits) {
					if (enemychar != null) {
						
						enemychar.GetComponentInChildren<CombatFocusDisplay>().Render = false;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Both modes swap only when no event is executing. The network branch also logs a reminder on
	/// every call and does not check which player asked.
	/// </summary>
	public override void TrySwapTurn() {
		if(CombatLoader.combatMode == CombatMode.Hotseat) {
			if(!isExecuting) {
				SwapTurn();
			}
		} else {
			Debug.LogError("We'll probably need to track which of the players wanted to swap the turn");
			if(!isExecuting) {
				SwapTurn();
			}
		}
	}
	
	/// <summary>
	/// isNPC marks units of the Enemy side, player two. Example: during Turn.Enemy,
	/// OnActingTeam(true) is true and OnActingTeam(false) is false.
	/// </summary>
	public bool OnActingTeam(bool isNPC) {
		if((currentturn == Turn.Player && !isNPC) || 
			(currentturn == Turn.Enemy && isNPC)) {
			return true;
		}
		return false;
	}
	
	public bool OnOppositeTeam(bool isNPC) {
		return ! OnActingTeam(isNPC);
	}
	
	public bool IsPlayer1Turn() {
		if(currentturn == Turn.Player) {
			return true;
		}
		return false;
	}
	
	public bool IsPlayer2Turn() {
		return ! IsPlayer1Turn();
	}
	
    /// <summary>
    /// Selection is blocked during execution, item placement and preparation. Over the network the
    /// host may select only on Player turns and the client only on Enemy turns. The client checks
    /// its own replay state instead of isExecuting.
    /// </summary>
    public override bool CanSelectUnit() {
		if(CombatLoader.combatMode == CombatMode.Hotseat) {
			if(!isExecuting && !CombatItemManager.Instance.InItemPlacementPhase && !CombatPreparationManager.Instance.InPreparationPhase) {
				return true;
			}
			return false;
		} else if (Network.isServer) {
			if(currentturn == Turn.Player && !isExecuting && !CombatItemManager.Instance.InItemPlacementPhase && !CombatPreparationManager.Instance.InPreparationPhase) {
				return true;
			}
			return false;
		} else {
			if(currentturn == Turn.Enemy && !CombatStepManagerMulti.Instance.IsClientExecuting && !CombatItemManager.Instance.InItemPlacementPhase && !CombatPreparationManager.Instance.InPreparationPhase) {
				return true;
			}
			return false;
		}
    }
	
	public override void ExecuteMoveIfLegal(bool playermove, CombatTileBehaviour starthex, CombatTileBehaviour goalhex, soStrategyCharacter mainchar, soStrategyCharacter targetchar, string skillname, bool inRangedMode) {
	
		if(CombatLoader.combatMode == CombatMode.Hotseat) {
			Debug.Log("Request to execute move "+skillname); 	

			if(isExecuting) {
				return;
			}
			
			// The Hotseat path validates and converts the selection into step events locally. The
			// host path uses the single-player logic of the base class.
			bool islegal = IsThisLegal(starthex, goalhex, mainchar, targetchar, skillname, inRangedMode);
			
		    if (islegal) {
				Currentunit = mainchar;
				targetunit = targetchar;
		        currentskill = skillname;
		        targetunit = targetchar;
				targethex = goalhex;
		        ConvertSelectionToStepEvents();
		    }
			
		}
		else if(Network.isServer) {
			base.ExecuteMoveIfLegal(playermove, starthex, goalhex, mainchar, targetchar, skillname, inRangedMode);
		}
		else if(Network.isClient) {
			// Objects cannot be sent by RPC, so the client sends indices. Characters are indexed
			// in one list of enemyunits followed by friendlyunits. This order must match
			// ExecuteMoveIfLegalInServer. Null or unknown objects become -1 from IndexOf, and
			// playermove is always sent as false.
			List<soStrategyCharacter> all = new List<soStrategyCharacter>();
			all.AddRange(CombatManager.Instance.enemyunits);
			all.AddRange(CombatManager.Instance.friendlyunits);
			
			base.networkView.RPC("ExecuteMoveIfLegalInServer", RPCMode.Server, false, CombatGridManager.instance.alltiles.IndexOf(starthex), CombatGridManager.instance.alltiles.IndexOf(goalhex), all.IndexOf(mainchar), all.IndexOf(targetchar), skillname, inRangedMode);
		}
    }
	
	/// <summary>
	/// Rebuilds the client's request on the host from indices. Example: with 3 enemy units,
	/// maincharIndex 4 resolves to friendlyunits[1]. Indices past the end reject the whole request,
	/// and negative indices become null before the normal legality check runs.
	/// </summary>
	[RPC] private void ExecuteMoveIfLegalInServer(bool playermove, int starthexIndex, int goalhexIndex, int maincharIndex, int targetcharIndex, string skillname, bool inRangedMode) {
		List<soStrategyCharacter> all = new List<soStrategyCharacter>();
		all.AddRange(CombatManager.Instance.enemyunits);
		all.AddRange(CombatManager.Instance.friendlyunits);
		
		int tileCount = CombatGridManager.instance.alltiles.Count;
		if(starthexIndex >= tileCount || goalhexIndex >= tileCount || maincharIndex >= all.Count || targetcharIndex >= all.Count) {
			return;
		}
		
		ExecuteMoveIfLegal(playermove, starthexIndex < 0 ? null : CombatGridManager.instance.alltiles[starthexIndex], goalhexIndex < 0 ? null : CombatGridManager.instance.alltiles[goalhexIndex], maincharIndex < 0 ? null : all[maincharIndex], targetcharIndex < 0 ? null : all[targetcharIndex], skillname, inRangedMode);
	}
	
	/// <summary>
	/// The "totalfocus" loops take the highest focus on a side, not the sum. A side whose best unit
	/// has at most 0.1 focus is eliminated. For example, focuses 0, 0.05 and 0 give 0.05, which
	/// counts as eliminated. An empty side counts as eliminated too. The Player side is checked
	/// first, so if both are out, player two wins.
	/// </summary>
	protected override bool CheckForElimination() {	
		if(CombatLoader.combatMode == CombatMode.Hotseat) {
			float totalfocus = 0f;
			for(int i=0; i<friendlyunits.Count; i++) {
				if(friendlyunits[i].focus > totalfocus) {
					totalfocus = friendlyunits[i].focus;
				}
			}
			if(totalfocus <= 0.1f) {
				combatIsOver = true;
				playerWon = false;
				
		   		PlayerMessage.Instance.ShowTitle("Player two Wins!", 5.0f);
				SignalFadeout(false);
		   		return true;
			}
			
			totalfocus = 0f;
			for(int i=0; i<enemyunits.Count; i++) {
				if(enemyunits[i].focus > totalfocus) {
					totalfocus = enemyunits[i].focus;
				}
			}
			if(totalfocus <= 0.1f) {
				combatIsOver = true;
				playerWon = true;
				
		   		PlayerMessage.Instance.ShowTitle("Player one Wins!", 5.0f);
				SignalFadeout(false);
				if(GameObject.Find("SceneTransitionManager")!=null) {
					GameObject.Find("SceneTransitionManager").GetComponent<SceneTransitionManager>().CombatVictoryType = CombatVictoryType.Elimination;
				}
		
				return true;
			}
			return false;
		} else if(Network.isServer && hasFinishedSpawning) {
			float totalfocus = 0f;
			for(int i=0; i<friendlyunits.Count; i++) {
				if(friendlyunits[i].focus > totalfocus) {
					totalfocus = friendlyunits[i].focus;
				}
			}
			if(totalfocus <= 0.1f) {
				combatIsOver = true;
				playerWon = false;
				
		   		PlayerMessage.Instance.ShowTitle("Defeat", 5.0f);
				
				SignalFadeout(false);
		   		return true;
			}
			
			totalfocus = 0f;
			for(int i=0; i<enemyunits.Count; i++) {
				if(enemyunits[i].focus > totalfocus) {
					totalfocus = enemyunits[i].focus;
				}
			}
			// A client retreat counts as a host victory regardless of focus, and the fadeout is
			// then flagged as a retreat.
			if(totalfocus <= 0.1f || clientSignalToRetreat) {
				combatIsOver = true;
				playerWon = true;
				
				PlayerMessage.Instance.ShowTitle("Victory", 5.0f);
				
				if(clientSignalToRetreat){
					SignalFadeout(true);
				}else{
					SignalFadeout(false);
				}
				if(GameObject.Find("SceneTransitionManager")!=null) {
					GameObject.Find("SceneTransitionManager").GetComponent<SceneTransitionManager>().CombatVictoryType = CombatVictoryType.Elimination;
				}
				return true;
			}
			return false;
		}
		return false;
	}
	
    /// <summary>
    /// Setting isExecuting blocks further moves, turn swaps and retreats during the fadeout.
    /// Surviving units with focus above 0 on the winning side cheer. In a networked game the host
    /// forwards playerWon to the client before results are calculated.
    /// </summary>
    public override void SignalFadeout(bool wasRetreat) {
   		isExecuting = true;
        fadeoutStart = Time.time;
		
		if(playerWon) {
			for (int i = 0; i < friendlyunits.Count; i++) {
				if(friendlyunits[i].focus > 0) {
					friendlyunits[i].VictoryCheer();
				}
			}
		} else {
			for (int i = 0; i < enemyunits.Count; i++) {
				if(enemyunits[i].focus > 0) {
					enemyunits[i].VictoryCheer();
				}
			}
		}
		
        if (CombatLoader.combatMode == CombatMode.Networking && Network.isServer) {
			base.networkView.RPC("InformClientOfGameResult", RPCMode.Others, playerWon);
		}
		
		CombatResultManagerMulti.Instance.CalculateResultsMulti();
    }
	
	/// <summary>
	/// In Hotseat the side whose turn it is gives up and the other side wins. On the host, the host
	/// player always loses. The client cannot decide, so it asks the host, which then records a
	/// host victory.
	/// </summary>
	public override void TryPlayerRetreat() {
	    if (CombatLoader.combatMode == CombatMode.Hotseat) {
	        if (!isExecuting && !combatIsOver) {
	            if (IsPlayer1Turn()) {
		            combatIsOver = true;
		            playerWon = false;
					
		       		PlayerMessage.Instance.ShowTitle("Player two Wins!", 5.0f);
					SignalFadeout(true);
	            }
	            else {
		            combatIsOver = true;
		            playerWon = true;
					
		       		PlayerMessage.Instance.ShowTitle("Player one Wins!", 5.0f);
					SignalFadeout(true);
	            }
	
	        }
	    }
	    else if (Network.isServer) {
	        if (!isExecuting && !combatIsOver) {
	            combatIsOver = true;
	            playerWon = false;
				
		   		PlayerMessage.Instance.ShowTitle("Defeat", 5.0f);
				SignalFadeout(true);
	        }
	    }
		else {
			base.networkView.RPC("ClientSignalForRetreat", RPCMode.Server);
		}
	}
	
	/// <summary>
	/// Runs on the host. The flag is set even if the host is busy executing, so a later
	/// CheckForElimination still ends the match as a host victory.
	/// </summary>
	[RPC] public void ClientSignalForRetreat() {
		clientSignalToRetreat = true;
		if (!isExecuting && !combatIsOver) {
			combatIsOver = true;
			playerWon = true;
			
			PlayerMessage.Instance.ShowTitle("Victory", 5.0f);
			SignalFadeout(true);
		}
	}
		
	/// <summary>
	/// Queued like ChangeTurn, so the result shows only after the client has replayed the final
	/// events.
	/// </summary>
	[RPC] public void InformClientOfGameResult(bool player1Won) {
		System.Action replay = () => this.GameResultQ(player1Won);
		CombatStepManagerMulti.Instance.AddReplayToQueue(replay);
	}
	
	/// <summary>
	/// player1Won refers to the host's side, so the client shows the reverse title: a host win is
	/// the client's "Defeat". SignalFadeout does not send another RPC here because this runs on the
	/// client.
	/// </summary>
	public void GameResultQ(bool player1Won) {
		playerWon = player1Won;
		
		if(player1Won) {
			PlayerMessage.Instance.ShowTitle("Defeat", 5.0f);
		} else {
			PlayerMessage.Instance.ShowTitle("Victory", 5.0f);
		}
		
		SignalFadeout(false);
	}
	
	/// <summary>
	/// The host unregisters its listing from the master server. The client shows the disconnect
	/// popup.
	/// </summary>
	void OnDisconnectedFromServer() {
		Debug.LogError("OnDisconnectedFromServer() CombatManagerMulti ");
		if(Network.isServer) {
			MasterServer.UnregisterHost();
		} else {
			DisconnectMessage();
		}
	}
	
	/// <summary>
	/// Spawns the confirmGUI prefab with a translated message and two buttons. The answer comes
	/// back through DisconnectClientConfirm. awaitingConfirmationClientDisconnect stays true until
	/// the player answers.
	/// </summary>
	[RPC] void DisconnectMessage() {
		awaitingConfirmationClientDisconnect = true;

		GameObject newGUI = (GameObject)Instantiate(confirmGUI);
		ConfirmDelegate Confirm = new ConfirmDelegate(DisconnectClientConfirm);
		newGUI.GetComponent<PopupMultiMessage>().AssignVariables(LanguageHandler.Instance.ShowTranslation("The other player has disconnected", LanguagesSupported.en), LanguageHandler.Instance.ShowTranslation("Accept", LanguagesSupported.en), LanguageHandler.Instance.ShowTranslation("No", LanguagesSupported.en), Confirm);
	}
	
	/// <summary>
	/// Only an accepting answer leaves the match. It stores PlayMode as Solo and loads TitleScreen,
	/// through the LoadingVideo coroutine when that object exists and directly otherwise. Declining
	/// just clears the waiting flag.
	/// </summary>
	private void DisconnectClientConfirm(bool confirmed) {
		awaitingConfirmationClientDisconnect = false;
	
		if(confirmed) {
			Debug.LogError("DisconnectClientConfirm: Return to main menu in the title Screen");
			
			PlayerPrefs.SetString("PlayMode", CombatMode.Solo.ToString());
			
			if(GameObject.FindGameObjectWithTag("LoadingVideo") != null) {
				StartCoroutine(GameObject.FindGameObjectWithTag("LoadingVideo").GetComponent<LoadingVideo>().LoadNewLevel("TitleScreen", false));	
			} else {
				Application.LoadLevel("TitleScreen");
			}
		}
	}
	
    /// <summary>
    /// Unity calls this on the host when a client drops. The host shows the same popup and then
    /// closes its own connection.
    /// </summary>
    void OnPlayerDisconnected(NetworkPlayer player) {
		Debug.LogError("OnPlayerDisconnected");
		DisconnectMessage();
		if(Network.isServer) {
			Network.Disconnect();
		}
    }
	
	/// <summary>
	/// Clears buffered RPCs and destroys network-instantiated objects owned by the departed player.
	/// </summary>
	[RPC] void playerLeft(NetworkPlayer player) {
		Debug.LogError("playerLeft");
        Network.RemoveRPCs(player);
        Network.DestroyPlayerObjects(player);  
	}
	
	/// <summary>
	/// A duration of 10 seconds or less turns the timer off and sets both timers to -1. Example: 10
	/// is rejected, while 45.7 enables it with currentTimer 45.7 and displayableTimer 45.
	/// </summary>
	public void SetTimerDuration(float duration) {
		if(duration < 0) {
			playingWithTimer = false;
			
			currentTimer = -1f;
			maxTimer = -1f;
		} else if(duration <= 10){
			playingWithTimer = false;
			
			currentTimer = -1f;
			maxTimer = -1f;
			
    		Debug.LogError("A timer of 10 seconds or less is not acceptable");
		} else {
			playingWithTimer = true;
			
			currentTimer = duration;
			maxTimer = duration;
			displayableTimer = Mathf.FloorToInt(currentTimer);
		}
	}
	
	public bool playingWithTimer;
	public float maxTimer;
	public float currentTimer;
	public int displayableTimer;
	/// <summary>
	/// Set by the host after handing the turn to the client. While set, Update does not run the
	/// countdown.
	/// </summary>
	private bool waitingForClientTimerFeedback;
	
	/// <summary>
	/// Only the whole-second display value is synced. The writing side sends displayableTimer and
	/// the reading side overwrites its own copy. currentTimer itself is never transmitted.
	/// </summary>
	void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info) {
		int tempTimer=0;

		if (stream.isWriting) {
			tempTimer = displayableTimer;
			stream.Serialize(ref tempTimer);
		} else {
			stream.Serialize(ref tempTimer);
			displayableTimer = tempTimer;
		}
	}
}
