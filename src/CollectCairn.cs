/*
 * Tracks one cairn of a cartography goal group. Once the player's collider enters its trigger,
 * Update checks each frame whether the player horse is close enough and the player is heading to
 * this item. On a pick-up it raises a per-group progress counter in GamePlay.FunctionDict, grants
 * 10 experience and starts, advances or finishes the goal through GoalManager. Update then sets
 * collected, and LateUpdate runs Collect once to swap particle effects, unmark the item and return
 * the player to moving.
 */
using UnityEngine;

public class CollectCairn : MonoBehaviour {
	
	/// <summary>
	/// Names the cairn group; it keys the shared progress counter as "CartographyProgress" plus
	/// group and is translated into the goal title.
	/// </summary>
	public string group;
	/// <summary>
	/// Number of cairns in the group; a counter equal to it selects the consolidation goal text.
	/// </summary>
	public int count;
	private GameObject target;
	private GamePlay gamePlay;
	private GoalManager goalManager;
	/// <summary>
	/// Recomputed on every in-range frame from IsplayerTowardsItem, then set again when the pick-up
	/// runs; it only gates checks within the same frame.
	/// </summary>
	private bool collectingTriggered; 
	private bool canBeSelected = true;
	/// <summary>
	/// True between the player's trigger enter and exit; Update does nothing while it is false.
	/// </summary>
	private bool checkdistanceToItem;
	private int clickCounter;
	private PlayerInfo player;
	/// <summary>
	/// Set when Collect plays a stopped particle system, so later Collect calls skip the particle
	/// loop.
	/// </summary>
	private bool playParticle;
	private float fadevalue;
	private bool fadeoutItem;
	/// <summary>
	/// collected means the pick-up is done, set by Update or Disable; didCollection means Collect
	/// has run; LateUpdate uses both to call Collect exactly once.
	/// </summary>
	private bool collected;
	private bool didCollection;
	
	/// <summary>
	/// Only assignments through this property are logged; Update and Disable write the field
	/// directly.
	/// </summary>
	public bool Collected {
		get {
			return this.collected;
		}
		set {
			collected = value;
			Debug.Log("Cairn was collected: " + collected);
		}
	}
	
	// Use this for initialization
	void Start () {		
		// FindGameObjectWithTag gives null if no horse exists yet; Update looks it up again in
		// that case.
		target = GameObject.FindGameObjectWithTag("PlayerHorse");
		gamePlay = GamePlay.instance;
		player = PlayerInfo.instance;
		goalManager = GameObject.Find("WorldManager").GetComponent<GoalManager>();
		
		// Starts only the system named IdleEffect, searched under the grandparent, and only for an
		// uncollected cairn whose parent SelectingItem is selectable.
		if (!collected && 
		    transform.parent.GetComponent<SelectingItem>().selectable == true)
		{
			foreach (ParticleSystem particle in transform.parent.parent
			    .GetComponentsInChildren<ParticleSystem>())
			{
				if (particle.transform.name == "IdleEffect")
					particle.Play();
			}
		}
	}
	
	// Update is called once per frame
	void Update () {	
		if (checkdistanceToItem)
		{	
			CapsuleCollider cc = GetComponent<CapsuleCollider>();
			
			// Covers a horse that appeared after Start.
			if (target == null)
			{
				target = GameObject.FindGameObjectWithTag("PlayerHorse");
			}
			// The capsule radius is shrunk by 0.2, so the horse must be well inside it: with
			// radius 1.5 the distance must be under 1.3.
			if (Vector3.Distance(transform.position,target.transform.position) < 
			    cc.radius - 0.2f)
			{                     
				// Net effect: the pick-up below can run only while GamePlay reports the player
				// moving towards an item.
				if (gamePlay.IsplayerTowardsItem == false)	
					collectingTriggered = true;		
				else
					collectingTriggered = false;
				
				if (!collectingTriggered)
				{		
					// The item must also be highlighted or be GamePlay's last selected item, so
					// passing near another cairn does not pick it up.
					if(transform.parent.GetComponent<SelectingItem>().highlightItemIcon == true ||
					   gamePlay.lastSelectedItemGO == transform.parent)
					{
						// Once Collect has run, later frames in range skip the whole pick-up.
						if (!didCollection)
						{
							collectingTriggered = true;
							gamePlay.SwitchPlayerActionState(GamePlay.PlayerActionState.PickUpItem);
							// Clearing this flag also makes the check above fail on following
							// frames.
							gamePlay.IsplayerTowardsItem = false;
							int currProgress = 0;
							
							// The counter is shared by every cairn with the same group; the first
							// pick-up creates it at 1. With count 5, the third cairn reads 2,
							// stores 3 and uses 3 below.
							if (gamePlay.FunctionDict.ContainsKey("CartographyProgress"+group))
							{
								currProgress = gamePlay.FunctionDict["CartographyProgress"+group] = 
									gamePlay.FunctionDict["CartographyProgress"+group] + 1;
							}
							else
							{
								gamePlay.FunctionDict.Add("CartographyProgress"+group, 1);
								currProgress = 1;
							}
							
							
							player.UpdateExperience(10);
							
							// The first cairn starts the goal, the cairn that makes the counter
							// equal count posts the consolidation text, and any other posts
							// progress. With count 1 the first branch is taken, so the
							// consolidation text is not posted.
							if (currProgress == 1)
							{
								// Arguments are four titles, four descriptions in en, es, de and
								// custom order, then the status; the counter, count and the word "
								// cairns" are appended untranslated.
								goalManager.UpdateGoal(
									LanguageHandler.Instance.ShowTranslationNoOptimization
										("Chart the ", LanguagesSupported.en) +
										LanguageHandler.Instance.ShowTranslationNoOptimization
										(group, LanguagesSupported.en),
									
									LanguageHandler.Instance.ShowTranslationNoOptimization
										("Chart the ", LanguagesSupported.es) +
									LanguageHandler.Instance.ShowTranslationNoOptimization
										(group, LanguagesSupported.es),
									
									LanguageHandler.Instance.ShowTranslationNoOptimization
										("Chart the ", LanguagesSupported.de) +
										LanguageHandler.Instance.ShowTranslationNoOptimization
										(group, LanguagesSupported.de),
									
									LanguageHandler.Instance.ShowTranslationNoOptimization
										("Chart the ", LanguagesSupported.custom) +
										LanguageHandler.Instance.ShowTranslationNoOptimization
										(group, LanguagesSupported.custom),
									
									
									LanguageHandler.Instance.ShowTranslationNoOptimization
										("Discovered ", LanguagesSupported.en) +
									currProgress.ToString() +
									LanguageHandler.Instance.ShowTranslationNoOptimization
										(" out of ", LanguagesSupported.en) +
									count + " cairns",
									
									LanguageHandler.Instance.ShowTranslationNoOptimization
										("Discovered ", LanguagesSupported.es) +
									currProgress.ToString() +
									LanguageHandler.Instance.ShowTranslationNoOptimization
										(" out of ", LanguagesSupported.es) +
									count + " cairns",
									
									LanguageHandler.Instance.ShowTranslationNoOptimization
										("Discovered ", LanguagesSupported.de) +
									currProgress.ToString() +
									LanguageHandler.Instance.ShowTranslationNoOptimization
										(" out of ", LanguagesSupported.de) +
									count + " cairns",
									
									LanguageHandler.Instance.ShowTranslationNoOptimization
										("Discovered ", LanguagesSupported.custom) +
									currProgress.ToString() +
									LanguageHandler.Instance.ShowTranslationNoOptimization
										(" out of ", LanguagesSupported.custom) +
									count + " cairns",
									GoalStatus.Started);
							}
							else if (currProgress == count)
							{
								goalManager.UpdateGoal(
									LanguageHandler.Instance.ShowTranslationNoOptimization
										("Chart the ", LanguagesSupported.en) +
									LanguageHandler.Instance.ShowTranslationNoOptimization
										(group, LanguagesSupported.en),
									
									LanguageHandler.Instance.ShowTranslationNoOptimization
										("Chart the ", LanguagesSupported.es) +
										LanguageHandler.Instance.ShowTranslationNoOptimization
										(group, LanguagesSupported.es),
									
									LanguageHandler.Instance.ShowTranslationNoOptimization
										("Chart the ", LanguagesSupported.de) +
										LanguageHandler.Instance.ShowTranslationNoOptimization
										(group, LanguagesSupported.de),
									
									LanguageHandler.Instance.ShowTranslationNoOptimization
										("Chart the ", LanguagesSupported.custom) +
										LanguageHandler.Instance.ShowTranslationNoOptimization
										(group, LanguagesSupported.custom),
									
									LanguageHandler.Instance.ShowTranslationNoOptimization
										("Consolidate your maps of the ", LanguagesSupported.en) +
									LanguageHandler.Instance.ShowTranslationNoOptimization
										(group, LanguagesSupported.en) +
									LanguageHandler.Instance.ShowTranslationNoOptimization
										(" when you make camp.", LanguagesSupported.en),
									
									LanguageHandler.Instance.ShowTranslationNoOptimization
										("Consolidate your maps of the ", LanguagesSupported.es) +
										LanguageHandler.Instance.ShowTranslationNoOptimization
										(group, LanguagesSupported.es) +
										LanguageHandler.Instance.ShowTranslationNoOptimization
										(" when you make camp.", LanguagesSupported.es),
									
									LanguageHandler.Instance.ShowTranslationNoOptimization
										("Consolidate your maps of the ", LanguagesSupported.de) +
										LanguageHandler.Instance.ShowTranslationNoOptimization
										(group, LanguagesSupported.de) +
										LanguageHandler.Instance.ShowTranslationNoOptimization
										(" when you make camp.", LanguagesSupported.de),
									
									LanguageHandler.Instance.ShowTranslationNoOptimization
										("Consolidate your maps of the ", LanguagesSupported.custom) +
										LanguageHandler.Instance.ShowTranslationNoOptimization
										(group, LanguagesSupported.custom) +
										LanguageHandler.Instance.ShowTranslationNoOptimization
										(" when you make camp.", LanguagesSupported.custom),
									
									
									GoalStatus.Updated);
								Debug.LogError(LanguageHandler.Instance.ShowTranslationNoOptimization
										("Consolidate your maps of the ", LanguagesSupported.es));
								// The task key is the untranslated English phrase plus the group
								// name.
								PlayerInfo.instance.ListContextualTask.Add("Consolidate your maps of the "+group, true);
							}
							else
							{
								goalManager.UpdateGoal(
									LanguageHandler.Instance.ShowTranslationNoOptimization
										("Chart the ", LanguagesSupported.en) +
									LanguageHandler.Instance.ShowTranslationNoOptimization
										(group, LanguagesSupported.en),
									
									LanguageHandler.Instance.ShowTranslationNoOptimization
										("Chart the ", LanguagesSupported.es) +
										LanguageHandler.Instance.ShowTranslationNoOptimization
										(group, LanguagesSupported.es),
									
									LanguageHandler.Instance.ShowTranslationNoOptimization
										("Chart the ", LanguagesSupported.de) +
										LanguageHandler.Instance.ShowTranslationNoOptimization
										(group, LanguagesSupported.de),
									
									LanguageHandler.Instance.ShowTranslationNoOptimization
										("Chart the ", LanguagesSupported.custom) +
										LanguageHandler.Instance.ShowTranslationNoOptimization
										(group, LanguagesSupported.custom),
									
									LanguageHandler.Instance.ShowTranslationNoOptimization
										("Discovered ", LanguagesSupported.en) +
									currProgress.ToString() +
									LanguageHandler.Instance.ShowTranslationNoOptimization
										(" out of ", LanguagesSupported.en) +
									count + " cairns",
									
									LanguageHandler.Instance.ShowTranslationNoOptimization
										("Discovered ", LanguagesSupported.es) +
									currProgress.ToString() +
									LanguageHandler.Instance.ShowTranslationNoOptimization
										(" out of ", LanguagesSupported.es) +
									count + " cairns",
									
									LanguageHandler.Instance.ShowTranslationNoOptimization
										("Discovered ", LanguagesSupported.de) +
									currProgress.ToString() +
									LanguageHandler.Instance.ShowTranslationNoOptimization
										(" out of ", LanguagesSupported.de) +
									count + " cairns",
									
									LanguageHandler.Instance.ShowTranslationNoOptimization
										("Discovered ", LanguagesSupported.custom) +
									currProgress.ToString() +
									LanguageHandler.Instance.ShowTranslationNoOptimization
										(" out of ", LanguagesSupported.custom) +
									count + " cairns",
									GoalStatus.Updated);
							}
							
							// LateUpdate sees this in the same frame and runs Collect.
							collected = true;
						}
					}	
				}
			}	
		}
	}
	
	/// <summary>
	/// Runs Collect once after collected is set, whether by Update or by Disable.
	/// </summary>
	void LateUpdate() {
		if (collected && !didCollection)
			Collect();
	}
	
	
   /// <summary>
   /// Only a collider tagged Player arms the check, while the distance is measured to the
   /// PlayerHorse object.
   /// </summary>
   void OnTriggerEnter(Collider collision)    //ANCHOR OnTriggerEnter INTO TRIGGERZONE
   {
		if (collision.tag == "Player")
		{
			Debug.Log("TRIGGER CAIRN");
			checkdistanceToItem = true;
			
		}
	}
	
	/// <summary>
	/// Disarms the distance check, so leaving the trigger stops any pending pick-up.
	/// </summary>
	void OnTriggerExit(Collider collision)
   	{
		if (collision.tag == "Player")
		{
			checkdistanceToItem = false;
			Debug.Log ("LEAVING CAIRN");
		}
	}
	
	/// <summary>
	/// On its first call, plays every stopped particle system under the grandparent and stops a
	/// running IdleEffect. On each call it makes the item unselectable, marks its map marker
	/// deleted, returns the player to Move and clears GamePlay's selection and hover state.
	/// </summary>
	public void Collect() {	
			
		ParticleSystem[] particles = transform.parent.parent
			    .GetComponentsInChildren<ParticleSystem>();
		
		if (!playParticle) {
			foreach (ParticleSystem particle in particles)
			{
				// A stopped system is started; a running one is stopped only if it is the idle
				// effect, so the collection effects replace the idle loop.
				if (!particle.isPlaying) 
				{
					playParticle = true;
					fadevalue = 1f;
					particle.Play();
				}
				else
				{
					if (particle.transform.name == "IdleEffect")
						particle.Stop();
				}
			}
		}
			transform.parent.GetComponent<SelectingItem>().selectable = false;
			
			transform.parent.parent.GetComponent<MarkerInfo>().DeletedFromMap = true;
				
			GamePlay.instance.SwitchPlayerActionState(GamePlay.PlayerActionState.Move);
			gamePlay.lastSelectedItem = null;
			gamePlay.IsplayerTowardsItem = false;
			Debug.Log("gamePlay.IsItemHovered = false");
			gamePlay.IsItemHovered = false;
		
			// Stops LateUpdate from calling Collect again.
			didCollection = true;
	}
	
	/// <summary>
	/// Marks the cairn collected without progress, experience or goal updates, stops every particle
	/// system with emission off, and makes the item unselectable. Because didCollection is still
	/// false, the next LateUpdate still calls Collect.
	/// </summary>
	public void Disable()
	{
		collected = true;
		foreach (ParticleSystem particle in transform.parent.parent
			    .GetComponentsInChildren<ParticleSystem>())
			{
				particle.Stop();
				particle.enableEmission = false;
			}
		
		transform.parent.GetComponent<SelectingItem>().selectable = false;		
	}
}
