/*
 * Turns a pickup into collected resources once the player reaches it, then fades, destroys or
 * cools down the pickup. The component sits on a child of an object carrying SelectingItem.
 * Trigger callbacks switch distance checking on and off, and Update grants the reward when the
 * highlighted or last clicked item is within reach of the object tagged PlayerHorse, then sets
 * actualAction. LateUpdate runs actualAction as a small state machine: RunParticles leads to
 * FadeOut, FadeOut and hunting lead to Destroy, and water holes go to CoolDown until coolDownDays
 * pass. SetWaterHoleFromLoad feeds a saved collection day into that cooldown on the next Update.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CollectItem : MonoBehaviour {

	/// <summary>
	/// Chooses the treasure range in Update; customYield leaves minChest and maxChest as set in the
	/// inspector.
	/// </summary>
	public enum ChestYield {lowYield, medYield, highYield, customYield}
	public ChestYield chestYieldOption;
	/// <summary>
	/// Current step of the LateUpdate state machine; None does nothing.
	/// </summary>
	private Actions actualAction;
	private GameObject target;
	private GamePlay gamePlay;
	/// <summary>
	/// Alpha taken off per renderer on each FadeOut step.
	/// </summary>
	public float fadeFactorItems = 0.01f;
	private EventManager eventManager;	
	public bool collectingTriggered=false;
	/// <summary>
	/// True only while a collider tagged Player is inside this trigger; gates the whole reward
	/// check in Update.
	/// </summary>
	private bool checkdistanceToItem;
	/// <summary>
	/// Treasure bounds for the integer Random.Range, so minChest is inclusive and maxChest
	/// exclusive.
	/// </summary>
	public int minChest;
	public int maxChest;
	private int clickCounter=0;
	public int coolDownDays = 1;
	/// <summary>
	/// Day of the last water hole use; -1 means never, and the same value marks "no save data" in
	/// SetWaterHoleFromLoad.
	/// </summary>
	public int lastDayCollected = -1;
	private PlayerInfo player;
	private bool playParticle;
	/// <summary>
	/// Alpha shared by all renderers during FadeOut; it is set to 1 only when a CollectEffect
	/// starts, otherwise it starts at 0.
	/// </summary>
	private float fadevalue = 0f;
	private bool fadeoutItem;
	/// <summary>
	/// Once true the reward block is skipped, so each item pays out once; water holes never set it.
	/// </summary>
	private bool collected = false;
	private Transform parentObject;

	private LanguageHandler _languageHandler;

	bool particlesStopped = false;
	
	/// <summary>
	/// Holds a loaded day until Update copies it, together with isLoaded.
	/// </summary>
	private int dayCollectedFromSave = 0;
	private bool isLoaded = false;
	
	public enum Actions{
		RunParticles,
		FadeOut,
		Destroy,
		CoolDown,
		None
	}
	/// <summary>
	/// Caches the player horse and singletons, then after one second enables this object's collider
	/// if it is disabled.
	/// </summary>
	private IEnumerator Start(){				
				
		target = GameObject.FindGameObjectWithTag ("PlayerHorse");
		gamePlay = GamePlay.instance;
		player = PlayerInfo.instance;		
		actualAction = Actions.None;
		parentObject = this.transform.parent;

		yield return new WaitForSeconds(1f);
		
		// Matches the collider's runtime type name; collider types other than these four are left
		// as they are.
		switch(collider.GetType().ToString())
		{
		case "UnityEngine.BoxCollider":
			if(!GetComponent<BoxCollider>().enabled) {GetComponent<BoxCollider>().enabled = true;}
				break;
		case "UnityEngine.SphereCollider":
			if(!GetComponent<SphereCollider>().enabled) {GetComponent<SphereCollider>().enabled = true;}
				break;
		case "UnityEngine.CapsuleCollider":
			if(!GetComponent<CapsuleCollider>().enabled) {GetComponent<CapsuleCollider>().enabled = true;}
				break;
		case "UnityEngine.MeshCollider":
			if(!GetComponent<MeshCollider>().enabled) {GetComponent<MeshCollider>().enabled = true;}
				break;
		}
	}
	
	void Update(){
		
		// Looked up lazily, so the OptionsMenu object only has to exist by the first Update.
		if (_languageHandler == null)
		{
			_languageHandler = GameObject.Find("OptionsMenu").GetComponent<LanguageHandler>();
		}
		
		// Applying the saved day here puts a loaded water hole straight into CoolDown.
		if (isLoaded)
		{
			lastDayCollected = dayCollectedFromSave;
			actualAction = CollectItem.Actions.CoolDown;
			isLoaded = false;
		}

		if(checkdistanceToItem){
			
			CapsuleCollider capsuleCollider = GetComponent<CapsuleCollider>();

			if(capsuleCollider == null)
			{
				Debug.LogError("capsuleCollider is null: " + gameObject.name);
			}
			
			if (target == null) {
				Debug.LogWarning("target is null: " + gameObject.name + 
				                 " transform.parent.GetComponent<SelectingItem>().type: " +  
				                 transform.parent.GetComponent<SelectingItem>().type);
				target = GameObject.FindGameObjectWithTag ("PlayerHorse");
			}

			// Distance in the horizontal plane only, since the target's height is replaced by this
			// object's own y. Example: radius 0.5 gives a reach of 2 units.
			if(Vector3.Distance(transform.position,new Vector3(target.transform.position.x,transform.position.y,target.transform.position.z)) < (capsuleCollider.radius + 1.5f)){
				
				// collectingTriggered ends up false only while the player is heading towards an
				// item, so the reward runs only at the end of such a walk.
				if(!gamePlay.IsplayerTowardsItem){
							collectingTriggered = true;
				}
				else{
					collectingTriggered = false;
				}
				
				if(!collectingTriggered){
					// The item must be highlighted under the mouse or be the one last clicked.
					if(transform.parent.GetComponent<SelectingItem>().highlightItemIcon || gamePlay.lastSelectedItemGO == transform.parent){
							
						if(!collected){
							
							collectingTriggered = true;

							gamePlay.SwitchPlayerActionState(GamePlay.PlayerActionState.PickUpItem);
							gamePlay.IsplayerTowardsItem = false;
							// Each branch rolls an amount, adds it to the player, shows "+amount"
							// and plays a pickup sound; most also spawn a replacement item at this
							// position.
							switch(transform.parent.GetComponent<SelectingItem>().type){
							case SelectingItem.ItemType.Herbs:
						
								if(transform.parent.animation != null)
								{transform.parent.animation.CrossFade("MedicineCollectAnimation");}
								
								else
								{Debug.LogError("Medicine not found");}	
						
							// Integer Random.Range excludes the upper bound, hence tempMax + 1.
							// Example: statHealing 4 rolls 2..9; a roll of 5 with worldResources
							// 1.5 gives 7.5, rounded up to 8.
							int tempMin = player.statHealing / 2;
							int tempMax = 5 + player.statHealing;
							int herbs = Mathf.CeilToInt(Random.Range(tempMin, tempMax + 1) * OptionsMenu.Instance.worldResources);
							
							player.UpdateHerbs(herbs); 
							CollectMessage.instance.ShowCollectionMessage("+" + herbs, true, SelectingItem.ItemType.Herbs);
							if (GameObject.FindGameObjectWithTag("HUD").audio != null)
							{
								GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundPickupHerbs);
							}
							// spawn new item
							ItemsNHshoesGenerator.instance.SpawnItemInLocation(SelectingItem.ItemType.Herbs, transform.position);
							
							break;
							
							case SelectingItem.ItemType.Treasure:
								
								Debug.Log("OptionsMenu.instance.worldResources: " + OptionsMenu.Instance.worldResources);
								
								switch (chestYieldOption)
								{
									case ChestYield.lowYield:
									minChest = 150;
									maxChest = 300;
										break;
									
									case ChestYield.medYield:
									minChest = 301;
									maxChest = 500;
										break;
									
									case ChestYield.highYield:
									minChest = 501;
									maxChest = 800;
										break;
									
									case ChestYield.customYield:
										break;
								}
								
								// Example: lowYield rolls 150..299; with worldResources 1.5 a roll
								// of 201 gives 301.5, rounded up to 302.
								int valuables = Mathf.CeilToInt(UnityEngine.Random.Range(minChest, maxChest) * OptionsMenu.Instance.worldResources);
								player.UpdateValuables(valuables);	
								CollectMessage.instance.ShowCollectionMessage("+" + valuables, true, SelectingItem.ItemType.Treasure);
								if (GameObject.FindGameObjectWithTag("HUD").audio != null)
								{
									GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundPickupTreasure);
								}
							break;
							
							case SelectingItem.ItemType.Hunting:
							int tempHunting;
							int minHunting;
							int maxHunting;
								
						Debug.Log("OptionsMenu.instance.worldResources: " + OptionsMenu.Instance.worldResources);
							
							// Example: statSurvival 6 rolls 8..16; the cast truncates, so 9 with
							// worldResources 1.5 gives 13.
							minHunting = 5 + player.statSurvival / 2;
							maxHunting = 10 + player.statSurvival;
							tempHunting = (int)(Random.Range(minHunting, maxHunting + 1) * OptionsMenu.Instance.worldResources);
							player.UpdateMeat(tempHunting);	
							CollectMessage.instance.ShowCollectionMessage("+" + tempHunting, true, SelectingItem.ItemType.Hunting);
							if (GameObject.FindGameObjectWithTag("HUD").audio != null)
							{
								GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundPickupMeat);
							}
							// spawn new item
							ItemsNHshoesGenerator.instance.SpawnItemInLocation(SelectingItem.ItemType.Hunting, transform.position);
							
							break;
							
							case SelectingItem.ItemType.Wood:
							
							if(transform.parent.animation != null)
								{transform.parent.animation.CrossFade("MaterialChestOpens");}								
								else
								{Debug.LogError("Wood not found");}

						Debug.Log("OptionsMenu.instance.worldResources: " + OptionsMenu.Instance.worldResources);
							
						int tempWood;
						int minWood;
						int maxWood;
							
						minWood = 4;
						maxWood = 8;
							// Wood also scales by the player's WoodMultiplier before rounding up;
							// example 6 × 1 × 1.5 gives 9.
							tempWood = Mathf.CeilToInt(Random.Range(minWood, maxWood + 1) * player.WoodMultiplier * OptionsMenu.Instance.worldResources);
							player.UpdateWood(tempWood); 
							CollectMessage.instance.ShowCollectionMessage("+" + tempWood, true, SelectingItem.ItemType.Wood);
							if (GameObject.FindGameObjectWithTag("HUD").audio != null)
							{
								GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundPickupMaterials);
							}
							// spawn new item
							ItemsNHshoesGenerator.instance.SpawnItemInLocation(SelectingItem.ItemType.Wood, transform.position);
							
							break;
							
							case SelectingItem.ItemType.Metal:
							
							if(transform.parent.animation != null)
								{transform.parent.animation.CrossFade("MaterialChestOpens");}	
								
								else
								{Debug.LogError("Metal not found");}

							Debug.Log("OptionsMenu.instance.worldResources: " + OptionsMenu.Instance.worldResources);
							
							int tempMetal;
							int minMetal;
							int maxMetal;
							
							minMetal = 3;
							maxMetal = 6;
							// Metal rolls 3..6 and scales by MetalMultiplier the same way.
							tempMetal = Mathf.CeilToInt(Random.Range(minMetal, maxMetal + 1) * player.MetalMultiplier * OptionsMenu.Instance.worldResources);
							player.UpdateMetal(tempMetal); 
							CollectMessage.instance.ShowCollectionMessage("+" + tempMetal, true, SelectingItem.ItemType.Metal);
							if (GameObject.FindGameObjectWithTag("HUD").audio != null)
							{
								GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundPickupMaterials);
							}
							// spawn new item
							ItemsNHshoesGenerator.instance.SpawnItemInLocation(SelectingItem.ItemType.Metal, transform.position);
							
							break;
							
							case SelectingItem.ItemType.Rope:
							
							if(transform.parent.animation != null)
								{transform.parent.animation.CrossFade("MaterialChestOpens");}
								
								else
								{Debug.LogError("Rope not found");}

							Debug.Log("OptionsMenu.instance.worldResources: " + OptionsMenu.Instance.worldResources);
							
							int tempRope;
							int minRope;
							int maxRope;
							
							minRope = 2;
							maxRope = 4;
							// Rope rolls 2..4 with no player multiplier.
							tempRope = Mathf.CeilToInt(Random.Range(minRope, maxRope + 1) * OptionsMenu.Instance.worldResources);
							player.UpdateRope(tempRope); 
							CollectMessage.instance.ShowCollectionMessage("+" + tempRope, true, SelectingItem.ItemType.Rope);
							if (GameObject.FindGameObjectWithTag("HUD").audio != null)
							{
								GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundPickupMaterials);
							}
							// spawn new item
							ItemsNHshoesGenerator.instance.SpawnItemInLocation(SelectingItem.ItemType.Rope, transform.position);
							
							break;
							
							case SelectingItem.ItemType.Oil:
							
							if(transform.parent.animation != null)
								{transform.parent.animation.CrossFade("MaterialChestOpens");}
								
								else
								{Debug.LogError("Oil not found");}
							
							int tempOil;
							int minOil;
							int maxOil;
							
							minOil = 1;
							maxOil = 2;
							Debug.Log("OptionsMenu.instance.worldResources: " + OptionsMenu.Instance.worldResources);				
							// Oil rolls 1..2 with no player multiplier.
							tempOil = Mathf.CeilToInt(Random.Range(minOil, maxOil + 1) * OptionsMenu.Instance.worldResources);
							player.UpdateOil(tempOil); 
							CollectMessage.instance.ShowCollectionMessage("+" + tempOil, true, SelectingItem.ItemType.Oil);
							if (GameObject.FindGameObjectWithTag("HUD").audio != null)
							{
								GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundPickupMaterials);
							}
							// spawn new item
							ItemsNHshoesGenerator.instance.SpawnItemInLocation(SelectingItem.ItemType.Oil, transform.position);
							
							break;

							case SelectingItem.ItemType.WaterHole:

							// Starts the cooldown that LateUpdate checks against coolDownDays.
							lastDayCollected = player.DaysPassed;
								
								int refillMoves = 0;
								// Example: statScouting 3 and ExtraMovement 2 give 25; with 10
								// moves left refillMoves is 15, movesLeft becomes 26 and the
								// message shows +15.
								int maxMoves = 20 + PlayerInfo.instance.statScouting + PlayerInfo.instance.ExtraMovement;

								refillMoves = maxMoves - player.movesLeft;
								GamePlay.instance.SwitchPlayerActionState(GamePlay.PlayerActionState.Move);
								
								gamePlay.lastSelectedItem = null;
								gamePlay.IsplayerTowardsItem = false;
								target.GetComponent<CharacterMoveNavMesh>().StopPlayer();
							
								player.movesLeft += (refillMoves + 1);								
							
							CollectMessage.instance.ShowCollectionMessage("+" + refillMoves, true, SelectingItem.ItemType.WaterHole);
								if (GameObject.FindGameObjectWithTag("HUD").audio != null)
								{
									GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundPickupWaterhole);
								}
							PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Daily moves have been fully replenished at the watering hole", LanguagesSupported.en, false));
							break;
							
							default:
							
							Debug.LogError("What are u collecting??: " + transform.parent.GetComponent<SelectingItem>().type);
							
							break;
							}

							// Water holes stay collectable so they can be used again after the
							// cooldown.
							if(transform.parent.GetComponent<SelectingItem>().type != SelectingItem.ItemType.WaterHole){
							collected = true;
							}
							
							// Ends the pickup for every type: movement state back to Move,
							// selection cleared and the horse stopped.
							player.UpdatePlayerStats();
							GamePlay.instance.SwitchPlayerActionState(GamePlay.PlayerActionState.Move);
							
							gamePlay.lastSelectedItem = null;
							gamePlay.IsplayerTowardsItem = false;
							target.GetComponent<CharacterMoveNavMesh>().StopPlayer();
							gamePlay.IsItemHovered = false;							
			
							// Hunting skips particles and fading and goes straight to Destroy.
							if(transform.parent.GetComponent<SelectingItem>().type == SelectingItem.ItemType.WaterHole){
								actualAction = Actions.CoolDown;
							}
							else if(transform.parent.GetComponent<SelectingItem>().type != SelectingItem.ItemType.Hunting){
								actualAction = Actions.RunParticles;														
							}
							else{
								actualAction = Actions.Destroy;
								
							}
							
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Runs the step chosen in Update; each case advances actualAction itself.
	/// </summary>
	void LateUpdate(){
		
		switch(actualAction){
		case Actions.CoolDown:
			// Set on every frame so the item cannot be selected while the cooldown lasts.
			transform.parent.GetComponent<SelectingItem>().selectable = false;
			// With coolDownDays 1, collecting on day 4 unlocks on day 5.
			if(Mathf.Abs(player.DaysPassed - lastDayCollected) >= coolDownDays){
				transform.parent.GetComponent<SelectingItem>().selectable = true;
				// Re-enables the parent collider that SelectingItem disables when the mouse leaves
				// an unselectable item.
				transform.parent.GetComponent<Collider>().enabled = true;
				actualAction = Actions.None;
				collectingTriggered = false;
			}
			break;
		case Actions.RunParticles:			
			if(transform.parent.GetComponent<HighlightableObject>() != null){
				transform.parent.GetComponent<HighlightableObject>().ReinitMaterials();
				transform.parent.GetComponent<HighlightableObject>().Die();				
			}
			
			// Herbs and Medicine follow the animation path in the two branches below instead of
			// particles.
			if(transform.parent.GetComponent<SelectingItem>().type != SelectingItem.ItemType.Medicine && transform.parent.GetComponent<SelectingItem>().type != SelectingItem.ItemType.Herbs)
				{
			// Starts CollectEffect and stops IdleEffect along with any legacy emitter;
			// playParticle keeps this from running again until fadeoutItem is set.
			if(!playParticle){
				ParticleSystem[] collectEffects = transform.parent.parent.GetComponentsInChildren<ParticleSystem>();			
				
				foreach(ParticleSystem pS in collectEffects){					
					if(pS.transform.name == "CollectEffect"){
						
						Debug.Log("CollectEffect");
						playParticle = true;
						fadevalue = 1.0f;
						pS.Play();
					}
					else if(pS.transform.name == "IdleEffect"){
						
						Debug.Log("IdleEffect");
						pS.Stop();
						if(transform.parent.parent.GetComponentInChildren<ParticleEmitter>() != null)										
							transform.parent.parent.GetComponentInChildren<ParticleEmitter>().emit = false;
					}
					
				}
			}
			
			if(!fadeoutItem){
				ParticleSystem[] particleSystem = transform.parent.parent.GetComponentsInChildren<ParticleSystem>();
				foreach(ParticleSystem pSCollect in particleSystem){
					
					// The item may fade once any non-idle particle system, such as a finished
					// CollectEffect, is not playing.
					if(!pSCollect.isPlaying && pSCollect.transform.name != "IdleEffect"){
						playParticle = false;
						fadeoutItem = true;
						break;
					}
				}
			}
			}
			else if(!particlesStopped){
				ParticleSystem[] particleSystem = transform.parent.parent.GetComponentsInChildren<ParticleSystem>();
				foreach(ParticleSystem pSCollect in particleSystem){
					if(pSCollect.transform.name == "IdleEffect"){
						pSCollect.Stop();
						particlesStopped = true;
					}
				}
			}
			else if(!transform.parent.GetComponent<Animation>().isPlaying){
				playParticle = false;
				fadeoutItem = true;
			}
			
			// Moves on to FadeOut on the frame the particle or animation wait ends.
			if(fadeoutItem){
				actualAction = Actions.FadeOut;				
			}
			break;
		case Actions.FadeOut:
			
			// Material pickups fade every renderer under the grandparent; other types fade only
			// the parent's renderer.
			if(transform.parent.GetComponent<SelectingItem>().type == SelectingItem.ItemType.Wood ||
			   transform.parent.GetComponent<SelectingItem>().type == SelectingItem.ItemType.Rope ||
			   transform.parent.GetComponent<SelectingItem>().type == SelectingItem.ItemType.Oil ||
			   transform.parent.GetComponent<SelectingItem>().type == SelectingItem.ItemType.Metal
			   ){
				
				Renderer[] meshes = transform.parent.parent.GetComponentsInChildren<Renderer>();
				
				
				bool colorFadeIsDone = true;
				foreach(Renderer mesh in meshes){
					
					if(mesh.material.HasProperty("_Color")){
						
						// fadevalue drops once per faded renderer, so with three renderers alpha
						// falls by 0.03 a frame and each renderer gets a slightly lower value.
						mesh.material.color = new Color(mesh.material.color.r, mesh.material.color.g, mesh.material.color.b,fadevalue-=fadeFactorItems);
					}
					else{
						continue;
					}
					
					// Renderers without _Color are skipped and do not hold back colorFadeIsDone.
					if(mesh.material.color.a <= 0){
						fadeoutItem = false;
					}
					else{
						colorFadeIsDone = false;
					}
				}
				
				// Destroy the object after the fade has finished
				if(colorFadeIsDone){
					actualAction = Actions.Destroy;
					
				}
			}
			else{
				// If fadevalue is still 0 here, the first step gives -0.01 and the next check goes
				// straight to Destroy.
				transform.parent.renderer.material.color = new Color(transform.parent.renderer.material.color.r, transform.parent.renderer.material.color.g, transform.parent.renderer.material.color.b,fadevalue-=fadeFactorItems);
				
				if(transform.parent.renderer.material.color.a <= 0){
					fadeoutItem = false;
					
					actualAction = Actions.Destroy;
				}
			}
			break;
		case Actions.Destroy:
			
			// Get the last place to destroy the escencial object without any colliders
			// and the particles still in the scene
			Transform lastParent = transform.parent;
			// Climbs to the highest ancestor below an object named Pickups, or to the scene root
			// if none, so the whole pickup is removed.
			while(true){
				if(lastParent.parent != null && lastParent.parent.name != "Pickups"){
					lastParent = lastParent.parent;
					continue;
				}
				else{
					break;
				}
			}
			
			// Hack for the boar
			if(transform.parent.GetComponent<SelectingItem>().type == SelectingItem.ItemType.Hunting){	
				StartCoroutine(DestroyBoar(lastParent));
			}
			else{
				StartCoroutine(DestroyAfterIdleParticle(lastParent));
			}
			
			break;
		}
	}

	/// <summary>
	/// Stops the first particle system found, then waits 0.5 seconds plus its duration so the
	/// particles can finish before destruction.
	/// </summary>
	private IEnumerator DestroyAfterIdleParticle(Transform lastParent){
		
		lastParent.GetComponentInChildren<ParticleSystem>().Stop();
		yield return new WaitForSeconds(0.5f + lastParent.GetComponentInChildren<ParticleSystem>().duration);
		Destroy(lastParent.gameObject);
	}

	/// <summary>
	/// Called with a saved water hole day; values of -1 or less mean not collected and are ignored.
	/// </summary>
	public void SetWaterHoleFromLoad(int lastDaySelected)
	{
		if (lastDaySelected>-1)
		{
			dayCollectedFromSave = lastDaySelected;
			isLoaded = true;
		}
	}
	
	/// <summary>
	/// Stops the boar's navigation and plays its Death animation before the same particle wait and
	/// destruction.
	/// </summary>
	private IEnumerator DestroyBoar(Transform parent){
		parent.GetComponent<AIMoveNavMesh>().StopPlayer();
		parent.animation.CrossFade("Death");
		parent.GetComponentInChildren<ParticleSystem>().Stop();
		yield return new WaitForSeconds(0.5f + parent.GetComponentInChildren<ParticleSystem>().duration);
		Destroy(parent.gameObject);
	}
	
	/// <summary>
	/// Uses tag Player for the trigger, while the distance check measures to the object tagged
	/// PlayerHorse.
	/// </summary>
	void OnTriggerEnter(Collider collision) {
		if (collision.tag == "Player")
		{
			Debug.Log("TRIGGER ITEM ");
			checkdistanceToItem = true;
		}
	}
	
	void OnTriggerExit(Collider collision) {
		if (collision.tag == "Player")
		{
			checkdistanceToItem = false;
			Debug.Log("LEAVING ITEM");
		}
	}
}
