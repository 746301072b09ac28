/*
 * Runs one turn-based hex combat as a scene singleton. It holds both teams, barricades and
 * cannons, the current selection (unit, skill name, target unit, target hex) and a queue of step
 * events. An action from the player or the AI enters through ExecuteMoveIfLegal, which checks it
 * with IsThisLegal, stores it as the selection and lets ConvertSelectionToStepEvents expand it
 * into queued StepEvents. ExecuteNextEvent hands the head of the queue to CombatStepManager, and
 * FinishedEvent, called once a step is done, dequeues it, prunes events of dead units, checks the
 * victory condition and either continues the chain or restores the selection. SwapTurn flips the
 * side, rebuilds the queue with cooldown and upkeep events, and the isExecuting flag blocks input
 * while any chain runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Base combat controller; the Instance getter can also return a CombatManagerMulti, which is
/// stored in a CombatManager field and so derives from this class, which is why many members here
/// are virtual.
/// </summary>
public class CombatManager : MonoBehaviour
{
	/// <summary>
	/// Cached singleton, filled on the first access to Instance.
	/// </summary>
	static CombatManager instance;

	/// <summary>
	/// Round counter: DetermineStartingPhase resets it to 0 and only the enemy-to-player branch of
	/// SwapTurn increments it, so one full round counts once; the survival goals compare it with 5,
	/// 10 or 20.
	/// </summary>
	protected int turnCount;
	/// <summary>
	/// Chooses which check CheckForGoal runs; any value other than Elimination, PlayerEscape,
	/// EnemyEscape, Survive5 and Survive10 falls through to the 20-turn survival check.
	/// </summary>
	public VictoryCondition victoryCondition;

	/// <summary>
	/// Side whose turn it is; in this class only StartFirstTurn (when the enemy starts) and
	/// SwapTurn assign it, and player input requires Turn.Player.
	/// </summary>
	protected Turn currentturn;
	/// <summary>
	/// True while a step-event chain runs or after the fadeout began; selection clearing, unit
	/// selection, turn swapping and new actions are all refused while it is set.
	/// </summary>
	public bool isExecuting;

	/// <summary>
	/// Player-side units, walked for upkeep, Defend, victory checks and focus displays;
	/// SwapUnitTeam and AddFriendlyUnitToList change it.
	/// </summary>
	public List<soStrategyCharacter> friendlyunits;
	/// <summary>
	/// Opposing units, handled like friendlyunits but for the other side; AddEnemyUnitToList and
	/// SwapUnitTeam change it.
	/// </summary>
	public List<soStrategyCharacter> enemyunits;

	/// <summary>
	/// Barricades whose isNPC flag SetBarricadeAllegiance sets at each turn swap; they also get
	/// Burning Update events when the player's turn starts.
	/// </summary>
	public List<soBarricade> barricades;
	/// <summary>
	/// Cannons; only living ones receive a Burning Update when the player's turn starts.
	/// </summary>
	public List<soCannon> cannons;

	/// <summary>
	/// The selected acting unit; the Currentunit setter adds tutorial and HUD side effects, while
	/// ClearAllSelections writes this field directly and skips the tutorial part.
	/// </summary>
	public soStrategyCharacter currentunit;
	/// <summary>
	/// Selected skill name; the literal "Null" marks no skill, and after a finished step it falls
	/// back to "Ranged Attack" or "Melee Attack" by the unit's weapon mode.
	/// </summary>
	public string currentskill;

	/// <summary>
	/// Target character of the selection; null for self skills and ground moves.
	/// </summary>
	protected soStrategyCharacter targetunit;
	/// <summary>
	/// Target hex of the selection; used as goal tile by ground, ranged and Any skills.
	/// </summary>
	protected CombatTileBehaviour targethex;

	/// <summary>
	/// FIFO of the running chain; the event being executed stays at the head until FinishedEvent
	/// dequeues it, and ConvertSelectionToStepEvents, ExecuteUpkeep and ExecuteCooldown each
	/// replace the whole queue.
	/// </summary>
	public Queue<StepEvent> events;

	/// <summary>
	/// Set by DetermineStartingPhase; StartFirstTurn reads it to decide which side acts first.
	/// </summary>
	protected bool enemyStarts;

	/// <summary>
	/// Set once a win or loss is decided; TryPlayerRetreat refuses to run after that.
	/// </summary>
	protected bool combatIsOver;
	/// <summary>
	/// Outcome read through PlayerWon and by SignalFadeout to choose which side cheers.
	/// </summary>
	protected bool playerWon;

	public float fadeoutTimer;
	/// <summary>
	/// Time.time at which SignalFadeout began.
	/// </summary>
	protected float fadeoutStart;

	/// <summary>
	/// Resolved on the first SwapTurn from the component on the object named OptionsMenu, then
	/// reused for translated messages.
	/// </summary>
	protected LanguageHandler _languageHandler;

    /// <summary>
    /// Set by StartFirstTurn when any unit starts next to a unit found by
    /// GetNeighbourCharactersTeam; this class never sets it back to false.
    /// </summary>
    private bool wasInMeleeRange;

    /// <summary>
    /// Lazy lookup by GameObject name, preferring an object called CombatManagerMulti; Unity's
    /// overloaded == reports destroyed objects as null, so after the cached manager is destroyed
    /// the next access searches again.
    /// </summary>
    public static CombatManager Instance
    {
        get
        {
            if (instance == null)
            {
                // The multi variant is checked first so a scene containing it uses that subclass
                // instead of the base manager.
                if (GameObject.Find("CombatManagerMulti") != null)
                {
					instance = GameObject.Find ("CombatManagerMulti").GetComponent<CombatManagerMulti>();
                }
                else
                {
					instance = GameObject.Find ("CombatManager").GetComponent<CombatManager>();
				}
            }

			return instance;
        }
    }

	public int TurnCount
	{
		get
		{
			return turnCount;
		}
	}

	public bool EnemyStarts
	{
		get
		{
			return enemyStarts;
		}
	}

	public bool PlayerWon
	{
		get
		{
			return playerWon;
		}
	}

	public Turn CurrentTurn
	{
		get
		{
			return currentturn;
		}
	}

	public string Currentskill
	{
		get
		{
			return currentskill;
		}
		set
		{
			currentskill = value;
		}
	}

	/// <summary>
	/// Selection setter used by ExecuteMoveIfLegal; besides storing the unit it may queue a
	/// tutorial hint and always updates the HUD.
	/// </summary>
	public soStrategyCharacter Currentunit
	{
		get
		{
			return currentunit;
		}
		set
		{
			currentunit = value;
            // Hints only for player units and only when a SceneTransitionManager object exists;
            // the hint chosen depends on the unit's current weapon mode.
            if (currentunit != null && GameObject.Find("SceneTransitionManager") != null && !currentunit.isNPC)
            {
                if (currentunit.InRangedMode)
                {
                    GameObject.Find("SceneTransitionManager").GetComponent<TutorialController>().AddSetToActive(TutorialSetID.CombatSelectionRanged);
                }
                else
                {
                    GameObject.Find("SceneTransitionManager").GetComponent<TutorialController>().AddSetToActive(TutorialSetID.CombatSelectionMelee);                    
                }
            }
			Debug.Log("Setting currentunit to "+value);
			// Runs for null as well, so assigning null through the property also clears the HUD
			// highlight.
			BattleHUD.Instance.SetCharacterAsSelected(currentunit);
		}
	}

    public bool WasInMeleeRange
    {
        get
        {
            return this.wasInMeleeRange;
        }
        set
        {
            this.wasInMeleeRange = value;
        }
    }

	public CombatTileBehaviour Targethex
	{
		get
		{
			return targethex;
		}
		set
		{
			targethex = value;
		}
	}

	public soStrategyCharacter Targetunit
	{
		get
		{
			return targetunit;
		}
		set
		{
			targetunit = value;
		}
	}

	//special functions:
	
	public soStrategyCharacter getFriendlyUnit(int index)
	{
		// Indices below 0 or at or past Count return null instead of throwing; e.g. index 3 with
		// three units yields null.
		if(index>=0 && index<friendlyunits.Count)
		{
			return friendlyunits[index];
		}

		return null;
	}

	public soStrategyCharacter getEnemyUnit(int index)
	{
		// Same bounds rule as getFriendlyUnit, on the enemy list.
		if(index>=0 && index<enemyunits.Count)
		{
			return enemyunits[index];
		}
		
		return null;
	}

	//unity:

	protected void Awake()
	{
		// Collections are created in Awake, which Unity runs before any Start, so other objects
		// can add units to the lists from their own Start.
		events = new Queue<StepEvent> ();

		friendlyunits = new List<soStrategyCharacter> ();
		enemyunits = new List<soStrategyCharacter> ();

		barricades = new List<soBarricade>();
		cannons = new List<soCannon>();

		// isExecuting is still false here, so this resets the unit and targets to null, the skill
		// to "Null" and clears the HUD selection.
		ClearAllSelections ();
	}

    void Start()
    {

    }

    /// <summary>
    /// Tutorial combats poll the goal every frame while no chain runs; in other modes goals are
    /// checked only from FinishedEvent and CheckForGoalTurnSwap.
    /// </summary>
    void Update()
    {
        if (CombatLoader.combatMode == CombatMode.Tutorial && !isExecuting)
        {
            CheckForGoal();
        }
    }

	/// <summary>
	/// Starts a combat: records the starting side, resets the round counter and either opens the
	/// preparation phase or, for an unprepared player, starts the first turn at once.
	/// </summary>
	public void DetermineStartingPhase(bool enemyStarts, bool unpreparedPlayer)
	{
		this.enemyStarts = enemyStarts;
		// Must be reset before StartFirstTurn runs, since the survival count shown there subtracts
		// turnCount from the goal.
		turnCount = 0;

        // When the preparation phase opens, StartFirstTurn is not called here; it is public and
        // virtual for the later start.
        if (!unpreparedPlayer)
        {
            CombatPreparationManager.Instance.StartPreparationPhase();
        }
        else
        {
            StartFirstTurn();
        }
        int amountOfHeavyEquipee = 0;
        bool hasStrongEquipment = false;
        for (int i = 0; i < friendlyunits.Count; i++)
        {
            Debug.Log("Equipment: " + (friendlyunits[i].equipMelee + friendlyunits[i].equipRanged + friendlyunits[i].equipdefence));
            if ((friendlyunits[i].rank == Rank.Veteran) || (friendlyunits[i].rank == Rank.Sergeant) || (friendlyunits[i].rank == Rank.Lieutenant))
            {
                amountOfHeavyEquipee++;
            }
            if (friendlyunits[i].equipMelee + friendlyunits[i].equipRanged + friendlyunits[i].equipdefence >= 25)
            {
                hasStrongEquipment = true;
            }
        }
        Debug.Log(amountOfHeavyEquipee + " " + hasStrongEquipment);
	}

    /// <summary>
    /// Opens the first turn after setup: records whether any units begin in melee contact, then
    /// either announces the player's turn or hands control to the AI.
    /// </summary>
    public virtual void StartFirstTurn()
    {
        foreach (soStrategyCharacter friendlyunit in this.friendlyunits)
        {
            // Any friendly unit with a non-empty neighbour result sets the flag and ends this
            // loop; the enemy loop below repeats the test with the flag argument false.
            if (CombatGridManager.instance.GetNeighbourCharactersTeam(friendlyunit.currentTile, true).Count > 0)
            {
                this.wasInMeleeRange = true;
                break;
            }
        }
        foreach (soStrategyCharacter enemyunit in this.enemyunits)
        {
            if (CombatGridManager.instance.GetNeighbourCharactersTeam(enemyunit.currentTile, false).Count > 0)
            {
                this.wasInMeleeRange = true;
                break;
            }
        }
        // On a player start currentturn is not assigned here, so it must already hold Turn.Player
        // for CanSelectUnit and TrySwapTurn to accept input.
        if (!enemyStarts)
        {
            if (this.victoryCondition == VictoryCondition.Survive5 || this.victoryCondition == VictoryCondition.Survive10 || this.victoryCondition == VictoryCondition.Survive20)
            {
                // Turns left are the goal minus turnCount, which is still 0, so Survive10
                // announces 10 turns.
                int survivalTurnCount = -1;
                if (this.victoryCondition == VictoryCondition.Survive5)
                {
                    survivalTurnCount = 5 - this.turnCount;
                }
                else if (this.victoryCondition == VictoryCondition.Survive10)
                {
                    survivalTurnCount = 10 - this.turnCount;
                }
                else
                {
                    survivalTurnCount = 20 - this.turnCount;
                }
                // The HUD counter is set in the same way again by SwapTurn at each new player
                // turn.
                BattleHUD.Instance.TurnsLeft = survivalTurnCount;
                PlayerMessage.Instance.ShowTitle("Your Turn", "Hold out for " + survivalTurnCount.ToString() + " more turns", 5);
            }
            else
            {
                PlayerMessage.Instance.ShowTitle("Your Turn", 3);
            }
        }
        else
        {
			// The turn is set before the AI starts so ExecuteMoveIfLegal accepts only AI requests;
			// turnCount stays 0 until the first swap back to the player.
			this.currentturn = Turn.Enemy;
            CombatAIManager.Instance.StartAITurn();
        }
    }

	//goals
	public bool CheckForGoal()
	{
		// Returns true when this call ended the combat; each check that decides a result also sets
		// combatIsOver and playerWon, shows the title and starts the fadeout.
		if(this.victoryCondition == VictoryCondition.Elimination)
		{
			return this.CheckForElimination();
		}
		else if(this.victoryCondition == VictoryCondition.PlayerEscape)
		{
			return this.CheckForPlayerEscape();
		}
		else if(this.victoryCondition == VictoryCondition.EnemyEscape)
		{
			// EnemyEscape checks only elimination here; enemies reaching an escape zone are tested
			// by CheckForGoalTurnSwap on the enemy's turn.
			return this.CheckForElimination();
		}
		else if(this.victoryCondition == VictoryCondition.Survive5)
		{
			return this.CheckForSurvival(5);
		}
		else if(this.victoryCondition == VictoryCondition.Survive10)
		{
			return this.CheckForSurvival(10);
		}
		else
		{
			// Covers Survive20 and any other value of victoryCondition.
			return this.CheckForSurvival(20);
		}
	}

	/// <summary>
	/// Goal check used after upkeep on the enemy's turn; for EnemyEscape it tests escaping enemies
	/// while currentturn is Enemy and otherwise behaves like CheckForGoal.
	/// </summary>
	public bool CheckForGoalTurnSwap()
	{
		if(this.victoryCondition == VictoryCondition.EnemyEscape)
		{
			if (this.currentturn==Turn.Enemy)
			{
				return this.CheckForEnemyEscape();
			}
			else
			{
				return this.CheckForGoal();
			}
		}
		else
		{
			return this.CheckForGoal();
		}
	}

	//retreat

	public virtual void TryPlayerRetreat()
	{
		// Retreat is accepted only on the player's turn with no chain running and no result yet;
		// it counts as a loss and passes wasRetreat true to the result calculation.
		if(this.currentturn==Turn.Player && !this.isExecuting && !this.combatIsOver)
		{
			this.combatIsOver = true;
			this.playerWon = false;

            PlayerMessage.Instance.ShowTitle("Defeat", 5);
			this.SignalFadeout(true);
		}
    }

    //helper functions this time, the actual verification

    protected virtual bool CheckForElimination()
	{
		//check defeat
		float sum = 0f;
		
		// Takes the highest focus among friendly units, starting from 0, so a side is out when no
		// unit exceeds 0.1 focus; an empty friendly list therefore means defeat.
		for(int i = 0; i<this.friendlyunits.Count; i++)
		{
            if (this.friendlyunits[i].focus > sum)
            {
                sum = this.friendlyunits[i].focus;
            }
		}

		// Defeat is tested before victory, so if both sides drop to 0.1 focus or less in the same
		// step the player loses.
		if(sum<=0.1f)
		{
			this.combatIsOver = true;
			this.playerWon = false;
			
            PlayerMessage.Instance.ShowTitle("Defeat", 5);
			this.SignalFadeout(false);
			
			return true;
		}
		
		//check victory
		sum = 0f;
		
		// Same maximum-focus test on the enemy side; an empty enemy list counts as a victory.
		for(int i = 0; i<this.enemyunits.Count; i++)
		{
            if (this.enemyunits[i].focus > sum)
            {
                sum = this.enemyunits[i].focus;
            }
		}
		
		if(sum<=0.1f)
		{
			this.combatIsOver = true;
			this.playerWon = true;
			
            PlayerMessage.Instance.ShowTitle("Victory", 5);
			this.SignalFadeout(false);
            // The victory type is stored on the SceneTransitionManager only when that object
            // exists in the scene; a defeat stores none here.
            if (GameObject.Find("SceneTransitionManager") != null)
            {
                GameObject.Find("SceneTransitionManager").GetComponent<SceneTransitionManager>().CombatVictoryType = CombatVictoryType.Elimination;
            }
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Survival goal: a wiped side still ends the combat first; otherwise the player wins once
	/// turnCount reaches duration.
	/// </summary>
	public bool CheckForSurvival(int duration)
	{
		if (this.CheckForElimination())
		{
			return true;
		}

		// turnCount rises when the turn returns to the player, and FinishedEvent checks goals
		// after each event of the following cooldown chain; e.g. with Survive5 the win comes right
		// after the fifth swap back to the player.
		if(this.turnCount>=duration)
		{
			this.combatIsOver = true;
			this.playerWon = true;
			
            PlayerMessage.Instance.ShowTitle("Victory", 5);
			this.SignalFadeout(false);

            if (GameObject.Find("SceneTransitionManager") != null)
            {
                GameObject.Find("SceneTransitionManager").GetComponent<SceneTransitionManager>().CombatVictoryType = CombatVictoryType.Survival;
            }
			
			return true;
		}
		
		return false;
	}

	public bool CheckForPlayerEscape()
	{
		if(this.CheckForElimination())
		{
			return true;
		}

		// Starts true; any friendly with more than 0.1 focus standing off an escape-zone tile
		// clears it, while downed units are ignored. An empty list would count as escaped, but the
		// elimination check above already ends that case as a defeat.
		bool escaped = true;

		for(int i = 0; i<this.friendlyunits.Count; i++)
		{
			// Uses the same 0.1 focus threshold as CheckForElimination to tell active units from
			// downed ones.
			if(this.friendlyunits[i].focus>0.1f)
			{
                if (!this.friendlyunits[i].currentTile.tile.ContainsEscapeZone)
                {
                    escaped = false;
                    break;
                }
			}
		}

		if(escaped)
		{
			this.combatIsOver = true;
			this.playerWon = true;
			
            PlayerMessage.Instance.ShowTitle("Victory", 5);
			this.SignalFadeout(false);

            if (GameObject.Find("SceneTransitionManager") != null)
            {
                GameObject.Find("SceneTransitionManager").GetComponent<SceneTransitionManager>().CombatVictoryType = CombatVictoryType.Escaped;
            }
			return true;
		}

		return false;
	}
	
    /// <summary>
    /// Enemy-escape goal: elimination is checked first, then a single living enemy on an
    /// escape-zone tile is enough for a player defeat.
    /// </summary>
    public bool CheckForEnemyEscape()
	{
		//check defeat
		if(this.CheckForElimination())
		{
			return true;
		}
		
		//check victory
		for(int i = 0; i<this.enemyunits.Count; i++)
		{
			// Liveness here comes from isAlive rather than the focus threshold used by the other
			// checks.
			if(this.enemyunits[i].isAlive())
			{
                if (this.enemyunits[i].currentTile.tile.ContainsEscapeZone)
                {
                    this.combatIsOver = true;
                    this.playerWon = false;
			
                    PlayerMessage.Instance.ShowTitle("Defeat", 5);
                    this.SignalFadeout(false);
			
			        return true;
			    }
			}
		}
		
		return false;
	}

    //cleanup

    public virtual void SignalFadeout(bool wasRetreat)
    {
		// Blocks input from now on; when reached through CheckForGoal inside FinishedEvent that
		// method returns before its cleanup, so the flag stays set after the result.
		this.isExecuting = true;
		this.fadeoutStart = Time.time;
        
        // The winning side cheers, and only its units with focus above 0 take part.
        if(this.playerWon)
		{
            for (int i = 0; i < this.friendlyunits.Count; i++)
            {
                if (this.friendlyunits[i].focus > 0f)
                {
                    this.friendlyunits[i].VictoryCheer();
                }
            }
		}
		else
		{
			for (int i = 0; i < this.enemyunits.Count; i++)
			{
                if (this.enemyunits[i].focus > 0f)
                {
                    this.enemyunits[i].VictoryCheer();
                }
			}
		}

		// wasRetreat is true only when called from TryPlayerRetreat; every goal check passes
		// false.
		CombatResultManager.Instance.CalculateResults (wasRetreat);
	}

	//logic:

	//Turn
	public virtual void TrySwapTurn()
	{
		// Player's end-turn request: ignored while a chain runs or when it is the enemy's turn.
		if(!this.isExecuting && this.currentturn==Turn.Player)
		{
			this.SwapTurn();
		}
    }

    /// <summary>
    /// AI's end-turn request; it swaps only when no chain runs, and first tries to queue tutorial
    /// hints.
    /// </summary>
    public void AISwapTurn()
    {
        if (!this.isExecuting)
        {
            if (GameObject.Find("SceneTransitionManager") != null)
            {
                // The third-turn hint is added only when adding the second-turn hint returned
                // false.
                bool didShowBeyondWeapon = GameObject.Find("SceneTransitionManager").GetComponent<TutorialController>().AddSetToActive(TutorialSetID.CombatSecondTurn);
                if (!didShowBeyondWeapon)
                {
                    GameObject.Find("SceneTransitionManager").GetComponent<TutorialController>().AddSetToActive(TutorialSetID.CombatThirdTurn);
                }
            }
            this.SwapTurn();
        }
    }

	/// <summary>
	/// Ends the current side's turn: clears selection and UI state, gives idle units of the ending
	/// side the Defend effect, resets per-turn resources of all units, flips the turn, announces
	/// it, and rebuilds the event queue with cooldown and then upkeep events.
	/// </summary>
	protected virtual void SwapTurn()
    {
        // Fetched lazily because the Defend and turn messages below need translations.
        if (this._languageHandler == null)
        {
            this._languageHandler = GameObject.Find("OptionsMenu").GetComponent<LanguageHandler>();
        }

        // Both callers check isExecuting first, so the clearing here does take effect.
        ClearAllSelections();

        CombatItemManager.Instance.TryDeselect();
        CombatGUIManager.Instance.ExitHover();
        // Temporary spawns are updated before the turn flips, while currentturn still names the
        // side that is ending.
        CombatSpawnManager.Instance.UpdateTemporarySpawns();

        // Only the side whose turn is ending gets Defend: a living unit with actions left and no
        // active Defend receives a new Defend effect, and the message says its Defence rises by
        // five.
        foreach (soStrategyCharacter friendlyunit in this.friendlyunits)
        {
            if (this.currentturn==Turn.Player && friendlyunit.isAlive() && friendlyunit.actionsRemaining > 0 && friendlyunit.GetStatusEffects("Defend").Count <= 0)
            {
                friendlyunit.AddStatusEffect(new CombatStatusEffect("Defend", 2, (soStrategyCharacter)null, 5f));
                PlayerMessage.Instance.ShowMessage(friendlyunit.characterName + _languageHandler.ShowTranslation(" uses Defend increasing Defence by Five", LanguagesSupported.en));
            }
            // The reset comes after the Defend test so actionsRemaining is read before it is
            // restored for the next turn.
            friendlyunit.ResetTurnRelatedRessources();
        }
        foreach (soStrategyCharacter enemyunit in this.enemyunits)
        {
            if (this.currentturn==Turn.Enemy && enemyunit.isAlive() && enemyunit.actionsRemaining > 0 && enemyunit.GetStatusEffects("Defend").Count <= 0)
            {
                enemyunit.AddStatusEffect(new CombatStatusEffect("Defend", 2, (soStrategyCharacter)null, 5f));
                PlayerMessage.Instance.ShowMessage(enemyunit.characterName + _languageHandler.ShowTranslation(" uses Defend increasing Defence by Five", LanguagesSupported.en));
            }
            enemyunit.ResetTurnRelatedRessources();
        }
        // Ends up as the side whose turn begins; only that side receives Cooldown Update events.
        List<soStrategyCharacter> team = new List<soStrategyCharacter>();

        if (this.currentturn == Turn.Player)
        {
            UnityEngine.Debug.Log("Enemy Turn");
            this.currentturn = Turn.Enemy;
            team = this.enemyunits;

            // Barricades are flagged as belonging to the side not acting: isNPC false while the
            // enemy acts and true while the player acts.
            SetBarricadeAllegiance(false);

            PlayerMessage.Instance.ShowTitle("Opponent's Turn", 3);
        }
        else
        {
			// Counted only on the enemy-to-player swap; e.g. after the first enemy turn it becomes
			// 1.
			this.turnCount++;
			
			Debug.Log("Human Turn");
			this.currentturn = Turn.Player;
			team = this.friendlyunits;
			
			this.SetBarricadeAllegiance(true);
			
			if(this.victoryCondition==VictoryCondition.Survive5 || this.victoryCondition==VictoryCondition.Survive10 || this.victoryCondition==VictoryCondition.Survive20)
			{
				// e.g. Survive10 with turnCount 3 shows 7 turns left on the HUD and in the title.
				int survivalTurnCount = -1;
				
				if(this.victoryCondition==VictoryCondition.Survive5)
				{
					survivalTurnCount = 5-this.turnCount;
				}
				else if(this.victoryCondition==VictoryCondition.Survive10)
				{
					survivalTurnCount = 10-this.turnCount;
				}
				else
				{
					survivalTurnCount = 20-this.turnCount;
				}
				
				BattleHUD.Instance.TurnsLeft = survivalTurnCount;
				
				PlayerMessage.Instance.ShowTitle("Your Turn", this._languageHandler.ShowTranslation("Hold out for ", LanguagesSupported.en) + survivalTurnCount + this._languageHandler.ShowTranslation(" more turns", LanguagesSupported.en), 5);
			}
			else
			{
				PlayerMessage.Instance.ShowTitle("Your Turn", 3);
			}

			CombatAudioManager.Instance.PlaySoundOneShot("SwapTurn", GameObject.FindGameObjectWithTag("MainCamera").transform);
            
			// Inventory cooldowns tick only when the player's turn starts.
			CombatInventory.Instance.UpdateAllCooldowns();
        }


        
		// Redrawn before the new chain starts so the hexes show the cleared selection and the new
		// side.
		CombatGridManager.instance.RedrawHexes();
		
		// Each call replaces the events queue and starts its first event through ExecuteNextEvent,
		// which sets isExecuting.
		this.ExecuteCooldown(team);
        this.ExecuteUpkeep();
	}

	/// <summary>
	/// Applies the flag to every barricade in the list.
	/// </summary>
	protected void SetBarricadeAllegiance(bool isNPC)
	{
		for(int i = 0; i<this.barricades.Count; i++)
		{
			// Null entries are logged and skipped; the loop goes on with the rest.
			if(this.barricades[i]!=null)
			{
				this.barricades[i].isNPC = isNPC;
			}
			else
			{
				Debug.LogError("Null barricade in the barricade list");
			}
		}
	}

	public virtual bool CanSelectUnit()
	{
        // Player input is accepted only on the player's turn, with no chain running, outside item
        // placement and outside the preparation phase.
        if (this.currentturn == Turn.Player && !this.isExecuting && !CombatItemManager.Instance.InItemPlacementPhase && !CombatPreparationManager.Instance.InPreparationPhase)
        {
			return true;
		}

		return false;
    }

	//swap teams

	public void SwapUnitTeam(soStrategyCharacter unit, bool becomesFriendly)
	{
		// A null unit is ignored; otherwise isNPC is set to match the new side and the unit moves
		// between the lists, where List.Remove simply returns false if the unit was not in the
		// source list.
		if(unit!=null)
		{
			if(becomesFriendly)
			{
				unit.isNPC = false;

				this.enemyunits.Remove(unit);
				this.friendlyunits.Add(unit);
			}
			else
			{
				unit.isNPC = true;

				this.friendlyunits.Remove(unit);
				this.enemyunits.Add(unit);
			}
		}
	}

	//TargetSelection

	public void ConvertSelectionToStepEvents()
    {
        if (this.currentunit == null || this.currentskill == "Null")
        {
            Debug.LogError("Could not convert to step events, since the selection is invalid");
        }
		
		// Builds a fresh queue from the current selection and starts it; the selection is expected
		// to have passed IsThisLegal through ExecuteMoveIfLegal first.
		this.events = new Queue<StepEvent>();
        // The target type decides the queue layout for every skill that is not special-cased by
        // name.
        TargetType target = GetTargetTypeForSkill (this.currentskill);

        // Terrify: the user walks up to the target, the skill event fires, then the target is
        // pushed away one tile at a time, for up to maxMoves tiles, preferring tiles that draw no
        // attacks of opportunity.
        if (this.currentskill == "Terrify")
        {
            List<CombatTileBehaviour> blockedHexes = new List<CombatTileBehaviour>();

            StepEvent newEvent = null;

            //get path to enemy char
            List<CombatTileBehaviour> path = CombatGridManager.instance.GetPath(this.currentunit.currentTile, this.targetunit.currentTile);
            int pathLength = path.Count;

            // A path with fewer than two tiles has no step; the queue stays empty and no chain
            // starts.
            if (path.Count < 2)
            {
                Debug.LogError("Tried to queue a melee/ground action with a path less than 2");
                return;
            }

            int hexDistanceBetweenExecutorAndDestination = CombatGridManager.instance.GetHexDistanceBetweenTiles(path[0], path[pathLength - 1]);

            //queue all moves where the current char moves towards unit
            for (int i = 0; i < path.Count - 2; i++)
            {
                // Moves stop two tiles short of the path's end, since the last tile is the
                // target's and the one before is where the user acts from; e.g. a 5-tile path
                // queues 3 moves, path[0] to path[1] up to path[2] to path[3].
                newEvent = new StepEvent("Move", this.currentunit, this.targetunit, path[i], path[i + 1]);
                this.events.Enqueue(newEvent);

                //find last step before the target unit
                if (i + 1 == path.Count - 2)
                {
                    // The tile the user ends on is blocked so the pushed target cannot be placed
                    // there.
                    blockedHexes.Add(path[i + 1]);
                }
            }
         
            //queue moves where the target unit moves 1 away
            newEvent = new StepEvent(this.currentskill, this.currentunit, this.targetunit, null, null);
            // The Terrify event itself, with no tiles attached.
            this.events.Enqueue(newEvent);
            // The target's starting tile is blocked too, so no push ever returns it there.
            blockedHexes.Add(this.targetunit.currentTile);

            //get a neighboring tile of the enemy char that is free and queue a move off 
            List<CombatTileBehaviour> neighbours = CombatGridManager.instance.GetAllNeighbourTiles(this.targetunit.currentTile);
            bool isTileFound = false;

            CombatTileBehaviour neighbourTile = null;

            // Draws random neighbours of the target until one is not blocked, walkable and
            // unoccupied, then queues the first push onto it with the target as main character.
            while (!isTileFound && neighbours.Count > 0)
            {
                neighbourTile = CombatGridManager.GetRandomHexFromList(neighbours);
                if (!blockedHexes.Contains(neighbourTile) && neighbourTile.tile.Iswalkable && !neighbourTile.tile.IsOccupied)
                {
                    newEvent = new StepEvent("Terrify Initial Move", this.targetunit, this.currentunit, null, neighbourTile);
                    this.events.Enqueue(newEvent);
                    blockedHexes.Add(neighbourTile);
                    isTileFound = true;
                }
            }
            //move the target unit further
            if (isTileFound)
            {
                // One push is already queued, so at most maxMoves-1 more follow; e.g. maxMoves 4
                // allows four pushes in total.
                for (int i = 0; i < this.targetunit.maxMoves-1; i++)
                {
                    bool isTileFoundInner = false;
                    // Each later push searches around the tile chosen by the previous one.
                    neighbours = CombatGridManager.instance.GetAllNeighbourTiles(neighbourTile);
					Debug.Log("Found neighbours for nTile at " + neighbourTile.transform.position);
                    List<CombatTileBehaviour> secondPriorityTiles = new List<CombatTileBehaviour>();

                    while (!isTileFoundInner && neighbours.Count > 0)
                    {
                        neighbourTile = CombatGridManager.GetRandomHexFromList(neighbours);
                        // A free tile that would expose the target to attacks of opportunity goes
                        // to secondPriorityTiles as a fallback, while a free tile with none ends
                        // the search at once.
                        int attacksOfOpportunityLeavingHex = CombatGridManager.instance.GetAmountOfAttacksOfOpportunityLeavingHex(neighbourTile, this.targetunit.isNPC);
                        if (!blockedHexes.Contains(neighbourTile) && neighbourTile.tile.Iswalkable && !neighbourTile.tile.IsOccupied)
                        {
                            if (attacksOfOpportunityLeavingHex > 0)
                            {
                                secondPriorityTiles.Add(neighbourTile);
                                Debug.Log("Adding nTile to secondpriority");
                            }
                            else
                            {
                                isTileFoundInner = true;
								Debug.Log("Found neighbour part 1");
                                break;
                            }
                        }
                    }
                    // Without a safe tile a random fallback tile is taken; if there is none
                    // either, the pushing stops early.
                    if (!isTileFoundInner && secondPriorityTiles.Count > 0)
                    {
                        neighbourTile = CombatGridManager.GetRandomHexFromList(secondPriorityTiles);
                        isTileFoundInner = true;
                    }   
                    if (isTileFoundInner)
                    {
                        newEvent = new StepEvent("Move", this.targetunit, null, null, neighbourTile);
                        this.events.Enqueue(newEvent);
                        // Each chosen tile is blocked so later pushes do not step back onto it.
                        blockedHexes.Add(neighbourTile);
                    }
                    else
                    {
                        //we cannot queue a full loop, don't queue more
                        break;
                    }
                }
            }
            
        }//Terrify special case
        else
        {
			// Skills that need contact or a ground target walk a path first; for melee types the
			// last step of the path becomes the skill event itself.
			if((target==TargetType.AllyMelee||target==TargetType.EnemyMelee||target==TargetType.Ground) && this.currentskill!="Interrupt")
			{
				List<CombatTileBehaviour> path = new List<CombatTileBehaviour>();
				
				// Ground skills path to targethex, the melee types to the target unit's tile.
				if(target==TargetType.Ground)
				{
					path = CombatGridManager.instance.GetPath(this.currentunit.currentTile, this.targethex);
				}
				else
				{
					path = CombatGridManager.instance.GetPath(this.currentunit.currentTile, this.targetunit.currentTile);
				}
				
				// With fewer than two tiles no step exists; the method returns with an empty queue
				// and nothing starts.
				if(path.Count<2)
				{
					Debug.LogError("Tried to queue a melee/ground action with a path less than 2");
					return;
				}
				
				int pathLength = path.Count;
                int hexDistanceBetweenExecutorAndDestination = CombatGridManager.instance.GetHexDistanceBetweenTiles(path[0], path[pathLength - 1]);
				
				// One event per step of the path; e.g. a 4-tile path gives three events, path[0]
				// to path[1], path[1] to path[2] and path[2] to path[3].
				for(int i = 0; i<path.Count-1; i++)
				{
					if(target==TargetType.AllyMelee || target==TargetType.EnemyMelee || this.currentskill=="Revive")
					{
						// For melee skills and Revive the final step, path[Count-2] to
						// path[Count-1], is the skill event, so the user never enters the target
						// tile; a plain Move instead walks onto the last tile.
						if(i==path.Count-2)
						{
							StepEvent newEvent = new StepEvent(this.currentskill, this.currentunit, this.targetunit, path[i],path[i+1]);
							this.events.Enqueue(newEvent);

							continue;
						}
					}

					// Step variant: Sneak Activate while a Sneak effect is active, Charge Move for
					// Charge, otherwise a plain Move; Sneak takes precedence over Charge.
					if(this.currentunit.GetStatusEffects("Sneak").Count>0)
					{
						StepEvent newEvent = new StepEvent("Sneak Activate", this.currentunit, this.targetunit, path[i],path[i+1]);
						this.events.Enqueue(newEvent);
					}
					else if(this.currentskill=="Charge")
					{
						StepEvent newEvent = new StepEvent("Charge Move", this.currentunit, this.targetunit, path[i],path[i+1]);
						this.events.Enqueue(newEvent);
					}
					else
					{
						StepEvent newEvent = new StepEvent("Move", this.currentunit, this.targetunit, path[i],path[i+1]);
						this.events.Enqueue(newEvent);
					}
				}
			}//special case for melee/ground
			else if(this.currentskill=="Taunt")
			{
				//nonstandard queueing
				List<CombatTileBehaviour> targetToCurrentpath = CombatGridManager.instance.GetPath(this.targetunit.currentTile, this.currentunit.currentTile);
				// Taunt: the skill event first, then the target is pulled along the shortest path
				// from its own tile toward the user.
				StepEvent newEvent = new StepEvent(this.currentskill, this.currentunit, this.targetunit, this.currentunit.currentTile, this.targethex);
				this.events.Enqueue(newEvent);

                // The first pull step is always queued; IsThisLegal requires more than two tiles
                // on the user-to-target path, so the target has a free tile to step into.
                newEvent = new StepEvent("Move", this.targetunit, this.currentunit, targetToCurrentpath[0], targetToCurrentpath[1]);
                this.events.Enqueue(newEvent);

                // At most three pull steps, each queued only while its end tile stays short of the
                // user's own tile at path[Count-1]; e.g. a 4-tile path gives two steps ending at
                // path[2], next to the user, and a 6-tile path still gives only three.
                if (targetToCurrentpath.Count > 3)
                {
                    newEvent = new StepEvent("Move", this.targetunit, this.currentunit, targetToCurrentpath[1], targetToCurrentpath[2]);
                    this.events.Enqueue(newEvent);
                }
                if (targetToCurrentpath.Count > 4)
                {
                    newEvent = new StepEvent("Move", this.targetunit, this.currentunit, targetToCurrentpath[2], targetToCurrentpath[3]);
                    this.events.Enqueue(newEvent);
                }
			}
            else if (this.currentskill == "Rally")
            {
                // Rally: one Rally Initiate event, then three rounds of a Rally event each
                // followed by a Rally Move Upkeep event for every other unit on the user's side,
                // then one Rally Final Upkeep for each of them; e.g. with four allies that is 1 +
                // 3 × (1 + 3) + 3 = 16 events.
                StepEvent newEvent = new StepEvent("Rally Initiate", this.currentunit, null, null, null);
                this.events.Enqueue(newEvent);
                for (int j = 0; j < 3; j++)
                {
                    newEvent = new StepEvent("Rally", this.currentunit, null, null, null);
                    this.events.Enqueue(newEvent);
                    // The user's side follows isNPC: the enemy list for NPC users, the friendly
                    // list otherwise; the user itself is skipped in every round.
                    if (this.currentunit.isNPC)
                    {
                        for (int i = 0; i < this.enemyunits.Count; i++)
                        {

                            if (this.enemyunits[i] != this.currentunit)
                            {
                                newEvent = new StepEvent("Rally Move Upkeep", this.enemyunits[i], null, null, null);
                                this.events.Enqueue(newEvent);
                            }
                        }

                    }
                    else
                    {
                        for (int i = 0; i < this.friendlyunits.Count; i++)
                        {

                            if (this.friendlyunits[i] != this.currentunit)
                            {
                                newEvent = new StepEvent("Rally Move Upkeep", this.friendlyunits[i], null, null, null);
                                this.events.Enqueue(newEvent);
                            }
                        }
                    }
                }
                if (this.currentunit.isNPC)
                {
                    for (int i = 0; i < this.enemyunits.Count; i++)
                    {

                        if (this.enemyunits[i] != this.currentunit)
                        {
                            newEvent = new StepEvent("Rally Final Upkeep", this.enemyunits[i], null, null, null);
                            this.events.Enqueue(newEvent);
                        }
                    }

                }
                else
                {
                    for (int i = 0; i < this.friendlyunits.Count; i++)
                    {

                        if (this.friendlyunits[i] != this.currentunit)
                        {
                            newEvent = new StepEvent("Rally Final Upkeep", this.friendlyunits[i], null, null, null);
                            this.events.Enqueue(newEvent);
                        }
                    }
                }
            }
			else if(target==TargetType.AllyRanged || target==TargetType.EnemyRanged)
			{
				//for AoE
				StepEvent newEvent = new StepEvent(this.currentskill, this.currentunit, this.targetunit, this.currentunit.currentTile, this.targethex);
				// Ranged skills queue one event carrying the user's tile as start and targethex as
				// goal.
				this.events.Enqueue(newEvent);
			}
			else if(target==TargetType.Any)
			{
				// Any, Self and every other remaining case queue the same single-event layout.
				StepEvent newEvent = new StepEvent(this.currentskill, this.currentunit, this.targetunit, this.currentunit.currentTile, this.targethex);
				this.events.Enqueue(newEvent);
			}
			else
			{
				StepEvent newEvent = new StepEvent(this.currentskill, this.currentunit, this.targetunit, this.currentunit.currentTile, this.targethex);
				this.events.Enqueue(newEvent);
			}
		}//no special case
		
		// Starts the chain; the remaining events are run one by one from FinishedEvent.
		this.ExecuteNextEvent();
	}

	public void ExecuteNextEvent()
	{
		if(this.events.Count==0)
		{
			Debug.LogError("EventQueue empty, yet trying to execute an event");
		}

		// Set before the event is handed over so input stays blocked for the whole chain.
		this.isExecuting = true;
		// Redrawn so the hexes drop selection highlights while the event plays.
		CombatGridManager.instance.RedrawHexes ();
		
		// Peek leaves the event in the queue, so the head is the running event until FinishedEvent
		// dequeues it.
		CombatStepManager.Instance.ExecuteEvent(this.events.Peek());
	}

	public virtual void FinishedEvent()
	{
		// Removes the event that just played; e keeps it so its name can decide the upkeep
		// handling at the end.
		StepEvent e = this.events.Dequeue();

        // Characters that died during this step, as collected by the step manager; the list is
        // cleared only when the chain ends.
        List<soStrategyCharacter> deadCharsFromStepManager = CombatStepManager.Instance.deadcharacters;
        bool removedCurrentUnit = false;

        // For each dead character the leading queued events whose main character is that unit are
        // dropped; pruning stops at the first event of another unit.
        for (int i = 0; i < deadCharsFromStepManager.Count; i++)
        {
            // This test does not depend on i: it marks whether the current unit is among the dead
            // at all.
            if (deadCharsFromStepManager.Contains(this.currentunit))
            {
                removedCurrentUnit = true;
            }
            while (this.events.Count > 0)
            {
                if (this.events.Peek().mainchar == deadCharsFromStepManager[i])
                {
                    // A queued Terrify of a dead unit clears the whole queue, since the later push
                    // events name the target as main character and would not be pruned by the
                    // loop.
                    if (this.events.Peek().eventname == "Terrify")
                    {
                        //terrify can still be aborted early
                        this.events.Clear();
                    }
                    else
                    {
                        this.events.Dequeue();
                    }
                }
                else
                {
                    break;
                }
            }
        }
        // When the combat is decided this returns at once, leaving isExecuting set and the rest of
        // the queue unused.
        if (this.CheckForGoal())
        {
            return;
        }
		
		//check for next event possibility
		if(this.events.Count>0 && CombatStepManager.Instance.finalphase!=null && CombatStepManager.Instance.finalphase.phasename=="Abort Event")
		{
			//keep going
		}
        else if (this.events.Count > 0)
        {
			// The chain goes on with the next event unless the step manager's final phase was
			// Abort Event; in that case control falls through to the cleanup below, which clears
			// the remaining queue.
			this.ExecuteNextEvent();
            return;
        }
		
		//step is over, clean up
		
        CombatStepManager.Instance.deadcharacters.Clear();
        this.isExecuting = false;
		CombatItemManager.Instance.TryDeselect();
		
		if(CombatStepManager.Instance.finalphase!=null && CombatStepManager.Instance.finalphase.phasename=="Abort Event")
		{
			this.events.Clear();
		}
		
		// isExecuting was cleared above, so the clearing calls here take effect. The selection is
		// wiped when the acting unit died or none was set.
		if(removedCurrentUnit)
		{
			this.ClearAllSelections();
		}
		else if(this.currentunit==null)
		{
			this.ClearAllSelections();
		}
        else if (this.currentskill == "Quick Shot" && this.currentunit.GetStatusEffects("Quick Shot").Count == 1)
        {
            // After the first Quick Shot, while exactly one Quick Shot effect is active, only the
            // target is cleared and Quick Shot stays selected for a follow-up shot.
            this.ClearTargetSelections();
        }
		else if(this.currentunit.actionsRemaining>0 || this.currentunit.movesRemaining>0)
		{
			// Otherwise the target is dropped and the skill falls back to the basic attack of the
			// unit's current mode, whether or not the unit can still act.
			this.ClearTargetSelections();
            if (this.currentunit.InRangedMode)
            {
                this.currentskill = "Ranged Attack";
            }
            else
            {
                this.currentskill = "Melee Attack";
            }
		}
		else
		{
			this.ClearTargetSelections();
            if (this.currentunit.InRangedMode)
            {
                this.currentskill = "Ranged Attack";
            }
            else
            {
                this.currentskill = "Melee Attack";
            }

		}


        // Hover state and hex highlights are refreshed to match the restored selection.
        CombatGUIManager.Instance.ExitHover();
        CombatGridManager.instance.RedrawHexes();



        //Hide focus displays

        bool shouldShowArrowForSelection = true;
        // Focus displays are hidden for every unit; meanwhile a friendly unit with full moves and
        // exactly one action left counts as unused and suppresses the all-acted hint.
        for (int i = 0; i < this.friendlyunits.Count; i++)
        {
            if (this.friendlyunits[i] != null)
            {
                this.friendlyunits[i].GetComponentInChildren<CombatFocusDisplay>().Render = false;
            }
            if (friendlyunits[i].movesRemaining == friendlyunits[i].maxMoves && friendlyunits[i].actionsRemaining == 1)
            {
                shouldShowArrowForSelection = false;
            }
        }


        //have acted with all
        if (shouldShowArrowForSelection && GameObject.Find("SceneTransitionManager") != null)
        {
            // The hint is queued only when a SceneTransitionManager object exists.
            GameObject.Find("SceneTransitionManager").GetComponent<TutorialController>().AddSetToActive(TutorialSetID.CombatAllActed);
        }

        for (int i = 0; i < this.enemyunits.Count; i++)
        {
            if (this.enemyunits[i] != null)
            {
                this.enemyunits[i].GetComponentInChildren<CombatFocusDisplay>().Render = false;
            }
        }


        // Reaching this point means the chain is over, so this runs once, for the last event of an
        // upkeep chain; on the enemy's turn it shows the post-upkeep messages and starts the AI
        // unless a goal ends the combat.
        if (e.eventname == "Pre Buff Update" || e.eventname == "Buff Update" || e.eventname == "Debuff Update" || e.eventname == "Poison Update" || e.eventname=="Burning Update" || e.eventname=="Golden Spear")
        {
            if (this.currentturn == Turn.Enemy)
            {
                this.ShowPostUpkeepMessages(); 
           
                // CheckForGoalTurnSwap runs the escape test for EnemyEscape combats, which
                // CheckForGoal does not.
                if(!this.CheckForGoalTurnSwap())
                {
                    CombatAIManager.Instance.StartAITurn();
                }
            }
        }

        // On the player's turn only the messages are shown; the player then acts through normal
        // input.
        if (e.eventname == "Pre Buff Update" || e.eventname == "Buff Update" || e.eventname == "Debuff Update" || e.eventname == "Poison Update" || e.eventname == "Burning Update" || e.eventname == "Golden Spear")
        {
            if (this.currentturn == Turn.Player)
            {
                this.ShowPostUpkeepMessages();
            }
        }
    }

	/// <summary>
	/// Queues the upkeep chain in phases, each phase handling all friendly units before all enemy
	/// units.
	/// </summary>
	protected void ExecuteUpkeep()
	{
		this.events = new Queue<StepEvent>();

        // Pre Buff, Buff, Debuff and Poison updates are queued only for units with focus above 0,
        // in that phase order.
        for (int i = 0; i < this.friendlyunits.Count; i++)
        {
            if (this.friendlyunits[i].focus > 0)
            {
                StepEvent newEvent = new StepEvent("Pre Buff Update", this.friendlyunits[i], null, null, null);
                this.events.Enqueue(newEvent);
            }
        }
        for (int i = 0; i < this.enemyunits.Count; i++)
        {
            if (this.enemyunits[i].focus > 0)
            {
                StepEvent newEvent = new StepEvent("Pre Buff Update", this.enemyunits[i], null, null, null);
                this.events.Enqueue(newEvent);
            }
        }
		for(int i = 0; i<this.friendlyunits.Count; i++)
		{
            if(this.friendlyunits[i].focus>0)
            {
			    StepEvent newEvent = new StepEvent("Buff Update", this.friendlyunits[i], null, null, null);
			    this.events.Enqueue(newEvent);
            }
		}
		for(int i = 0; i<this.enemyunits.Count; i++)
		{
            if (this.enemyunits[i].focus > 0)
            {
			    StepEvent newEvent = new StepEvent("Buff Update", this.enemyunits[i], null, null, null);
			    this.events.Enqueue(newEvent);
            }
		}

		for(int i = 0; i<this.friendlyunits.Count; i++)
		{
            if (this.friendlyunits[i].focus > 0)
            {
			    StepEvent newEvent = new StepEvent("Debuff Update", this.friendlyunits[i], null, null, null);
			    this.events.Enqueue(newEvent);
                
            }
		}
		for(int i = 0; i<this.enemyunits.Count; i++)
		{
            if (this.enemyunits[i].focus > 0)
            {
			    StepEvent newEvent = new StepEvent("Debuff Update", this.enemyunits[i], null, null, null);
			    this.events.Enqueue(newEvent);
            }
		}

		for(int i = 0; i<this.friendlyunits.Count; i++)
		{
            if (this.friendlyunits[i].focus > 0)
            {
			    StepEvent newEvent = new StepEvent("Poison Update", this.friendlyunits[i], null, null, null);
			    this.events.Enqueue(newEvent);
                
            }
		}
		for(int i = 0; i<this.enemyunits.Count; i++)
		{
            if (this.enemyunits[i].focus > 0)
            {
			    StepEvent newEvent = new StepEvent("Poison Update", this.enemyunits[i], null, null, null);
			    this.events.Enqueue(newEvent);
            }
		}

        // Burning updates are queued for every unit, downed ones included, unlike the phases
        // above.
        for (int i = 0; i < this.friendlyunits.Count; i++)
        {
            StepEvent newEvent = new StepEvent("Burning Update", this.friendlyunits[i], null, null, null);
            this.events.Enqueue(newEvent);

        }
        for (int i = 0; i < this.enemyunits.Count; i++)
        {
            StepEvent newEvent = new StepEvent("Burning Update", this.enemyunits[i], null, null, null);
            this.events.Enqueue(newEvent);
        }
        // Barricades and cannons burn only at the start of the player's turn; barricades are
        // queued regardless of state, cannons only while alive.
        if (this.CurrentTurn == Turn.Player)
        {
            foreach (soBarricade barricade in this.barricades)
            {
                StepEvent newEvent = new StepEvent("Burning Update", barricade, null, null, null);
                this.events.Enqueue(newEvent);
            }
            foreach (soCannon cannon in this.cannons)
            {
                if (cannon.isAlive())
                {
                    StepEvent newEvent = new StepEvent("Burning Update", cannon, null, null, null);
                    this.events.Enqueue(newEvent);
                }
            }
        }
        // A Golden Spear event is queued for each spear whose duration is 1; it carries only the
        // spear's tile as goal and no main character.
        for (int i = 0; i < CombatSpawnManager.Instance.goldenSpears.Count; i++)
        {
            soGoldenSpear goldenSpear = CombatSpawnManager.Instance.goldenSpears[i].GetComponent<soGoldenSpear>();
            if (goldenSpear.duration == 1)
            {
                StepEvent newEvent = new StepEvent("Golden Spear", null, null, null, CombatSpawnManager.Instance.goldenSpears[i].GetComponent<soGoldenSpear>().currentTile);
                this.events.Enqueue(newEvent);
            }
        }
		// Starts the upkeep chain; its last event triggers the turn-start handling at the end of
		// FinishedEvent.
		this.ExecuteNextEvent();
	}

	protected void ExecuteCooldown(List<soStrategyCharacter> characters)
	{
		this.events = new Queue<StepEvent>();

		// One Cooldown Update per unit of the side whose turn begins, in list order, dead units
		// included.
		for(int i = 0; i<characters.Count; i++)
		{
			StepEvent newEvent = new StepEvent("Cooldown Update", characters[i], null, null, null);
			this.events.Enqueue(newEvent);
		}
		
		// Cooldown Update is not one of the upkeep names FinishedEvent checks, so finishing this
		// chain starts neither messages nor the AI.
		this.ExecuteNextEvent();
	}

    private void ShowPostUpkeepMessages()
    {
        // Acts only in EnemyEscape combats on the player's turn: every living enemy standing in an
        // escape zone gets a warning message.
        UnityEngine.Debug.Log("Tracking");
        //escape warning
        if (this.victoryCondition == VictoryCondition.EnemyEscape && this.currentturn == Turn.Player)
        {
            List<soStrategyCharacter> escapedChars = new List<soStrategyCharacter>();

            foreach (soStrategyCharacter enemyChar in enemyunits)
            {
                if (enemyChar.isAlive())
                {
                    if (enemyChar.currentTile.tile.ContainsEscapeZone)
                    {
                        escapedChars.Add(enemyChar);
                        // The message's pronoun follows the enemy's gender; anything other than
                        // Male uses the female form.
                        if (enemyChar.gender == CombatGender.Male)
                        {
                            PlayerMessage.Instance.ShowMessage(enemyChar.characterName + this._languageHandler.ShowTranslation(" is escaping, stop him!", LanguagesSupported.en));
                        }
                        else
                        {
							PlayerMessage.Instance.ShowMessage(enemyChar.characterName + this._languageHandler.ShowTranslation(" is escaping, stop her!", LanguagesSupported.en));
                        }
                    }
                }
            }
            
        }
    }


	public void ClearAllSelections()
	{
		// Ignored while a chain runs, so queued events keep their unit, skill and targets; the
		// field is written directly, bypassing the Currentunit setter's tutorial hooks.
		if (!this.isExecuting)
		{
			this.currentunit = null;
			this.currentskill = "Null";
			this.targetunit = null;
			this.targethex = null;
			Debug.Log("Setting Selected to null " + Time.time);
			BattleHUD.Instance.SetCharacterAsSelected(null);
		}
	}

	public void ClearTargetSelections()
	{
        // Keeps unit and skill but drops the targets; also ignored while a chain runs.
        if (!this.isExecuting)
        {
            this.targetunit = null;
            this.targethex = null;
		}
	}


    public bool IsTherePath(CombatTileBehaviour start, CombatTileBehaviour end, out List<CombatTileBehaviour> path)
    {
        path = new List<CombatTileBehaviour>();

        return true;
    }

	/// <summary>
	/// Checks an action in numbered stages that match its log messages: preparation phase, skill
	/// availability (#1), target type (#2), path, line of sight and range (#3), actions and moves
	/// (#4), weapon mode (#5), liveness (#6) and skill-specific rules (#7 to #16). The first
	/// failing test returns false; starthex is not read, the user's current tile is used.
	/// </summary>
	public bool IsThisLegal(CombatTileBehaviour starthex, CombatTileBehaviour goalhex, soStrategyCharacter mainchar, soStrategyCharacter targetchar, string skillname, bool inRangedMode)
	{
		//kein move waehrend data placement
		if(CombatPreparationManager.Instance.InPreparationPhase)
		{
            // No action of any kind is allowed during the preparation phase.
            Debug.Log("Not Legal at #0, in preparation phase.");
			return false;
		}
		
		//check if char knows the skill
        //also test Swap Weapon- primarily because it is free
        if (skillname == "Swap Weapon")
        {
            // Swap Weapon needs a weapon of the other kind: melee mode requires CanRanged, ranged
            // mode requires CanMelee.
            if (!mainchar.InRangedMode && !mainchar.CanRanged)
            {
                Debug.Log("Not Legal at #1, the character can't switch modes");
                return false;
            }
            else if (mainchar.InRangedMode && !mainchar.CanMelee)
            {
                Debug.Log("Not Legal at #1, the character can't switch modes");
                return false;
            }
        }
        else if (skillname == "Quick Shot" && mainchar.GetStatusEffects("Quick Shot").Count > 0)
        {
            // A follow-up Quick Shot, with the Quick Shot effect already active, only needs the
            // skill to be known and skips CanUseSkill, whose log message says it also covers
            // cooldowns.
            if (!mainchar.KnowsSkill("Quick Shot"))
            {
                Debug.Log("Not Legal at #1, Quickshot issues");
                return false;
            }
        }
        else
        {
            if (!mainchar.CanUseSkill(skillname))
            {
                Debug.Log("Not Legal at #1, the character doesn't know the skill or has it on cooldown");
                return false;
            }
        }
		
		//get relevant info on the skill
		
		TargetType target = this.GetTargetTypeForSkill(skillname);
        // The target type decides the target test below and which path or range test applies.
        Debug.Log("TargetType is " + target);
		
		//check if target is valid
		
		switch(target)
		{
		// Ally types need a target on the user's side other than the user; enemy types need the
		// other side; Ground needs an empty hex with no unit; Any needs only a hex; Self accepts
		// anything.
		case TargetType.AllyMelee: 
			{
				if(targetchar==null)
				{
					Debug.Log("Not Legal at #2, the target type doesn't match with the target");
					return false;
				}
				else if(mainchar.isNPC != targetchar.isNPC)
				{
					Debug.Log("Not Legal at #2, the target type doesn't match with the target");
					return false;
				}
				else if(mainchar==targetchar)
				{
					Debug.Log("Not Legal at #2, the target type doesn't match with the target");
					return false;
				}
				break;
			}
		case TargetType.AllyRanged: 
			{
				if(targetchar==null)
				{
					Debug.Log("Not Legal at #2, the target type doesn't match with the target");
					return false;
				}
				else if(mainchar.isNPC != targetchar.isNPC)
				{
					Debug.Log("Not Legal at #2, the target type doesn't match with the target");
					return false;
				}
				else if(mainchar==targetchar)
				{
					Debug.Log("Not Legal at #2, the target type doesn't match with the target");
					return false;
				}
				break;
			}
		case TargetType.EnemyMelee: 
			{
				if(targetchar==null)
				{
					Debug.Log("Not Legal at #2, the target type doesn't match with the target");
					return false;
				}
				else if(mainchar.isNPC == targetchar.isNPC)
				{
					Debug.Log("Not Legal at #2, the target type doesn't match with the target");
					return false;
				}
				break;
			}
		case TargetType.EnemyRanged: 
			{
				if(targetchar==null)
				{
					Debug.Log("Not Legal at #2, the target type doesn't match with the target");
					return false;
				}
				else if(mainchar.isNPC == targetchar.isNPC)
				{
					Debug.Log("Not Legal at #2, the target type doesn't match with the target");
					return false;
				}
				break;
			}
		case TargetType.Ground: 
			{
                // Ground targets must be a hex with no target unit and no occupant.
                if (targetchar != null || goalhex == null || goalhex.tile.IsOccupied)
                {
                    Debug.Log("Not Legal at #2, the target type doesn't match with the target");
                    return false;
				}
				break;
			}
		case TargetType.Any: 
			{
                if (goalhex == null)
                {
                    Debug.Log("Not Legal at #2, the target type doesn't match with the target");
                    return false;
				}
				break;
			}
		case TargetType.Self: 
			{
				//nothing
				break;
			}
		}
		
		//check if movement is relevant
		List<CombatTileBehaviour> path = new List<CombatTileBehaviour>();

		// path stays empty for skills that walk nowhere; later stages read its length to count
		// moves.
		if(target==TargetType.AllyMelee || target==TargetType.EnemyMelee)
		{
            path = CombatGridManager.instance.GetPath(mainchar.currentTile, targetchar.currentTile);
            // A path of one tile or none means no route to the target.
            if (path.Count <= 1)
            {
                Debug.Log("Not Legal at #3, there is no path available");
                return false;
            }
		}
		else if(target==TargetType.Ground)
		{
            path = CombatGridManager.instance.GetPath(mainchar.currentTile, goalhex);
            if (path.Count <= 1)
            {
                Debug.Log("Not Legal at #3, there is no path available");
                return false;
            }
		}
        else if (skillname == "Taunt")
        {
            // Taunt needs at least one free tile between user and target; e.g. adjacent units give
            // a 2-tile path and fail.
            path = CombatGridManager.instance.GetPath(mainchar.currentTile, targetchar.currentTile);
            if (path.Count <= 2)
            {
                Debug.Log("Not Legal at #3, no path for taunted unit to move");
                return false;
            }

            //check for LOS
            List<GameObject> ignoredVisitors = new List<GameObject>();
            // Both units are ignored for line of sight so they do not block their own line.
            ignoredVisitors.Add(mainchar.gameObject);
            ignoredVisitors.Add(targetchar.gameObject);

            if (!CombatGridManager.instance.isLOSFree(mainchar.currentTile, targetchar.currentTile, ignoredVisitors))
            {
                Debug.Log("Not Legal at #3, there is no Line of Sight");
                return false;
            }

            // Taunt reaches fewer than 20 hexes, like the generic ranged check.
            if (CombatGridManager.instance.GetHexDistanceBetweenTiles(mainchar.currentTile, targetchar.currentTile) >= 20)
            {
                Debug.Log("Not Legal at #3, there is 20 or more tiles distancing");
                return false;
            }
        }
        else if (skillname == "Throwing Knife")
        {
            //check for LOS
            List<GameObject> ignoredVisitors = new List<GameObject>();
            ignoredVisitors.Add(mainchar.gameObject);
            ignoredVisitors.Add(targetchar.gameObject);

            if (!CombatGridManager.instance.isLOSFree(mainchar.currentTile, targetchar.currentTile, ignoredVisitors))
            {
                Debug.Log("Not Legal at #3, there is no Line of Sight");
                return false;
            }
            
            // Throwing Knife needs a hex distance of exactly 2 or 3, so adjacent targets and
            // targets at 4 or more are refused.
            if (CombatGridManager.instance.GetHexDistanceBetweenTiles(mainchar.currentTile, targetchar.currentTile) < 2 || CombatGridManager.instance.GetHexDistanceBetweenTiles(mainchar.currentTile, targetchar.currentTile) > 3)
            {
                Debug.Log("Not Legal at #3, there should be 2-3 hexes distance");
                return false;
            }
        }
		else if(target==TargetType.AllyRanged || target==TargetType.EnemyRanged)
		{
			//check for LOS
			List<GameObject> ignoredVisitors = new List<GameObject>();
			ignoredVisitors.Add(mainchar.gameObject);
			ignoredVisitors.Add(targetchar.gameObject);

            if (!CombatGridManager.instance.isLOSFree(mainchar.currentTile, targetchar.currentTile, ignoredVisitors))
            {
                Debug.Log("Not Legal at #3, there is no Line of Sight");
                return false;
            }

			// Generic ranged skills reach fewer than 20 hexes.
			if(CombatGridManager.instance.GetHexDistanceBetweenTiles(mainchar.currentTile, targetchar.currentTile)>=20)
			{
				Debug.Log("Not Legal at #3, there is 20 or more tiles distancing");
				return false;
			}
		}
		else if(skillname=="Smoke Bomb")
		{
			//check for LOS
			List<GameObject> ignoredVisitors = new List<GameObject>();
			ignoredVisitors.Add(mainchar.gameObject);
			// A character standing on the aimed hex is ignored for line of sight, so a Smoke Bomb
			// can be thrown onto an occupied hex.
			if(goalhex.currentVisitorCharacter!=null && goalhex.currentVisitorCharacter.GetComponent<soStrategyCharacter>()!=null)
			{
                ignoredVisitors.Add(goalhex.currentVisitorCharacter.gameObject);
			}
			
            if (!CombatGridManager.instance.isLOSFree(mainchar.currentTile, goalhex, ignoredVisitors))
            {
                Debug.Log("Not Legal at #3, there is no Line of Sight");
                return false;
            }

			// Smoke Bomb reaches fewer than 7 hexes.
			if(CombatGridManager.instance.GetHexDistanceBetweenTiles(mainchar.currentTile, goalhex)>=7)
			{
				Debug.Log("Not Legal at #3, there is 7 or more tiles distancing the Smoke Bomb");
				return false;
			}
		}
		else if(skillname=="Hailstorm")
		{
			List<GameObject> ignoredVisitors = new List<GameObject>();
			ignoredVisitors.Add(mainchar.gameObject);
			if(goalhex.currentVisitorCharacter!=null && goalhex.currentVisitorCharacter.GetComponent<soStrategyCharacter>()!=null)
			{
				ignoredVisitors.Add(goalhex.currentVisitorCharacter.gameObject);
			}
			
            // Hailstorm is limited by distance only, fewer than 11 hexes, with no line-of-sight
            // test.
            if (CombatGridManager.instance.GetHexDistanceBetweenTiles(mainchar.currentTile, goalhex) >= 11)
            {
                Debug.Log("Not Legal at #3, there is 11 or more tiles distancing the Hailstorm");
                return false;
            }
		}
		
		
		//check if char has actions left
        if (skillname == "Move" || skillname == "Swap Weapon" || (skillname=="Quick Shot" && mainchar.GetStatusEffects("Quick Shot").Count > 0))
        {
            // Move, Swap Weapon and a follow-up Quick Shot need no action; a third Quick Shot,
            // with two effects stacked, is refused. The first Quick Shot, with no effect yet,
            // falls to the general action check.
            if (skillname == "Quick Shot" && mainchar.GetStatusEffects("Quick Shot").Count >= 2)
            {
                return false;
            }
        }
		else if(skillname=="Aimed Shot")
		{
			// Aimed Shot needs an action and untouched movement, so any move taken this turn
			// forbids it.
			if(mainchar.actionsRemaining<=0 || mainchar.movesRemaining<mainchar.maxMoves)
			{
				Debug.Log("Not Legal at #4, full action requires action and full moves left");
				return false;
			}
		}
        else if (skillname == "Sneak" || skillname== "Spot Traps")
        {
            // Sneak and Spot Traps need either an action or a move left.
            if (mainchar.actionsRemaining <= 0 && mainchar.movesRemaining <= 0)
            {
                Debug.Log("Not Legal at #4, Sneak and SpotTraps needs at least one more in order to activate");
                return false;
            }
        }
		else
		{
			if(mainchar.actionsRemaining<=0)
			{
				Debug.Log("Not Legal at #4, no actions left");
				return false;
			}
		}
		
		//check if char has enough moves left
        //melee
		if(target==TargetType.AllyMelee || target==TargetType.EnemyMelee)
		{
			// Melee users stop on the tile before the target, so moves used are path length minus
			// 2; e.g. a 5-tile path costs 3 moves and an adjacent target costs none.
			int usedMoves = path.Count-2;
			if(mainchar.movesRemaining<usedMoves)
			{
				Debug.Log("Not Legal at #4, not enough moves left");
				return false;
			}
		}
        //ground
		else if(target==TargetType.Ground)
		{
			if(skillname=="Move")
			{
				// A Move walks onto the last tile, so it costs path length minus 1; e.g. a 4-tile
				// path costs 3.
				int usedMoves = path.Count-1;
				// The limit comes from GetMaxMovementDistanceIncludingAction rather than
				// movesRemaining.
				int maxMove = mainchar.GetMaxMovementDistanceIncludingAction();
				if(maxMove<usedMoves)
				{
					Debug.Log("Not Legal at #4, not enough moves left - trying to move "+usedMoves+" with only "+maxMove+" left");
					return false;
				}
			}
			else
			{
				if(skillname!="Interrupt")
				{
					// Other ground skills such as Revive stop one tile short, like melee.
					int usedMoves = path.Count-2;
					if(mainchar.movesRemaining<usedMoves)
					{
						Debug.Log("Not Legal at #4, not enough moves left");
						return false;
					}
				}
			}
		}
		
		//check if the character is in the right mode
		ModeRequirement mode = this.GetModeRequirementForSkill(skillname);
        // Mode is checked against the inRangedMode argument rather than the unit's own flag.
        if (mode == ModeRequirement.Melee && inRangedMode)
        {
            Debug.Log("Not Legal at #5, is in the wrong mode");
            return false;
        }
		if(mode==ModeRequirement.Ranged && !inRangedMode)
		{
			Debug.Log("Not Legal at #5, is in the wrong mode");
			return false;
		}

		//check if everyone is alive
		if(!mainchar.isAlive() || (targetchar!=null && !targetchar.isAlive()))
		{
			// Neither the user nor a non-null target may be dead.
			Debug.Log("Not Legal at #6, either the executer or the target is dead");
			return false;
		}

        //Skill specific checks
        if (skillname == "Revive")
        {
            // Revive needs a dead character of the user's own side recorded on the target hex, and
            // the hex must be unoccupied.
            List<soStrategyCharacter> deadChars = goalhex.deadcharacters;
            bool hasDeadAlly = false;
            for (int i = 0; i < deadChars.Count; i++)
            {
                if (deadChars[i].isNPC == mainchar.isNPC)
                {
                    hasDeadAlly = true;
                    break;
                }
            }

            if (deadChars.Count == 0 || !hasDeadAlly || goalhex.tile.IsOccupied)
            {
                Debug.Log("Not Legal at #7, no dead characters to revive on that hex");
                return false;
            }
        }

        // Barricades and cannons can be hit only with the basic Melee Attack, and a destroyed
        // cannon not at all.
        if (targetchar != null && (targetchar.GetComponent<soBarricade>() != null||targetchar.GetComponent<soCannon>()!=null))
		{
			if(skillname!="Melee Attack")
			{
				Debug.Log("Not Legal at #8, trying to hit the obstacle with a non-basic melee attack");
				return false;
			}
            else if (targetchar.GetComponent<soCannon>() != null && !targetchar.GetComponent<soCannon>().isAlive())
            {
                Debug.Log("Not Legal at #8, trying to hit the destroyed cannon.");
                return false;
            }
		}
        // Restore needs the target to miss at least 0.1 focus; e.g. 9.95 of 10 counts as full and
        // is refused.
        if (skillname == "Restore" && targetchar.focus + 0.1f >= targetchar.maxFocus)
        {
            Debug.Log("Not Legal at #8, can't use Restore on a fully healed character.");
            return false;
        }

        if (skillname == "Sneak")
        {
            // These stances partly exclude each other: Sneak is refused with Sneak, Spot Traps or
            // Tactical Move active, Spot Traps with Sneak or Spot Traps, Tactical Move with Sneak
            // or Tactical Move.
            if (mainchar.GetStatusEffects("Sneak").Count > 0 || mainchar.GetStatusEffects("Spot Traps").Count > 0 || mainchar.GetStatusEffects("Tactical Move").Count > 0)
            {
                Debug.Log("Not Legal at #9, can't activate Sneak");
                return false;
            }
        }
        if (skillname == "Spot Traps")
        {
            if (mainchar.GetStatusEffects("Sneak").Count > 0 || mainchar.GetStatusEffects("Spot Traps").Count > 0)
            {
                Debug.Log("Not Legal at #9, can't activate SpotTraps");
                return false;
            }
        }
        if (skillname == "Tactical Move")
        {
            if (mainchar.GetStatusEffects("Sneak").Count > 0 || mainchar.GetStatusEffects("Tactical Move").Count > 0)
            {
                Debug.Log("Not Legal at #9, can't activate TacticalMove");
                return false;
            }
        }
        // Logistics is refused on a target with no moves and no actions left.
        if (skillname == "Logistics" && targetchar.movesRemaining <= 0 && targetchar.actionsRemaining <= 0)
        {
            Debug.Log("Not Legal at #10, can't put Logistics on a unit that can't move or act anymore");
            return false;
        }
		if(skillname=="Feint" || skillname=="Rebuke")
		{
            CombatTileBehaviour tileBehindTargetChar = null;
            if (path.Count < 2)
            {
                Debug.LogError("This should have been caught earlier on");
                return false;
            }
			// The tile behind the target lies opposite path[Count-2], the tile the user strikes
			// from; it must exist, be walkable and be empty.
			tileBehindTargetChar = CombatGridManager.instance.GetOppositeTile(targetchar.currentTile, path[path.Count-2]);

			if(tileBehindTargetChar==null || !tileBehindTargetChar.tile.Iswalkable || tileBehindTargetChar.tile.IsOccupied)
			{
				Debug.Log("Not Legal at #11, the tile behind the targeted character is not clear");
				return false;
			}
		}
		if(skillname=="Acrobatic Strike")
		{
			// Acrobatic Strike needs the target adjacent and a free walkable tile directly behind
			// the user, opposite the target.
			if(!CombatGridManager.instance.GetNeighbourCharacters(mainchar.currentTile).Contains(targetchar))
			{
				Debug.Log("Not Legal at #12, the target is not next to the main character");
				return false;
			}
			
			CombatTileBehaviour tileBehindMainChar = CombatGridManager.instance.GetOppositeTile(mainchar.currentTile, targetchar.currentTile);
			if(tileBehindMainChar==null || !tileBehindMainChar.tile.Iswalkable || tileBehindMainChar.tile.IsOccupied)
			{
				Debug.Log("Not Legal at #12, no space behind main character");
				return false;
			}
		}
        if (skillname == "Rebuke" || skillname == "Taunt" || skillname == "Terrify")
        {
            // A target whose tile holds a net cannot be moved by Rebuke, Taunt or Terrify.
            if (targetchar.currentTile.NetVisitor != null)
            {
                Debug.Log("Not Legal at #13, can't Rebuke/Taunt/Terrify a netted character");
                return false;
            }
        }
        if (skillname == "Taunt")
        {
            // A stunned target cannot be taunted.
            if (targetchar.GetStatusEffects("Stun").Count > 0)
            {
                Debug.Log("Not legal at #14, can't Taunt a stunned character");
                return false;
            }
        }
        if (skillname == "Cure")
        {
            // Cure is refused only when focus is within 0.1 of the maximum and none of the listed
            // curable effects is present.
            if (Mathf.Abs(targetchar.focus - targetchar.maxFocus) < 0.1f && targetchar.GetStatusEffects("Distraction").Count == 0 && targetchar.GetStatusEffects("Poison").Count == 0 && targetchar.GetStatusEffects("Stun").Count == 0 && targetchar.GetStatusEffects("Expose Weakness").Count == 0 && targetchar.GetStatusEffects("Curse").Count == 0 && targetchar.GetStatusEffects("Burning").Count == 0)
            {
                Debug.Log("Not legal at #15, can't Cure a character with no curable status effects and full endurance");
                return false;
            }        
        }
        // These self buffs cannot be applied while the same effect is already on the user.
        if (skillname=="Guard" || skillname=="Tactical Move" || skillname=="Interrupt" || skillname=="Sneak" || skillname=="Flawless Defence" || skillname=="Anticipate Opening" || skillname=="Spot Traps")
        {
            if (mainchar.GetStatusEffects(skillname).Count > 0)
            {
                Debug.Log("Not legal at #16, can't apply a buff that is already on the character");
                return false;
            }
        }
		Debug.Log("Move is legal");
		return true;
	}

	/// <summary>
	/// Single entry point for player and AI actions: it refuses while a chain runs, when the
	/// requester is not the side on turn, or while the player's tutorial menu is open; a legal
	/// action becomes the current selection and is expanded into step events that start at once.
	/// </summary>
	public virtual void ExecuteMoveIfLegal(bool playermove, CombatTileBehaviour starthex, CombatTileBehaviour goalhex, soStrategyCharacter mainchar, soStrategyCharacter targetchar, string skillname, bool inRangedMode)
    {
        Debug.Log("Request to execute move "+skillname);
		
		// A second request during a running chain is dropped, not queued.
		if(this.isExecuting)
		{
			Debug.Log("Can't execute, already executing something");
			return;
		}
        Debug.Log(GamePlayBMode.INSTANCE.CurrentGUIState);
        // && binds tighter than ||, so this reads as (player's turn and AI request) or (enemy's
        // turn and player request).
        if (this.currentturn==Turn.Player && !playermove || this.currentturn==Turn.Enemy && playermove)
		{
			Debug.Log ("Can't act when the player requesting to act isn't the one who can act.");
			return;
		}

        if (this.currentturn == Turn.Player && GamePlayBMode.INSTANCE.CurrentGUIState == GamePlayBMode.MenuState.Tutorial)
        {
            Debug.Log("Can't execute player moves while the tutorial is open");
            return;
        }
		
		// All checks run against the arguments, before anything in the selection changes.
		bool legal = this.IsThisLegal(starthex,goalhex,mainchar,targetchar,skillname, inRangedMode);
		
		if(legal)
		{
			Debug.Log(skillname + " was legal");

			// The unit goes through the Currentunit property so its tutorial and HUD side effects
			// run.
			this.Currentunit = mainchar;
			this.targetunit = targetchar;
			this.currentskill = skillname;
			this.targetunit = targetchar;
			this.targethex = goalhex;

            // On the enemy's turn the camera is switched to follow the acting unit unless it
            // already follows it.
            if (this.CurrentTurn == Turn.Enemy)
            {
                if (GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraBattle>().TargetToFollow == null ||
                    GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraBattle>().TargetToFollow != mainchar.transform)
                {
                    GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraBattle>().SwitchCameraState(CameraBattle.CameraState.FollowCharacter, mainchar.transform);
                }
            }

			// Reads the selection just stored and starts the chain.
			this.ConvertSelectionToStepEvents();
		}
	}

	//other

	public TargetType GetTargetTypeForSkill(string skillname)
	{
		// Maps a skill name to how it targets; the result drives both IsThisLegal and the queue
		// layout in ConvertSelectionToStepEvents.
		switch(skillname)
		{
		case "Move": return TargetType.Ground;
		case "Melee Attack": return TargetType.EnemyMelee;
		case "Ranged Attack": return TargetType.EnemyRanged;
		case "Guard": return TargetType.Self;
		case "Stun": return TargetType.EnemyMelee;
		case "Aimed Shot": return TargetType.EnemyRanged;
            case "Quick Shot": return TargetType.EnemyRanged;
		case "Swap Weapon": return TargetType.Self;
		case "Tactical Move": return TargetType.Self;
		case "Revive": return TargetType.Ground;
		case "Restore": return TargetType.AllyMelee;
		case "Interrupt": return TargetType.Self;
		case "Logistics": return TargetType.AllyRanged;
		case "Distraction": return TargetType.Self;
		case "Sneak": return TargetType.Self;
        case "Spot Traps": return TargetType.Self;
		case "Feint": return TargetType.EnemyMelee;
		// Taunt counts as EnemyRanged, but IsThisLegal tests its Taunt branch before the generic
		// ranged branch, so Taunt gets its own path, line-of-sight and range rules.
		case "Taunt": return TargetType.EnemyRanged;
		case "Terrify": return TargetType.EnemyMelee;
		case "Poison Sting": return TargetType.EnemyRanged;
		case "Swipe": return TargetType.EnemyMelee;
		case "Cure": return TargetType.AllyMelee;
		case "Flawless Defence": return TargetType.Self;
		case "Anticipate Opening": return TargetType.Self;
		case "Curse": return TargetType.EnemyRanged;
		case "Deft Strike": return TargetType.EnemyMelee;
		case "Charge": return TargetType.EnemyMelee;
		case "Acrobatic Strike": return TargetType.EnemyMelee;
		case "Smoke Bomb": return TargetType.Any;
		case "Coordinate Attack": return TargetType.Self;
		case "Rebuke": return TargetType.EnemyMelee;
		case "Throwing Knife": return TargetType.EnemyRanged;
		case "Hailstorm": return TargetType.Any;
        case "Rally": return TargetType.Self;
        case "Cannon Blast": return TargetType.Any;
		default: 
			{
				// The "Null" placeholder only warns, since it is the value of an empty selection;
				// other unknown names log an error.
				if(skillname=="Null")
				{
					Debug.LogWarning ("Did not recognize the ability name " + skillname);
				}
				else
				{
					Debug.LogError("Did not recognize the ability name " + skillname);
				}
				break;
			}
		}
		
		// Unknown names, "Null" included, are treated as Self.
		return TargetType.Self;
	}

	public ModeRequirement GetModeRequirementForSkill(string skillname)
	{
		// Weapon mode a skill requires; IsThisLegal compares it with inRangedMode and
		// ShouldAbilityBeGreyedOut with the unit's current mode.
		switch(skillname)
		{
		case "Move": return ModeRequirement.None;
		case "Melee Attack": return ModeRequirement.Melee;
		case "Ranged Attack": return ModeRequirement.Ranged;
		case "Guard": return ModeRequirement.Melee;
		case "Stun": return ModeRequirement.Melee;
		case "Aimed Shot": return ModeRequirement.Ranged;
            case "Quick Shot": return ModeRequirement.Ranged;
		case "Swap Weapon": return ModeRequirement.None;
		case "Tactical Move": return ModeRequirement.None;
		case "Revive": return ModeRequirement.None;
		case "Restore": return ModeRequirement.None;
		case "Interrupt": return ModeRequirement.Ranged;
		case "Logistics": return ModeRequirement.None;
		case "Distraction": return ModeRequirement.None;
		case "Sneak": return ModeRequirement.None;
        case "Spot Traps": return ModeRequirement.None;
		case "Feint": return ModeRequirement.Melee;
		case "Taunt": return ModeRequirement.None;
		case "Terrify": return ModeRequirement.None;
		case "Poison Sting": return ModeRequirement.Ranged;
		case "Swipe": return ModeRequirement.Melee;
		case "Cure": return ModeRequirement.None;
		case "Flawless Defence": return ModeRequirement.Melee;
		case "Anticipate Opening": return ModeRequirement.None;
		case "Curse": return ModeRequirement.None;
		case "Deft Strike": return ModeRequirement.Melee;
		case "Charge": return ModeRequirement.Melee;
		case "Acrobatic Strike": return ModeRequirement.None;
		case "Smoke Bomb": return ModeRequirement.None;
		case "Coordinate Attack": return ModeRequirement.None;
		case "Rebuke": return ModeRequirement.None;
		// Throwing Knife targets like a ranged skill but requires melee mode.
		case "Throwing Knife": return ModeRequirement.Melee;
		case "Hailstorm": return ModeRequirement.Ranged;
        case "Rally": return ModeRequirement.None;
		default: 
			{
				Debug.LogError("Did not recognize the ability name");
				break;
			}
		}
		// Unknown names require no particular mode.
		return ModeRequirement.None;
	}
	
	/// <summary>
	/// Maps an ability to its tooltip key; names without an entry, such as the basic attacks, Move
	/// and Swap Weapon, log an error and get an empty string.
	/// </summary>
	public string GetTooltipForAbility(string ability)
	{
		switch(ability)
		{
		case "Guard": return "abilityGuard";
		case "Stun": return "abilityStun";
		case "Tactical Move": return "abilityTacticalMove";
		case "Revive": return "abilityRevive";
		case "Restore": return "abilityRestore";
            case "Quick Shot": return "abilityQuickShot";
		case "Aimed Shot": return "abilityAimedShot";
		case "Interrupt": return "abilityInterrupt";
		case "Logistics": return "abilityLogistics";
		case "Distraction": return "abilityDistraction";
		case "Sneak": return "abilitySneak";
        case "Spot Traps": return "abilitySpotTraps";
		case "Feint": return "abilityFeint";
		case "Taunt": return "abilityTaunt";
		case "Terrify": return "abilityTerrify";
		case "Poison Sting": return "abilityPoisonSting";
		case "Swipe": return "abilitySwipe";
		case "Cure": return "abilityCure";
		case "Flawless Defence": return "abilityFlawlessDefence";
		case "Anticipate Opening": return "abilityAnticipateOpening";
		case "Curse": return "abilityCurse";
		case "Deft Strike": return "abilityDeftStrike";
		case "Charge": return "abilityCharge";
		case "Acrobatic Strike": return "abilityAcrobaticStrike";
		case "Smoke Bomb": return "abilitySmokeBomb";
		case "Coordinate Attack": return "abilityCoordinateAttack";
		case "Rebuke": return "abilityRebuke";
		case "Throwing Knife": return "abilityThrowingKnife";
		case "Hailstorm": return "abilityHailstorm";
        case "Rally": return "abilityRally";
		default: 
			{
				Debug.LogError("Did not recognize ability name "+ability);
				return string.Empty;
			}
		}
	}

	//adding from startscreen
	public void AddFriendlyUnitToList(soStrategyCharacter character)
	{
		// The side mismatch is only logged; the unit is added either way.
		if(character.isNPC)
		{
			Debug.LogError("Added enemy to friendly list");
		}
		Debug.LogWarning("Added "+character.characterName+" to friendly list, which has "+character.focus+" focus and "+character.movesRemaining+" moves remaining");
		this.friendlyunits.Add(character);
	}

	public void AddEnemyUnitToList(soStrategyCharacter character)
	{
		// Same as AddFriendlyUnitToList for the enemy list; a mismatch is only logged.
		if(!character.isNPC)
		{
			Debug.LogError("Added friendly to enemy list");
		}
		
		this.enemyunits.Add(character);
	}

	//user input:

	public void TrySetCurrentSkill(string skillname)
	{
		Debug.Log("Trying to set current skill to "+skillname);
		
		// Handles a skill button only when CanSelectUnit allows player input.
		if(this.CanSelectUnit())
		{
			// Pressing the skill already selected toggles back to the basic attack for the unit's
			// mode.
			if(this.currentskill==skillname)
			{
				if(this.currentunit.InRangedMode)
				{
					this.currentskill = "Ranged Attack";
				}
				else
				{
					this.currentskill = "Melee Attack";
				}
			}
			else if(skillname=="Distraction" || skillname=="Flawless Defence" || skillname=="Guard" || skillname=="Anticipate Opening" || skillname=="Coordinate Attack" || skillname=="Rally")
			{
				//enqueue them right away instead:
				this.ExecuteMoveIfLegal(true, null, null, this.currentunit, null, skillname, this.currentunit.InRangedMode);
			}
			else if(skillname=="Sneak")
			{
				//enqueue them right away instead:
				this.ExecuteMoveIfLegal(true, null, null, this.currentunit, null, skillname, this.currentunit.InRangedMode);
			}
			else if(skillname=="Tactical Move" || skillname=="Interrupt" || skillname=="Spot Traps" || skillname=="Swap Weapon")
			{
				//enqueue them right away instead:
				this.ExecuteMoveIfLegal(true, null, null, this.currentunit, null, skillname, this.currentunit.InRangedMode);
			}
			else
			{
				// Targeted skills become the selection and wait for a target; the self skills
				// listed above skip this and are executed at once through ExecuteMoveIfLegal with
				// no target.
				this.currentskill = skillname;
			}
			
			// Redrawn so the highlighted hexes match the new skill.
			CombatGridManager.instance.RedrawHexes ();
		}
    }

	public void TryDeselectOneLayer()
	{
        // Backs out one level, and only when player input is allowed and a unit is selected.
        if (this.CanSelectUnit() && this.currentunit!=null)
        {
			// A special skill falls back to the basic attack of the unit's mode; with the basic
			// attack already selected the whole selection is cleared.
			if(this.currentskill!="Ranged Attack" && this.currentskill!="Melee Attack")
			{
				if(this.currentunit.InRangedMode)
				{
					this.currentskill = "Ranged Attack";
				}
				else
				{
					this.currentskill = "Melee Attack";
				}
				CombatGridManager.instance.RedrawHexes ();
			}
			else
			{
				ClearAllSelections();
				CombatGridManager.instance.RedrawHexes ();
			}
        }
    }

    //UI: only visual!

    public bool ShouldAbilityBeGreyedOut(soStrategyCharacter character, string ability)
    {
        // Visual only: true shows the button disabled. Everything is disabled while a chain runs.
        if (isExecuting)
        {
            return true;
        }
        // Mode is compared with the character's own InRangedMode in the cases below.
        ModeRequirement mode = GetModeRequirementForSkill(ability);
        switch (ability)
        {
            case "Guard":
                {
                    // Most cases mirror IsThisLegal's action, mode and no-stacking rules without
                    // knowing a target.
                    if (character.actionsRemaining <= 0 || (mode == ModeRequirement.Melee && character.InRangedMode) || (mode == ModeRequirement.Ranged && !character.InRangedMode) || character.GetStatusEffects("Guard").Count > 0)
                    {
                        return true;
                    }
                    break;
                }
            case "Stun":
                {
                    if (character.actionsRemaining <= 0 || (mode == ModeRequirement.Melee && character.InRangedMode) || (mode == ModeRequirement.Ranged && !character.InRangedMode))
                    {
                        return true;
                    }
                    break;
                }
            case "Tactical Move":
                {
                    if (character.actionsRemaining <= 0 || character.GetStatusEffects("Tactical Move").Count > 0 || character.GetStatusEffects("Sneak").Count>0)
                    {
                        return true;
                    }
                    break;
                }
            case "Revive":
                {
                    if (character.actionsRemaining <= 0)
                    {
                        return true;
                    }
                    break;
                }
            case "Restore":
                {
                    if (character.actionsRemaining <= 0)
                    {
                        return true;
                    }
                    break;
                }
                case "Quick Shot":
                {
                    if (character.actionsRemaining <= 0 || (mode == ModeRequirement.Melee && character.InRangedMode) || (mode == ModeRequirement.Ranged && !character.InRangedMode))
                    {
                        return true;
                    }
                    break;
                }
            case "Aimed Shot":
                {
                    // Same rule as IsThisLegal: Aimed Shot needs an action and full moves left.
                    if (character.actionsRemaining <= 0 || character.movesRemaining < character.maxMoves || (mode == ModeRequirement.Melee && character.InRangedMode) || (mode == ModeRequirement.Ranged && !character.InRangedMode))
                    {
                        return true;
                    }
                    break;
                }
            case "Interrupt":
                {
                    // Interrupt checks ranged mode directly rather than through mode.
                    if (character.actionsRemaining <= 0 || !character.InRangedMode || character.GetStatusEffects("Interrupt").Count > 0)
                    {
                        return true;
                    }
                    break;
                }
            case "Logistics":
                {
                    if (character.actionsRemaining <= 0)
                    {
                        return true;
                    }
                    break;
                }
            case "Distraction":
                {
                    if (character.actionsRemaining <= 0)
                    {
                        return true;
                    }
                    break;
                }
            case "Sneak":
                {
                    // Matches IsThisLegal's Sneak rule: an action or a move must be left, and no
                    // Sneak, Spot Traps or Tactical Move may be active.
                    if((character.actionsRemaining <= 0 && character.movesRemaining <= 0) || character.GetStatusEffects("Sneak").Count>0 || character.GetStatusEffects("Spot Traps").Count>0 || character.GetStatusEffects("Tactical Move").Count>0)
                    {
                        return true;
                    }
                    break;
                }
            case "Spot Traps":
                {
                    if ((character.actionsRemaining <= 0 && character.movesRemaining <= 0) || character.GetStatusEffects("Spot Traps").Count > 0 || character.GetStatusEffects("Sneak").Count>0)
                    {
                        return true;
                    }
                    break;
                }
            case "Feint":
                {
                    if (character.actionsRemaining <= 0 || character.InRangedMode)
                    {
                        return true;
                    }
                    break;
                }
            case "Taunt":
                {
                    if (character.actionsRemaining <= 0)
                    {
                        return true;
                    }
                    break;
                }
            case "Terrify":
                {
                    if (character.actionsRemaining <= 0)
                    {
                        return true;
                    }
                    break;
                }
            case "Poison Sting":
                {
                    if (character.actionsRemaining <= 0 || (mode == ModeRequirement.Melee && character.InRangedMode) || (mode == ModeRequirement.Ranged && !character.InRangedMode))
                    {
                        return true;
                    }
                    break;
                }
            case "Swipe":
                {
                    if (character.actionsRemaining <= 0 || (mode == ModeRequirement.Melee && character.InRangedMode) || (mode == ModeRequirement.Ranged && !character.InRangedMode))
                    {
                        return true;
                    }
                    break;
                }
            case "Cure":
                {
                    if (character.actionsRemaining <= 0)
                    {
                        return true;
                    }
                    break;
                }
            case "Flawless Defence":
                {
                    if (character.actionsRemaining <= 0 || (mode == ModeRequirement.Melee && character.InRangedMode) || (mode == ModeRequirement.Ranged && !character.InRangedMode) || character.GetStatusEffects("Flawless Defence").Count > 0)
                    {
                        return true;
                    }
                    break;
                }
            case "Anticipate Opening":
                {
                    if (character.actionsRemaining <= 0 || character.GetStatusEffects("Anticipate Opening").Count > 0)
                    {
                        return true;
                    }
                    break;
                }
            case "Curse":
                {
                    if (character.actionsRemaining <= 0 || (mode == ModeRequirement.Melee && character.InRangedMode) || (mode == ModeRequirement.Ranged && !character.InRangedMode))
                    {
                        return true;
                    }
                    break;
                }
            case "Deft Strike":
                {
                    if (character.actionsRemaining <= 0 || (mode == ModeRequirement.Melee && character.InRangedMode) || (mode == ModeRequirement.Ranged && !character.InRangedMode))
                    {
                        return true;
                    }
                    break;
                }
            case "Charge":
                {
                    if (character.actionsRemaining <= 0 || (mode == ModeRequirement.Melee && character.InRangedMode) || (mode == ModeRequirement.Ranged && !character.InRangedMode))
                    {
                        return true;
                    }
                    break;
                }
            case "Acrobatic Strike":
                {
                    if (character.actionsRemaining <= 0)
                    {
                        return true;
                    }
                    // Acrobatic Strike is enabled only with an opposing unit adjacent.
                    List<soStrategyCharacter> nChars = CombatGridManager.instance.GetNeighbourCharacters(character.currentTile);
                    bool hasNeighbourEnemy = false;
                    for (int i = 0; i < nChars.Count; i++)
                    {
                        if (nChars[i].isNPC != character.isNPC)
                        {
                            hasNeighbourEnemy = true;
                            break;
                        }
                    }
                    if (!hasNeighbourEnemy)
                    {
                        return true;
                    }
                    break;
                }
            case "Smoke Bomb":
                {
                    if (character.actionsRemaining <= 0)
                    {
                        return true;
                    }
                    break;
                }
            case "Coordinate Attack":
                {
                    if (character.actionsRemaining <= 0)
                    {
                        return true;
                    }
                    break;
                }
            case "Rebuke":
                {
                    if (character.actionsRemaining <= 0)
                    {
                        return true;
                    }
                    break;
                }
            case "Throwing Knife":
                {
                    if (character.actionsRemaining <= 0)
                    {
                        return true;
                    }
                    List<CombatTileBehaviour> nTiles = null;
                    List<CombatTileBehaviour> allTiles = null;
                    // Scans allTiles from GetRawHexesWithinDistance called with the bounds 1 and
                    // 3; IsThisLegal later demands a distance of 2 or 3.
                    CombatGridManager.instance.GetRawHexesWithinDistance(character.currentTile, 1, 3, out nTiles, out allTiles);
                    for (int i = 0; i < allTiles.Count; i++)
                    {
                        // Any tile holding a character of the other side enables the button.
                        if (allTiles[i].currentVisitorCharacter != null && allTiles[i].currentVisitorCharacter.GetComponent<soStrategyCharacter>() != null && allTiles[i].currentVisitorCharacter.GetComponent<soStrategyCharacter>().isNPC != character.isNPC)
                        {
                            return false;
                        }
                    }
                    return true;
                }
            case "Hailstorm":
                {
                    if (character.actionsRemaining <= 0 || (mode == ModeRequirement.Melee && character.InRangedMode) || (mode == ModeRequirement.Ranged && !character.InRangedMode))
                    {
                        return true;
                    }
                    break;
                }
            case "Rally":
                {
                    if (character.actionsRemaining <= 0)
                    {
                        return true;
                    }
                    break;
                }
            case "Defend":
                {
                    // Defend is never chosen by hand; SwapTurn applies it to idle units.
                    return true;
                }
        }
        // Abilities without a case, the basic attacks among them, stay enabled.
        return false;
    }
	
    public bool ShouldAbilityBeActivated(string ability)
    {

        // Visual only: true shows the button as active, and nothing is active without a selected
        // unit.
        if (this.currentunit == null)
        {
            return false;
        }


        // Listed self buffs show as active while their effect is on the current unit, whatever
        // skill is selected.
        if (ability == "Tactical Move")
        {
            if (this.currentunit.GetStatusEffects("Tactical Move").Count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        if (ability == "Spot Traps")
        {
            if (this.currentunit.GetStatusEffects("Spot Traps").Count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        if (ability == "Interrupt")
        {
            if (this.currentunit.GetStatusEffects("Interrupt").Count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        if (ability == "Sneak")
        {
            if (this.currentunit.GetStatusEffects("Sneak").Count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        if (ability == "Flawless Defence")
        {
            if (this.currentunit.GetStatusEffects("Flawless Defence").Count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        if (ability == "Guard")
        {
            if (this.currentunit.GetStatusEffects("Guard").Count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        if (ability == "Anticipate Opening")
        {
            if (this.currentunit.GetStatusEffects("Anticipate Opening").Count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        // Any other ability is active when it is the selected skill.
        if (this.currentskill == ability)
        {
            return true;
        }

        return false;
    }
}
