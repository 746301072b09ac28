/*
 * Turns one combat event, such as a move, an attack, a skill, an item use or a status upkeep, into
 * a queue of StepPhase steps, then runs those steps one at a time. ExecuteEvent clears the queue
 * and fills it according to the event name. Around the main action it adds side effects such as
 * attacks of opportunity, trap triggers, interrupt shots and fire damage, then starts
 * ExecuteNextPhase. ExecuteNextPhase looks at the front step without removing it and calls the
 * matching character, trap or item method; a few bookkeeping steps finish at once. FinishedPhase
 * removes the front step, runs guard and banner checks, drops leading steps that involve dead
 * characters, and then either starts the next step or reports the whole event finished to
 * CombatManager.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Scene component reached through Instance. It keeps a single phase queue, so each new
/// ExecuteEvent call replaces whatever the previous event left behind.
/// </summary>
public class CombatStepManager : MonoBehaviour {
	
	//Static
	static CombatStepManager instance;
	public static CombatStepManager Instance {
		get {
			// The lookup runs only while the cache is null. The object named CombatManagerMulti is
			// preferred, and the object named CombatManager is used otherwise. One of the two
			// objects must exist with this component before first access, because GetComponent is
			// called on the result of GameObject.Find without a null check.
			if(instance == null){
				if(GameObject.Find("CombatManagerMulti") != null) {
					instance = GameObject.Find("CombatManagerMulti").GetComponent<CombatStepManager>();
				} else {
                	instance = GameObject.Find("CombatManager").GetComponent<CombatStepManager>();
				}
            }
            return instance;
        }
    }
	
	/// <summary>
	/// The event most recently passed to ExecuteEvent. The cases read its mainchar, targetchar,
	/// starthex and endhex while building steps.
	/// </summary>
	public StepEvent currentevent;
	/// <summary>
	/// Steps of the current event in the order they run. The front item is the running step. Only
	/// FinishedPhase dequeues it, and the Clear at the start of ExecuteEvent wipes anything left
	/// over.
	/// </summary>
	public Queue<StepPhase> phases;
	/// <summary>
	/// Step most recently removed by FinishedPhase, kept after the queue has moved on.
	/// FinishedPhase itself uses it to decide on trap re-adding and on whether to stop at Abort
	/// Event.
	/// </summary>
	public StepPhase finalphase;
	/// <summary>
	/// Characters whose pending steps FinishedPhase discards. Nothing in this class adds to or
	/// clears the list; it is public, so other code can fill it.
	/// </summary>
	public List<soStrategyCharacter> deadcharacters;
	
	/// <summary>
	/// Creates the queue and the dead list used by ExecuteEvent and FinishedPhase. Both must exist
	/// before the first event runs, since neither method checks them for null.
	/// </summary>
	void Awake()
	{
		phases = new Queue<StepPhase>();
		deadcharacters = new List<soStrategyCharacter>();
	}
	
	/// <summary>
	/// Builds the whole step list for one event and then starts running it. The cases only enqueue
	/// steps; apart from the WasInMeleeRange flag on CombatManager, nothing changes here. All
	/// neighbour, trap, fire and line-of-sight checks use the board as it is before any step runs.
	/// </summary>
	public void ExecuteEvent(StepEvent stepevent)
	{
		currentevent = stepevent;
		// Discards steps left over from a previous event, for example those still queued when an
		// Abort Event step ended that event early.
		phases.Clear();
		
		StepPhase sp = null;
		List<soStrategyCharacter> neighbourchars;
		List<CombatTileBehaviour> movepath;
		bool abortevent = false;
		
		// An event name that matches no case leaves the queue empty. ExecuteNextPhase then logs an
		// error, and Queue.Peek throws InvalidOperationException on the empty queue.
		switch(currentevent.eventname)
		{
		
		// Move and Charge Move share one builder and differ only in the name of the movement step.
		// Queue order: attacks of opportunity, the move, trap reveals, the trap on the
		// destination, interrupt shots, fire on the destination, then Abort Event if a trap
		// requested it.
		case "Move":	
		case "Charge Move":
			neighbourchars = CombatGridManager.instance.GetNeighbourCharacters(currentevent.mainchar.currentTile);	
			foreach(soStrategyCharacter neighbourchar in neighbourchars)
			{
				// Hex distance from the mover's start tile to the neighbour. A neighbour may take
				// an attack of opportunity only when this is exactly 1.
				int initialdistance = CombatGridManager.instance.GetHexDistanceBetweenTiles(currentevent.mainchar.currentTile, neighbourchar.currentTile);
				int newdistance = CombatGridManager.instance.GetHexDistanceBetweenTiles(neighbourchar.currentTile, currentevent.endhex);
				
				// A neighbour attacks only if four things hold: it is on the other side (isNPC
				// differs), it still has attacks of opportunity left, the mover has no Tactical
				// Move status effect, and it is one hex away. Example: an adjacent enemy with 1
				// attack left gets two steps, while the same enemy with 0 left gets none.
				if(neighbourchar.isNPC != currentevent.mainchar.isNPC && neighbourchar.attackOfOpportunityRemaining > 0 
					&& currentevent.mainchar.GetStatusEffects("Tactical Move").Count == 0 && initialdistance == 1)
				{
					// The Rotate step comes first so the attacker faces the mover. Both steps are
					// queued ahead of the move, so they resolve while the mover still stands on
					// its start tile.
					sp = new StepPhase("Rotate",neighbourchar,currentevent.mainchar,null,null);
					phases.Enqueue(sp);
					sp = new StepPhase("Attack of Opportunity",neighbourchar,currentevent.mainchar,null,null);
					phases.Enqueue(sp);
				}
			}
			// Only the step name changes here. ExecuteNextPhase calls Move for one and ChargeMove
			// for the other, and only a Charge Move step keeps the mover's charge count instead of
			// clearing it.
			if(currentevent.eventname == "Move")
			{
				sp = new StepPhase("Move",currentevent.mainchar,null,currentevent.starthex,currentevent.endhex);
				phases.Enqueue(sp);
			} else {
				sp = new StepPhase("Charge Move",currentevent.mainchar,null,currentevent.starthex,currentevent.endhex);
				phases.Enqueue(sp);
			}
			
			abortevent = false;
			// With the Spot Traps status effect, every opposing trap on the tiles around the
			// destination is queued to be shown, whether or not it was discovered.
			if(currentevent.mainchar.GetStatusEffects("Spot Traps").Count > 0)
			{
				List<CombatTileBehaviour> traps = CombatGridManager.instance.GetAllNeighbourTiles(currentevent.endhex);
				for(int i = 0; i < traps.Count; i++)
				{
					if(traps[i].currentVisitorTrap != null && traps[i].currentVisitorTrap.GetComponent<soTrap>() != null 
						&& traps[i].currentVisitorTrap.GetComponent<soTrap>().belongsToNPC != currentevent.mainchar.isNPC)
					{
						// Revealing a trap that was not yet discovered marks the event for abort.
						// Traps that were already discovered are shown again without setting the
						// flag.
						if(!traps[i].currentVisitorTrap.GetComponent<soTrap>().discovered)
						{
							abortevent = true;
						}
						// The tile goes in the fourth argument, the starthex slot, which is where
						// the Show Trap step reads its trap from when it runs.
						sp = new StepPhase("Show Trap",null,null,traps[i],null);
						phases.Enqueue(sp);
					}
				}
			}
			
			// A trap on the destination fires only for the other side. Spike, Net and Caltrop each
			// get their own step, aimed at the mover with the destination as endhex, and each one
			// sets the abort flag. A trap owned by the mover's own side queues nothing.
			if(currentevent.endhex.currentVisitorTrap != null)
			{
				soTrap trap = currentevent.endhex.currentVisitorTrap.GetComponent<soTrap>() ;
				if(trap.belongsToNPC != currentevent.mainchar.isNPC && trap.traptype == TrapType.Spike)
				{
					sp = new StepPhase("Spike Trap",currentevent.mainchar,null,null,currentevent.endhex);
					phases.Enqueue(sp);
					abortevent = true;
				}
				if(trap.belongsToNPC != currentevent.mainchar.isNPC && trap.traptype == TrapType.Net)
				{
					sp = new StepPhase("Net Trap",currentevent.mainchar,null,null,currentevent.endhex);
					phases.Enqueue(sp);
					abortevent = true;
				}
				if(trap.belongsToNPC != currentevent.mainchar.isNPC && trap.traptype == TrapType.Caltrop)
				{
					sp = new StepPhase("Caltrop Trap",currentevent.mainchar,null,null,currentevent.endhex);
					phases.Enqueue(sp);
					abortevent = true;
				}
			}
			
            //Interrupt
			
			List<soStrategyCharacter> interruptorUnits = new List<soStrategyCharacter>();
						
			// Interrupters come from the side opposing the mover: an NPC mover is watched by
			// friendlyunits, and any other mover by enemyunits.
			if(currentevent.mainchar.isNPC){
				interruptorUnits = CombatManager.Instance.friendlyunits;
			} else {
				interruptorUnits = CombatManager.Instance.enemyunits;
			}
			
			for(int i = 0; i < interruptorUnits.Count; i++)
			{
				soStrategyCharacter interruptingChar = interruptorUnits[i];
				
				// An interrupter must be alive, have the Interrupt status effect, and stand fewer
				// than 7 hexes from the mover's start tile. At 6 hexes it qualifies; at 7 it does
				// not. Line of sight is then tested to the destination instead.
				if(interruptingChar.isAlive() && interruptingChar.GetStatusEffects("Interrupt").Count > 0 && CombatGridManager.instance.GetHexDistanceBetweenTiles(interruptorUnits[i].currentTile,currentevent.mainchar.currentTile) < 7)
				{
					// Mover and interrupter are passed to isLOSFree as the objects to ignore, so
					// their own bodies are not counted as blockers.
					List<GameObject> charlist = new List<GameObject>();
					charlist.Add(currentevent.mainchar.gameObject);
					charlist.Add(interruptingChar.gameObject);
					
					bool losFree = CombatGridManager.instance.isLOSFree(interruptingChar.currentTile,currentevent.endhex,charlist);
					if(losFree){
						// Each qualifying interrupter adds four steps in order: face the mover,
						// set MarkedAsInterrupt, fire a ranged attack, clear the mark. The mark
						// covers only that one shot. With two qualifying interrupters, eight steps
						// follow in list order.
						sp = new StepPhase("Rotate",interruptingChar,currentevent.mainchar,null,null);
						phases.Enqueue(sp);
						sp = new StepPhase("Interrupt Mark",interruptingChar,null,null,null);
						phases.Enqueue(sp);
						sp = new StepPhase("Ranged Attack",interruptingChar,currentevent.mainchar,null,null);
						phases.Enqueue(sp);
						sp = new StepPhase("Interrupt Clear",interruptingChar,null,null,null);
						phases.Enqueue(sp);
					} else {
						Debug.Log("Interrupt was not fired, since the LoS was blocked");
					}
				}
			}
			
			// Fire on the destination is checked at build time. The Fire Impact step is queued
			// after the move, trap and interrupt steps, so it runs after them.
			if(currentevent.endhex.FireVisitor != null)
			{
				sp = new StepPhase("Fire Impact",currentevent.mainchar,null,null,null);
				phases.Enqueue(sp);
			}
			
			// Abort Event is queued last. When FinishedPhase finishes this step, it ends the event
			// even if other steps remain.
			if(abortevent)
			{
				sp = new StepPhase("Abort Event",null,null,null,null);
				phases.Enqueue(sp);
			}
			
			//Check if a unit has moved into melee distance
			if(CombatGridManager.instance.GetNeighbourCharactersTeam(currentevent.endhex,!currentevent.mainchar.isNPC).Count > 0) {
				// Measured around the destination before any step runs. The flag is only ever set
				// to true here, never reset, and the team argument is the negation of the mover's
				// isNPC.
				CombatManager.Instance.WasInMeleeRange = true;
			}
			
			break;
		
		// Same construction as Move, with four differences. The event's targetchar never takes an
		// attack of opportunity, revealed traps never set the abort flag, interrupter range is
		// measured from the destination, and the movement step is always a plain Move.
		case "Terrify Initial Move":
			neighbourchars = CombatGridManager.instance.GetNeighbourCharacters(currentevent.mainchar.currentTile);	
			foreach(soStrategyCharacter neighbourchar in neighbourchars)
			{
				int initialdistance = CombatGridManager.instance.GetHexDistanceBetweenTiles(currentevent.mainchar.currentTile, neighbourchar.currentTile);
				int newdistance = CombatGridManager.instance.GetHexDistanceBetweenTiles(neighbourchar.currentTile, currentevent.endhex);
				
				// The extra neighbourchar != targetchar condition stops the character named as the
				// event's target from attacking the mover.
				if(neighbourchar.isNPC != currentevent.mainchar.isNPC && neighbourchar.attackOfOpportunityRemaining > 0 
					&& currentevent.mainchar.GetStatusEffects("Tactical Move").Count == 0 && neighbourchar != currentevent.targetchar && initialdistance == 1)
				{
					sp = new StepPhase("Rotate",neighbourchar,currentevent.mainchar,null,null);
					phases.Enqueue(sp);
					sp = new StepPhase("Attack of Opportunity",neighbourchar,currentevent.mainchar,null,null);
					phases.Enqueue(sp);
				}
			}
									
			sp = new StepPhase("Move",currentevent.mainchar,null,currentevent.starthex,currentevent.endhex);
			phases.Enqueue(sp);
			
			if(currentevent.mainchar.GetStatusEffects("Spot Traps").Count > 0)
			{
				List<CombatTileBehaviour> traps = CombatGridManager.instance.GetAllNeighbourTiles(currentevent.endhex);
				for(int i = 0; i < traps.Count; i++)
				{
					if(traps[i].currentVisitorTrap != null && traps[i].currentVisitorTrap.GetComponent<soTrap>() != null 
						&& traps[i].currentVisitorTrap.GetComponent<soTrap>().belongsToNPC != currentevent.mainchar.isNPC)
					{
						if(!traps[i].currentVisitorTrap.GetComponent<soTrap>().discovered)
						{
						}
						sp = new StepPhase("Show Trap",null,null,traps[i],null);
						phases.Enqueue(sp);
					}
				}
			}
			
			// Reset after the trap reveal loop, so only a trap on the destination can request an
			// abort for this event.
			abortevent = false;
						
			if(currentevent.endhex.currentVisitorTrap != null)
			{
				soTrap trap = currentevent.endhex.currentVisitorTrap.GetComponent<soTrap>() ;
				if(trap.belongsToNPC != currentevent.mainchar.isNPC && trap.traptype == TrapType.Spike)
				{
					sp = new StepPhase("Spike Trap",currentevent.mainchar,null,null,currentevent.endhex);
					phases.Enqueue(sp);
					abortevent = true;
				}
				if(trap.belongsToNPC != currentevent.mainchar.isNPC && trap.traptype == TrapType.Net)
				{
					sp = new StepPhase("Net Trap",currentevent.mainchar,null,null,currentevent.endhex);
					phases.Enqueue(sp);
					abortevent = true;
				}
				if(trap.belongsToNPC != currentevent.mainchar.isNPC && trap.traptype == TrapType.Caltrop)
				{
					sp = new StepPhase("Caltrop Trap",currentevent.mainchar,null,null,currentevent.endhex);
					phases.Enqueue(sp);
					abortevent = true;
				}
			}
			
            //Interrupt
			
			interruptorUnits = new List<soStrategyCharacter>();
						
			if(currentevent.mainchar.isNPC){
				interruptorUnits = CombatManager.Instance.friendlyunits;
			} else {
				interruptorUnits = CombatManager.Instance.enemyunits;
			}
			
			for(int i = 0; i < interruptorUnits.Count; i++)
			{
				soStrategyCharacter interruptingChar = interruptorUnits[i];
				
				// Unlike Move, range is measured from the interrupter to the destination. An
				// interrupter 6 hexes from endhex qualifies even when it is 9 hexes from the
				// mover's start tile.
				if(interruptingChar.isAlive() && interruptingChar.GetStatusEffects("Interrupt").Count > 0 && CombatGridManager.instance.GetHexDistanceBetweenTiles(interruptorUnits[i].currentTile,currentevent.endhex) < 7)
				{
					List<GameObject> charlist = new List<GameObject>();
					charlist.Add(currentevent.mainchar.gameObject);
					charlist.Add(interruptingChar.gameObject);
					
					bool losFree = CombatGridManager.instance.isLOSFree(interruptingChar.currentTile,currentevent.endhex,charlist);
					if(losFree){
						sp = new StepPhase("Rotate",interruptingChar,currentevent.mainchar,null,null);
						phases.Enqueue(sp);
						sp = new StepPhase("Interrupt Mark",interruptingChar,null,null,null);
						phases.Enqueue(sp);
						sp = new StepPhase("Ranged Attack",interruptingChar,currentevent.mainchar,null,null);
						phases.Enqueue(sp);
						sp = new StepPhase("Interrupt Clear",interruptingChar,null,null,null);
						phases.Enqueue(sp);
					} else {
						Debug.Log("Interrupt was not fired, since the LoS was blocked");
					}
				}
			}
			
			if(currentevent.endhex.FireVisitor != null)
			{
				sp = new StepPhase("Fire Impact",currentevent.mainchar,null,null,null);
				phases.Enqueue(sp);
			}
			
			if(abortevent)
			{
				sp = new StepPhase("Abort Event",null,null,null,null);
				phases.Enqueue(sp);
			}
			
			//Check if a unit has moved into melee distance
			if(CombatGridManager.instance.GetNeighbourCharactersTeam(currentevent.endhex,!currentevent.mainchar.isNPC).Count > 0) {
				CombatManager.Instance.WasInMeleeRange = true;
			}
			break;
			
		// Targeted attacks face the target with a Rotate step first. No reactions from other units
		// are queued for melee events.
		case "Melee Attack":
			
			sp = new StepPhase("Rotate",currentevent.mainchar,currentevent.targetchar,null,null);
			phases.Enqueue(sp);
			sp = new StepPhase("Melee Attack",currentevent.mainchar,currentevent.targetchar,null,null);
			phases.Enqueue(sp);
		break;
		
		// Neighbours are read from the shooter's tile before any step runs. The shot is queued
		// before the attacks of opportunity, so opponents react only after the shot has been made.
		case "Ranged Attack":
			neighbourchars = CombatGridManager.instance.GetNeighbourCharacters(currentevent.mainchar.currentTile);	
			sp = new StepPhase("Rotate",currentevent.mainchar,currentevent.targetchar,null,null);
			phases.Enqueue(sp);
			sp = new StepPhase("Ranged Attack",currentevent.mainchar,currentevent.targetchar,null,null);
			phases.Enqueue(sp);
			
			foreach(soStrategyCharacter neighbourchar in neighbourchars)
			{
				// There is no distance or Tactical Move check here: every opposing neighbour with
				// attacks of opportunity left gets a Rotate and an attack. Quick Shot, Aimed Shot,
				// Poison Sting, Throwing Knife and Hailstorm repeat this pattern.
				if(neighbourchar.isNPC != currentevent.mainchar.isNPC && neighbourchar.attackOfOpportunityRemaining > 0)
				{
					sp = new StepPhase("Rotate",neighbourchar,currentevent.mainchar,null,null);
					phases.Enqueue(sp);
					sp = new StepPhase("Attack of Opportunity",neighbourchar,currentevent.mainchar,null,null);
					phases.Enqueue(sp);
				}
			}
		break;
		
		// Self-only skills queue one step whose only character is the user.
		case "Swap Weapon":
			sp = new StepPhase("Swap Weapon",currentevent.mainchar,null,null,null);
			phases.Enqueue(sp);
		break;
		
		case "Guard":
			sp = new StepPhase("Guard",currentevent.mainchar,currentevent.targetchar,null,null);
			phases.Enqueue(sp);
		break;
		
		case "Stun":
			sp = new StepPhase("Rotate",currentevent.mainchar,currentevent.targetchar,null,null);
			phases.Enqueue(sp);
			sp = new StepPhase("Stun",currentevent.mainchar,currentevent.targetchar,null,null);
			phases.Enqueue(sp);
		break;
		
		case "Tactical Move":
			sp = new StepPhase("Tactical Move",currentevent.mainchar,null,null,null);
			phases.Enqueue(sp);
		break;
		
		// Upkeep events each queue one step for the character. FinishedPhase leaves these step
		// names out of its log.
		case "Pre Buff Update":
			sp = new StepPhase("Pre Buff Update",currentevent.mainchar,null,null,null);
			phases.Enqueue(sp);
		break;
		
		case "Buff Update":
			sp = new StepPhase("Buff Update",currentevent.mainchar,null,null,null);
			phases.Enqueue(sp);
		break;
		
		case "Debuff Update":
			sp = new StepPhase("Debuff Update",currentevent.mainchar,null,null,null);
			phases.Enqueue(sp);
		break;
		
		case "Poison Update":
			sp = new StepPhase("Poison Update",currentevent.mainchar,null,null,null);
			phases.Enqueue(sp);
		break;
		
		case "Cooldown Update":
			sp = new StepPhase("Cooldown Update",currentevent.mainchar,null,null,null);
			phases.Enqueue(sp);
		break;
		
		// Solo Rotate with no target character turns the user toward the endhex tile, which is
		// also the tile Revive acts on.
		case "Revive":
			sp = new StepPhase("Solo Rotate",currentevent.mainchar,null,null,currentevent.endhex);
			phases.Enqueue(sp);
			sp = new StepPhase("Revive",currentevent.mainchar,null,null,currentevent.endhex);
			phases.Enqueue(sp);
		break;
		
		case "Restore":
			// Here Solo Rotate gets the target character, so the user turns toward that
			// character's position instead of a tile.
			sp = new StepPhase("Solo Rotate",currentevent.mainchar,currentevent.targetchar,null,null);
			phases.Enqueue(sp);
			sp = new StepPhase("Restore",currentevent.mainchar,currentevent.targetchar,null,null);
			phases.Enqueue(sp);
		break;
		
		case "Quick Shot":
			neighbourchars = CombatGridManager.instance.GetNeighbourCharacters(currentevent.mainchar.currentTile);	
			sp = new StepPhase("Rotate",currentevent.mainchar,currentevent.targetchar,null,null);
			phases.Enqueue(sp);
			sp = new StepPhase("Quick Shot",currentevent.mainchar,currentevent.targetchar,null,null);
			phases.Enqueue(sp);
			
			foreach(soStrategyCharacter neighbourchar in neighbourchars)
			{
				if(neighbourchar.isNPC != currentevent.mainchar.isNPC && neighbourchar.attackOfOpportunityRemaining > 0)
				{
					sp = new StepPhase("Rotate",neighbourchar,currentevent.mainchar,null,null);
					phases.Enqueue(sp);
					sp = new StepPhase("Attack of Opportunity",neighbourchar,currentevent.mainchar,null,null);
					phases.Enqueue(sp);
				}
			}
		break;
		
		case "Aimed Shot":
			neighbourchars = CombatGridManager.instance.GetNeighbourCharacters(currentevent.mainchar.currentTile);	
			sp = new StepPhase("Rotate",currentevent.mainchar,currentevent.targetchar,null,null);
			phases.Enqueue(sp);
			sp = new StepPhase("Aimed Shot",currentevent.mainchar,currentevent.targetchar,null,null);
			phases.Enqueue(sp);
			
			foreach(soStrategyCharacter neighbourchar in neighbourchars)
			{
				if(neighbourchar.isNPC != currentevent.mainchar.isNPC && neighbourchar.attackOfOpportunityRemaining > 0)
				{
					sp = new StepPhase("Rotate",neighbourchar,currentevent.mainchar,null,null);
					phases.Enqueue(sp);
					sp = new StepPhase("Attack of Opportunity",neighbourchar,currentevent.mainchar,null,null);
					phases.Enqueue(sp);
				}
			}
		break;
		
		// The Interrupt skill event itself. When the step runs, it spends the action and all
		// remaining moves.
		case "Interrupt":
			sp = new StepPhase("Interrupt",currentevent.mainchar,null,null,currentevent.endhex);
			phases.Enqueue(sp);
		break;
		
		case "Logistics":
			sp = new StepPhase("Solo Rotate",currentevent.mainchar,currentevent.targetchar,null,null);
			phases.Enqueue(sp);
			sp = new StepPhase("Logistics",currentevent.mainchar,currentevent.targetchar,null,null);
			phases.Enqueue(sp);
		break;
		
		case "Distraction":
			sp = new StepPhase("Distraction",currentevent.mainchar,null,null,null);
			phases.Enqueue(sp);
		break;
		
		case "Sneak":
			sp = new StepPhase("Sneak",currentevent.mainchar,null,null,null);
			phases.Enqueue(sp);
		break;
		
		// Moves without attacks of opportunity, trap checks or interrupts. Only fire on the
		// destination and the melee-range flag are handled.
		case "Sneak Activate":
			sp = new StepPhase("Sneak Activate",currentevent.mainchar,null,currentevent.starthex,currentevent.endhex);
			phases.Enqueue(sp);
			
			if(currentevent.endhex.FireVisitor != null)
			{
				sp = new StepPhase("Fire Impact",currentevent.mainchar,null,null,null);
				phases.Enqueue(sp);
			}
			
			//Check if a unit has moved into melee distance
			if(CombatGridManager.instance.GetNeighbourCharactersTeam(currentevent.endhex,!currentevent.mainchar.isNPC).Count > 0) {
				CombatManager.Instance.WasInMeleeRange = true;
			}
			
		break;
		
		// Queues the skill step, then a Show Trap step for each opposing trap around the user's
		// current tile. Unlike the reveal during a move, this never aborts.
		case "Spot Traps":
			sp = new StepPhase("Spot Traps",currentevent.mainchar,null,null,null);
			phases.Enqueue(sp);
			List<CombatTileBehaviour> ntraps = CombatGridManager.instance.GetAllNeighbourTiles(currentevent.mainchar.currentTile);
			for(int i = 0; i < ntraps.Count; i++)
			{
				if(ntraps[i].currentVisitorTrap != null && ntraps[i].currentVisitorTrap.GetComponent<soTrap>() != null 
					&& ntraps[i].currentVisitorTrap.GetComponent<soTrap>().belongsToNPC != currentevent.mainchar.isNPC)
				{
					sp = new StepPhase("Show Trap",null,null,ntraps[i],null);
					phases.Enqueue(sp);
				}
			}
		break;
		
		// Queues two Rotate steps around Feint plus a follow-up Melee Attack. It then finds the
		// tile where the follow-up checks are made and queues traps, interrupts and fire for that
		// tile.
		case "Feint":
			sp = new StepPhase("Rotate",currentevent.mainchar,currentevent.targetchar,null,null);
			phases.Enqueue(sp);
			sp = new StepPhase("Feint",currentevent.mainchar,currentevent.targetchar,null,null);
			phases.Enqueue(sp);
			sp = new StepPhase("Rotate",currentevent.mainchar,currentevent.targetchar,null,null);
			phases.Enqueue(sp);
			sp = new StepPhase("Melee Attack",currentevent.mainchar,currentevent.targetchar,null,null);
			phases.Enqueue(sp);
			
			
			// Path from the attacker's tile to the target's tile. Its second-to-last entry is the
			// tile just before the target.
			movepath = CombatGridManager.instance.GetPath(currentevent.mainchar.currentTile,currentevent.targetchar.currentTile);
			
			if(movepath.Count < 2){
				Debug.LogError("Path size error");
			}
			
			// Example: a path of four tiles [A, B, C, T] has Count 4, so index 2 gives endtile C.
			// With fewer than two tiles, an error is logged first.
			CombatTileBehaviour endtile = movepath[movepath.Count-2];
			// GetOppositeTile is given the target's tile and endtile. The tile it returns is where
			// the trap, interrupt and fire checks below are made.
			CombatTileBehaviour behindchartile = CombatGridManager.instance.GetOppositeTile(currentevent.targetchar.currentTile,endtile);
			
			if(behindchartile != null && behindchartile.currentVisitorTrap != null)
			{
				soTrap trap = behindchartile.currentVisitorTrap.GetComponent<soTrap>() ;
				// Traps here hit the attacker and are compared against the attacker's side. Unlike
				// a move, they never queue Abort Event.
				if(trap.belongsToNPC != currentevent.mainchar.isNPC && trap.traptype == TrapType.Spike)
				{
					sp = new StepPhase("Spike Trap",currentevent.mainchar,null,null,behindchartile);
					phases.Enqueue(sp);
				}
				if(trap.belongsToNPC != currentevent.mainchar.isNPC && trap.traptype == TrapType.Net)
				{
					sp = new StepPhase("Net Trap",currentevent.mainchar,null,null,behindchartile);
					phases.Enqueue(sp);
				}
				if(trap.belongsToNPC != currentevent.mainchar.isNPC && trap.traptype == TrapType.Caltrop)
				{
					sp = new StepPhase("Caltrop Trap",currentevent.mainchar,null,null,behindchartile);
					phases.Enqueue(sp);
				}
			}
			
			// Interrupters are the attacker's opponents, reusing the list variable declared in the
			// Move case. They must be fewer than 7 hexes from behindchartile and have line of
			// sight to it.
			if(currentevent.mainchar.isNPC){
				interruptorUnits = CombatManager.Instance.friendlyunits;
			} else {
				interruptorUnits = CombatManager.Instance.enemyunits;
			}
			
			for(int i = 0; i < interruptorUnits.Count; i++)
			{
				soStrategyCharacter interruptingChar = interruptorUnits[i];
				
				// behindchartile is tested inside the loop condition, so a null tile skips every
				// interrupter.
				if(behindchartile != null && interruptingChar.isAlive() && interruptingChar.GetStatusEffects("Interrupt").Count > 0 && CombatGridManager.instance.GetHexDistanceBetweenTiles(interruptorUnits[i].currentTile,behindchartile) < 7)
				{
					List<GameObject> charlist = new List<GameObject>();
					charlist.Add(currentevent.mainchar.gameObject);
					charlist.Add(interruptingChar.gameObject);
					
					bool losFree = CombatGridManager.instance.isLOSFree(interruptingChar.currentTile,behindchartile,charlist);
					if(losFree){
						sp = new StepPhase("Rotate",interruptingChar,currentevent.mainchar,null,null);
						phases.Enqueue(sp);
						sp = new StepPhase("Interrupt Mark",interruptingChar,null,null,null);
						phases.Enqueue(sp);
						sp = new StepPhase("Ranged Attack",interruptingChar,currentevent.mainchar,null,null);
						phases.Enqueue(sp);
						sp = new StepPhase("Interrupt Clear",interruptingChar,null,null,null);
						phases.Enqueue(sp);
					} else {
						Debug.Log("Interrupt was not fired, since the LoS was blocked");
					}
				}
			}
			
			// behindchartile is null when the opposite tile is off the grid, so no fire step is queued then.
			if(behindchartile != null && behindchartile.FireVisitor != null)
			{
				sp = new StepPhase("Fire Impact",currentevent.mainchar,null,null,null);
				phases.Enqueue(sp);
			}
						
		break;
		
		case "Taunt":
			sp = new StepPhase("Rotate",currentevent.mainchar,currentevent.targetchar,null,null);
			phases.Enqueue(sp);
			sp = new StepPhase("Taunt",currentevent.mainchar,currentevent.targetchar,null,null);
			phases.Enqueue(sp);
		break;
		
		case "Terrify":
			sp = new StepPhase("Rotate",currentevent.mainchar,currentevent.targetchar,null,null);
			phases.Enqueue(sp);
			sp = new StepPhase("Terrify",currentevent.mainchar,currentevent.targetchar,null,null);
			phases.Enqueue(sp);
		break;
		
		case "Poison Sting":
			neighbourchars = CombatGridManager.instance.GetNeighbourCharacters(currentevent.mainchar.currentTile);	
			sp = new StepPhase("Rotate",currentevent.mainchar,currentevent.targetchar,null,null);
			phases.Enqueue(sp);
			sp = new StepPhase("Poison Sting",currentevent.mainchar,currentevent.targetchar,null,null);
			phases.Enqueue(sp);
			
			foreach(soStrategyCharacter neighbourchar in neighbourchars)
			{
				if(neighbourchar.isNPC != currentevent.mainchar.isNPC && neighbourchar.attackOfOpportunityRemaining > 0)
				{
					sp = new StepPhase("Rotate",neighbourchar,currentevent.mainchar,null,null);
					phases.Enqueue(sp);
					sp = new StepPhase("Attack of Opportunity",neighbourchar,currentevent.mainchar,null,null);
					phases.Enqueue(sp);
				}
			}
		break;
		
		case "Swipe":
			sp = new StepPhase("Rotate",currentevent.mainchar,currentevent.targetchar,null,null);
			phases.Enqueue(sp);
			sp = new StepPhase("Swipe",currentevent.mainchar,currentevent.targetchar,null,null);
			phases.Enqueue(sp);
		break;
		
		case "Cure":
			sp = new StepPhase("Solo Rotate",currentevent.mainchar,currentevent.targetchar,null,null);
			phases.Enqueue(sp);
			sp = new StepPhase("Cure",currentevent.mainchar,currentevent.targetchar,null,null);
			phases.Enqueue(sp);
		break;
		
		case "Flawless Defence":
			sp = new StepPhase("Flawless Defence",currentevent.mainchar,null,null,null);
			phases.Enqueue(sp);
		break;
		
		case "Anticipate Opening":
			sp = new StepPhase("Anticipate Opening",currentevent.mainchar,null,null,null);
			phases.Enqueue(sp);
		break;
		
		case "Curse":
			sp = new StepPhase("Solo Rotate",currentevent.mainchar,currentevent.targetchar,null,null);
			phases.Enqueue(sp);
			sp = new StepPhase("Curse",currentevent.mainchar,currentevent.targetchar,null,null);
			phases.Enqueue(sp);
		break;
		
		case "Deft Strike":
			sp = new StepPhase("Rotate",currentevent.mainchar,currentevent.targetchar,null,null);
			phases.Enqueue(sp);
			sp = new StepPhase("Deft Strike",currentevent.mainchar,currentevent.targetchar,null,null);
			phases.Enqueue(sp);
		break;
		
		case "Charge":
			sp = new StepPhase("Rotate",currentevent.mainchar,currentevent.targetchar,null,null);
			phases.Enqueue(sp);
			sp = new StepPhase("Charge",currentevent.mainchar,currentevent.targetchar,null,null);
			phases.Enqueue(sp);
		break;
		
		// Same follow-up checks as Feint, but the tile comes straight from GetOppositeTile with
		// the attacker's tile first and the target's tile second, with no path lookup.
		case "Acrobatic Strike":
			sp = new StepPhase("Rotate",currentevent.mainchar,currentevent.targetchar,null,null);
			phases.Enqueue(sp);
				
			// The argument order is the reverse of the Rebuke call below, which passes the
			// target's tile first.
			CombatTileBehaviour behindlogchartile = CombatGridManager.instance.GetOppositeTile(currentevent.mainchar.currentTile,currentevent.targetchar.currentTile);
			sp = new StepPhase("Acrobatic Strike",currentevent.mainchar,currentevent.targetchar,null,null);
			phases.Enqueue(sp);
			
			if(behindlogchartile != null && behindlogchartile.currentVisitorTrap != null)
			{
				soTrap trap = behindlogchartile.currentVisitorTrap.GetComponent<soTrap>() ;
				if(trap.belongsToNPC != currentevent.mainchar.isNPC && trap.traptype == TrapType.Spike)
				{
					sp = new StepPhase("Spike Trap",currentevent.mainchar,null,null,behindlogchartile);
					phases.Enqueue(sp);
				}
				if(trap.belongsToNPC != currentevent.mainchar.isNPC && trap.traptype == TrapType.Net)
				{
					sp = new StepPhase("Net Trap",currentevent.mainchar,null,null,behindlogchartile);
					phases.Enqueue(sp);
				}
				if(trap.belongsToNPC != currentevent.mainchar.isNPC && trap.traptype == TrapType.Caltrop)
				{
					sp = new StepPhase("Caltrop Trap",currentevent.mainchar,null,null,behindlogchartile);
					phases.Enqueue(sp);
				}
			}
						
			//Interrupt
			
			if(currentevent.mainchar.isNPC){
				interruptorUnits = CombatManager.Instance.friendlyunits;
			} else {
				interruptorUnits = CombatManager.Instance.enemyunits;
			}
			
			for(int i = 0; i < interruptorUnits.Count; i++)
			{
				soStrategyCharacter interruptingChar = interruptorUnits[i];
				
				if(behindlogchartile != null && interruptingChar.isAlive() && interruptingChar.GetStatusEffects("Interrupt").Count > 0 && CombatGridManager.instance.GetHexDistanceBetweenTiles(interruptorUnits[i].currentTile,behindlogchartile) < 7)
				{
					List<GameObject> charlist = new List<GameObject>();
					charlist.Add(currentevent.mainchar.gameObject);
					charlist.Add(interruptingChar.gameObject);
					
					bool losFree = CombatGridManager.instance.isLOSFree(interruptingChar.currentTile,behindlogchartile,charlist);
					if(losFree){
						sp = new StepPhase("Rotate",interruptingChar,currentevent.mainchar,null,null);
						phases.Enqueue(sp);
						sp = new StepPhase("Interrupt Mark",interruptingChar,null,null,null);
						phases.Enqueue(sp);
						sp = new StepPhase("Ranged Attack",interruptingChar,currentevent.mainchar,null,null);
						phases.Enqueue(sp);
						sp = new StepPhase("Interrupt Clear",interruptingChar,null,null,null);
						phases.Enqueue(sp);
					} else {
						Debug.Log("Interrupt was not fired, since the LoS was blocked");
					}
				}
			}
			
			if(behindlogchartile != null && behindlogchartile.FireVisitor != null)
			{
				sp = new StepPhase("Fire Impact",currentevent.mainchar,null,null,null);
				phases.Enqueue(sp);
			}
		break;
		
		case "Smoke Bomb":
			sp = new StepPhase("Solo Rotate",currentevent.mainchar,null,null,currentevent.endhex);
			phases.Enqueue(sp);
			sp = new StepPhase("Smoke Bomb",currentevent.mainchar,null,null,currentevent.endhex);
			phases.Enqueue(sp);
		break;
		
		case "Coordinate Attack":
			sp = new StepPhase("Coordinate Attack",currentevent.mainchar,null,null,null);
			phases.Enqueue(sp);
		break;
		
		
		// Unlike Feint and Acrobatic Strike, the follow-up checks concern the target. Traps are
		// compared with the target's side and hit the target, interrupters oppose the target, and
		// fire hits the target.
		case "Rebuke":
			sp = new StepPhase("Rotate",currentevent.mainchar,currentevent.targetchar,null,null);
			phases.Enqueue(sp);
			sp = new StepPhase("Rebuke",currentevent.mainchar,currentevent.targetchar,null,null);
			phases.Enqueue(sp);
			
			movepath = CombatGridManager.instance.GetPath(currentevent.mainchar.currentTile,currentevent.targetchar.currentTile);
			
			if(movepath.Count < 2){
				Debug.LogError("Path size error");
			}
			
			
			// Tile returned for the target's tile with the attacker's tile as reference. All the
			// checks below use it.
			CombatTileBehaviour rightbehindchartile = CombatGridManager.instance.GetOppositeTile(currentevent.targetchar.currentTile,currentevent.mainchar.currentTile);
			Debug.LogError("HELLO");
			if(rightbehindchartile.currentVisitorTrap != null)
			{
				Debug.LogError("DESTINATION CONTAINS TRAP");
				soTrap trap = rightbehindchartile.currentVisitorTrap.GetComponent<soTrap>() ;
				Debug.LogError(trap.traptype.ToString()+ " NPC: "+trap.belongsToNPC.ToString());
				if(trap.belongsToNPC != currentevent.targetchar.isNPC && trap.traptype == TrapType.Spike)
				{
					sp = new StepPhase("Spike Trap",currentevent.targetchar,null,null,rightbehindchartile);
					phases.Enqueue(sp);
				}
				if(trap.belongsToNPC != currentevent.targetchar.isNPC && trap.traptype == TrapType.Net)
				{
					sp = new StepPhase("Net Trap",currentevent.targetchar,null,null,rightbehindchartile);
					phases.Enqueue(sp);
					Debug.LogError("Queued nettrap");
				}
				if(trap.belongsToNPC != currentevent.targetchar.isNPC && trap.traptype == TrapType.Caltrop)
				{
					sp = new StepPhase("Caltrop Trap",currentevent.targetchar,null,null,rightbehindchartile);
					phases.Enqueue(sp);
				}
			}
			
			//Interrupt
			
			interruptorUnits = new List<soStrategyCharacter>();
						
			// The side is chosen from the target. An NPC target is watched by friendlyunits, so
			// interrupters fire at the target, not at the attacker.
			if(currentevent.targetchar.isNPC){
				interruptorUnits = CombatManager.Instance.friendlyunits;
			} else {
				interruptorUnits = CombatManager.Instance.enemyunits;
			}
			
			for(int i = 0; i < interruptorUnits.Count; i++)
			{
				soStrategyCharacter interruptingChar = interruptorUnits[i];
				
				if(interruptingChar.isAlive() && interruptingChar.GetStatusEffects("Interrupt").Count > 0 && CombatGridManager.instance.GetHexDistanceBetweenTiles(interruptorUnits[i].currentTile,rightbehindchartile) < 7)
				{
					List<GameObject> charlist = new List<GameObject>();
					// Target and interrupter are the objects ignored for line of sight; the
					// attacker is not in this list.
					charlist.Add(currentevent.targetchar.gameObject);
					charlist.Add(interruptingChar.gameObject);
					
					bool losFree = CombatGridManager.instance.isLOSFree(interruptingChar.currentTile,rightbehindchartile,charlist);
					if(losFree){
						sp = new StepPhase("Rotate",interruptingChar,currentevent.targetchar,null,null);
						phases.Enqueue(sp);
						sp = new StepPhase("Interrupt Mark",interruptingChar,null,null,null);
						phases.Enqueue(sp);
						sp = new StepPhase("Ranged Attack",interruptingChar,currentevent.targetchar,null,null);
						phases.Enqueue(sp);
						sp = new StepPhase("Interrupt Clear",interruptingChar,null,null,null);
						phases.Enqueue(sp);
					} else {
						Debug.Log("Interrupt was not fired, since the LoS was blocked");
					}
				}
			}
			
			if(rightbehindchartile.FireVisitor != null)
			{
				// Fire Impact runs on the target, matching the trap steps above.
				sp = new StepPhase("Fire Impact",currentevent.targetchar,null,null,null);
				phases.Enqueue(sp);
			}
		break;
		
		case "Throwing Knife":
			neighbourchars = CombatGridManager.instance.GetNeighbourCharacters(currentevent.mainchar.currentTile);	
			sp = new StepPhase("Rotate",currentevent.mainchar,currentevent.targetchar,null,null);
			phases.Enqueue(sp);
			sp = new StepPhase("Throwing Knife",currentevent.mainchar,currentevent.targetchar,null,null);
			phases.Enqueue(sp);
			
			foreach(soStrategyCharacter neighbourchar in neighbourchars)
			{
				if(neighbourchar.isNPC != currentevent.mainchar.isNPC && neighbourchar.attackOfOpportunityRemaining > 0)
				{
					sp = new StepPhase("Rotate",neighbourchar,currentevent.mainchar,null,null);
					phases.Enqueue(sp);
					sp = new StepPhase("Attack of Opportunity",neighbourchar,currentevent.mainchar,null,null);
					phases.Enqueue(sp);
				}
			}
		break;
		
		// Area skill aimed at endhex. The user turns toward the tile and casts, then opposing
		// neighbours with attacks left react, as after a ranged shot.
		case "Hailstorm":
			neighbourchars = CombatGridManager.instance.GetNeighbourCharacters(currentevent.mainchar.currentTile);	
			sp = new StepPhase("Solo Rotate",currentevent.mainchar,null,null,currentevent.endhex);
			phases.Enqueue(sp);
			sp = new StepPhase("Hailstorm",currentevent.mainchar,null,null,currentevent.endhex);
			phases.Enqueue(sp);	
			
			foreach(soStrategyCharacter neighbourchar in neighbourchars)
			{
				if(neighbourchar.isNPC != currentevent.mainchar.isNPC && neighbourchar.attackOfOpportunityRemaining > 0)
				{
					sp = new StepPhase("Rotate",neighbourchar,currentevent.mainchar,null,null);
					phases.Enqueue(sp);
					sp = new StepPhase("Attack of Opportunity",neighbourchar,currentevent.mainchar,null,null);
					phases.Enqueue(sp);
				}
			}
		break;
		
		case "Rally Initiate":
			sp = new StepPhase("Rally Initiate",currentevent.mainchar,null,null,null);
			phases.Enqueue(sp);		
		break;
		
		case "Rally":
			sp = new StepPhase("Rally",currentevent.mainchar,null,null,null);
			phases.Enqueue(sp);	
		break;
		
		// The leading Empty Event keeps the queue non-empty, since the fire and melee checks may
		// add nothing. It finishes at once through the default branch of ExecuteNextPhase.
		case "Rally Move Upkeep":
			//Hack for firevisitor pre move on to destination order
			
			sp = new StepPhase("Empty Event",currentevent.mainchar,null,null,null);
			phases.Enqueue(sp);	
			
			// Fire is checked on the character's current tile, not endhex, and only for a living
			// character. A dead one gets only the Empty Event.
			if(currentevent.mainchar.isAlive() && currentevent.mainchar.currentTile.FireVisitor != null)
			{
				sp = new StepPhase("Fire Impact",currentevent.mainchar,null,null,null);
				phases.Enqueue(sp);
			}
			
			//Check if a unit has moved into melee distance
			if(currentevent.mainchar.isAlive() && CombatGridManager.instance.GetNeighbourCharactersTeam(currentevent.mainchar.currentTile,!currentevent.mainchar.isNPC).Count > 0) {
				// As in the move cases, the melee flag is only raised, and only when the living
				// character has a neighbour from the opposing team.
				CombatManager.Instance.WasInMeleeRange = true;
			}
		break;
		
		// Checks the trap on the character's current tile. Unlike Move, a triggered trap here does
		// not queue Abort Event.
		case "Rally Final Upkeep":
			//Hack for firevisitor pre move on to destination order
			
			sp = new StepPhase("Empty Event",currentevent.mainchar,null,null,null);
			phases.Enqueue(sp);	
			
			if(currentevent.mainchar.isAlive() && currentevent.mainchar.currentTile.currentVisitorTrap != null)
			{
				soTrap trap = currentevent.mainchar.currentTile.currentVisitorTrap.GetComponent<soTrap>() ;
				if(trap.belongsToNPC != currentevent.mainchar.isNPC && trap.traptype == TrapType.Spike)
				{
					sp = new StepPhase("Spike Trap",currentevent.mainchar,null,null,currentevent.mainchar.currentTile);
					phases.Enqueue(sp);
				}
				if(trap.belongsToNPC != currentevent.mainchar.isNPC && trap.traptype == TrapType.Net)
				{
					sp = new StepPhase("Net Trap",currentevent.mainchar,null,null,currentevent.mainchar.currentTile);
					phases.Enqueue(sp);
				}
				if(trap.belongsToNPC != currentevent.mainchar.isNPC && trap.traptype == TrapType.Caltrop)
				{
					sp = new StepPhase("Caltrop Trap",currentevent.mainchar,null,null,currentevent.mainchar.currentTile);
					phases.Enqueue(sp);
				}
			}
		break;
		
		//ITEMS
		case "Torch":
			// This item step has no main character; it works from endhex and CombatItemManager's
			// current item.
			sp = new StepPhase("Torch",null,null,null,currentevent.endhex);
			phases.Enqueue(sp);	
		break;
		
		case "Fountain of Youth Water":
			sp = new StepPhase("Fountain of Youth Water",currentevent.mainchar,null,null,null);
			phases.Enqueue(sp);		
		break;
		
		case "Cannon Blast":
			sp = new StepPhase("Solo Rotate",currentevent.mainchar,null,null,currentevent.endhex);
			phases.Enqueue(sp);
			sp = new StepPhase("Cannon Blast",currentevent.mainchar,null,null,currentevent.endhex);
			phases.Enqueue(sp);		
		break;
		
		// After the crystal step, the user also turns to face the closest living unit in
		// enemyunits other than itself.
		case "Crystal of Mictlan":
			sp = new StepPhase("Crystal of Mictlan",currentevent.mainchar,null,null,null);
			phases.Enqueue(sp);
			
			//FACE an enemy character
			List<soStrategyCharacter> rotateable = new List<soStrategyCharacter>();
		
			// enemyunits is used whatever the user's side. Dead units and the user itself are
			// skipped.
			foreach(soStrategyCharacter chr in CombatManager.Instance.enemyunits)
			{
				if(chr.isAlive() && chr != currentevent.mainchar)
				{
					rotateable.Add(chr);
				}
			}
	
			// With no candidate, only the crystal step is queued.
			if(rotateable.Count <= 0){
				//No other units on the field
			} else {
				// Any candidate closer than 9999999 units replaces this start value.
				float bestdist = 9999999f;
				soStrategyCharacter targetchar = null;
				
				foreach(soStrategyCharacter chr in rotateable)
				{
					// Distance is taken in the horizontal plane: both positions have y set to 0.
					// Example: (3, 5, 4) against (0, 0, 0) gives 5, and the height of 5 is
					// ignored.
					float newdist = Vector3.Distance(new Vector3(chr.transform.position.x,0,chr.transform.position.z),new Vector3(currentevent.mainchar.transform.position.x,0,currentevent.mainchar.transform.position.z));
					// Strict less-than keeps the earlier unit in list order when two are equally
					// close.
					if(newdist < bestdist){
						bestdist = newdist;
						targetchar = chr;
					}
				}
				
				if(targetchar != null)
				{
					sp = new StepPhase("Solo Rotate",currentevent.mainchar,null,null,targetchar.currentTile);
					phases.Enqueue(sp);
				}
			}
			
		break;
		
		case "Lantern":
			sp = new StepPhase("Lantern",null,null,null,currentevent.endhex);
			phases.Enqueue(sp);	
		break;
		
		// Runs fire and burning upkeep for one character. The Empty Event step keeps the queue
		// non-empty when neither check below adds a step.
		case "Burning Update":
			//Hack for firevisitor pre move on to destination order
			sp = new StepPhase("Empty Event",currentevent.mainchar,null,null,null);
			phases.Enqueue(sp);	
			
			// A dead character stops here with just the Empty Event. The break leaves the switch,
			// and ExecuteNextPhase still runs.
			if(!currentevent.mainchar.isAlive()) {
				break;
			}
			
			bool addStatusUpdate = false;
			
			if(currentevent.mainchar.currentTile.FireVisitor != null)
			{
				// Characters with a soBarricade or soCannon component get Fire Impact Start on
				// every turn and never force a Burning Update step. All other characters are
				// handled in this branch.
				if(!(currentevent.mainchar.GetComponent<soBarricade>() != null || currentevent.mainchar.GetComponent<soCannon>() != null))
				{
					// Other characters take fire damage only on their own side's turn: an NPC
					// during Turn.Enemy, or a non-NPC during Turn.Player. Example: a player unit
					// standing in fire during the enemy turn gets nothing here. When they do take
					// it, addStatusUpdate also forces a Burning Update step.
					if((CombatManager.Instance.CurrentTurn == Turn.Enemy && currentevent.mainchar.isNPC) || 
					(CombatManager.Instance.CurrentTurn == Turn.Player && !currentevent.mainchar.isNPC))
					{
						sp = new StepPhase("Fire Impact Start",currentevent.mainchar,null,null,null);
						phases.Enqueue(sp);
						addStatusUpdate = true;
					}
				} else {
					sp = new StepPhase("Fire Impact Start",currentevent.mainchar,null,null,null);
					phases.Enqueue(sp);	
				}
			}
			
			// Burning Update is queued when the fire branch requested it or when the character
			// already has a Burning status effect. A burning unit outside fire still updates.
			if(addStatusUpdate || currentevent.mainchar.GetStatusEffects("Burning").Count > 0){
				sp = new StepPhase("Burning Update",currentevent.mainchar,null,null,null);
				phases.Enqueue(sp);	
			}
		break;
		
		case "Amulet":
			sp = new StepPhase("Amulet",null,null,null,null);
			phases.Enqueue(sp);	
		break;
		
		case "Gutierrez Banner":
			sp = new StepPhase("Gutierrez Banner",null,null,null,currentevent.endhex);
			phases.Enqueue(sp);	
		break;
		
		case "Golden Spear Initial":
			sp = new StepPhase("Golden Spear Initial",null,null,null,currentevent.endhex);
			phases.Enqueue(sp);	
		break;
		
		case "Golden Spear":
			sp = new StepPhase("Golden Spear",null,null,null,currentevent.endhex);
			phases.Enqueue(sp);	
		break;
		}
		
		// Starts the first step. For steps that finish synchronously, the ExecuteNextPhase and
		// FinishedPhase recursion can run several steps before ExecuteEvent returns.
		ExecuteNextPhase();
	}
	
	/// <summary>
	/// Runs the step at the front of the queue without removing it. Most branches start a
	/// character, trap or item action and return, and the step stays at the front until
	/// FinishedPhase is called. FinishedPhase is the only place that advances the queue. Interrupt
	/// Mark, Interrupt Clear, Abort Event and any unmatched name call FinishedPhase themselves.
	/// </summary>
	public void ExecuteNextPhase()
	{
		// Only reachable with an empty queue from ExecuteEvent, since FinishedPhase calls this
		// method only when steps remain.
		if(phases.Count == 0)
		{
			Debug.LogError("PhaseQueue empty, yet trying to execute an event");
		}
		
		// Peek, not Dequeue: FinishedPhase relies on this step still being at the front when it
		// dequeues.
		StepPhase sp = phases.Peek();
		// Any step with a main character clears that character's charge count, except Charge,
		// Charge Move and Rotate. Example: a Charge event queues Rotate then Charge, so the count
		// survives both. A Move step, or a neighbour's Attack of Opportunity, clears the count of
		// its own main character. Item steps with no main character skip this.
		if(sp.mainchar != null && sp.phasename != "Charge" && sp.phasename != "Charge Move" && sp.phasename != "Rotate")
		{
			sp.mainchar.ClearChargeCount();	
		}
		
		switch(sp.phasename)
		{
		case "Move":
			// Movement steps spend a move, while attack and skill steps spend an action; the spend
			// happens before the action starts.
			sp.mainchar.UseMove();
			sp.mainchar.ClearQBuff();
			sp.mainchar.ClearIBuff();
			sp.mainchar.Move(sp.endhex);
		break;
		
		case "Melee Attack":
			sp.mainchar.UseAction();
			sp.mainchar.ClearQBuff();
			sp.mainchar.ClearIBuff();
			sp.mainchar.MeleeAttack(sp.targetchar,true);
		break;
		
		case "Attack of Opportunity":
			// Spends one of the reacting unit's attacks of opportunity, the counter ExecuteEvent
			// checks before queuing one.
			sp.mainchar.UseAttackOfOpportunity();
			sp.mainchar.AttackOfOpportunity(sp.targetchar);
		break;
		
		case "Ranged Attack":
			sp.mainchar.UseAction();
			sp.mainchar.ClearQBuff();
			sp.mainchar.ClearIBuff();
			sp.mainchar.RangedAttack(sp.targetchar,true);
		break;
		
		case "Rotate":
			// Turns the main character relative to the target and clears the IBuff of both.
			// ExecuteEvent always builds Rotate steps with a second character argument.
			sp.mainchar.MultiRotation(sp.targetchar,true);
			sp.mainchar.ClearIBuff();
			sp.targetchar.ClearIBuff();
		break;
		
		case "Solo Rotate":
			// Uses the target character's position when there is one, and the endhex tile's
			// position otherwise, matching the two ways ExecuteEvent builds Solo Rotate.
			sp.mainchar.ClearIBuff();
			if(sp.targetchar != null){
				sp.mainchar.SingleRotation(sp.targetchar.transform.position);
			} else {
				sp.mainchar.SingleRotation(sp.endhex.transform.position);
			}
		break;
		
		case "Swap Weapon":
			sp.mainchar.ClearQBuff();
			sp.mainchar.ClearIBuff();
			// Swapping weapons spends neither an action nor a move.
			sp.mainchar.SwapWeapon();
		break;
		
		case "Guard":
			sp.mainchar.UseAction();
			sp.mainchar.ClearQBuff();
			sp.mainchar.ClearIBuff();
			sp.mainchar.UsedSkill(sp.phasename);
			sp.mainchar.Guard();
		break;
		
		case "Stun":
			sp.mainchar.UseAction();
			sp.mainchar.ClearQBuff();
			sp.mainchar.ClearIBuff();
			sp.mainchar.UsedSkill(sp.phasename);
			sp.mainchar.Stun(sp.targetchar,true);
		break;
		
		case "Tactical Move":
			sp.mainchar.UseAction();
			sp.mainchar.ClearQBuff();
			sp.mainchar.ClearIBuff();
			sp.mainchar.UsedSkill(sp.phasename);
			sp.mainchar.TacticalMove();
		break;
		
		case "Pre Buff Update":
			// Upkeep steps only call the character's update method; nothing is spent or cleared.
			sp.mainchar.PreBuffUpdate();
		break;
		
		case "Buff Update":
			sp.mainchar.BuffUpdate();
		break;
		
		case "Debuff Update":
			sp.mainchar.DebuffUpdate();
		break;
		
		case "Poison Update":
			sp.mainchar.PoisonUpdate();
		break;
		
		case "Cooldown Update":
			sp.mainchar.CooldownUpdate();
		break;
		
		case "Revive":
			sp.mainchar.UseAction();
			sp.mainchar.ClearQBuff();
			sp.mainchar.ClearIBuff();
			sp.mainchar.UsedSkill(sp.phasename);
			sp.mainchar.Revive(sp.endhex,true);
		break;
		
		case "Restore":
			sp.mainchar.UseAction();
			sp.mainchar.ClearQBuff();
			sp.mainchar.ClearIBuff();
			sp.mainchar.UsedSkill(sp.phasename);
			sp.mainchar.Restore(sp.targetchar);
		break;
		
		case "Quick Shot":
			// Quick Shot spends an action and clears only the IBuff, leaving the QBuff in place,
			// unlike the other attack skills.
			sp.mainchar.UseAction();
			sp.mainchar.ClearIBuff();
			sp.mainchar.UsedSkill(sp.phasename);
			
			sp.mainchar.Quickshot(sp.targetchar,true);
		break;
		
		case "Aimed Shot":
			sp.mainchar.UseAction();
			// Aimed Shot also spends every remaining move, as the Interrupt step below does.
			sp.mainchar.UseAllMoves();
			sp.mainchar.ClearQBuff();
			sp.mainchar.ClearIBuff();
			sp.mainchar.UsedSkill(sp.phasename);
			sp.mainchar.Aimedshot(sp.targetchar,true);
		break;
		
		case "Spike Trap":
			sp.mainchar.ClearQBuff();
			sp.mainchar.ClearIBuff();
			// Trap steps read the trap from endhex, the tile ExecuteEvent stored when queuing
			// them. That tile's trap must still be present when the step runs.
			sp.mainchar.SpikeTrap(sp.endhex.currentVisitorTrap.GetComponent<soTrap>());
		break;
		
		case "Net Trap":
			sp.mainchar.ClearQBuff();
			sp.mainchar.ClearIBuff();
			sp.mainchar.NetTrap(sp.endhex.currentVisitorTrap.GetComponent<soTrap>());
		break;
		
		case "Caltrop Trap":
			sp.mainchar.ClearQBuff();
			sp.mainchar.ClearIBuff();
			sp.mainchar.CaltropTrap(sp.endhex.currentVisitorTrap.GetComponent<soTrap>());
		break;
		
		case "Interrupt":
			sp.mainchar.UseAction();
			sp.mainchar.UseAllMoves();
			sp.mainchar.ClearQBuff();
			sp.mainchar.ClearIBuff();
			sp.mainchar.UsedSkill(sp.phasename);
			sp.mainchar.Interrupt();
		break;
		
		case "Logistics":
			sp.mainchar.UseAction();
			sp.mainchar.ClearQBuff();
			sp.mainchar.ClearIBuff();
			sp.mainchar.UsedSkill(sp.phasename);
			sp.mainchar.Logistics(sp.targetchar);
		break;
		
		case "Distraction":
			sp.mainchar.UseAction();
			sp.mainchar.ClearQBuff();
			sp.mainchar.ClearIBuff();
			sp.mainchar.UsedSkill(sp.phasename);
			sp.mainchar.Distraction();
		break;
		
		// Sneak records the skill and calls SneakActivate without spending an action or a move.
		// The separate Sneak Activate step is the one that spends a move.
		case "Sneak":
			sp.mainchar.ClearQBuff();
			sp.mainchar.ClearIBuff();
			sp.mainchar.UsedSkill(sp.phasename);
			sp.mainchar.SneakActivate();
		break;
		
		case "Sneak Activate":
			// Spends a move and calls the same Move method as a plain move. It differs from Move
			// only in what ExecuteEvent queued around it.
			sp.mainchar.UseMove();
			sp.mainchar.ClearQBuff();
			sp.mainchar.ClearIBuff();
			sp.mainchar.Move(sp.endhex);
		break;

		case "Spot Traps":
			sp.mainchar.ClearQBuff();
			sp.mainchar.ClearIBuff();
			sp.mainchar.UsedSkill(sp.phasename);
			sp.mainchar.SpotTraps();
		break;
		
		case "Show Trap":
			// Show Trap has no main character. It reads the trap from starthex, the slot
			// ExecuteEvent filled with the revealed tile.
			sp.starthex.currentVisitorTrap.GetComponent<soTrap>().ShowTrap();
		break;
		
		case "Feint":
			sp.mainchar.UseAction();
			sp.mainchar.ClearQBuff();
			sp.mainchar.ClearIBuff();
			sp.mainchar.UsedSkill(sp.phasename);
			sp.mainchar.Feint(sp.targetchar,true);
		break;
		
		case "Taunt":
			sp.mainchar.UseAction();
			sp.mainchar.ClearQBuff();
			sp.mainchar.ClearIBuff();
			sp.mainchar.UsedSkill(sp.phasename);
			sp.mainchar.Taunt(sp.targetchar);
		break;
		
		case "Terrify":
			sp.mainchar.UseAction();
			sp.mainchar.ClearQBuff();
			sp.mainchar.ClearIBuff();
			sp.mainchar.UsedSkill(sp.phasename);
			sp.mainchar.Terrify(sp.targetchar);
		break;
		
		case "Poison Sting":
			sp.mainchar.UseAction();
			sp.mainchar.ClearQBuff();
			sp.mainchar.ClearIBuff();
			sp.mainchar.UsedSkill(sp.phasename);
			sp.mainchar.PoisonSting(sp.targetchar,true);
		break;
		
		case "Swipe":
			sp.mainchar.UseAction();
			sp.mainchar.ClearQBuff();
			sp.mainchar.ClearIBuff();
			sp.mainchar.UsedSkill(sp.phasename);
			sp.mainchar.Swipe(sp.targetchar,true);
		break;
		
		case "Cure":
			sp.mainchar.UseAction();
			sp.mainchar.ClearQBuff();
			sp.mainchar.ClearIBuff();
			sp.mainchar.UsedSkill(sp.phasename);
			sp.mainchar.Cure(sp.targetchar,true);
		break;
		
		case "Flawless Defence":
			sp.mainchar.UseAction();
			sp.mainchar.ClearQBuff();
			sp.mainchar.ClearIBuff();
			sp.mainchar.UsedSkill(sp.phasename);
			sp.mainchar.FlawlessDefence();
		break;
		
		case "Anticipate Opening":
			sp.mainchar.UseAction();
			sp.mainchar.ClearQBuff();
			sp.mainchar.ClearIBuff();
			sp.mainchar.UsedSkill(sp.phasename);
			sp.mainchar.AnticipateOpening();
		break;
		
		case "Curse":
			sp.mainchar.UseAction();
			sp.mainchar.ClearQBuff();
			sp.mainchar.ClearIBuff();
			sp.mainchar.UsedSkill(sp.phasename);
			sp.mainchar.Curse(sp.targetchar);
		break;
		
		case "Deft Strike":
			sp.mainchar.UseAction();
			sp.mainchar.ClearQBuff();
			sp.mainchar.ClearIBuff();
			sp.mainchar.UsedSkill(sp.phasename);
			sp.mainchar.DeftStrike(sp.targetchar,true);
		break;
		
		// Spends a move like Move but calls ChargeMove. Because of the exemption above, the charge
		// count is kept.
		case "Charge Move":
			sp.mainchar.UseMove();
			sp.mainchar.ClearQBuff();
			sp.mainchar.ClearIBuff();
			sp.mainchar.ChargeMove(sp.endhex);
		break;
		
		// Charge is also exempt from charge-count clearing, so a count kept through the preceding
		// Rotate reaches this call.
		case "Charge":
			sp.mainchar.UseAction();
			sp.mainchar.ClearQBuff();
			sp.mainchar.ClearIBuff();
			sp.mainchar.UsedSkill(sp.phasename);
			sp.mainchar.Charge(sp.targetchar,true);
		break;
		
		case "Acrobatic Strike":
			sp.mainchar.UseAction();
			sp.mainchar.ClearQBuff();
			sp.mainchar.ClearIBuff();
			sp.mainchar.UsedSkill(sp.phasename);
			sp.mainchar.AcrobaticStrike(sp.targetchar,true);
		break;
		
		case "Smoke Bomb":
			sp.mainchar.UseAction();
			sp.mainchar.ClearQBuff();
			sp.mainchar.ClearIBuff();
			sp.mainchar.UsedSkill(sp.phasename);
			sp.mainchar.SmokeBomb(sp.endhex);
		break;
		
		case "Coordinate Attack":
			sp.mainchar.UseAction();
			sp.mainchar.ClearQBuff();
			sp.mainchar.ClearIBuff();
			sp.mainchar.UsedSkill(sp.phasename);
			sp.mainchar.CoordinateAttack();
		break;

		
		case "Rebuke":
			sp.mainchar.UseAction();
			sp.mainchar.ClearQBuff();
			sp.mainchar.ClearIBuff();
			sp.mainchar.UsedSkill(sp.phasename);
			sp.mainchar.Rebuke(sp.targetchar,true);
		break;
		
		case "Throwing Knife":
			sp.mainchar.UseAction();
			sp.mainchar.ClearQBuff();
			sp.mainchar.ClearIBuff();
			sp.mainchar.UsedSkill(sp.phasename);
			sp.mainchar.ThrowingKnife(sp.targetchar,true);
		break;
		
		case "Hailstorm":
			sp.mainchar.UseAction();
			sp.mainchar.ClearQBuff();
			sp.mainchar.ClearIBuff();
			sp.mainchar.UsedSkill(sp.phasename);
			sp.mainchar.Hailstorm(sp.endhex);
		break;
		
		case "Rally Initiate":
			sp.mainchar.UseAction();
			sp.mainchar.ClearQBuff();
			sp.mainchar.ClearIBuff();
			// Recorded as Rally, so the skill use is booked under the same name as the Rally step.
			sp.mainchar.UsedSkill("Rally");
			sp.mainchar.RallyInitiate();
		break;
		
		case "Rally":
			sp.mainchar.ClearQBuff();
			sp.mainchar.ClearIBuff();
			sp.mainchar.Rally();
		break;
		//ITEMS
		
		case "Torch":
			// Item steps consume the current item first, then place their effect. The torch object
			// is created 10 units above the tile centre and given a target 0.2 units above it.
			CombatItemManager.Instance.CurrentItem.UseItem();
			GameObject torchobject = (GameObject)Instantiate(CombatItemManager.Instance.torch,
			sp.endhex.GetCenterTerrainPosition()+Vector3.up*10f,Quaternion.identity);
			CombatItemManager.Instance.RotateItemToTerrainNormal(torchobject);
			soTorch torch = torchobject.GetComponent<soTorch>();
			torch.Torch(sp.endhex,sp.endhex.GetCenterTerrainPosition()+Vector3.up*0.2f);
		break;
		
		case "Fountain of Youth Water":
			CombatItemManager.Instance.CurrentItem.UseItem();
			sp.mainchar.ClearQBuff();
			sp.mainchar.ClearIBuff();
			sp.mainchar.FountainOfYouthWater();
		break;
		
		case "Cannon Blast":
			CombatItemManager.Instance.CurrentItem.UseItem();
			sp.mainchar.ClearQBuff();
			sp.mainchar.ClearIBuff();
			// Cannon Blast is run by the soCannon component on the main character, so that
			// character must have one.
			sp.mainchar.GetComponent<soCannon>().CannonBlast(sp.endhex);
		break;
		
		case "Crystal of Mictlan":
			CombatItemManager.Instance.CurrentItem.UseItem();
			sp.mainchar.ClearQBuff();
			sp.mainchar.ClearIBuff();
			sp.mainchar.CrystalOfMictlan();
		break;
		
		case "Lantern":
			CombatItemManager.Instance.CurrentItem.UseItem();
			GameObject lanternobject = (GameObject)Instantiate(CombatItemManager.Instance.lantern,
			sp.endhex.GetCenterTerrainPosition()+Vector3.up*10f,Quaternion.identity);
			CombatItemManager.Instance.RotateItemToTerrainNormal(lanternobject);
			soLantern lantern = lanternobject.GetComponent<soLantern>();
			lantern.Lantern(sp.endhex,sp.endhex.GetCenterTerrainPosition()+Vector3.up*0.2f);
		break;
		
		case "Burning Update":
			sp.mainchar.BurningUpdate();	
		break;
		
		case "Fire Impact":
			// Applies to the step's main character; for Rebuke, ExecuteEvent made that the target.
			sp.mainchar.FireImpact();
		break;
		
		case "Fire Impact Start":
			sp.mainchar.FireImpactStart();	
		break;
		
		case "Amulet":
			CombatItemManager.Instance.CurrentItem.UseItem();
			// Amulet spends the item and spawns it through CombatSpawnManager at a fixed position,
			// with no tile involved.
			CombatSpawnManager.Instance.SpawnItem(ItemSpawnType.Amulet,new Vector3(-1000f,-1000f,-1000f),Quaternion.identity,0,false);
		break;
		
		case "Gutierrez Banner":
			CombatItemManager.Instance.CurrentItem.UseItem();
			// The banner uses the tile's offset terrain position rather than its centre, both for
			// spawning 10 units above and for placement.
			GameObject banner = (GameObject)Instantiate(CombatItemManager.Instance.banner,
			sp.endhex.GetOffsetTerrainPosition()+Vector3.up*10f, Quaternion.LookRotation(Vector3.up));
			soBanner banneritem = banner.GetComponent<soBanner>();
			banneritem.Banner(sp.endhex,sp.endhex.GetOffsetTerrainPosition());
		break;
		
		case "Golden Spear Initial":
			CombatItemManager.Instance.CurrentItem.UseItem();
			// Spawn and placement both use the tile centre, and the spear component is given
			// endhex for its placement.
			GameObject spear = CombatSpawnManager.Instance.SpawnItem(ItemSpawnType.GoldenSpear,sp.endhex.GetCenterTerrainPosition(),Quaternion.LookRotation(Vector3.up),3,false);
			soGoldenSpear spearitem = spear.GetComponent<soGoldenSpear>();
			spearitem.InitialPlacement(3,sp.endhex);
		break;
		
		case "Golden Spear":
			//Targethex is container for activation order
			sp.endhex.GoldenSpearVisitors[0].ActivateSpear();
		break;
		
		case "Interrupt Mark":
			// Mark and clear steps change only the MarkedAsInterrupt flag and call FinishedPhase
			// right away. They complete within this call, and the next step starts through
			// recursion.
			sp.mainchar.MarkedAsInterrupt = true;
			FinishedPhase();	
		break;
		
		case "Interrupt Clear":
			sp.mainchar.MarkedAsInterrupt = false;
			FinishedPhase();
		break;
		
		case "Abort Event":
			// Finishing Abort Event makes FinishedPhase end the event regardless of what is still
			// queued.
			FinishedPhase();
		break;
		
		default:
			// Unmatched names, including Empty Event, finish immediately so the queue keeps
			// moving.
			FinishedPhase();
		break;
		}
	}
	
	/// <summary>
	/// Completes the front step and decides what comes next. Every step that ExecuteNextPhase does
	/// not finish itself needs exactly one call here to advance. A second call for the same step
	/// would remove the following step instead.
	/// </summary>
	public void FinishedPhase()
	{
		// Dequeue throws InvalidOperationException on an empty queue, so this must not be called
		// after the event has finished.
		finalphase = phases.Dequeue();
		// Routine upkeep steps and Empty Event are left out of the log.
		if(finalphase.phasename != "Buff Update" && finalphase.phasename != "Debuff Update" && finalphase.phasename != "Poison Update" 
		&& finalphase.phasename != "Burning Update" && finalphase.phasename != "Pre Buff Update" && finalphase.phasename != "Cooldown Update" && finalphase.phasename != "Empty Event")
		{
			Debug.Log("Finished phase "+finalphase.phasename);
		}
		
		// After every step, enemies re-check guard, and friendly units re-check guard and banner.
		// These checks also run for bookkeeping steps such as Interrupt Mark.
		foreach(soStrategyCharacter en in CombatManager.Instance.enemyunits)
		{
			en.CheckForGuard();
		}
		foreach(soStrategyCharacter en in CombatManager.Instance.friendlyunits)
		{
			en.CheckForGuard();
			en.CheckForBanner();
		}
		
		// On the enemy turn, a unit hit by a spike, net or caltrop trap is handed back to the AI
		// when its focus is above 0 and it has at least one move or action left. Example: focus 5
		// with 0 moves and 1 action is re-added; focus 0 is not.
		if(CombatManager.Instance.CurrentTurn == Turn.Enemy)
		{
			if(finalphase.phasename == "Spike Trap" || finalphase.phasename == "Net Trap" || finalphase.phasename == "Caltrop Trap")
			{
				if(finalphase.mainchar != null && finalphase.mainchar.focus > 0f)
				{
					if(finalphase.mainchar.movesRemaining > 0 || finalphase.mainchar.actionsRemaining > 0)
					{
						CombatAIManager.Instance.ReAddTrapHitUnit(finalphase.mainchar);
					}
				}
			}
		}
		
		// Drops steps from the front while their main or target character is in deadcharacters.
		// The first step that involves no dead character stops the scan, so later steps of dead
		// characters stay queued.
		if(deadcharacters.Count != 0)
		{
			while(phases.Count > 0)
			{
				StepPhase sp = phases.Peek();
				// A step with a null main or target character matches only if the list itself
				// holds null.
				if(deadcharacters.Contains(sp.mainchar) || deadcharacters.Contains(sp.targetchar))
				{
					phases.Dequeue();
				} else {
					break;	
				}
			}
		}
		// Goes on to the next step unless none remain or the step just finished was Abort Event.
		// Otherwise the event is reported finished, and any leftovers wait for the Clear in the
		// next ExecuteEvent.
		if(phases.Count > 0 && finalphase.phasename != "Abort Event")
		{
			ExecuteNextPhase();
		} else {
			FinishedEvent();
		}
	}
	
	/// <summary>
	/// Hands control back to CombatManager once this event has no step left to run.
	/// </summary>
	void FinishedEvent()
	{
		CombatManager.Instance.FinishedEvent();
	}

}
