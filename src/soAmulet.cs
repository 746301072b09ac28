/*
 * Runs an amulet phase: Amulet() rolls a 10 percent chance and, on success, targets every living
 * friendly unit. Update then waits Impacttiming seconds, shows a message and, on success, applies
 * the effect. Once it has impacted, it waits until every target's phase reads Null, then reports
 * the phase finished to CombatStepManager and removes itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class soAmulet : MonoBehaviour {
	
	private bool worksThisTime;
	
	private float phasestarttime;
	
	public float Impacttiming;

	private bool hasImpacted = false;
	
	private bool finished = false;
	
	public List<CombatTileBehaviour> targetHexes;
	
	public List<soStrategyCharacter> targetUnits;
	
	private LanguageHandler _languageHandler; //Source of all textual messages in the UI
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(_languageHandler == null) {
			_languageHandler = GameObject.Find("OptionsMenu").GetComponent<LanguageHandler>();
		}
		if(!hasImpacted) {
			if(phasestarttime + Impacttiming < Time.time) {
				if(worksThisTime) {
					PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation(
						"The Amulet shines extraordinarily much", LanguagesSupported.en, false));
					foreach(soStrategyCharacter unit in targetUnits) {
						// Removing first keeps each unit to a single Amulet effect instead of
						// stacking.
						unit.RemoveStatusEffects("Amulet");
						unit.AddStatusEffect(new CombatStatusEffect("Amulet", 6, null, 10));
						unit.temporaryMorale += 10;
					}
				}
				else {
					PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation(
						"The Amulet shines but nothing happens", LanguagesSupported.en, false));
				}
				hasImpacted = true;
			}
		}
		else {
			// On failure targetUnits is empty, so the phase finishes on the frame after the
			// message.
			foreach(soStrategyCharacter s in targetUnits) {
				if(s.Currentphase != "Null") {
					return;
				}
			}
			FinishedPhase();
		}
	}
	
	public void Amulet() {
		phasestarttime = Time.time;
		targetHexes = new List<CombatTileBehaviour>();
		targetUnits = new List<soStrategyCharacter>();
		hasImpacted = false;
		// Random.Range with ints excludes the upper bound, so this draws 1 to 100 and 10 of those
		// 100 values succeed.
		if(Random.Range(1, 101) <= 10) {
			worksThisTime = true;
			foreach(soStrategyCharacter unit in CombatManager.Instance.friendlyunits) {
				if(unit.isAlive()) {
					targetUnits.Add(unit);
					unit.HittingTarget = true;
					unit.Amuletted(this);
				}
			}
		}
		else {
			worksThisTime = false;
		}
	}
	
	public void FinishedPhase() {
		finished = true;
		CombatStepManager.Instance.FinishedPhase();
		Destroy(this);
	}
}
