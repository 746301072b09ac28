/*
 * Drives a placed trap's visuals through timed phases. AssignFaction decides whether the trap
 * starts shown. ShowTrap reveals a hidden trap and announces its discovery, and SpikeTrap, NetTrap
 * or CaltropTrap start the firing sequence. Each of these entry points stores a phase name in
 * currentphase and the current time in phasestarttime. Update reads both every frame to fade the
 * model in, play the effects once, fade it out and finally destroy the trap object, telling
 * currentTile when the trap has fired.
 */
using UnityEngine;

public class soTrap : GameProp
{
	public TrapType traptype;
	public bool belongsToNPC;
	/// <summary>
	/// When false, the firing sequence fades the model in from transparent instead of drawing it at
	/// full alpha at once.
	/// </summary>
	public bool visible;
	/// <summary>
	/// Set on the first ShowTrap so the discovery message appears only once.
	/// </summary>
	public bool discovered;
	/// <summary>
	/// Phase name matched in Update: "Null" means idle, and ShowTrap and the three trap methods set
	/// the others.
	/// </summary>
	private string currentphase;

	/// <summary>
	/// Time.time when the current phase began; every timing window in Update is measured from it.
	/// </summary>
	private float phasestarttime;

	private Quaternion spikeStartRotation;
	private Quaternion spikeEndRotation;

	/// <summary>
	/// Guards the one-time activation step so effects, sound and the tile reset happen once; it is
	/// only cleared in Awake, so a trap object fires at most once.
	/// </summary>
	private bool activation1;
	private LanguageHandler _languageHandler;

	/// <summary>
	/// Lifetime of a fired net trap, copied from the spawned NetVisual's freezeTime.
	/// </summary>
	private float destructionTime;

	void Awake()
	{
		// Starting idle means Update does nothing until a phase is set.
		currentphase = "Null";
		phasestarttime = 0.0f;

		activation1 = false;
	}

	// Use this for initialization
	void Start()
	{
		ParticleSystem[] particlesystems = this.gameObject.GetComponentsInChildren<ParticleSystem>();

		foreach (ParticleSystem particlesystem in particlesystems)
		{
			// Placement particles play only for the player's traps; NPC traps get no placement
			// effect.
			if (particlesystem.name.StartsWith("SpikeTrapPlacement"))
			{
				if (!belongsToNPC)
					particlesystem.Play();
			}
		}
	}

	// Update is called once per frame
	void Update()
	{

		if (traptype == TrapType.Spike && currentphase == "Spike Trap")
		{
			Transform leaves = transform.FindChild("Leaves");

			// This branch needs children named SpikeTrapRotator and SpikeTrapModel; only Leaves is
			// checked for null below.
			Transform SpikeTrapRotator = transform.FindChild("SpikeTrapRotator");
			Transform SpikeTrapModel = SpikeTrapRotator.FindChild("SpikeTrapModel");

			// Fade-in window over the first 0.3 s: a hidden trap goes from alpha 0 to 1 (at 0.15 s
			// alpha is 0.15 / 0.3 = 0.5), while a visible one is drawn at full alpha.
			if (Time.time - phasestarttime >= 0.0f && Time.time - phasestarttime <= 0.3f)
			{
				float alpha = 1f;

				if(!visible)
					alpha = ((Time.time - phasestarttime) * 1.0f) / 0.3f;

				SpikeTrapModel.renderer.enabled = true;
				SpikeTrapModel.renderer.material.color = new Color(SpikeTrapModel.renderer.material.color.r, SpikeTrapModel.renderer.material.color.g, SpikeTrapModel.renderer.material.color.b, alpha);
			}

			// Runs once, on the first frame after 0.3 s: it removes the leaf cover, plays the
			// spike particles, sound and rotator animation, and frees the tile by clearing its
			// currentVisitorTrap.
			if (phasestarttime + 0.3f < Time.time && !activation1)
			{
				if (leaves != null)
				{
					Destroy(leaves.gameObject);
				}

				// Trigger all particle systems that are spikes
				ParticleSystem[] particlesystems = this.gameObject.GetComponentsInChildren<ParticleSystem>();

				foreach (ParticleSystem particlesystem in particlesystems)
				{
					if (particlesystem.name.StartsWith("SpikeTrapActivate"))
					{
						particlesystem.Play();
					}
				}

				CombatAudioManager.Instance.PlaySoundOneShot("Spike Trap", transform);

				// Forces full alpha because the last fade-in frame may have landed short of 0.3 s,
				// for example 0.28 s giving about 0.93.
				SpikeTrapModel.renderer.material.color = new Color(SpikeTrapModel.renderer.material.color.r, SpikeTrapModel.renderer.material.color.g, SpikeTrapModel.renderer.material.color.b, 1.0f);
				SpikeTrapRotator.animation.Play();

				activation1 = true;
				currentTile.currentVisitorTrap = null;
			}

			// Fade-out from 1 s to 3 s uses alpha = 1 - (t - 1) / 2, so 2 s gives 0.5 and 3 s
			// gives 0; between 0.3 s and 1 s the model stays fully opaque.
			if (Time.time - phasestarttime >= 1.0f && Time.time - phasestarttime <= 3.0f)
			{
				float alpha = 1.0f - ((Time.time - phasestarttime - 1.0f) * 1.0f) / 2.0f;
				SpikeTrapModel.renderer.enabled = true;
				SpikeTrapModel.renderer.material.color = new Color(SpikeTrapModel.renderer.material.color.r, SpikeTrapModel.renderer.material.color.g, SpikeTrapModel.renderer.material.color.b, alpha);
			}

			if (Time.time - phasestarttime > 3.0f)
			{
				Destroy(this.gameObject);
			}
		}

		else if (traptype == TrapType.Net && currentphase == "Net Trap")
		{
			// Same timing as the spike branch, but the rope child is what fades in and is removed
			// on activation.
			Transform netVisual = transform.FindChild("Net Trap Rope");

			if (Time.time - phasestarttime >= 0.0f && Time.time - phasestarttime <= 0.3f)
			{
				float alpha = 1f;

				if (!visible)
					alpha = ((Time.time - phasestarttime) * 1.0f) / 0.3f;

				netVisual.renderer.enabled = true;
				netVisual.renderer.material.color = new Color(netVisual.renderer.material.color.r, netVisual.renderer.material.color.g, netVisual.renderer.material.color.b, alpha);
			}

			if (phasestarttime + 0.3f < Time.time && !activation1)
			{
				if (netVisual != null)
				{
					// Unity defers Destroy to the end of the frame, so netVisual can still be used
					// on the lines below.
					Destroy(netVisual.gameObject);
				}

				ParticleSystem[] particlesystems = this.gameObject.GetComponentsInChildren<ParticleSystem>();

				foreach (ParticleSystem particlesystem in particlesystems)
				{
					if (particlesystem.name.StartsWith("NetTrapActivate"))
					{
						particlesystem.Play();
					}
				}

				CombatAudioManager.Instance.PlaySoundOneShot("Net Trap", transform);

				netVisual.renderer.material.color = new Color(netVisual.renderer.material.color.r, netVisual.renderer.material.color.g, netVisual.renderer.material.color.b, 1.0f);

				activation1 = true;
				currentTile.currentVisitorTrap = null;
			}

			if (Time.time - phasestarttime >= 1.0f && Time.time - phasestarttime <= 3.0f)
			{
				float alpha = 1.0f - ((Time.time - phasestarttime - 1.0f) * 1.0f) / 2.0f;
			}

			// A net trap lives for the NetVisual's freezeTime set in NetTrap rather than a fixed 3
			// s.
			if (Time.time - phasestarttime > this.destructionTime)
			{
				Destroy(this.gameObject);
			}
		}

		else if (traptype == TrapType.Caltrop && currentphase == "Caltrop Trap")
		{
			Transform caltropModel = transform.FindChild("CaltropModel");

			// Caltrops fade in faster, over 0.1 s, but still activate after 0.3 s like the other
			// types.
			if (Time.time - phasestarttime >= 0.0f && Time.time - phasestarttime <= 0.1f)
			{
				float alpha = 1f;

				if (!visible)
					alpha = ((Time.time - phasestarttime) * 1.0f) / 0.1f;

				caltropModel.renderer.enabled = true;
				caltropModel.renderer.material.color = new Color(caltropModel.renderer.material.color.r, caltropModel.renderer.material.color.g, caltropModel.renderer.material.color.b, alpha);
			}

			if (phasestarttime + 0.3f < Time.time && !activation1)
			{
				ParticleSystem[] particlesystems = this.gameObject.GetComponentsInChildren<ParticleSystem>();

				foreach (ParticleSystem particlesystem in particlesystems)
				{
					// Caltrops play the particle systems whose names start with NetTrapActivate.
					if (particlesystem.name.StartsWith("NetTrapActivate"))
					{
						particlesystem.Play();
					}
				}

				CombatAudioManager.Instance.PlaySoundOneShot("Caltrop Trap", transform);

				caltropModel.renderer.material.color = new Color(caltropModel.renderer.material.color.r, caltropModel.renderer.material.color.g, caltropModel.renderer.material.color.b, 1.0f);

				activation1 = true;
				currentTile.currentVisitorTrap = null;
			}

			if (Time.time - phasestarttime >= 1.0f && Time.time - phasestarttime <= 3.0f)
			{
				float alpha = 1.0f - ((Time.time - phasestarttime - 1.0f) * 1.0f) / 2.0f;
				caltropModel.renderer.enabled = true;
				caltropModel.renderer.material.color = new Color(caltropModel.renderer.material.color.r, caltropModel.renderer.material.color.g, caltropModel.renderer.material.color.b, alpha);
			}

			if (Time.time - phasestarttime > 3.0f)
			{
				Destroy(this.gameObject);
			}
		}

		else if (currentphase == "Show Trap")
		{
			// Reveal phase, entered from ShowTrap only when the trap was hidden: the model fades
			// from 0 to 1 over 0.3 s regardless of visible.
			if (traptype == TrapType.Spike)
			{
				Transform leaves = transform.FindChild("Leaves");

				Transform SpikeTrapRotator = transform.FindChild("SpikeTrapRotator");
				Transform SpikeTrapModel = SpikeTrapRotator.FindChild("SpikeTrapModel");

				if (Time.time - phasestarttime >= 0.0f && Time.time - phasestarttime <= 0.3f)
				{
					float alpha = ((Time.time - phasestarttime) * 1.0f) / 0.3f;
					SpikeTrapModel.renderer.enabled = true;
					// A spike reveal also fades in the leaf cover, so a Leaves child must exist
					// here.
					leaves.renderer.enabled = true;
					SpikeTrapModel.renderer.material.color = new Color(SpikeTrapModel.renderer.material.color.r, SpikeTrapModel.renderer.material.color.g, SpikeTrapModel.renderer.material.color.b, alpha);
					leaves.renderer.material.color = new Color(leaves.renderer.material.color.r, leaves.renderer.material.color.g, leaves.renderer.material.color.b, alpha);
				}
			}
			else if (traptype == TrapType.Net)
			{
				Transform netVisual = transform.FindChild("Net Trap Rope");

				if (Time.time - phasestarttime >= 0.0f && Time.time - phasestarttime <= 0.3f)
				{
					float alpha = ((Time.time - phasestarttime) * 1.0f) / 0.3f;
					netVisual.renderer.enabled = true;
					netVisual.renderer.material.color = new Color(netVisual.renderer.material.color.r, netVisual.renderer.material.color.g, netVisual.renderer.material.color.b, alpha);
				}
			}
			else
			{
				// Any type other than Spike or Net is treated as caltrops here.
				Transform caltropModel = transform.FindChild("CaltropModel");

				if (Time.time - phasestarttime >= 0.0f && Time.time - phasestarttime <= 0.3f)
				{
					float alpha = ((Time.time - phasestarttime) * 1.0f) / 0.3f;
					caltropModel.renderer.enabled = true;
					caltropModel.renderer.material.color = new Color(caltropModel.renderer.material.color.r, caltropModel.renderer.material.color.g, caltropModel.renderer.material.color.b, alpha);
				}

			}

			// Going back to Null stops the per-frame work until a trap method starts a new phase.
			if (Time.time - phasestarttime > 0.3f)
			{

				currentphase = "Null";
			}
		}
	}

	public void HideTrap()
	{
	}

	/// <summary>
	/// Reveals the trap and reports the end of this step to CombatStepManager. On an already
	/// visible trap it only restarts phasestarttime and leaves the phase unchanged.
	/// </summary>
	public void ShowTrap()
	{
		if (_languageHandler == null)
		{
			// The handler is looked up lazily from the OptionsMenu object on the first reveal.
			_languageHandler = GameObject.Find("OptionsMenu").GetComponent<LanguageHandler>();
		}

		phasestarttime = Time.time;

		if (!this.visible)
		{
			currentphase = "Show Trap";
			visible = true;
		}

		if (!this.discovered)
		{
			// Only the three listed types produce a message, and only on the first discovery.
			switch (this.traptype)
			{
				case TrapType.Spike:
					PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Spike trap has been discovered!", LanguagesSupported.en, false));
					break;
				case TrapType.Net:
					PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Net trap has been discovered!", LanguagesSupported.en, false));
					break;
				case TrapType.Caltrop:
					PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Caltrops have been discovered!", LanguagesSupported.en, false));
					break;
			}
			
		}
		discovered = true;

		// Called on every reveal, whether or not the trap was already discovered.
		CombatStepManager.Instance.FinishedPhase();
	}

	/// <summary>
	/// Player traps become visible with their renderers switched on at once. NPC traps are only
	/// marked hidden and their renderers are left as they are, so ShowTrap can fade them in later.
	/// </summary>
	public void AssignFaction(bool belongsToNPC)
	{
		this.belongsToNPC = belongsToNPC;

		if (!belongsToNPC)
		{
			this.visible = true;

			if (this.traptype == TrapType.Spike)
			{
				transform.FindChild("SpikeTrapRotator").FindChild("SpikeTrapModel").renderer.enabled = true;
				transform.FindChild("Leaves").renderer.enabled = true;
			}
			else if (this.traptype == TrapType.Net)
			{
				transform.FindChild("Net Trap Rope").renderer.enabled = true;
			}
			else if (this.traptype == TrapType.Caltrop)
			{
				transform.FindChild("CaltropModel").renderer.enabled = true;
			}
		}
		else
		{
			this.visible = false;
		}
	}

	public void SpikeTrap()
	{
		// Update picks up this phase from the next frame and runs the whole spike sequence.
		currentphase = "Spike Trap";
		phasestarttime = Time.time;
	}

	public void NetTrap()
	{
		currentphase = "Net Trap";
		phasestarttime = Time.time;

		// Spawns the falling net 5 units above the trap and links it to the same tile in both
		// directions.
		GameObject netVisualGameObject = CombatSpawnManager.Instance.SpawnItem(ItemSpawnType.NetVisual, transform.position + Vector3.up * 5.0f, Quaternion.Euler(Vector3.zero), 1, false);
		netVisualGameObject.GetComponent<NetVisual>().currentTile = this.currentTile;
		currentTile.NetVisitor = netVisualGameObject.GetComponent<NetVisual>();
		netVisualGameObject.GetComponent<NetVisual>().SetNetVisual(1);
		// Ties the trap object's lifetime to the net's freeze time, checked in the net branch of
		// Update.
		destructionTime = netVisualGameObject.GetComponent<NetVisual>().freezeTime;
	}

	public void CaltropTrap()
	{
		// Update runs the caltrop sequence from this phase and time.
		currentphase = "Caltrop Trap";
		phasestarttime = Time.time;
	}
}
