using UnityEngine;

/// <summary>
/// Combat scene audio clips, each with a strength value that defaults to 1.
/// </summary>
public class CombatSceneMusic : MonoBehaviour {

    public AudioClip introClip; //Original fading in clip that plays for the entirety for some combat scenes
    public AudioClip loopClip;  //Loops after the introClip fade-in
    public AudioClip ambienceClip; //The ambience clip that fades in for others

    public float introClipStrength = 1f;
    public float loopClipStrength = 1f;
    public float ambienceClipStrength = 1f;

}
