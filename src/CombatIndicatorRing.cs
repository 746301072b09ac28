/*
 * Draws a spinning ring for a player-controlled character whose texture shows which of actions and
 * moves remain, and which fades in while the player may act. Start takes the soStrategyCharacter
 * from the parent. Each frame, Update steps the fade value using CombatManager's turn state,
 * writes it to the material alpha, picks a texture and rotates the ring. NPC characters keep the
 * renderer off and skip all per-frame work.
 */
using UnityEngine;

public class CombatIndicatorRing : MonoBehaviour {
    public Texture actionAndMove;
    public Texture action;
    public Texture move;
    public Texture nothing;
    public float rotationSpeed;
    /// <summary>
    /// Current alpha of the ring, held between 0 and 1 by the clamps in Update.
    /// </summary>
    protected float fading = 0f;
    public float fadingInSpeed;
    public float fadingOutSpeed;

    protected soStrategyCharacter character;
    
	// Use this for initialization
	protected virtual void Start () {
        character = transform.parent.GetComponent<soStrategyCharacter>();
        if (character.isNPC)
        {
            renderer.enabled = false;
        }
	}
	
	// Update is called once per frame
	protected void Update () {
        //Don't bother doing anything else if it's a character we don't control
        if(character.isNPC)
        {
            return;
        }

        // Turns the renderer back on if it is off, so the ring is shown for every character that
        // gets past the NPC return.
        if (!renderer.enabled)
        {
            renderer.enabled = true;
        }
        
        if (!CombatManager.Instance.isExecuting && CombatManager.Instance.CurrentTurn == Turn.Player
            && character.isAlive())//Could do isMyTurn(), but inverted I think this is more readable
        {
            // For example, with fadingInSpeed 2 a ring at 0 reaches full opacity after half a
            // second, then stays clamped at 1.
            fading += Time.deltaTime * fadingInSpeed;
            if (fading > 1f)
            {
                fading = 1f;
            }
        }
        else
        {
            fading -= Time.deltaTime * fadingOutSpeed;
            if (fading < 0f)
            {
                fading = 0f;
            }
        }
        // Only the alpha channel changes; the material's existing RGB values are reused.
        renderer.material.color = new Color(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, fading);
        
        
        // These four branches cover every combination of remaining actions and moves, with zero or
        // below treated as none left.
        if (character.actionsRemaining > 0 && character.movesRemaining > 0)
        {
            renderer.material.mainTexture = actionAndMove;
        }
        else if (character.actionsRemaining <= 0 && character.movesRemaining > 0)
        {
            renderer.material.mainTexture = move;
        }
        else if (character.actionsRemaining > 0 && character.movesRemaining <= 0)
        {
            renderer.material.mainTexture = action;
        }
        else
        {
            renderer.material.mainTexture = nothing;
        }

        transform.RotateAround(Vector3.up, rotationSpeed*Time.deltaTime);
	}


}
