/*
 * Plays one clip through the attached audio source, scaled by the options menu's sound effect
 * volume when that object exists. It then follows the given target and destroys its own game
 * object ten seconds after PlayClipAndDestroy.
 */
using UnityEngine;

public class CombatAudioSourceOnce : MonoBehaviour {
	bool started = false;
	float start;
	Transform target;
	public CombatAudioSourceOnce(){
	}
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(started && target != null)
			transform.position = target.position;
		// This fires ten seconds after PlayClipAndDestroy, whether or not the clip has finished.
		if(started && start+10 < Time.time)
			Destroy(gameObject);
	}
	
	public void PlayClipAndDestroy(AudioClip audioclip, Transform target, float volume){
		float OptionsSFXVol = 1;
		if(GameObject.Find("OptionsMenu") != null){
			OptionsSFXVol = GameObject.Find("OptionsMenu").GetComponent<OptionsMenu>().SoundEffectVolume;
		}
		audio.clip = audioclip;
		audio.volume = volume*OptionsSFXVol;
		audio.priority = 64;
		if(audioclip != null)
			audio.Play();
		this.target = target;
		start = Time.time;
		started = true;
	}
}
