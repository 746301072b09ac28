/*
 * Every frame, finds the soStrategyCharacter on the root of this object's hierarchy and sets this
 * object to one of two fixed local rotations depending on that character's phase or animation. It
 * also hides the "Arquebus" child while the character is reviving or playing an "Incap" animation.
 * With no character on the root, the default rotation and a visible child are used.
 */
using UnityEngine;

public class CombatGun : MonoBehaviour {
	private Vector3 eulerRotation1;
	private Vector3 eulerRotation2;
	// Use this for initialization
	void Start () {
		eulerRotation1 = new Vector3(0.0f,0.0f,0.0f);
		// The alternate pose is a 90 degree turn about the local X axis.
		eulerRotation2 = new Vector3(90.0f,0.0f,0.0f);
	}
	
	// Update is called once per frame
	void Update () {
		Transform t = transform;
		// Climb to the topmost ancestor, because the character component is read from the root
		// object and not from this object or its direct parent.
		while (t.parent != null)
			t = t.parent;
		soStrategyCharacter character = t.GetComponent<soStrategyCharacter>();
        if(character != null && (character.Currentphase == "Tactical Move" || character.Currentphase == "Revive" || character.Currentphase == "Restore" || character.Currentphase == "Victory Cheer" || character.currentanimation.StartsWith("Incap"))){
		transform.localRotation = Quaternion.Euler(eulerRotation2);
		}
		else{
		transform.localRotation = Quaternion.Euler(eulerRotation1);
		}
        if (character != null && (character.Currentphase == "Revive" || character.currentanimation.StartsWith("Incap")))
        {
            transform.FindChild("Arquebus").renderer.enabled = false;
        }
        else
        {
            transform.FindChild("Arquebus").renderer.enabled = true;
        }
	}
}
