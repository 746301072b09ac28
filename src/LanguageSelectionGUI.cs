/*
 * Shows a language picker made of two flag buttons centred on screen, each with an outlined
 * caption. A click records the chosen language on the OptionsMenu object and returns to the title
 * menu. OnGUI redraws the buttons and handles the click in the same pass on every GUI event. Start
 * fills saveDirectoryPath once, based on the running platform.
 */
using UnityEngine;
using System;
using System.IO;

public class LanguageSelectionGUI : MonoBehaviour 
{
	public Texture englishFlag;
	public Texture spanishFlag;
    public int spacingCenterX;

    /// <summary>
    /// Ends with a directory separator, so a file name can be appended directly; it stays empty
    /// until Start runs GetSavingDirectory.
    /// </summary>
    private string saveDirectoryPath = string.Empty;

	// Use this for initialization
	void Start () 
    {
        GetSavingDirectory();
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    /// <summary>
    /// Both buttons are centred vertically and sit spacingCenterX pixels left and right of the
    /// screen centre. With a 1920-wide screen, a 256-pixel background and spacingCenterX 200, the
    /// Spanish button starts at x 960 - 128 - 200 = 632 and the English one at 960 - 128 + 200 =
    /// 1032. Both rects take their width and height from the Spanish style's background texture.
    /// </summary>
    private void OnGUI()
    {
		//Spanish Button
        Rect spanishButton = new Rect((Screen.width / 2) - ((Texture)(GUIStyleLibrary.Instance.buttonSpanish.normal.background)).width/2 - spacingCenterX, (Screen.height / 2) - ((Texture)(GUIStyleLibrary.Instance.buttonSpanish.normal.background)).height/2,
			((Texture)(GUIStyleLibrary.Instance.buttonSpanish.normal.background)).width, ((Texture)(GUIStyleLibrary.Instance.buttonSpanish.normal.background)).height);
        if (GUI.Button(spanishButton, new GUIContent(), GUIStyleLibrary.Instance.buttonSpanish))
        {
            // Button Sound
            if (GameObject.FindGameObjectWithTag("HUD").audio != null)
            {
                // The click sound plays only when the HUD object has an AudioSource.
                GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonClick);
            }

            // The three language fields are assigned before LoadingINIConfigFile is called, so
            // that call runs with the new selection already in place; only then does the menu
            // switch to the title screen.
            GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<OptionsMenu>().language = LanguagesSupported.es;
            GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<OptionsMenu>().CurrentLanguage = LanguagesSupported.es;
            GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<OptionsMenu>().SelectedCustomLanguage = DefaultLanguageFolders.Spanish.ToString();
            GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<OptionsMenu>().LoadingINIConfigFile();

			GamePlay.instance.SwitchGUIState(GamePlay.MenuState.TitleMenu, 0f, false);
        }

        // The caption is centred horizontally on the button, with its top 40 pixels above the
        // button's bottom edge, and is drawn with a black outline of thickness 1. Its size is
        // measured with CalcSize on every pass.
        GUIStyleLibrary.DrawOutline(new Rect(spanishButton.xMin + (((Texture)(GUIStyleLibrary.Instance.buttonSpanish.normal.background)).width / 2) - GUIStyleLibrary.Instance.title60SerifStyle.CalcSize(new GUIContent("Español")).x/2, spanishButton.yMax - 40,
            GUIStyleLibrary.Instance.title60SerifStyle.CalcSize(new GUIContent("Español")).x, GUIStyleLibrary.Instance.title60SerifStyle.CalcSize(new GUIContent("Español")).y), new GUIContent("Español"), 
            GUIStyleLibrary.Instance.title60SerifStyle, Color.black, 1);

        // English button
        Rect englishButton = new Rect((Screen.width / 2) - ((Texture)(GUIStyleLibrary.Instance.buttonEnglish.normal.background)).width / 2 + spacingCenterX, (Screen.height / 2) - ((Texture)(GUIStyleLibrary.Instance.buttonSpanish.normal.background)).height / 2,
			((Texture)(GUIStyleLibrary.Instance.buttonSpanish.normal.background)).width, ((Texture)(GUIStyleLibrary.Instance.buttonSpanish.normal.background)).height);
        if (GUI.Button(englishButton, new GUIContent(), GUIStyleLibrary.Instance.buttonEnglish))
        {
            // Button Sound
            if (GameObject.FindGameObjectWithTag("HUD").audio != null)
            {
                GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonClick);
            }

            // Same sequence as the Spanish button, with English values; the fields are again set
            // before LoadingINIConfigFile runs.
            GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<OptionsMenu>().language = LanguagesSupported.en;
            GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<OptionsMenu>().CurrentLanguage = LanguagesSupported.en;
            GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<OptionsMenu>().SelectedCustomLanguage = DefaultLanguageFolders.English.ToString();
            GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<OptionsMenu>().LoadingINIConfigFile();

			GamePlay.instance.SwitchGUIState(GamePlay.MenuState.TitleMenu, 0f, false);
        }

        GUIStyleLibrary.DrawOutline(new Rect(englishButton.xMin + (((Texture)(GUIStyleLibrary.Instance.buttonSpanish.normal.background)).width / 2) - GUIStyleLibrary.Instance.title60SerifStyle.CalcSize(new GUIContent("English")).x / 2, englishButton.yMax - 40,
            GUIStyleLibrary.Instance.title60SerifStyle.CalcSize(new GUIContent("English")).x, GUIStyleLibrary.Instance.title60SerifStyle.CalcSize(new GUIContent("English")).y), new GUIContent("English"), 
            GUIStyleLibrary.Instance.title60SerifStyle, Color.black, 1);
    }

    /// <summary>
    /// Builds the save folder per platform. The macOS editor and player variants and the Linux
    /// player use a hyphenated folder under the local application data folder. Every other platform
    /// uses a folder with a space in its name inside My Games under the documents folder.
    /// </summary>
    private void GetSavingDirectory()
    {
        if (Application.platform == RuntimePlatform.OSXEditor ||
        Application.platform == RuntimePlatform.OSXDashboardPlayer ||
        Application.platform == RuntimePlatform.OSXPlayer ||
        Application.platform == RuntimePlatform.OSXWebPlayer)
        {
            this.saveDirectoryPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + Path.DirectorySeparatorChar + "Expeditions-Conquistador" + Path.DirectorySeparatorChar;
        }
        else if (Application.platform == RuntimePlatform.LinuxPlayer)
        {
            this.saveDirectoryPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + Path.DirectorySeparatorChar + "Expeditions-Conquistador" + Path.DirectorySeparatorChar;
        }
        else
        {
			this.saveDirectoryPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + Path.DirectorySeparatorChar + "My Games" +
				Path.DirectorySeparatorChar + "Expeditions Conquistador" + Path.DirectorySeparatorChar;
        }
    }
}
