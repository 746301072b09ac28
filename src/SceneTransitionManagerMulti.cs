/*
 * Persists across scene loads so a multiplayer battle's setup can be carried into the combat level
 * and its outcome carried back out. In networked play ChangeToCombat broadcasts the LoadGame RPC,
 * and in hotseat play it fills the same fields directly; either way it then loads the scene. On
 * the networked path, LoadGame pauses network traffic until OnLevelWasLoaded sees the pending
 * level and resumes it. WonCombat and LostCombat record the result, copy the combat inventory back
 * through UpdateInventory and load an empty scene. StoreSceneObjects parks root objects under this
 * object, UnpackSceneObjects releases them, and ClearCombatData resets the per-battle state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using System.Xml.Serialization;
using Ionic.Zip;

public class SceneTransitionManagerMulti : MonoBehaviour
{

    /// <summary>
    /// Follower rosters for each side, replaced with fresh copies each time a battle starts.
    /// </summary>
    public List<Follower> followercharsP1;
    public List<Follower> followercharsP2;
    public List<soStrategyCharacter> combatchars;
    public List<EnemySwitchInfo> enemychars;
    /// <summary>
    /// After a battle, UpdateInventory refills this list with the non-empty stacks left in the
    /// combat inventory.
    /// </summary>
    public List<InventoryItemStack> equippeditemsP1;
	public List<InventoryItemStack> equippeditemsP2;
    public List<Follower> deadFollowers;
    /// <summary>
    /// Copied from the combat inventory when the battle ends.
    /// </summary>
    public int medicine;

    public string xmlName;
    public TextAsset xmlNameTextAsset;

    public bool aiStarts;
    public List<FollowerEquipmentLost> equipmentLostList;
    public bool cannonWasDestroyed;

    bool postProcessing;
    bool combatVictory;
    bool combatFinished;
    bool combatInitiated;
    /// <summary>
    /// Name of the scene that LoadGame started; it is non-null only while network messages are
    /// paused waiting for that scene.
    /// </summary>
    string pendingNetworkLevel;
    string victoryCondition;
    bool unprepared;
    string combatIDTag;
    CombatVictoryType combatVictoryType;

    public bool CombatVictory { get { return combatVictory; } }
    public bool CombatFinished { get { return combatFinished; } set { combatFinished = value; } }
    public string CombatIDTag { get { return combatIDTag; } set { combatIDTag = value; } }
    public CombatVictoryType CombatVictoryType { get { return combatVictoryType; } set { combatVictoryType = value; } }
    public bool Unprepared { get { return unprepared; } }
    public string VictoryCondition { get { return victoryCondition; } }
    public bool CombatInitiated { get { return combatInitiated; } set { combatInitiated = value; } }
    public float timerDuration = 60.0f;
    public string nameServer;
    public string nameClient;
    /// <summary>
    /// One-shot flag consumed by TellServerToLoad.
    /// </summary>
    public bool tellServerToLoad;
    
    void Awake()
    {
        followercharsP1 = new List<Follower>();
        followercharsP2 = new List<Follower>();
        combatchars = new List<soStrategyCharacter>();
        enemychars = new List<EnemySwitchInfo>();
        deadFollowers = new List<Follower>();
        equippeditemsP1 = new List<InventoryItemStack>();
        equipmentLostList = new List<FollowerEquipmentLost>();
        combatVictory = false;
        postProcessing = true;
        cannonWasDestroyed = false;
        combatIDTag = string.Empty;

        this.transform.position = Vector3.zero;

        // Keeps this object, and anything parented under it, alive through level changes until
        // OnLevelWasLoaded destroys it on the title screen.
        DontDestroyOnLoad(this.gameObject);
        CombatLoader.RemoveCloneSuffixInName(this.gameObject);
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

        // Home ends the battle as a win and End as a loss, through the same path as a real result.
        if (Input.GetKeyDown(KeyCode.Home))
        {
            WonCombat();
        }
        else if (Input.GetKeyDown(KeyCode.End))
        {
            LostCombat();
        }

    }

	

    /// <summary>
    /// RPC run on every peer, sender included, from ChangeToCombat. xmlName is an index into
    /// HostGUI.instance.listMPLevels, and the rosters and item lists come from the local HostGUI
    /// and PlayerSelectionMultipGUI rather than from the call.
    /// </summary>
    [RPC]
    void LoadGame(int xmlName, string victory, bool AIMovesFirst,  string scenename,string nameServer,string nameClient,float timerDuration,bool unprepared)
    {
        this.victoryCondition = victory;
        this.xmlNameTextAsset = HostGUI.instance.listMPLevels[xmlName].XML;
        this.aiStarts = AIMovesFirst;
        this.unprepared = unprepared;
		this.timerDuration = timerDuration;

		followercharsP1.Clear();
        followercharsP2.Clear();
        combatchars.Clear();
        combatInitiated = true;
        this.equippeditemsP1 = HostGUI.instance.itemsListP1;
        this.equippeditemsP2 = HostGUI.instance.itemsListP2;
        this.nameServer = nameServer;
        this.nameClient = nameClient;

        followercharsP1 = new List<Follower>(PlayerSelectionMultipGUI.instance.P1Followers);
        followercharsP2 = new List<Follower>(PlayerSelectionMultipGUI.instance.P2Followers);

        pendingNetworkLevel = scenename;
        // Sending on group 0 and message processing stop so that no network state is handled while
        // the level is still loading; OnLevelWasLoaded restores both once the loaded level's name
        // equals pendingNetworkLevel.
        Network.SetSendingEnabled(0, false);
        Network.isMessageQueueRunning = false;
		Debug.LogError("HERE");
        // When a LoadingVideo object exists the load runs through its coroutine; otherwise the
        // level loads directly.
        if (GameObject.FindGameObjectWithTag("LoadingVideo") != null)
            StartCoroutine(GameObject.FindGameObjectWithTag("LoadingVideo").GetComponent<LoadingVideo>().LoadNewLevel(scenename, true));
        else
            Application.LoadLevel(scenename);

        // Messaging resumes in OnLevelWasLoaded once the new level exists.

        
        // OnNetworkLoadedLevel is sent from OnLevelWasLoaded to the new level's objects.

    }

    /// <summary>
    /// In network mode the follower and item arguments are not sent, because each peer reads them
    /// inside LoadGame. Hotseat sets the same fields locally without pausing the network, and any
    /// other PlayMode value does nothing.
    /// </summary>
    public void ChangeToCombat(int xmlName, string victory, bool AIMovesFirst, string scenename, List<Follower> selectedFollowersP1,List<Follower> selectedFollowersP2,List<InventoryItemStack> equipP1,List<InventoryItemStack> equipP2,bool unprepared)
    {
        if (PlayerPrefs.GetString("PlayMode") == CombatMode.Networking.ToString())
        {
            networkView.RPC("LoadGame", RPCMode.All, xmlName, victory, AIMovesFirst, scenename, nameServer, nameClient, timerDuration, unprepared);
        }
        else if (PlayerPrefs.GetString("PlayMode") == CombatMode.Hotseat.ToString())
        {
            this.victoryCondition = victory;
            this.xmlNameTextAsset = HostGUI.instance.listMPLevels[xmlName].XML;
            this.aiStarts = AIMovesFirst;
            this.unprepared = unprepared;

            followercharsP1.Clear();
            followercharsP2.Clear();
            combatchars.Clear();
            combatInitiated = true;
            this.equippeditemsP1 = equipP1;
            this.equippeditemsP2 = equipP2;
            foreach (Follower f in selectedFollowersP2)
                Debug.LogError("f.GetFullName(): " + f.GetFullName());
            // Fresh lists are built so later changes to the caller's lists do not alter the battle
            // roster.
            followercharsP1 = new List<Follower>(selectedFollowersP1);
            followercharsP2 = new List<Follower>(selectedFollowersP2);

			if (GameObject.FindGameObjectWithTag("LoadingVideo") != null)
				StartCoroutine(GameObject.FindGameObjectWithTag("LoadingVideo").GetComponent<LoadingVideo>().LoadNewLevel(scenename,false));
			else
            	Application.LoadLevel(scenename);
        }
    }


    

    /// <summary>
    /// Same hyphen-stripping lookup as the selection screen's GetRank, returning Rank.Recruit when
    /// nothing matches.
    /// </summary>
    private Rank GetRank(string p)
    {
        
         foreach( Rank r in System.Enum.GetValues(typeof(Rank)))
        {
            if (p.Replace("-",string.Empty) ==r.ToString())
                return r;
        }
        
        return Rank.Recruit;
    }

    /// <summary>
    /// Leaves combat by loading the scene named EmptyScene, through the loading video when one
    /// exists.
    /// </summary>
    public void ChangeToMap()
    {
		if (GameObject.FindGameObjectWithTag("LoadingVideo") != null)
			StartCoroutine(GameObject.FindGameObjectWithTag("LoadingVideo").GetComponent<LoadingVideo>().LoadNewLevel("EmptyScene",false));
		else
        	Application.LoadLevel("EmptyScene");
    }

    public void WonCombat()
    {
        this.combatFinished = true;
        this.combatVictory = true;
        // UpdateInventory runs before ChangeToMap, while the combat scene's CombatInventory and
        // CombatManager are still reachable.
        UpdateInventory();
        ChangeToMap();
    }

    public void LostCombat()
    {
        this.combatFinished = true;
        combatVictory = false;
        UpdateInventory();
        ChangeToMap();
    }

    /// <summary>
    /// Replaces equippeditemsP1 with each combat inventory stack whose size is not 0, so used-up
    /// items drop out; player 2's list is not touched. Only the first cannon decides
    /// cannonWasDestroyed, and this method only ever sets it to true, while ClearCombatData resets
    /// it.
    /// </summary>
    private void UpdateInventory()
    {
        medicine = CombatInventory.Instance.medicine;
        equippeditemsP1.Clear();
        foreach (CombatItem item in CombatInventory.Instance.inventory)
        {

            if (item.item.stackSize == 0)
                continue;
            equippeditemsP1.Add(item.item);
        }

        ////get info about destroyed cannons////
        if (CombatManager.Instance.cannons.Count > 0 && !CombatManager.Instance.cannons[0].isAlive())
        {
            cannonWasDestroyed = true;
        }
    }


    /// <summary>
    /// Reparents every root object except this one under this persistent object so it survives the
    /// next level load, and deactivates each one. An object holding AstarPath stays active;
    /// instead, the AstarPath component on the Astar-tagged object is disabled.
    /// </summary>
    public void StoreSceneObjects()
    {
        GameObject[] objects = (GameObject[])FindObjectsOfType(typeof(GameObject));

        for (int i = 0; i < objects.Length; i++)
        {
            if (objects[i] != this.gameObject && objects[i].transform.parent == null)
            {
                objects[i].transform.parent = this.transform;

                // Deactivate all objects
                if (objects[i].GetComponent<AstarPath>() != null)
                {
                    GameObject.FindGameObjectWithTag("Astar").GetComponent<AstarPath>().enabled = false;
                }
                else
                {
                    objects[i].SetActive(false);
                }

            }
        }




    }

    public void UnpackSceneObjects()
    {
        // Reactivate the Astar component because if it is not activated
        // again before new level is loaded the new level will not be scanned.
        GameObject astar = GameObject.FindGameObjectWithTag("Astar");

        if (astar != null)
        {
            astar.GetComponent<AstarPath>().enabled = true;
        }


        // Walks the children from last to first because reparenting a child to null removes it
        // from this transform, which would shift the indices of a forward loop.
        for (int i = transform.childCount - 1; i >= 0; --i)
        {
            // First, reactivate the object
            this.transform.GetChild(i).gameObject.SetActive(true);

            // Then reparent to null, that will move the object to the 
            // root of current loaded level
            this.transform.GetChild(i).parent = null;
        }
    }

    /// <summary>
    /// Unity calls this after each level load: time scale is reset, and a cInput child, if present,
    /// is reactivated and moved to the root.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        Time.timeScale = 1.0f;
        Transform cInput = this.transform.FindChild("cInput");
        if (cInput != null)
        {
            cInput.gameObject.active = true;
            cInput.transform.parent = null;
        }


        Debug.Log("Level loaded: " + Application.loadedLevelName + " at time " + Time.time);

        if (pendingNetworkLevel != null && Application.loadedLevelName == pendingNetworkLevel)
        {
            pendingNetworkLevel = null;
            Network.isMessageQueueRunning = true;
            Network.SetSendingEnabled(0, true);

            // Every object in the new level gets OnNetworkLoadedLevel; DontRequireReceiver lets
            // objects without that method pass without error.
            foreach (GameObject go in FindObjectsOfType(typeof(GameObject)))
            {
                go.SendMessage("OnNetworkLoadedLevel", SendMessageOptions.DontRequireReceiver);
            }
        }

        // Returning to the title screen ends this object's lifetime, which DontDestroyOnLoad would
        // otherwise extend.
        if (Application.loadedLevelName == "TitleScreen")
        {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Resets the battle results, flags and player names so the next battle starts from defaults.
    /// </summary>
    public void ClearCombatData()
    {
        followercharsP1.Clear();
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

        nameServer= string.Empty;
        nameClient= string.Empty;
        
    }

    public void TellServerToLoad(string LevelToLoadName)
    {
        // The flag is cleared before sending, so the server is asked to load only once until
        // something sets tellServerToLoad again.
        if(tellServerToLoad)
        {
            tellServerToLoad = false;
            networkView.RPC("ServerStartLoading", RPCMode.Server, LevelToLoadName);
        }
    }
    /// <summary>
    /// RPC run on the server, where the level loads asynchronously.
    /// </summary>
    [RPC]
    void ServerStartLoading(string LevelToLoadName)
    {
        Application.LoadLevelAsync(LevelToLoadName);
    }

    /// <summary>
    /// Turns the three image effects on the MainCamera-tagged camera on or off together, and sets
    /// the light named Directional light to soft shadows in either case.
    /// </summary>
    public void SetPostProcessing(bool active)
    {
        postProcessing = active;


        if (active)
        {
            GameObject cam = GameObject.FindGameObjectWithTag("MainCamera");
            if (cam != null)
            {
                cam.GetComponent<SSAOEffect>().enabled = true;
                cam.GetComponent<ContrastEnhance>().enabled = true;
                cam.GetComponent<ColorCorrectionCurves>().enabled = true;

            }

            GameObject cam2 = GameObject.FindGameObjectWithTag("MainCamera");
            if (cam2 != null)
            {
                cam2.GetComponent<SSAOEffect>().enabled = true;
                cam2.GetComponent<ContrastEnhance>().enabled = true;
                cam2.GetComponent<ColorCorrectionCurves>().enabled = true;

            }
        }
        else
        {
            GameObject cam = GameObject.FindGameObjectWithTag("MainCamera");
            if (cam != null)
            {
                cam.GetComponent<SSAOEffect>().enabled = false;
                cam.GetComponent<ContrastEnhance>().enabled = false;
                cam.GetComponent<ColorCorrectionCurves>().enabled = false;
            }

            GameObject cam2 = GameObject.FindGameObjectWithTag("MainCamera");
            if (cam2 != null)
            {
                cam2.GetComponent<SSAOEffect>().enabled = false;
                cam2.GetComponent<ContrastEnhance>().enabled = false;
                cam2.GetComponent<ColorCorrectionCurves>().enabled = false;
            }
        }

        GameObject light4 = GameObject.Find("Directional light");
        if (light4 != null)
        {
            light4.GetComponent<Light>().shadows =  LightShadows.Soft;
        }
        
    }
}
