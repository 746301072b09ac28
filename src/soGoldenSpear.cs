/*
 * Runs a delayed spear strike on a hex. InitialPlacement registers the spear in one of the tile's
 * two GoldenSpearVisitors slots, starts its initial particles and ends the placement step at once.
 * ActivateSpear later frees the slot, precomputes damage for a living character on the tile and
 * starts the "Golden Spear" phase. Update then moves the spear model along its curves, applies the
 * damage at Impacttiming and swaps particles at disappearParticleTiming. After Endtiming it
 * finishes the step and destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class soGoldenSpear :  GameProp {

	
	[HideInInspector]
	public int duration;

	private string currentPhase;

	public float Impacttiming;
	public float disappearParticleTiming = 4.5f;
	public float Endtiming = 5;
	
	private bool hasImpacted;
	private bool hasDisappearParticlePlayed;

	public AnimationCurve spearYPosition;
	public AnimationCurve spearAlpha;

	private float phaseStartTime;

	soStrategyCharacter possibleTarget;

	GameObject spearModel;


	void Start () {
	
	}

	void Update ()
	{
		if(currentPhase == "Golden Spear")
		{
			// completion is the 0–1 fraction of Endtiming that has elapsed; with Endtiming 5, 2.5
			// s in gives 0.5 for both curves.
			float completion = (Time.time - phaseStartTime) / Endtiming;

			if(completion >= 1.0f)
			{
				completion = 1.0f;
			}

			if(spearModel != null)
			{
				spearModel.transform.position = transform.position + new Vector3(0, spearYPosition.Evaluate(completion), 0);
				if(!hasImpacted)
				{
					spearModel.transform.RotateAround(Vector3.up, Time.deltaTime * 5f);
				}
				spearModel.GetComponentInChildren<Renderer>().enabled = true;

				// Once the alpha curve falls below 0.1, the model is detached and destroyed, and
				// the null check above skips this block on later frames.
				if(spearAlpha.Evaluate(completion) < 0.1f)
				{
					spearModel.transform.parent = null;
					Destroy(spearModel.gameObject);
				}
			}



			// hasImpacted limits the impact to one frame; with no living target, only the impact
			// particles play.
			if(!hasImpacted && phaseStartTime + Impacttiming < Time.time)
			{
				if(possibleTarget != null)
				{
					PlayerMessage.Instance.ShowMessage(LanguageHandler.Instance.ShowTranslation("The Golden Spear deals ", LanguagesSupported.en) + possibleTarget.AmountToInflict + LanguageHandler.Instance.ShowTranslation(" damage to ", LanguagesSupported.en) + possibleTarget.characterName + ".");
					CombatMessageManager.Instance.AddNewMessage("Golden Spear", string.Empty, CombatMessageManager.CombatMessageType.Inflict, possibleTarget.AmountToInflict.ToString(), false, false, possibleTarget.GetFadingMessageStartPosition());
					possibleTarget.InflictPrecalculatedDamage();
				}
				ParticleSystem[] particles = transform.GetComponentsInChildren<ParticleSystem>();
				foreach(ParticleSystem par in particles)
				{
					if(par.name == "ImpactParticles")
					{
						par.Play();
					}
				}
				hasImpacted = true;

			}
			if(!hasDisappearParticlePlayed && phaseStartTime + disappearParticleTiming < Time.time)
			{
				ParticleSystem[] particles = transform.GetComponentsInChildren<ParticleSystem>();
				foreach(ParticleSystem par in particles)
				{
					if(par.name == "InitialParticles")
					{
						par.enableEmission = false;
					}
					if(par.name == "DisappearParticles")
					{
						par.Play();
					}
				}
				hasDisappearParticlePlayed = true;
			}

			// While the target is still in its "Golden Spear" reaction, this check repeats every
			// frame until the target leaves that phase, so the step is not closed before the
			// target is done.
			if(phaseStartTime + Endtiming < Time.time)
			{
				//if the spear has already been defeated, do not bother calling finished phase
				if((possibleTarget == null || possibleTarget.Currentphase != "Golden Spear"))
				{
					Debug.LogError("Ending at " + phaseStartTime + " + " + Endtiming + " < " + Time.time);
					FinishedPhase();
					Destroy(gameObject);
				}
			}
		}
	}
	
	public void InitialPlacement(int duration, CombatTileBehaviour ctb)
	{
		this.duration = duration;
		

		currentTile = ctb;

		// Slot 0 fills first; a third spear on a tile with both slots taken overwrites slot 1.
		if(ctb.GoldenSpearVisitors[0] != null)
		{
			ctb.GoldenSpearVisitors[1] = this;
		}
		else
		{
			ctb.GoldenSpearVisitors[0] = this;
		}

		ParticleSystem[] particles = transform.GetComponentsInChildren<ParticleSystem>();
		foreach(ParticleSystem par in particles)
		{
			Debug.Log(par.name);
			if(par.name == "InitialParticles")
			{
				par.Play();
			}
		}

		spearModel = transform.FindChild("SpearModel").gameObject;

		CombatAudioManager.Instance.PlaySoundOneShot("Golden Spear Initial", gameObject.transform);

		// Placement ends its step right away; the strike itself runs only when ActivateSpear is
		// called.
		FinishedPhase();
	}
	
	public void ActivateSpear()
	{
		CombatSpawnManager.Instance.goldenSpears.Remove(gameObject);

		// Slot 0 is cleared and slot 1 shifted down, which assumes this spear is the one in slot
		// 0.
		currentTile.GoldenSpearVisitors[0] = null;
		if(currentTile.GoldenSpearVisitors[1] != null)
		{
			currentTile.GoldenSpearVisitors[0] = currentTile.GoldenSpearVisitors[1];
			currentTile.GoldenSpearVisitors[1] = null;
		}

		if(currentTile.currentVisitorCharacter != null && currentTile.currentVisitorCharacter.GetComponent<soStrategyCharacter>() != null && currentTile.currentVisitorCharacter.GetComponent<soStrategyCharacter>().isAlive())
		{
			possibleTarget = currentTile.currentVisitorCharacter.GetComponent<soStrategyCharacter>();
			// Defence above 80 counts as 80 when reducing the base 150.
			float dmg = 150 * ( (100 - Mathf.Min(possibleTarget.defence, 80)) / 100 );
			possibleTarget.amounttoinflict = Mathf.RoundToInt(dmg);

			possibleTarget.GoldenSpeared(this);
		}

		phaseStartTime = Time.time;

		currentPhase = "Golden Spear";
		
	}

	public void FinishedPhase()
	{
		CombatStepManager.Instance.FinishedPhase();
	}
}
