/*
 * Registers the default key for each named game action when the component starts. Each
 * cInput.SetKey call passes the action name, a primary key and, for some actions, a secondary key.
 */
using UnityEngine;

public class SetupDefaultKeys : MonoBehaviour {
	private bool toggleTxt = false;
	    private void Start()
    {
        // Camera panning takes WASD, with the arrow keys as alternates.
        cInput.SetKey("Pan Left", Keys.A, Keys.LeftArrow);
        cInput.SetKey("Pan Right", Keys.D, Keys.RightArrow);
        cInput.SetKey("Pan Forward", Keys.W, Keys.UpArrow);
        cInput.SetKey("Pan Back", Keys.S, Keys.DownArrow);
        cInput.SetKey("Rotate Left", Keys.Q);
        cInput.SetKey("Rotate Right", Keys.E);
        cInput.SetKey("Zoom In", Keys.MouseWheelUp);
        cInput.SetKey("Zoom Out", Keys.MouseWheelDown);
        // Highlight answers to either left Alt or left Shift.
        cInput.SetKey("Highlight", Keys.LeftAlt, Keys.LeftShift);
        cInput.SetKey("Save Screenshot", Keys.F10);
        cInput.SetKey("Inventory", Keys.I);
        cInput.SetKey("Objectives", Keys.O);
		cInput.SetKey("Party", Keys.P);
        cInput.SetKey("Log", Keys.L);
        cInput.SetKey("Toggle Map", Keys.M);
        cInput.SetKey("Make Camp", Keys.C);
        cInput.SetKey("Open Console", Keys.Backspace);
        // End Turn accepts Space or Return.
        cInput.SetKey("End Turn", Keys.Space, Keys.Return);
        cInput.SetKey("Change Weapon", Keys.R);
        cInput.SetKey("Character Info", Keys.Tab);
        // F1 to F6 pick followers one to six.
        cInput.SetKey("Select Follower 1", Keys.F1);
        cInput.SetKey("Select Follower 2", Keys.F2);
        cInput.SetKey("Select Follower 3", Keys.F3);
        cInput.SetKey("Select Follower 4", Keys.F4);
        cInput.SetKey("Select Follower 5", Keys.F5);
		cInput.SetKey("Select Follower 6", Keys.F6);
        // The number row is split: 1 to 5 trigger follower abilities, 6 to 8 use equipped items,
        // and 9, 0 and the equals key trigger tactical abilities.
        cInput.SetKey("Follower Ability 1", Keys.Alpha1);
        cInput.SetKey("Follower Ability 2", Keys.Alpha2);
        cInput.SetKey("Follower Ability 3", Keys.Alpha3);
        cInput.SetKey("Follower Ability 4", Keys.Alpha4);
        cInput.SetKey("Follower Ability 5", Keys.Alpha5);
        cInput.SetKey("Equipped Item 1", Keys.Alpha6);
        cInput.SetKey("Equipped Item 2", Keys.Alpha7);
        cInput.SetKey("Equipped Item 3", Keys.Alpha8);
        cInput.SetKey("Tactical Ability 1", Keys.Alpha9);
        cInput.SetKey("Tactical Ability 2", Keys.Alpha0);
        cInput.SetKey("Tactical Ability 3", Keys.EqualSign);
    }
}
