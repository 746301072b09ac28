using UnityEngine;

/// <summary>
/// Exposes a distance-check flag; the setter only stores the value.
/// </summary>
public class OptimizationScript : MonoBehaviour {
	
	private ItemsNHshoesGenerator GM;
	private PlayerInfo playerInfo;
	private bool alreadycheckedDistance; 
	
	public bool AlreadycheckedDistance {
		get {
			return this.alreadycheckedDistance;
		}
		set {
			alreadycheckedDistance = value;	
		}
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
