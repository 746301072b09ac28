/*
 * Makes a trigger collider under an enemy start a scripted event when the player enters it. Start
 * caches the GamePlay singleton and the scene's EventManager, waits one second, then sets up the
 * collider. On player entry, it finds the XML event whose tag is "Event: " plus eventTag, hands
 * its name, roll limits and node to EventManager, starts it and idles the parent's AI.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

using System.Xml;

public class EventEnemy : MonoBehaviour
{
	 public string eventTag;
	 public string eventMapName;
	 public bool active;
	 
	 [HideInInspector]
	 public Vector3 triggerPosition;
	 
	 private EventManager eventManager;
	 private GamePlay gamePlay;
	 
	 IEnumerator Start()
	 {
		 gamePlay = GamePlay.instance;
		 
		 eventManager = (EventManager)FindObjectOfType(typeof(EventManager));
		 
		 //to make sure the eventInfoParser is loaded
		 yield return new WaitForSeconds(1f);
		 
		 // Under a DynamicObject parent, the collider is only switched off when dynamicEnabled is
		 // false and is otherwise left as is; without such a parent it is switched on.
		 if(transform.parent.GetComponent<DynamicObject>() != null)
		 {
		 	if(!transform.parent.GetComponent<DynamicObject>().dynamicEnabled)
				collider.enabled = false;
		 }
		 else{
			 // The match is on the runtime type name, so other collider types are left unchanged.
			 switch(collider.GetType().ToString())
			 {
			 case "UnityEngine.BoxCollider":   
				 if(!GetComponent<BoxCollider>().enabled)
					 GetComponent<BoxCollider>().enabled = true;
				 break;
			 case "UnityEngine.SphereCollider": 
				 if(!GetComponent<SphereCollider>().enabled)
					 GetComponent<SphereCollider>().enabled = true;
				 break;
			 case "UnityEngine.CapsuleCollider":   
				 if(!GetComponent<CapsuleCollider>().enabled)
					 GetComponent<CapsuleCollider>().enabled = true;
				 break;
			 case "UnityEngine.MeshCollider": 
				 if(!GetComponent<MeshCollider>().enabled)
					 GetComponent<MeshCollider>().enabled = true;
				 break;
			 }
		 }
	 }
 
	// Update is called once per frame
	void Update ()
	{
	     
	}
	 
	void OnTriggerEnter(Collider collision) 
	{
	     if(collision.tag == "Player")
	     {
		 	// Entering while an event already runs does nothing, so a second event cannot start on
		 	// top of it.
		 	if(gamePlay.CurrentGameState == GamePlay.GameState.Event)
				return;
			
		    // This runs before the search, so the player is stopped even when no tag matches.
		    transform.parent.GetComponent<AIMoveNavMesh>().StopPlayer();
			
		    foreach(XmlNode eventNode in EventInfoParser.instance.EventsList)
		    {
		    	if(("Event: " + eventTag) == eventNode.Attributes["tag"].InnerText) 
			    {
					gamePlay.SwitchPlayerActionState(GamePlay.PlayerActionState.IsOnEvent);
					
					gamePlay.ActivateDialogueGUI(eventNode["Name"].InnerText);
					
					// Empty text counts as 0, e.g. MaxEq "3" and MaxVal "" give maxRolls {3,0,…}.
					int maxEq = eventNode["MaxEq"].InnerText == string.Empty ? 0 : System.Convert.ToInt32(eventNode["MaxEq"].InnerText);
					int maxVal = eventNode["MaxVal"].InnerText == string.Empty ? 0 : System.Convert.ToInt32(eventNode["MaxVal"].InnerText);
					int maxRat = eventNode["MaxRat"].InnerText == string.Empty ? 0 : System.Convert.ToInt32(eventNode["MaxRat"].InnerText);
					int maxMed = eventNode["MaxMed"].InnerText == string.Empty ? 0 : System.Convert.ToInt32(eventNode["MaxMed"].InnerText);
					
					int[] maxRolls = {maxEq,maxVal,maxRat,maxMed};
					
					if(eventMapName == string.Empty)
						eventMapName = eventNode["Name"].InnerText;
					
					eventManager.SetEventProperties(eventNode["Name"].InnerText, eventTag, maxRolls, eventNode);
					
					eventManager.StartEvent();
	    				
					transform.parent.GetComponent<AINavMesh>().SwitchEnemyState(AINavMesh.EnemyState.Idle);
	      			
					
					// Only the first matching node starts an event.
					break;
			    }
		    }
	     }
	}
	 
	 void OnTriggerExit(Collider collision) 
	 {
		if(collision.tag == "Player")
		 	Debug.Log("LEAVING EVENT " );
	 }
} 
