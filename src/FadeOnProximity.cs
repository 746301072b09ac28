using UnityEngine;

/// <summary>
/// Fades trees within detectionRadius every frame, reading them by the "tree" tag.
/// </summary>
public class FadeOnProximity : MonoBehaviour {
	private float fadevalue= 1.0f;
	public float fadeFactor = 0.0001f;
	public float minFadeValue = 0.2f;
   	public float detectionRadius;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		Collider[] hitColliders = Physics.OverlapSphere (transform.position, detectionRadius);
		foreach (Collider hitcolliders in hitColliders) {
			Debug.Log("Fading out materials0: "+hitcolliders.tag);
			if(hitcolliders.tag == "tree"){
				Debug.Log ("Fading out materials1: ");
				foreach (Material treemats in hitcolliders.renderer.materials){
					// fadevalue is decreased by fadeFactor for every material on every frame and
					// is clamped to minFadeValue. For example, 0.0001 per
					// material makes it reach 0.2 after 8000 decrements.
					fadevalue = Mathf.Max(minFadeValue, fadevalue - fadeFactor);
					treemats.color = new Color(treemats.color.r , treemats.color.g , treemats.color.b ,fadevalue);
					
				}		
			}
		}
	}
}
