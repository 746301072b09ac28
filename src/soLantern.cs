/*
 * Handles a thrown lantern. Lantern picks the target hex plus one random walkable neighbour,
 * pre-rolls damage for each living character on those hexes and announces the throw. Update slides
 * the object toward targetPosition at initialSpeed and, once Impacttiming passes, applies the
 * damage, re-applies Burning and sets fire to every target hex. After both impact and arrival, it
 * waits until every target's phase is "Null", then calls FinishedPhase, which closes the combat
 * step and removes this component.
 */
using UnityEngine;
using System.Collections.Generic;

public class soLantern : MonoBehaviour {

	Vector3 targetPosition;

	bool placing;
	public float initialSpeed;

	private float phasestarttime;
	public float Impacttiming;
	private bool hasImpacted;

	bool finished;

	public List<CombatTileBehaviour> targetHexes;

	public List<soStrategyCharacter> targetUnits;

	private LanguageHandler _languageHandler;

	void Start () {
	
	}

	void Update ()
	{
		
		if(placing)
		{
			float distFromTarget = Vector3.Distance(transform.position, targetPosition);
			
			float moveDist = Time.deltaTime * initialSpeed;
			
			// If this frame's step would reach or overshoot the target, the lantern snaps to it,
			// so it never passes targetPosition.
			if(moveDist >= distFromTarget)
			{
				//it gets there on this frame
				transform.position = targetPosition;
				placing = false;
				finished = true;
			}
			else
			{
				Vector3 adjustVector = (targetPosition - transform.position).normalized * moveDist;
				transform.position = transform.position + adjustVector;
			}
		}



		// Impact depends only on elapsed time, not on arrival. The finish check is in the else
		// branch, so it starts only on frames after the impact frame.
		if(!hasImpacted)
		{
			if(phasestarttime + Impacttiming < Time.time)
			{
				CombatAudioManager.Instance.PlaySoundOneShot("LanternContact", transform);

				foreach(soStrategyCharacter target in targetUnits)
				{

					PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("The Lantern burns and deals ", LanguagesSupported.en) + target.AmountToInflict + _languageHandler.ShowTranslation(" damage to ", LanguagesSupported.en) + target.characterName + ".");
					CombatMessageManager.Instance.AddNewMessage("Lantern", string.Empty, CombatMessageManager.CombatMessageType.Inflict, target.AmountToInflict.ToString(), false, false, target.GetFadingMessageStartPosition());
					target.InflictPrecalculatedDamage();
					//Remove old burns!
					target.RemoveStatusEffects("Burning");

					// Burning is added only to units that survive the hit, with 5 for NPCs and 6
					// otherwise as the effect's second argument. Older burns were removed just
					// above, so burns do not stack.
					if(target.isAlive())
					{
						if(target.isNPC)
						{
							target.AddStatusEffect(new CombatStatusEffect("Burning", 5, null, 0));
						}
						else
						{
							target.AddStatusEffect(new CombatStatusEffect("Burning", 6, null, 0));
						}
					}
				}

				foreach(CombatTileBehaviour ctb in targetHexes)
				{
					// UnityEngine.Object's bool conversion treats a missing or destroyed fire as
					// false; a fire already on the hex is refreshed to 6 instead of a second one
					// being spawned.
					if(!ctb.FireVisitor)
					{
						//create fire visitor
						CombatSpawnManager.Instance.SpawnItem(ItemSpawnType.Fire, ctb.GetCenterTerrainPosition(), Quaternion.LookRotation(Vector3.up), 6, false);
					}
					else
					{
						ctb.FireVisitor.AssignStats(6);
						ctb.FireVisitor.generation = 0;
					}
				}

				hasImpacted = true;
			}
		}
		else if(finished)
		{
			//check there is no sub phase to finish
			foreach(soStrategyCharacter cs in targetUnits)
			{
				if(cs.Currentphase != "Null")
				{
					return;
				}
			}

			FinishedPhase();
		}
	}

	public void Lantern(CombatTileBehaviour ctb, Vector3 targetPosition)
	{
		phasestarttime = Time.time;

		this.targetPosition = targetPosition;
		placing = true;

		targetHexes = new List<CombatTileBehaviour>();
		targetUnits = new List<soStrategyCharacter>();

		List<CombatTileBehaviour> neighbourHexes = CombatGridManager.instance.GetAllNeighbourTiles(ctb);
		targetHexes.Add(ctb);

		if(_languageHandler == null)
		{
			_languageHandler = GameObject.Find("OptionsMenu").GetComponent<LanguageHandler>();
		}
		

		List<int> rolls = new List<int>();
		for(int i = 0; i < neighbourHexes.Count; i ++)
		{
			rolls.Add(i);
		}
		
		// The loop runs once, so at most one neighbour is added, and only if its tile is walkable.
		for(int i = 0; i < 1; i ++)
		{
			int index = Random.Range(0, rolls.Count);
			int dirCheck = rolls[index];
			rolls.RemoveAt(index);

			//choose a neighbour
			Debug.Log("Index: " + dirCheck + " and we found " + neighbourHexes.Count + " tiles available");
			if(dirCheck <= neighbourHexes.Count - 1 && neighbourHexes[dirCheck].tile.Iswalkable)
			{
				targetHexes.Add(neighbourHexes[dirCheck]);
			}
			
		}

		foreach(CombatTileBehaviour ctb2 in targetHexes)
		{
			
			GameProp tempTarget = ctb2.currentVisitorCharacter;
			if(tempTarget != null && tempTarget.GetComponent<soStrategyCharacter>() != this && tempTarget.GetComponent<soStrategyCharacter>().isAlive())
			{
				soStrategyCharacter target = tempTarget.GetComponent<soStrategyCharacter>();

				targetUnits.Add(target);

			
				target.HittingTarget = true;
				
				// Integer Random.Range excludes 11, so lantern damage is 5 to 10 and does not
				// depend on defence.
				target.AmountToInflict = Random.Range(5, 11);
				
				target.Lanterned(this);
			}
			
		}
		
		PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("The Lantern is thrown", LanguagesSupported.en)); 
	}
	
	public void FinishedPhase()
	{
		finished = true;
		
		CombatStepManager.Instance.FinishedPhase();
		
		// Destroy(this) removes only this component and leaves the GameObject in the scene.
		Destroy(this);
	}
}
