/*
 * Draws a quit confirmation dialog on every OnGUI pass for as long as this component is enabled,
 * with no shown flag and no callback. On the TitleScreen scene, Quit exits the application; in any
 * other scene it returns to TitleScreen. Cancel asks GamePlay to switch back to the title menu or
 * the game menu. The button captions come from LanguageHandler translations, and the prompt comes
 * from the public promptText field.
 */
using UnityEngine;

public class ConfirmQuit : MonoBehaviour {

    /// <summary>
    /// Drawn centred as the prompt. No code in this class assigns it.
    /// </summary>
    public string promptText;

    public Texture textureConfirmBackground;
    private GUIStyle buttonStyle;
    private GUIStyle buttonGreyedStyle;
    public int labelOffsetY = 40;
    public int buttonOffsetY = 70;
    public int buttonSpacingX = 20;

    private Camera camera;
    private CameraWorldMap cameraWorldMap;

    private AudioClip soundButtonClick;

    // Use this for initialization
    void Start() {
        buttonStyle = GUIStyleLibrary.Instance.buttonStyle;
        buttonGreyedStyle = GUIStyleLibrary.Instance.buttonGreyedStyle;

        GameObject cameraParent = GameObject.FindGameObjectWithTag("MainCamera");
        if (cameraParent != null) {
            cameraWorldMap = cameraParent.GetComponent<CameraWorldMap>();
        }
        else {
            cameraParent = GameObject.Find("Camera");
            if (cameraParent != null)
                camera = cameraParent.GetComponent<Camera>();
        }
        soundButtonClick = GUIStyleLibrary.Instance.soundButtonClick;
    }

    void OnGUI() {
        Rect textureBackgroundRect = new Rect(
            Screen.width / 2 - textureConfirmBackground.width / 2,
            Screen.height / 2 - textureConfirmBackground.height / 2,
            textureConfirmBackground.width,
            textureConfirmBackground.height);

        GUI.DrawTexture(textureBackgroundRect, textureConfirmBackground);

        GUIStyle labelStyle = GUIStyleLibrary.Instance.headline18Style;
        GUIContent labelContent = new GUIContent(promptText);

        GUI.Label(
            new Rect(
                textureBackgroundRect.x + textureConfirmBackground.width / 2 - labelStyle.CalcSize(labelContent).x / 2f,
                textureBackgroundRect.y + labelOffsetY,
                labelStyle.CalcSize(labelContent).x,
                labelStyle.CalcSize(labelContent).y
            ),
            labelContent,
            labelStyle
        );

        // Uses the same layout as ConfirmGUI: two buttons the size of the style's background,
        // buttonSpacingX apart and symmetric about the background's midpoint.
        Rect buttonRectLeft = new Rect(
            textureBackgroundRect.x + textureConfirmBackground.width / 2 - buttonStyle.normal.background.width - buttonSpacingX / 2,
            textureBackgroundRect.y + buttonOffsetY,
            buttonStyle.normal.background.width,
            buttonStyle.normal.background.height);

        if (GUI.Button(buttonRectLeft, new GUIContent( LanguageHandler.Instance.ShowTranslation("Quit", LanguagesSupported.en))  , buttonStyle)) {

            if (GameObject.FindGameObjectWithTag("HUD").audio != null) {
                GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
            }

            // The application quits only from TitleScreen; from any other scene the button leads
            // back to TitleScreen instead. Application.Quit has no effect inside the Unity editor.
            if ( Application.loadedLevelName == "TitleScreen" )
                Application.Quit();
            else {

                // The object named SceneTransitionManager is destroyed before the scene change
                // begins.
                if (GameObject.Find("SceneTransitionManager") != null)
                    Destroy(GameObject.Find("SceneTransitionManager"));

                // If an object tagged LoadingVideo exists, its LoadNewLevel coroutine does the
                // loading. The coroutine is started on this component, so it stops if this object
                // is destroyed or disabled first. Otherwise the scene loads directly.
                if (GameObject.FindGameObjectWithTag("LoadingVideo") != null)
                    StartCoroutine(GameObject.FindGameObjectWithTag("LoadingVideo").GetComponent<LoadingVideo>().LoadNewLevel("TitleScreen"));
                else
                    Application.LoadLevel("TitleScreen");
            }
        }

        Rect buttonRectRight = new Rect(
            textureBackgroundRect.x + textureConfirmBackground.width / 2 + buttonSpacingX / 2,
            buttonRectLeft.y,
            buttonStyle.normal.background.width,
            buttonStyle.normal.background.height);

        if (GUI.Button(buttonRectRight, new GUIContent( LanguageHandler.Instance.ShowTranslation("Cancel", LanguagesSupported.en)), buttonStyle)) {

            if (GameObject.FindGameObjectWithTag("HUD").audio != null) {
                GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
            }
            // Cancel does not close the dialog itself. It switches GamePlay's menu state to the
            // title menu on TitleScreen and to the game menu in any other scene.
            if ( Application.loadedLevelName == "TitleScreen" )
                GamePlay.instance.SwitchGUIState(GamePlay.MenuState.TitleMenu);
            else
                GamePlay.instance.SwitchGUIState(GamePlay.MenuState.GameMenu);
        }
    }
}
