/*
 * Keeps one object alive across scene loads to carry combat setup and results between the map and
 * battle scenes. ChangeToCombat records the battle settings, sets enemy morale and copies the
 * chosen followers. It then hides the current scene by parenting its root objects under this
 * object before the battle scene loads. WonCombat or LostCombat copy the combat inventory back and
 * load EmptyScene, where OnLevelWasLoaded restores the stored objects. ClearCombatData resets the
 * per-battle lists and flags once the results have been read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

//script used to transit to and perist info between levels.

public class SceneTransitionManager : MonoBehaviour 
{
	public List<Follower> followerchars;

	public List<soStrategyCharacter> combatchars;

	public List<EnemySwitchInfo> enemychars;

	public List<InventoryItemStack> equippeditems;

	public List<Follower> deadFollowers;

	public int medicine;

	public string xmlName;

	public bool aiStarts;

    /// <summary>
    /// ChangeToCombat adds one entry per follower sent into combat; entries build up across calls
    /// until ClearCombatData empties the list.
    /// </summary>
    public List<FollowerEquipmentLost> equipmentLostList;

    /// <summary>
    /// UpdateInventory sets this only when the first cannon of the combat is dead; ClearCombatData
    /// resets it.
    /// </summary>
    public bool cannonWasDestroyed;

	bool postProcessing;
    bool combatVictory;
    bool combatFinished;
	bool combatInitiated;
	string victoryCondition;
	bool unprepared;
	string combatIDTag;
	CombatVictoryType combatVictoryType;
	
	public bool cheatCodes;
	
    	public bool CombatVictory
		{
			get{return combatVictory;}
		}

    	public bool CombatFinished
		{
			get{return combatFinished;}
			set{combatFinished = value;}
		}

    	public string CombatIDTag
		{
			get{return combatIDTag;}
			set{combatIDTag = value;}
		}

    	public CombatVictoryType CombatVictoryType
		{
			get{return combatVictoryType;}
			set{combatVictoryType = value;}
		}

    	public bool Unprepared
		{
			get{return unprepared;}
		}

    	public string VictoryCondition
		{
			get{return victoryCondition;}
		}

    	public bool CombatInitiated
		{
			get{return combatInitiated;}
			set{combatInitiated = value;}
		}

	/// <summary>
	/// Every list is created here rather than in Start because Awake runs before any Start, so
	/// other objects' Start methods find the lists non-null.
	/// </summary>
	void Awake()
	{
		followerchars = new List<Follower>();
		combatchars = new List<soStrategyCharacter>();
		enemychars = new List<EnemySwitchInfo>();
		deadFollowers = new List<Follower>();
		equippeditems = new List<InventoryItemStack>();
		equipmentLostList = new List<FollowerEquipmentLost>();
		combatVictory = false;
		postProcessing = true;
		cannonWasDestroyed = false;
		combatIDTag = string.Empty;
	}
	// Use this for initialization
	void Start () 
	{
		transform.position = Vector3.zero;
		// The object survives scene loads. The tag check below removes any extra copy, such as one
		// placed in a later scene, because that copy finds itself plus the surviving one.
		DontDestroyOnLoad(gameObject);

		//a check
		if (GameObject.FindGameObjectsWithTag("SceneTransitionManager").Length > 1)
		{
			Destroy(this.gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Debug shortcuts that work only when cheatCodes is set: Home ends the current battle as a
		// win and End as a loss.
		if(cheatCodes)
		{
			if(Input.GetKeyDown(KeyCode.Home))
			{
				WonCombat();	
			}
			else if(Input.GetKeyDown(KeyCode.End))
			{
				LostCombat();	
			}
		}
	}

    /// <summary>
    /// enemychars must already be filled before this call, because morale is computed from it.
    /// followerchars becomes a copy of selectedFollowers, so later changes to the caller's list do
    /// not reach the battle.
    /// </summary>
    public void ChangeToCombat(string xmlName, string victory, bool AIMovesFirst, string scenename, List<Follower> selectedFollowers, bool unprepared)
    {
		victoryCondition = victory;
        this.xmlName = xmlName;
        aiStarts = AIMovesFirst;
		this.unprepared = unprepared;

		followerchars.Clear();
		combatchars.Clear();
		combatInitiated = true;

		PlayerInfo playerInfo = PlayerInfo.instance;
		// This assigns the player's list itself, not a copy, so the Clear and Add calls in
		// UpdateInventory act on that same list.
		equippeditems = playerInfo.itemsEquippedList;
		medicine = playerInfo.resourceMedicine;
		
		bool anyLT = false;
		bool anySGT = false;
		foreach(EnemySwitchInfo ec in enemychars)
		{
			if(ec.statloader.rank == Rank.Lieutenant)
				anyLT = true;
			else if(ec.statloader.rank == Rank.Sergeant)
				anySGT = true;
		}
		
		// Morale is twice the crit-chance option, plus 4 if any enemy is a lieutenant, else plus 2
		// if any is a sergeant. With crit chance 3 and one lieutenant, every enemy gets 6 + 4 =
		// 10.
		int moraleToSet = OptionsMenu.Instance.enemycritChance * 2;
		if(anyLT)
			moraleToSet += 4;		
		else if(anySGT)
			moraleToSet += 2;
		
		foreach(EnemySwitchInfo ec in enemychars)
		{
			ec.statloader.morale = moraleToSet;
		}
	
		followerchars = new List<Follower>(selectedFollowers);
	
		for(int i=0; i<followerchars.Count; ++i)
		{
			equipmentLostList.Add(new FollowerEquipmentLost(followerchars[i]));
		}
		
		Debug.LogWarning("LoadingVideo");
		// When a loading-video object exists, the load goes through StartBattle so the battle
		// sound plays first. Otherwise the scene is stored and the new level loaded at once.
		if(GameObject.FindGameObjectWithTag("LoadingVideo") != null)
		{
            StartCoroutine(StartBattle(scenename));
		}
		else
		{
			StoreSceneObjects();
            Application.LoadLevel(scenename);
		}
    }

    /// <summary>
    /// Plays the battle button sound if the HUD has an audio source, prepares the loading images
    /// and waits for the clip's length. Only then does it hide the scene and start the load, so the
    /// current scene stays visible while the sound plays.
    /// </summary>
    private IEnumerator StartBattle(string scenename)
    {
        if (GameObject.FindGameObjectWithTag("HUD").audio != null)
        {
            GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonBattle);
        }
        GameObject.FindGameObjectWithTag("LoadingVideo").GetComponent<LoadingVideo>().InitImagesOnLevel(scenename);

        yield return new WaitForSeconds(GUIStyleLibrary.Instance.soundButtonBattle.length);
        
        StoreSceneObjects();
        GameObject.FindGameObjectWithTag("LoadingVideo").GetComponent<LoadingVideo>().InitILevelLoading(scenename);
    }

    public void ChangeToMap()
    {
    	// Resets the menu state before leaving. Loading EmptyScene is what makes OnLevelWasLoaded
    	// call UnpackSceneObjects.
    	GamePlayBMode.INSTANCE.SwitchGUIState(GamePlayBMode.MenuState.None);
        if(GameObject.FindGameObjectWithTag("LoadingVideo") != null)
		{
			StartCoroutine(GameObject.FindGameObjectWithTag("LoadingVideo").GetComponent<LoadingVideo>().LoadNewLevel("EmptyScene", false));	
		}
		else
		{
            Application.LoadLevel("EmptyScene");
		}
        
    }

    /// <summary>
    /// Both outcomes set the result flags and copy the combat inventory back before ChangeToMap
    /// starts the load.
    /// </summary>
    public void WonCombat()
    {
        combatFinished = true;
        combatVictory = true;

        UpdateInventory();

        ChangeToMap();
    }

    public void LostCombat()
    {
        combatFinished = true;
        combatVictory = false;

		UpdateInventory();

        ChangeToMap();
    }

	private void UpdateInventory()
	{
		// Rebuilds equippeditems from the combat inventory and skips stacks whose size reached
		// zero, so used-up items do not return to the map.
		medicine = CombatInventory.Instance.medicine;
		equippeditems.Clear();
		foreach(CombatItem ci in CombatInventory.Instance.inventory)
		{
			if(ci.item.stackSize == 0)
				continue;
			equippeditems.Add(ci.item);
		}

        // Only the first cannon is checked; with no cannons the flag keeps its previous value.
        if (CombatManager.Instance.cannons.Count > 0 && !CombatManager.Instance.cannons[0].isAlive())
        {
            cannonWasDestroyed = true;
        }
	}

    /// <summary>
    /// Moves each root object except this one under this object, so DontDestroyOnLoad carries it
    /// through the load, and deactivates it. The loading-video object is moved but left active. For
    /// the object holding AstarPath, only the AstarPath on the Astar-tagged object is disabled and
    /// the object itself stays active.
    /// </summary>
    public void StoreSceneObjects()
    {
    	GameObject[] objectsInScene = FindObjectsOfType(typeof(GameObject)) as GameObject[];

        for (int i = 0; i < objectsInScene.Length; i++)
        {
            if (objectsInScene[i] != gameObject && objectsInScene[i].transform.parent == null)
            {
                objectsInScene[i].transform.parent = transform;
                
                if(objectsInScene[i] != GameObject.FindGameObjectWithTag("LoadingVideo"))
                {
	                if(objectsInScene[i].GetComponent<AstarPath>() != null)
	                {
	                	GameObject.FindGameObjectWithTag("Astar").GetComponent<AstarPath>().enabled = false;
	                }
	                else
	                {
		                objectsInScene[i].SetActive(false);	
	                }
                }
            }
        }
    }

    public void UnpackSceneObjects()
    {
    	// Turns back on the pathfinding that StoreSceneObjects disabled.
    	GameObject asGameObject = GameObject.FindGameObjectWithTag("Astar");
        if (asGameObject != null)
        {
            asGameObject.GetComponent<AstarPath>().enabled = true;
        }
        // when we want (after loading a new scene), move everything out and restore everything that was hidden/not destroyed
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            // Walks the children from last to first because unparenting removes a child and shifts
            // the later indexes; counting upward would skip every other child.
            transform.GetChild(i).gameObject.SetActive(true);
            transform.GetChild(i).parent = null;
        }
    }

    void OnLevelWasLoaded(int level)
    {
    	// Returning to EmptyScene restores normal time and brings back the stored objects. Any
    	// other scene only gets the steps below.
    	if(Application.loadedLevelName.Equals("EmptyScene"))
    	{
    		Time.timeScale = 1.0f;	
            UnpackSceneObjects();
    	}
    	else
    	{
    		// cInput was stored with the other root objects, so it is reactivated and detached for
    		// the new level.
    		Transform cInput = transform.FindChild("cInput");
        	if(cInput != null)
			{
				cInput.gameObject.active=true;
				cInput.transform.parent=null;
			}
			Debug.Log("Level loaded: " + Application.loadedLevelName + " at time " + Time.time);
			
			if(Application.loadedLevelName.Contains("TransitionYucatan"))
			{
				// Any scene whose name contains TransitionYucatan clears the current middle entry
				// of the TutorialController on this object.
				GetComponent<TutorialController>().ClearCurrentMiddle();	
			}
    	}
		
    }

    /// <summary>
    /// Resets the per-battle state. medicine, equippeditems, xmlName, aiStarts and the victory
    /// condition are left as they are.
    /// </summary>
    public void ClearCombatData()
    {
        followerchars.Clear();
        combatchars.Clear();
        enemychars.Clear();
        deadFollowers.Clear();
        equipmentLostList.Clear();
        combatVictory = false;
		combatInitiated = false;
        combatFinished = false;
        cannonWasDestroyed = false;
		unprepared = false;
		combatIDTag = string.Empty;
    }

	/// <summary>
	/// Turns the three image effects on the camera tagged MainCamera on or off to match active, and
	/// every one of them must exist on that camera once it is found. The directional light gets
	/// soft shadows in either case.
	/// </summary>
	public void SetPostProcessing(bool active)
	{
		postProcessing = active;
		
		if(active)
		{
			GameObject mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
	        if(mainCamera != null)
			{
				mainCamera.GetComponent<SSAOEffect>().enabled = true;	
				mainCamera.GetComponent<ContrastEnhance>().enabled = true;
				mainCamera.GetComponent<ColorCorrectionCurves>().enabled = true;
	        }
			
			GameObject miniCamera = GameObject.FindGameObjectWithTag("MainCamera");
			if(miniCamera != null)
			{
				miniCamera.GetComponent<SSAOEffect>().enabled = true;	
				miniCamera.GetComponent<ContrastEnhance>().enabled = true;
				miniCamera.GetComponent<ColorCorrectionCurves>().enabled = true;
			}
		}
		else
		{
			GameObject mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
	        if(mainCamera != null)
			{
				mainCamera.GetComponent<SSAOEffect>().enabled = false;	
				mainCamera.GetComponent<ContrastEnhance>().enabled = false;
				mainCamera.GetComponent<ColorCorrectionCurves>().enabled = false;
	        }
			
			GameObject miniCamera = GameObject.FindGameObjectWithTag("MainCamera");
			if(miniCamera != null)
			{
				miniCamera.GetComponent<SSAOEffect>().enabled = false;	
				miniCamera.GetComponent<ContrastEnhance>().enabled = false;
				miniCamera.GetComponent<ColorCorrectionCurves>().enabled = false;
			}
		}

		GameObject dirLight = GameObject.Find("Directional light");

		if(dirLight != null)
		{
			dirLight.GetComponent<Light>().shadows = LightShadows.Soft;
		}
	}
}
