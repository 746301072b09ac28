/*
 * Mirrors the parent's SelectingEvent.highlightEventIcon flag onto the parent's
 * HighlightableObject as a constant highlight, switching it only when the flag changes, and lets a
 * key press swap the highlight to white for a while.
 */
using UnityEngine;

public class ChangeEventMaterial : MonoBehaviour
{
		public Color highlightingColor = Color.yellow;
	
		private bool highlighted;
	
		private bool secondaryHighlighted;
		private float secondaryStarted;
	
		private SelectingEvent selectingeventScript;
		private HighlightableObject hightlightableScript;
		private EventInfo eventInfoScript;
		

	// Use this for initialization
	void Start () {
		GamePlay.instance.StoreHighlightableObject(gameObject);
	}
	
	// Update is called once per frame
	void Update () 
	
	{
		// The three parent components are cached one per frame, and each lookup ends that frame.
		// Highlighting therefore starts no sooner than the fourth Update, and a component missing
		// from the parent holds it here, with the lookup retried every frame.
		if(selectingeventScript == null)
		{
			selectingeventScript = transform.parent.GetComponent<SelectingEvent>();
			return;
		}
		if(hightlightableScript == null)
		{
			hightlightableScript = transform.parent.GetComponent<HighlightableObject>();
			return;
		}
		if(eventInfoScript == null)
		{
			eventInfoScript = transform.parent.GetComponent<EventInfo>();
			return;
		}
	
		if(transform.parent != null)
		{
			if(selectingeventScript == null)
			{
				Debug.Log(transform.parent.name + " is missing the SelectingEvent script.");
			}
			
			else if(selectingeventScript.highlightEventIcon)
			{
				// highlighted records the last applied state, so the highlight calls run only when
				// the flag changes and not on every frame.
				if(!highlighted)
				{
					highlighted=true;
					SetSecondaryHighlightStatus(true);
					if(hightlightableScript != null)
					{
						hightlightableScript.ConstantOnImmediate(highlightingColor);
					}
				}
			}
			else if(!selectingeventScript.highlightEventIcon && highlighted)
			{
				highlighted=false;
				SetSecondaryHighlightStatus(false);
				if(hightlightableScript != null)
				{
					hightlightableScript.ConstantOff();
				}
			}
		}
		if(secondaryHighlighted)
		{
			DrawSecondaryHighlight();
		}
		
	}
	
	/// <summary>
	/// Relies on the components cached by Update. A press on an active event shows white. A release
	/// on an active event restores highlightingColor if highlighted, or turns the highlight off. A
	/// release on an inactive event calls Off, and a press on an inactive event does nothing.
	/// </summary>
	public void HighlightKeyPressed(bool key)
	{
		if(key && eventInfoScript.active)
		{
			hightlightableScript.ConstantOnImmediate(Color.white);
		}
		if(!key && eventInfoScript.active)
		{
			if(highlighted)
			{
				hightlightableScript.ConstantOn(highlightingColor);
			}
			else
			{
				hightlightableScript.ConstantOff();
			}
		}
		if(!key && !eventInfoScript.active)
		{
			hightlightableScript.Off();
		}
	}
	
	public void SetSecondaryHighlightStatus(bool on)
	{
	}
	
	public void DrawSecondaryHighlight()
	{
	}
}
