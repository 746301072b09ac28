// The pause, save and load menus' inspector values: the confirm dialog they ask through, the pause menu's frame and
// button art (its layout comes from their sizes), and the save list's row highlight.
using UnityEngine;

static partial class Scenes
{
	static partial void SaveObjects(string level)
	{
		if (level == "Hispaniola")
		{
			GameObject confirm = Prefab("ConfirmGUI", null, typeof(ConfirmGUI), "textureConfirmBackground", Blank("textureConfirmBackground", 480, 160));
			GameMenu menu = GameObject.Find("GameMenu").GetComponent<GameMenu>();
			menu.confirmGUI = confirm;
			menu.textureMainMenu = Blank("textureMainMenu", 400, 640);
			menu.buttonStyle.normal.background = Blank("buttonStyle", 256, 48);
			menu.buttonGreyedStyle.normal.background = Blank("buttonGreyedStyle", 256, 48);
			menu.buttonOffsetY = 132;
			menu.buttonSpacingY = 16;
			SaveMenu save = GameObject.Find("SaveMenu").GetComponent<SaveMenu>();
			save.confirmGUI = confirm;
			save.highlight = Blank("highlight", 455, 64);
			save.mouseover = Blank("mouseover", 455, 64);
			save.offsetSaveName = 10;
			save.offsetYSaveTime = 26;
			SaveListRows(GameObject.Find("LoadMenu").GetComponent<LoadMenu>(), confirm);
		}
		else if (level == "TitleScreen")
		{
			LoadMenu load = GameObject.Find("LoadMenu").GetComponent<LoadMenu>();
			SaveListRows(load, load.confirmGUI);
		}
	}

	static void SaveListRows(LoadMenu load, GameObject confirm)
	{
		load.confirmGUI = confirm;
		load.highlight = Blank("highlight", 455, 64);
		load.mouseover = Blank("mouseover", 455, 64);
		load.offsetSaveName = 10;
		load.offsetYSaveTime = 26;
	}
}
