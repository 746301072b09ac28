/*
 * Holds the per-event settings read by the trigger scripts and keeps the event's marker and
 * highlight in step with its state. Awake makes sure a HighlightableObject exists. Start hides the
 * icon of an inactive event and registers the object with GamePlay. Update mirrors the active flag
 * onto the icon renderer every frame and follows the sibling SelectingEvent's highlightEventIcon
 * flag, turning the constant highlight on or off only when it changes. HighlightKeyPressed layers
 * a white highlight over active events while a key is held.
 */
using UnityEngine;

public class EventInfo : MonoBehaviour
{
	/// <summary>
	/// Matched by the trigger scripts against XML tag attributes after adding the "Event: " prefix.
	/// </summary>
	public string eventTag;
	/// <summary>
	/// Leave empty to have the triggers fill it from the event node's Name the first time the event
	/// starts.
	/// </summary>
	public string eventMapName;
	public GameObject icon;
	/// <summary>
	/// Drives the icon's visibility every frame and decides whether the triggers may start the
	/// event.
	/// </summary>
	public bool active;
	public bool addedtoMap;
    [HideInInspector]
    public Vector3 triggerPosition;
    public Color highlightingColor = Color.yellow;
    /// <summary>
    /// Last highlight state applied, so the highlight calls run only on transitions and not every
    /// frame.
    /// </summary>
    private bool highlighted;
    private SelectingEvent selectingeventScript;
    private HighlightableObject hightlightableScript;
	
    //new attributes added for secondary highlights
    private bool secondaryHighlighted;
    private float secondaryStarted;
    //so no icon over the event
    public bool hideMarker;

    public string goalActiveMarkerName;

    private bool doneAddingSpanishName;
	
	void Awake () 
	{
		// Added in Awake so that Update and HighlightKeyPressed can assume the component is
		// present.
		if(gameObject.GetComponent<HighlightableObject>() == null)
		{
			gameObject.AddComponent<HighlightableObject>();
		}
		
	}
	
	void Start ()
	{
		if(!active && icon != null)
			icon.GetComponent<MeshRenderer>().enabled = false;
        GamePlay.instance.StoreHighlightableObject(gameObject);
	}
	
	void Update () 
	{
		
        if (icon != null)
        {
            // The renderer is written only when it disagrees with active; for example, an active
            // event with a hidden icon has it shown on the next frame.
            if (active && !icon.GetComponent<MeshRenderer>().enabled)
            {
                icon.GetComponent<MeshRenderer>().enabled = true;
            }

            if (!active && icon.GetComponent<MeshRenderer>().enabled)
            {
                icon.GetComponent<MeshRenderer>().enabled = false;
            }
        }
        // highlighting stuff
        if (selectingeventScript == null)
        {
            selectingeventScript = GetComponent<SelectingEvent>();
        }
        else if (hightlightableScript == null)
        {
            hightlightableScript = GetComponent<HighlightableObject>();
        }
        else if (transform.parent != null)
        {
            if (selectingeventScript == null)
            {
                Debug.Log(transform.parent.name + " is missing the SelectingEvent script.");
            }
            else if (selectingeventScript.highlightEventIcon)
            {
                if (!highlighted)
                {
                    highlighted = true;
                    if (hightlightableScript != null)
                        hightlightableScript.ConstantOnImmediate(highlightingColor);
                }
            }
            else if (!selectingeventScript.highlightEventIcon)
            {
                if (highlighted)
                {
                    highlighted = false;
                    if (hightlightableScript != null)
                        hightlightableScript.ConstantOff();
                }
            }
        }
	}

    public void HighlightKeyPressed(bool key)
    {
        bool goalHighlight = false;

        // Key held on an active event: a white highlight is shown at once, replacing the hover
        // colour.
        if (key && active)
        {
            GetComponent<HighlightableObject>().ConstantOnImmediate(Color.white);
            goalHighlight = true;
        }

        // Key released: the hover colour comes back if the event is still highlighted, otherwise
        // the constant highlight is removed.
        if (!key && active)
        {
            if (highlighted)
            {
                goalHighlight = true;
                GetComponent<HighlightableObject>().ConstantOn(highlightingColor);
            }
            else
            {
                GetComponent<HighlightableObject>().ConstantOff();
            }
        }

        // On release, inactive events are switched off entirely; pressing the key on an inactive
        // event does nothing.
        if (!key && !active)
        {
            GetComponent<HighlightableObject>().Off();
        }
    }
}
