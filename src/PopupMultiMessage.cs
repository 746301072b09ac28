/*
 * Shows a centred message with one acknowledge button, reports once through a ConfirmDelegate,
 * then destroys its GameObject. AssignVariables supplies the texts and callback and turns drawing
 * on. OnGUI draws the message only while shown, but always draws the full-screen invisible button
 * after it. Clicking the button or pressing Return calls ReportResult(true), the only result OnGUI
 * ever reports.
 */
using UnityEngine;

public class PopupMultiMessage : MonoBehaviour {

    /// <summary>
    /// Set by AssignVariables and cleared by ReportResult. While it is false, only the invisible
    /// blocking button is drawn.
    /// </summary>
    private bool shown = false;
    private ConfirmDelegate sender;
    private string promptText;
    private string confirmText;
    private string cancelText;

    public Texture textureConfirmBackground;
    private GUIStyle buttonStyle;
    private GUIStyle buttonGreyedStyle;
    private GUIStyle buttonInvisibleStyle;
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
        buttonInvisibleStyle = GUIStyleLibrary.Instance.buttonInvisible;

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

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// Takes effect only while nothing is showing. A repeat call keeps the first message and
    /// callback.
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
    /// Shown is cleared, the callback runs, and then the GameObject is destroyed at the end of the
    /// frame.
    /// </summary>
    public void ReportResult(bool wasConfirmed) {
        shown = false;
        sender(wasConfirmed);
        Destroy(this.gameObject);
    }

    void OnGUI() {
        // A lower depth draws on top, so this popup sits above GUI scripts with a higher depth
        // value.
        GUI.depth = 1;
        if (shown == true) {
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

            // Centres a single button in the background. With the background at x 760 and width
            // 400 and a 150-wide button, the button starts at 760+200-75 = 885.
            Rect buttonRect = new Rect(
                textureBackgroundRect.xMin + textureBackgroundRect.width / 2 - buttonStyle.normal.background.width / 2,
                textureBackgroundRect.y + buttonOffsetY,
                buttonStyle.normal.background.width,
                buttonStyle.normal.background.height);

            // Return confirms only on its KeyDown event, one of several events OnGUI handles each
            // frame.
            if (GUI.Button(buttonRect, new GUIContent(confirmText), buttonStyle) || (Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.Return)) {

                if (GameObject.FindGameObjectWithTag("HUD").audio != null) {
                    GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
                }
                ReportResult(true);
            }
        }

        // This button and the code thereafter is to grey out any buttons beneath
        // This button must ALWAYS be above the buttons that aren't supposed to be clickable
        if (GUI.Button(new Rect(-5, -5, Screen.width + 10, Screen.height + 10), string.Empty, buttonInvisibleStyle)) {

        }
    }
}
