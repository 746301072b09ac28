/*
 * Represents a burning hex. AssignStats sets its duration, resets generation to 0 and registers it
 * as the current tile's FireVisitor. StartDestruction removes it from the spawn manager's list and
 * from the tile, and turns off particle emission so the flames fade out. Update then destroys the
 * object once destroyTime seconds have passed.
 */
using UnityEngine;


public class soFire : GameProp {

	[HideInInspector]
	public int duration;
	public int generation;
	
	public bool hasSpread;

	public float destroyTime;
	private float destroyStart;
	private bool toBeDestroyed;

	
	void Start()
	{
		
	}
	
	void Update()
	{

		if(toBeDestroyed)
		{
			if(destroyStart + destroyTime < Time.time)
			{
				Destroy(gameObject);
			}
		}
	}
	
	public void AssignStats(int duration)
	{
		this.duration = duration;
		generation = 0;
		
		currentTile = getCurrentTile();
		currentTile.FireVisitor = this;
	}
	
	public void StartDestruction()
	{
		CombatSpawnManager.Instance.fires.Remove(gameObject);
		currentTile.FireVisitor = null;
		currentTile = null;
		toBeDestroyed = true;
		destroyStart = Time.time;

		for(int i = 0; i < transform.childCount; i ++)
		{
			if(transform.GetChild(i).GetComponent<ParticleSystem>() != null)
			{
				transform.GetChild(i).GetComponent<ParticleSystem>().enableEmission = false;
			}
		}
	}
	
}
