/*
 * Plays the attached audio at the options menu's effect volume scaled by volumeStrength, read
 * again every frame. After RemoveSound it fades from the captured volume to zero over
 * 1/fadeOutSpeed seconds. It then stops the clip and destroys both the AudioSource and this
 * component.
 */
using UnityEngine;

public class TorchSound : MonoBehaviour
{
    public float volumeStrength = 1f; 

    public float fadeOutSpeed = 1f;
    private float timer = 0f;
    private float currentVolumeLevel = 0f;
    private bool fadeOutSound = false;

    void Start()
    {
        audio.Play();
    }

    void Update()
    {
        if (fadeOutSound == false)
        {
            float volume = 0f;
            // When no OptionsMenu object exists, full volume 1.0 is used.
            if (GameObject.Find("OptionsMenu") != null)
            {
                volume = GameObject.Find("OptionsMenu").GetComponent<OptionsMenu>().SoundEffectVolume;
            }
            else
            {
                volume = 1.0f;
            }

            audio.volume = volume * volumeStrength;
        }
        else
        {
            
            if (timer < 1)
            {
                // Example: with fadeOutSpeed 2, the timer reaches 1 and the sound ends after half
                // a second.
                timer += Time.deltaTime * fadeOutSpeed;
                audio.volume = Mathf.Lerp(currentVolumeLevel, 0f, timer);
            }
            else
            {
                audio.Stop();
                GameObject.Destroy(audio);
                GameObject.Destroy(this);
            }
        }
    }

    public void RemoveSound()
    {
        fadeOutSound = true;
        // The current volume is captured so the fade starts from it instead of jumping.
        currentVolumeLevel = audio.volume;
    }
}
