/*
 * Moves a banner prop to its target position and ends the combat phase once it arrives; Banner()
 * starts the move and registers the banner with its tile and the spawn manager.
 */
using UnityEngine;

public class soBanner : GameProp {	

	private Vector3 targetPosition;
	
	private bool placing = false;
	
	public float initialSpeed;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(placing) {
			float distance = Vector3.Distance(transform.position, targetPosition);
			float currentDistanceToMove = Time.deltaTime * initialSpeed;
			// Snaps to the target when this frame's step would reach or overshoot it; for example,
			// speed 4 at 0.02 s per frame moves 0.08, so with 0.05 left it snaps and finishes.
			if(currentDistanceToMove >= distance) {
				transform.position = targetPosition;
				placing = false;
				FinishedPhase();
			}
			else {
				Vector3 distVector = (targetPosition - transform.position).normalized * currentDistanceToMove;
				transform.position += distVector;
			}
		}
	}
	
	public void Banner(CombatTileBehaviour ctb, Vector3 targetPosition) {
		currentTile = ctb;
		currentTile.BannerVisitor = this;
		this.targetPosition = targetPosition;
		placing = true;
		CombatSpawnManager.Instance.banners.Add(gameObject);
	}
	
	public void FinishedPhase() {
		CombatStepManager.Instance.FinishedPhase();
	}
}
