/*
 * A torch prop that glides to a target point and, when removed, fades its light before discarding
 * its flame. Torch links the torch to a tile, registers the GameObject with the spawn manager and
 * starts the glide. Update moves it each frame and ends the combat phase on arrival.
 * StartDestruction undoes the registration and tile link, stops the particles and starts the fade
 * timer.
 */
using UnityEngine;

public class soTorch : GameProp {
	
	Vector3 targetPosition;
	bool placing;
	public float initialSpeed;
	public float destroyTime;
	float destroyStart;
	bool toBeDestroyed;
	public float lightFadingSpeed;
	[HideInInspector]
	public int duration;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(placing) {
			float distance = Vector3.Distance(transform.position, targetPosition);
			float travel = Time.deltaTime * initialSpeed;
			
			// When this frame's step would reach or pass the target, the torch snaps to it, stops
			// and ends the phase once, so it never overshoots.
			if(travel >= distance) {		//Max. move distance overshoot by walker.
				transform.position = targetPosition;
				placing = false;
				FinishedPhase();
			}
			else {
				Vector3 movevector = ( targetPosition - transform.position ).normalized * travel;
				transform.position = transform.position + movevector;
			}
		}
		else if(toBeDestroyed) {
			if(GetComponentInChildren<Light>().intensity - Time.deltaTime * lightFadingSpeed < 0.0f) {
				GetComponentInChildren<Light>().intensity = 0.0f;
			}
			else {
				GetComponentInChildren<Light>().intensity -= Time.deltaTime * lightFadingSpeed;
			}
			
			if(destroyStart + destroyTime < Time.time) {
				GameObject flame = transform.FindChild("Flame").gameObject;
				flame.transform.parent = null;
				Destroy(flame);
			
				// Destroy(this) removes only this component; the flame is unparented first and
				// destroyed on its own.
				Destroy(this);
			}
		}
	}
	
	public void Torch(CombatTileBehaviour ctb, Vector3 targetPosition)
	{
		currentTile = ctb;
		currentTile.TorchVisitor = this;
		this.targetPosition = targetPosition;
		placing = true;
		
		CombatSpawnManager.Instance.torches.Add(gameObject);

        duration = 6;
	}

    public void FinishedPhase()
    {
        CombatStepManager.Instance.FinishedPhase();        
    }

    public void StartDestruction()
    {
        CombatSpawnManager.Instance.torches.Remove(gameObject);

        currentTile.TorchVisitor = null;
        currentTile = null;
        toBeDestroyed = true;
        destroyStart = Time.time;

        ParticleEmitter[] pes = transform.GetComponentsInChildren<ParticleEmitter>();
        foreach(ParticleEmitter pe in pes) {
			pe.emit = false;
		}
        
		GetComponent<TorchSound>().RemoveSound();
    }
}
