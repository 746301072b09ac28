// The party screens' inspector values on the map: the camp's probability animation, invention icon slots and popup,
// the party screen's promotion sheen, and the confirm dialog the camp asks through when food is unassigned.
using System.Collections.Generic;
using UnityEngine;

static partial class Scenes
{
	static partial void PartyObjects(string level)
	{
		if (level == "Hispaniola")
		{
			CampingSystemGUI camp = GameObject.Find("GUICampingSystem").GetComponent<CampingSystemGUI>();
			camp.taskProbabilityAnim = new List<Texture>(Frames("taskProbabilityAnim", 20));
			// Each invention's pair of icons (greyed, lit), loaded from Resources/Invention when the Tinker tab opens.
			camp.tinkeringTextureTent = new Texture[2];
			camp.tinkeringTexturePickaxe = new Texture[2];
			camp.tinkeringTextureAxe = new Texture[2];
			camp.tinkeringTextureCart = new Texture[2];
			camp.popupMessage = Prefab("PopupMultiMessage", null, typeof(PopupMultiMessage));
			GameObject.Find("FollowerManagementGUI").GetComponent<FollowerManagementGUI>().listButtonHighlightTextures =
				new List<Texture2D>(Frames("buttonHighlight", 10));
			DialogGUI dialog = GameObject.Find("DialogGUI").GetComponent<DialogGUI>();
			if (dialog.confirmGUI == null)
			{
				dialog.confirmGUI = Prefab("ConfirmGUI", null, typeof(ConfirmGUI));
			}
		}
	}

	// The frames of an animation: blank pictures named after it.
	static Texture2D[] Frames(string name, int count)
	{
		Texture2D[] frames = new Texture2D[count];
		for (int i = 0; i < count; i++)
		{
			frames[i] = Blank(name + i, 32, 32);
		}
		return frames;
	}
}
