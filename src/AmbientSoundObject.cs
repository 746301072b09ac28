using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AmbientSoundObject : UnityEngine.MonoBehaviour{

	public UnityEngine.AudioClip audioClip;
	public float volumeStrength = 1.0f;
	// Use this for initialization
	void Start () {
		//Change mode for this sound, so we dont have to configure it in the inspector window.
		audio.loop = true;
		audio.rolloffMode = AudioRolloffMode.Linear;
		if (audioClip != null) {
			audio.clip = audioClip;
			//to generate asynchrony
			audio.time = UnityEngine.Random.Range(0,audioClip.length);
		} else if (audio.clip != null) {
			audio.time = UnityEngine.Random.Range(0,audio.clip.length);
		}
		if(!audio.isPlaying)
			audio.Play();
	}
	
	// Update is called once per frame
	void Update () {
		// Volume is reapplied every frame so options changes take effect at once; with no options
		// menu it plays at full volumeStrength.
		if (audio.isPlaying ) {
			float globalVolume = 0f;
			if(UnityEngine.GameObject.FindGameObjectWithTag("OptionsMenu") != null){
				globalVolume = UnityEngine.GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<OptionsMenu>().AmbientVolume;
			}else{
				globalVolume = 1f;
			}
			audio.volume = globalVolume * volumeStrength;
		}
	}
}
