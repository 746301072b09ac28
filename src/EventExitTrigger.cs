/*
 * Starts a dialogue event when the player walks out of this object's trigger. Start waits one
 * second and then switches the attached collider on, so exits are only reported after that delay.
 * On exit, the object's EventInfo tag is matched against the parsed event XML nodes. The first
 * match hands its name, four numeric limits and the node itself to the EventManager, and then the
 * event is started. Nothing happens while the game is already in the Event state or when no node
 * matches.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public class EventExitTrigger : MonoBehaviour 
{

	/// <summary>
	/// Looked up by type in Start, so OnTriggerExit relies on Start having already run.
	/// </summary>
	private EventManager eventManager;

	private GamePlay gamePlay;
	[HideInInspector]
	public Vector3 triggerPosition;
	// Use this for initialization
	IEnumerator Start () 
	{
        gamePlay = GamePlay.instance;
		eventManager = (EventManager)FindObjectOfType(typeof(EventManager));
		// The wait comes before the collider is enabled, and a disabled collider raises no trigger
		// messages until then.
		yield return new WaitForSeconds(1);
        // Compares the concrete collider type by its full name, so only these four built-in shapes
        // are switched on; any other collider type is left as it is.
        switch (collider.GetType().ToString())
        {
            case "UnityEngine.BoxCollider":
                if (!GetComponent<BoxCollider>().enabled)
                {
                    GetComponent<BoxCollider>().enabled = true;
                }
                break;
            case "UnityEngine.SphereCollider":
                if (!GetComponent<SphereCollider>().enabled)
                {
                    GetComponent<SphereCollider>().enabled = true;
                }
                break;
            case "UnityEngine.CapsuleCollider":
                if (!GetComponent<CapsuleCollider>().enabled)
                {
                    GetComponent<CapsuleCollider>().enabled = true;
                }
                break;
            case "UnityEngine.MeshCollider":
                if (!GetComponent<MeshCollider>().enabled)
                {
                    GetComponent<MeshCollider>().enabled = true;
                }
                break;
        }

		
	
	}
	
	// Update is called once per frame
	void Update ()
    {

	}
	
	void OnTriggerExit(Collider collision) 
	{
        if (gameObject.GetComponent<EventInfo>().active && collision.tag == "Player")
        {
            // Stops a second event from starting while one is already running.
            if (gamePlay.CurrentGameState == GamePlay.GameState.Event)
            {
                return;
            }
            foreach (XmlNode node in EventInfoParser.instance.EventsList)
            {
                // Event nodes carry a tag attribute of the form "Event: " plus the eventTag, so an
                // eventTag of Well matches tag="Event: Well".
                string valueOfTag = "Event: " + gameObject.GetComponent<EventInfo>().eventTag;

                if (valueOfTag == node.Attributes["tag"].InnerText)
                {
                    //switch state to event
                    gamePlay.SwitchPlayerActionState(GamePlay.PlayerActionState.IsOnEvent);
                    //show name over event image
                    gamePlay.ActivateDialogueGUI(node["Name"].InnerText);

                    // An empty element counts as 0. A non-numeric value makes Convert.ToInt32
                    // throw FormatException, which ends the handler before the event starts.
                    int m_maxEq = string.IsNullOrEmpty(node["MaxEq"].InnerText) ? 0 : System.Convert.ToInt32(node["MaxEq"].InnerText);
                    int m_maxVal = string.IsNullOrEmpty(node["MaxVal"].InnerText) ? 0 : System.Convert.ToInt32(node["MaxVal"].InnerText);
                    int m_maxRat = string.IsNullOrEmpty(node["MaxRat"].InnerText) ? 0 : System.Convert.ToInt32(node["MaxRat"].InnerText);
                    int m_maxMed = string.IsNullOrEmpty(node["MaxMed"].InnerText) ? 0 : System.Convert.ToInt32(node["MaxMed"].InnerText);

                    // Packed in the fixed order Eq, Val, Rat, Med; for example, MaxEq 3 with the
                    // other three empty gives {3, 0, 0, 0}.
                    int[] testArray = { m_maxEq, m_maxVal, m_maxRat, m_maxMed };

                    // The map name is filled from the XML only when it is still empty, so a name
                    // set in the inspector is kept.
                    if (gameObject.GetComponent<EventInfo>().eventMapName == string.Empty)
                    {
                        gameObject.GetComponent<EventInfo>().eventMapName = node["Name"].InnerText;
                    }

                    // Properties are handed over before StartEvent is called. The tag passed is
                    // the bare eventTag, without the "Event: " prefix.
                    eventManager.SetEventProperties(node["Name"].InnerText, gameObject.GetComponent<EventInfo>().eventTag, testArray, node);
                    eventManager.StartEvent();
                    // Stops at the first matching node, so any later node with the same tag is
                    // never used.
                    break;
                }
            }
        }
     }
}
