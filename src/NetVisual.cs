/*
 * A net prop whose cloth simulation is switched off once freezeTime seconds have passed since
 * Start. TriggerFadingDestruction detaches it from its tile and starts a fade, during which Update
 * sets alpha from fadingCurve until the object is destroyed.
 */
using UnityEngine;

public class NetVisual : GameProp {

	[HideInInspector]
	public int duration;

	public float freezeTime;
	private float startTime;
	private bool frozen = false;


	public float fadeDuration;
	public AnimationCurve fadingCurve;
	private float fadeStart;
	private bool fading = false;

	void Start(){
		startTime = Time.time;
	}

	void Update(){


		// The frozen flag makes the cloth switch-off happen only once.
		if (!frozen && startTime + freezeTime < Time.time) {
			this.GetComponent<InteractiveCloth>().enabled = false;
			frozen = true;
		}

		if (fading) {
			// A near-zero duration destroys at once instead of dividing by it.
			if(fadeDuration <= 0.001f){
				this.renderer.material.color = new Color(this.renderer.material.color.r, this.renderer.material.color.g, this.renderer.material.color.b, 0);
				Destroy (this.gameObject);
			} else {
				// Normalised fade progress, e.g. fadeDuration 2 with 1 s elapsed gives 0.5.
				float currentTime = (Time.time - fadeStart) / fadeDuration;
				if(currentTime >= 1){
					this.renderer.material.color = new Color(this.renderer.material.color.r, this.renderer.material.color.g, this.renderer.material.color.b, 0);
					Destroy (this.gameObject);
				} else {
					this.renderer.material.color = new Color(this.renderer.material.color.r, this.renderer.material.color.g, this.renderer.material.color.b, fadingCurve.Evaluate(currentTime));
				}
			}
		}

	}

	public void SetNetVisual(int duration){
		this.duration = duration;
	}

	public void TriggerFadingDestruction(){
		// Needs currentTile to be set, since its centre positions the effect and it is then
		// cleared.
		CombatSpawnManager.Instance.SpawnParticleSystem (ParticleSpawnType.NetDestruction, (currentTile.GetCenterTerrainPosition () + (Vector3.up * 2.5f)), Quaternion.Euler (new Vector3 (-90, 0, 0)), null);
		fading = true;
		fadeStart = Time.time;
		currentTile.NetVisitor = null;
		currentTile = null;
		duration = 0;
	}


}
