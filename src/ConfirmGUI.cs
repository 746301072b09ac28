/*
 * Shows a yes/no dialog centred on screen and reports the choice once through a ConfirmDelegate
 * callback. AssignVariables supplies the prompt, the captions and the callback, and turns drawing
 * on. Until then OnGUI draws only the full-screen invisible button. The left button or Return
 * reports true, and the right button or Escape reports false. ReportResult then destroys the
 * GameObject, so each instance answers one question.
 */
using UnityEngine;

public class ConfirmGUI : MonoBehaviour {

    /// <summary>
    /// Set by AssignVariables and cleared by ReportResult. While it is true, OnGUI draws the dialog
    /// and any further AssignVariables calls are ignored.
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

        // cameraWorldMap comes from an object tagged MainCamera. An object named Camera is
        // searched only when that tag finds nothing, so at most one of the two camera fields is
        // ever set.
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
    /// Only a call made while nothing is showing takes effect. A repeat call before ReportResult
    /// keeps the earlier texts and callback.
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
    /// The order matters here. Shown is cleared, the callback runs with the result, and only then
    /// is the GameObject destroyed, which Unity carries out at the end of the frame.
    /// </summary>
    public void ReportResult(bool wasConfirmed) {
        shown = false;
        sender(wasConfirmed);
        Destroy(this.gameObject);
    }

    void OnGUI() {
        // In IMGUI a lower depth draws on top, so these controls sit above those of scripts with a
        // higher depth value.
        GUI.depth = 1;
        if (shown == true) {
            // Centres the background using integer halves. A 1920x1080 screen and a 400x200
            // texture give x 760 and y 440.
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

            // The left button ends buttonSpacingX/2 pixels left of the background's midpoint. With
            // the 760 origin above, a 150-wide button and a spacing of 20, it starts at
            // 760+200-150-10 = 800.
            Rect buttonRectLeft = new Rect(
                textureBackgroundRect.x + textureConfirmBackground.width / 2 - buttonStyle.normal.background.width - buttonSpacingX / 2,
                textureBackgroundRect.y + buttonOffsetY,
                buttonStyle.normal.background.width,
                buttonStyle.normal.background.height);

            // Return confirms only on the KeyDown event, because OnGUI runs several times per
            // frame for different event types.
            if (GUI.Button(buttonRectLeft, new GUIContent(confirmText), buttonStyle) || (Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.Return)) {

                // The click plays on the HUD object's audio source, so it is not cut off when
                // ReportResult destroys this object.
                if (GameObject.FindGameObjectWithTag("HUD").audio != null) {
                    GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
                }
                ReportResult(true);
            }

            // This mirrors the left button. It starts buttonSpacingX/2 right of the midpoint,
            // which is 970 in the example above, and reuses the left button's y.
            Rect buttonRectRight = new Rect(
                textureBackgroundRect.x + textureConfirmBackground.width / 2 + buttonSpacingX / 2,
                buttonRectLeft.y,
                buttonStyle.normal.background.width,
                buttonStyle.normal.background.height);

            if (GUI.Button(buttonRectRight, new GUIContent(cancelText), buttonStyle) || ( Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.Escape)) {

                if (GameObject.FindGameObjectWithTag("HUD").audio != null) {
                    GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
                }

                ReportResult(false);
            }
        }

        // This button and the code thereafter is to grey out any buttons beneath
        // This button must ALWAYS be above the buttons that aren't supposed to be clickable
        if (GUI.Button(new Rect(-5, -5, Screen.width + 10, Screen.height + 10), string.Empty, buttonInvisibleStyle)) {
            
        }
    }
}
