/*
 * Starts an event when the player reaches a clicked, highlighted event object. The script sits on
 * a child of the event object: its collider becomes a trigger, and its position is published as
 * EventInfo.triggerPosition. The player entering turns on checkdistanceToEvent. Update then starts
 * the event once the parent is active, highlighted by SelectingEvent and not already triggered,
 * using the same XML lookup as the exit trigger. A TriggerExit child resets both flags when the
 * player leaves its wider ring.
 */
using UnityEngine;
using System.Xml;

public class TriggerEvent : MonoBehaviour
{
    private GamePlay gamePlay;
    private EventManager eventManager;
    private ItemsNHshoesGenerator GM;


    [HideInInspector]
    public bool eventriggered;

    [HideInInspector]
    public bool checkdistanceToEvent;

    /// <summary>
    /// Counts left clicks while the block is on; two clicks release it.
    /// </summary>
    private int clickCounter;

    void Start()
    {
        collider.isTrigger = true;
        transform.parent.GetComponent<EventInfo>().triggerPosition = transform.position;
        gamePlay = GamePlay.instance;
        eventManager = (EventManager)FindObjectOfType(typeof(EventManager));
        GM = ItemsNHshoesGenerator.instance;
    }

    void Update()
    {
        if (checkdistanceToEvent)
        {
            // Arriving without travelling toward an event turns the block back on every frame.
            if (!gamePlay.IsplayerTowardsEvent)
            {
                eventriggered = true;
            }
            if (eventriggered && gamePlay.PlayerAction != GamePlay.PlayerActionState.IsOnEvent)
            {

                if (Input.GetMouseButtonDown(0))
                {
                    clickCounter++;
                }
                // This reset runs before the start check below, so on the frame of the second
                // click the event can start at once if the parent is still highlighted.
                if (clickCounter >= 2)
                {
                    clickCounter = 0;
                    eventriggered = false;
                }
            }
            else
            {
                // Any frame that is not blocked, or in which the player is on an event, resets the
                // count.
                clickCounter = 0;
            }

            //if user clicks on it, and it's highlighted, load event
            if (transform.parent.GetComponent<EventInfo>().active && !eventriggered && transform.parent.GetComponent<SelectingEvent>().highlightEventIcon)
            {
                // Set before the lookup so that a failed lookup also stops it from retrying every
                // frame.
                eventriggered = true;

                string valueOfTag = transform.parent.GetComponent<EventInfo>().eventTag;

                Debug.Log("eventTag: " + valueOfTag);

                foreach (XmlNode node in EventInfoParser.instance.EventsList)
                {
                    if ("Event: " + valueOfTag == node.Attributes["tag"].InnerText)
                    {
                        Debug.Log("CONTAINS AN EVENT!!! YEAH!: " + valueOfTag);
                        gamePlay.SwitchPlayerActionState(GamePlay.PlayerActionState.IsOnEvent);
                        gamePlay.ActivateDialogueGUI(node["Name"].InnerText);

                        // Empty limits become 0 and the array keeps the order Eq, Val, Rat, Med,
                        // exactly as in EventExitTrigger.
                        int m_maxEq = string.IsNullOrEmpty(node["MaxEq"].InnerText) ? 0 : System.Convert.ToInt32(node["MaxEq"].InnerText);
                        int m_maxVal = string.IsNullOrEmpty(node["MaxVal"].InnerText) ? 0 : System.Convert.ToInt32(node["MaxVal"].InnerText);
                        int m_maxRat = string.IsNullOrEmpty(node["MaxRat"].InnerText) ? 0 : System.Convert.ToInt32(node["MaxRat"].InnerText);
                        int m_maxMed = string.IsNullOrEmpty(node["MaxMed"].InnerText) ? 0 : System.Convert.ToInt32(node["MaxMed"].InnerText);

                        int[] eventInfoArray = { m_maxEq, m_maxVal, m_maxRat, m_maxMed };

                        if (transform.parent.GetComponent<EventInfo>().eventMapName == string.Empty)
                            transform.parent.GetComponent<EventInfo>().eventMapName = node["Name"].InnerText;

                        eventManager.SetEventProperties(node["Name"].InnerText, valueOfTag, eventInfoArray, node);

                        //event load
                        eventManager.StartEvent();
                        // The first match wins; the failure log below is reached only when no node
                        // matched.
                        return;

                    }

                }
                Debug.Log("LOADING EVENT FAILED: " + valueOfTag);
            }

        }
    }

    void OnTriggerEnter(Collider collision)
    {
        if (collision.tag == "Player")
        {
            Debug.Log("TRIGGER EVENT ");
            checkdistanceToEvent = true;
        }
    }

    /// <summary>
    /// Only logs; the flags are cleared by TriggerExit.
    /// </summary>
    void OnTriggerExit(Collider collision)
    {
        if (collision.tag == "Player")
        {
            Debug.Log("LEAVING EVENT");
        }
    }
}
