/*
 * Draws a centred password prompt with a text field and Join and Cancel buttons, and reports the
 * choice through the ConfirmDelegate stored by AssignVariables. OnGUI draws on every pass without
 * checking shown. The captions are LanguageHandler translations. The typed text lives in the
 * public password field, which ReportResult leaves untouched, so it can still be read from this
 * component after the callback.
 */
using UnityEngine;

///<summary>
/// Popup that asks the user for a password and reports whether the user chose to join or to cancel.
///</summary>
public class PasswordNeededPopup : MonoBehaviour {

    private bool shown = false;
    private ConfirmDelegate sender;
    private string promptText;
    private string confirmText;
    private string cancelText;

    public Texture textureConfirmBackground;
    private GUIStyle buttonStyle;
    private GUIStyle buttonGreyedStyle;
    public int labelOffsetY = 40;
    public int buttonOffsetY = 70;
    public int buttonSpacingX = 20;

    private Camera camera;
    private CameraWorldMap cameraWorldMap;

    private AudioClip soundButtonClick;
    /// <summary>
    /// Bound both ways to the text field. Each OnGUI pass passes it in and stores what
    /// GUI.TextField returns, so edits persist between frames.
    /// </summary>
    public string password = string.Empty;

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

    /// <summary>
    /// Ignored while shown is true. The first call sets the callback that ReportResult invokes.
    /// </summary>
    public void AssignVariables(string prompttext, string confirmtext, string canceltext, ConfirmDelegate sender) {
        if (shown == false) {
            promptText = prompttext;
            confirmText = confirmtext;
            cancelText = canceltext;
            this.sender = sender;
            shown = true;
        }
    }

    /// <summary>
    /// Clears shown and invokes the callback. Unlike ConfirmGUI, it neither destroys nor disables
    /// the GameObject, so the popup keeps drawing until something else removes it.
    /// </summary>
    public void ReportResult(bool wasConfirmed) {
        shown = false;
        sender(wasConfirmed);
    }

    void OnGUI() {
        Rect textureBackgroundRect = new Rect(
            Screen.width / 2 - textureConfirmBackground.width / 2,
            Screen.height / 2 - textureConfirmBackground.height / 2,
            textureConfirmBackground.width,
            textureConfirmBackground.height);

        GUI.DrawTexture(textureBackgroundRect, textureConfirmBackground);

        GUIStyle labelStyle = GUIStyleLibrary.Instance.headline18Style;

        string passwordString = LanguageHandler.Instance.ShowTranslation("Password", LanguagesSupported.en) + ":";

        // Label one with password question
        GUIContent labelContent = new GUIContent(passwordString);

        // The label starts a fixed 35 pixels inside the background's left edge and is sized to the
        // translated text.
        Rect label1Rect = new Rect(
                    textureBackgroundRect.x + 35,
                    textureBackgroundRect.y + labelOffsetY,
                    labelStyle.CalcSize(labelContent).x,
                    labelStyle.CalcSize(labelContent).y
                );

        // The text field drawn next sits 5 pixels right of this label and is vertically centred on
        // one line of label text. Its y is the label y, plus half the height of "TT", minus half
        // the textbox height. For example, a 24-pixel line and a 30-pixel box give label y - 3.
        GUI.Label(label1Rect,
            labelContent,
            labelStyle
        );

        // Password textfield
        password = GUI.TextField(new Rect(label1Rect.xMax + 5, label1Rect.y + labelStyle.CalcSize( new GUIContent("TT") ).y / 2  - GUIStyleLibrary.Instance.textboxStyle.normal.background.height / 2,
            GUIStyleLibrary.Instance.textboxStyle.normal.background.width, GUIStyleLibrary.Instance.textboxStyle.normal.background.height), password, GUIStyleLibrary.Instance.textboxStyle);

        // Uses the same two-button layout as ConfirmGUI, symmetric about the background's midpoint
        // and buttonSpacingX apart.
        Rect buttonRectLeft = new Rect(
            textureBackgroundRect.x + textureConfirmBackground.width / 2 - buttonStyle.normal.background.width - buttonSpacingX / 2,
            textureBackgroundRect.y + buttonOffsetY,
            buttonStyle.normal.background.width,
            buttonStyle.normal.background.height);

        // Join reports true after the click sound plays on the HUD object's audio source. No key
        // triggers it.
        if (GUI.Button(buttonRectLeft, new GUIContent(LanguageHandler.Instance.ShowTranslation("Join", LanguagesSupported.en, false)), buttonStyle)) {

            if (GameObject.FindGameObjectWithTag("HUD").audio != null) {
                GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
            }
            ReportResult(true);
        }

        Rect buttonRectRight = new Rect(
            textureBackgroundRect.x + textureConfirmBackground.width / 2 + buttonSpacingX / 2,
            buttonRectLeft.y,
            buttonStyle.normal.background.width,
            buttonStyle.normal.background.height);

        // Cancel reports false. Unlike ConfirmGUI, Escape is not checked here.
        if (GUI.Button(buttonRectRight, new GUIContent(LanguageHandler.Instance.ShowTranslation("Cancel", LanguagesSupported.en, false)), buttonStyle)) {

            if (GameObject.FindGameObjectWithTag("HUD").audio != null) {
                GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
            }

            ReportResult(false);
        }
    }
}
