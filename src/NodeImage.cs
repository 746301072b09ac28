/*
 * Picks the illustration shown in the dialog window. A follower placeholder name is first turned
 * into that follower's image name, which is then loaded from Resources under UI/Illustrations.
 * With no name, or no texture found, the dialog GUI returns to normal dialog mode.
 */
using UnityEngine;

public class NodeImage {
	public NodeImage() {}
	
	public void ShowImage(string name) {
		DialogGUI placer = GameObject.Find("DialogGUI").GetComponent<DialogGUI>();
		
		// A trailing digit N picks selected follower N, counted from 1; any other last character
		// picks the most recently selected follower. The image name is the given name alone when
		// the follower shares the player's family name; otherwise it is the given and family names
		// joined without a space, so given A and family B give AB.
		if (name.Contains("FName")) {
			EventManager eventManager = (EventManager) Object.FindObjectOfType(typeof(EventManager));
			int numFollower;
			if (int.TryParse (name.Substring (name.Length - 1, 1), out numFollower)) {
				// Fewer followers than N clears the name, which falls through to normal dialog
				// mode.
				if (eventManager.SelectedFollowers.Count >= numFollower) {
					if (eventManager.SelectedFollowers [numFollower - 1].followerFamilyName == PlayerInfo.instance.playerNameFamily) {
						name = eventManager.SelectedFollowers [numFollower - 1].followerGivenName;
					} else {
						name = eventManager.SelectedFollowers [numFollower - 1].followerGivenName + eventManager.SelectedFollowers [numFollower - 1].followerFamilyName;
					}
				} else {
					name = string.Empty;
				}
			} else if (eventManager.SelectedFollowers.Count > 0) {
				if (eventManager.SelectedFollowers [eventManager.SelectedFollowers.Count - 1].followerFamilyName == PlayerInfo.instance.playerNameFamily) {
					name = eventManager.SelectedFollowers [eventManager.SelectedFollowers.Count - 1].followerGivenName;
				} else {
					name = eventManager.SelectedFollowers [eventManager.SelectedFollowers.Count - 1].followerGivenName + eventManager.SelectedFollowers [eventManager.SelectedFollowers.Count - 1].followerFamilyName;
				}
			} else {
				name = string.Empty;
			}
		}
		if (name == string.Empty) {
			placer.SwitchDialogGUIMode(DialogGUI.DialogGUIMode.NormalDialog);
		} else {
			Texture2D i = (Texture2D) Resources.Load("UI/Illustrations/" + name);
			
			if (i != null) {
				placer.DisplayImage (i);
			} else {
				placer.SwitchDialogGUIMode (DialogGUI.DialogGUIMode.NormalDialog);
			}
		}
	}
}
