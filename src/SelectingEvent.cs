/*
 * Tracks mouse hover over an event object and passes it on to GamePlay. Entering an active event
 * in PlayMode sets highlightEventIcon, which EventInfo turns into a highlight and TriggerEvent
 * uses to start the event. Leaving clears the flag unless the player is already heading to an
 * event. Update drops the flag once the player is on an event.
 */
using UnityEngine;

public class SelectingEvent : MonoBehaviour 
{
	private ItemsNHshoesGenerator GM;
	
	private GameObject target;
	
	[HideInInspector]
	public bool highlightEventIcon;
    private GamePlay gamePlay;

    void Start()
    {
        GM = ItemsNHshoesGenerator.instance;
        gamePlay = GamePlay.instance;
    }

    void Update()
    {
        if (gamePlay.PlayerAction == GamePlay.PlayerActionState.IsOnEvent && highlightEventIcon)
        {
            highlightEventIcon = false;
        }
    }

	void OnMouseOver()
	{

	}

	void OnMouseEnter()
	{	
		if(gamePlay.CurrentGameState != GamePlay.GameState.PlayMode)
		{
			return;
		}
		
      
        // Recorded for every hovered event in PlayMode, active or not.
        gamePlay.hoveredEventGO = gameObject;
        if (GetComponent<EventInfo>().active)
        {
           
            // While the player is heading to an event, hovering other events does not change the
            // selection.
            if (!gamePlay.IsplayerTowardsEvent)
            {
                highlightEventIcon = true;
			
                gamePlay.IsEventHovered = highlightEventIcon;
                gamePlay.lastSelectedEvent = transform;
                // This position is filled in by the child TriggerEvent's Start.
                gamePlay.lastSelectedEventTrigger = GetComponent<EventInfo>().triggerPosition;
            }
          
        }
        else
        {
            gamePlay.IsEventHovered = false;
        }
	}

	void OnMouseExit()
	{

        gamePlay.hoveredEventGO = null;
        if (!GetComponent<EventInfo>().active)
        {
            return;
        }
        // Keeps the highlight while the player is travelling, so that TriggerEvent can still start
        // the event on arrival.
        if (!gamePlay.IsplayerTowardsEvent)
        {
            Debug.Log("highlightEventIcon: not moving " + highlightEventIcon);
            highlightEventIcon = false;
        }
        else
        {
            Debug.Log("Player moving");
        }
        gamePlay.IsEventHovered = highlightEventIcon;
	}
	

}
