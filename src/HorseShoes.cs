/*
 * Fades out a horseshoe once a collider tagged "Player" enters its trigger. The hit sets a flag,
 * and each later Update lowers the material alpha by a rate chosen from where the "PlayerHorse"
 * object is: the free-move rate if its PlayerNavMesh reports a free-move area, otherwise the rate
 * for PlayerInfo's current terrain.
 */
using UnityEngine;

public class HorseShoes : MonoBehaviour {

	public	int	id;
	
	GameObject player;

	/// <summary>
	/// These are per-frame alpha steps, so fade time depends on frame rate: at 0.05 an opaque shoe
	/// clears in 20 frames.
	/// </summary>
	public float freemoveFadeoutFactor = 0.05f;
	public float pavementFadeoutFactor = 0.02f;
	public float shoreFadeoutFactor = 0.02f;
	public float rockFadeoutFactor = 0.05f;
	public float greenAreaFadeoutFactor = 0.03f;
	public float pathFadeoutFactor = 0.01f;
	
	bool fadeoutNdestroy = false;
	
	private bool	visible = true;
	public bool Visible {
		get {
			return visible;
		}
		set {
			visible = value; 
		}
	}
	
	// Use this for initialization
	void Start () {
		visible = true;
		player = GameObject.FindGameObjectWithTag ("PlayerHorse");
	}
	
	// Update is called once per frame
	void Update () {
		if (player == null)
		{
			player = GameObject.FindGameObjectWithTag ("PlayerHorse");
			Debug.LogError("PlayerHorse is null");
		}
		
		if (fadeoutNdestroy){
			FadeOutObject();
		}
	}
	
	/// <summary>
	/// The parameter hides the player field and tests the entering collider, tagged "Player", not
	/// the stored "PlayerHorse" object.
	/// </summary>
	void OnTriggerEnter(Collider player) {
		
		if(player.tag == "Player")
		{
			fadeoutNdestroy = true;
			visible = false;
		}
		
	}
	
	private void FadeOutObject() {
		
		float fadeoutFactor = 0f;
		
		
		if(player.GetComponent<PlayerNavMesh>().IsInFreeMoveArea)
		{
			fadeoutFactor = freemoveFadeoutFactor;
		}
		else
		{
			
			switch(PlayerInfo.instance.actualTerrain) {
				
			case ItemsNHshoesGenerator.TerrainType.Rock:
				fadeoutFactor  = rockFadeoutFactor ;
				break;
			
			case ItemsNHshoesGenerator.TerrainType.Path:
				fadeoutFactor = pathFadeoutFactor ;
				break;
			
			case ItemsNHshoesGenerator.TerrainType.Pavement:
				fadeoutFactor = pavementFadeoutFactor ;
				break;
				
			case ItemsNHshoesGenerator.TerrainType.Shore:
				fadeoutFactor = shoreFadeoutFactor;
				break;
			
			case ItemsNHshoesGenerator.TerrainType.GreenArea:
				fadeoutFactor = greenAreaFadeoutFactor;
				break;
			default:
				
				fadeoutFactor = pavementFadeoutFactor ;
				break;
			
			}
		}
		
		// Alpha is checked before subtracting, so 0.03 steps from 1.0 stop near -0.02 rather than
		// exactly at zero.
		if (renderer.material.color.a > 0f) {
			renderer.material.color = new Color (renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, renderer.material.color.a - fadeoutFactor);

		} 
	}
}
