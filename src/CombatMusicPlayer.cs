/*
 * Plays battle music using the clips and strengths on the object named CombatSceneMusic. An intro
 * plays on this object's own AudioSource, while the loop and an optional ambience play on child
 * copies of loopPlayer; the loop child is scheduled to start when the intro ends. Update keeps
 * each source's volume at the options menu's music or ambient volume multiplied by that clip's
 * strength. Without CombatSceneMusic, the source just loops whatever clip it already holds.
 */
using UnityEngine;
using System.Collections;

public class CombatMusicPlayer : MonoBehaviour {

	public GameObject loopPlayer;

	private AudioClip intro;
	private AudioClip loop;
	private AudioClip ambience;
	private float introPlayerStrength = 1f;
	private float loopPlayerStrength = 1f;
	private float ambiencePlayerStrength = 1f;

	private GameObject newLoopPlayer;
	private GameObject newAmbiencePlayer;

	IEnumerator Start () {
		if (GameObject.Find("CombatSceneMusic") != null) {
			CombatSceneMusic csm = GameObject.Find("CombatSceneMusic").GetComponent<CombatSceneMusic>();
			intro = csm.introClip;
			loop = csm.loopClip;
			ambience = csm.ambienceClip;

			introPlayerStrength = csm.introClipStrength;
			loopPlayerStrength = csm.loopClipStrength;
			ambiencePlayerStrength = csm.ambienceClipStrength;
		

			// With no intro, this source loops the loop clip itself and no loop child is created;
			// its volume still uses introPlayerStrength in Update.
			if (intro == null) {
				audio.loop = true;
				audio.clip = loop;
				audio.priority = 0;
				audio.Play();
			}
			else {
				//intro (if intro is there, will be called as main source, and we will make childs/or use child loop)
				audio.loop = false;
				audio.clip = intro;
				audio.priority = 0;
				audio.Play();
		
				//loop
				if (loop == null) {
					Debug.LogError("Loop clip wasn't set in this battle");
					// Falls back to repeating the intro so the loop child always has a clip.
					loop = intro;
				}
				newLoopPlayer = (GameObject) Instantiate(this.loopPlayer, this.transform.position, this.transform.rotation);
				newLoopPlayer.transform.parent = this.transform;
				newLoopPlayer.transform.localPosition = Vector3.zero;
				newLoopPlayer.audio.volume = this.audio.volume;
				newLoopPlayer.audio.clip = loop;
				newLoopPlayer.audio.loop = true;
				newLoopPlayer.audio.priority = 0;

				//delay to perfectly time with intro
				int delay = (int)((double)intro.samples * 44100 / intro.frequency);
				newLoopPlayer.audio.Play((ulong)delay);
			}

			//ambience
			if (ambience != null) {
				newAmbiencePlayer = (GameObject) Instantiate(this.loopPlayer, this.transform.position, this.transform.rotation);
				newAmbiencePlayer.transform.parent = this.transform;
				newAmbiencePlayer.transform.localPosition = Vector3.zero;
				// The ambience starts silent, and Update raises it to the ambient volume.
				newAmbiencePlayer.audio.volume = 0f;
				newAmbiencePlayer.audio.clip = ambience;
				newAmbiencePlayer.audio.loop = true;
				// Unity treats 0 as the highest priority, so the music sources win over the
				// ambience at 128.
				newAmbiencePlayer.audio.priority = 128;
		
				newAmbiencePlayer.audio.Play();
			}
		}
		else { //basic loop
			audio.loop = true;
			audio.Play();
			Debug.LogError ("Couldn't find CombatSceneMusic in this battle");
		}

		yield return new WaitForSeconds(0.001f);
	}




	void Update () {
		if (GameObject.Find("OptionsMenu") != null) {
			// Each volume is written only when it differs from the options value times that clip's
			// strength.
			if (audio.volume != GameObject.Find("OptionsMenu").GetComponent<OptionsMenu>().MusicVolume * introPlayerStrength)
				audio.volume = GameObject.Find("OptionsMenu").GetComponent<OptionsMenu>().MusicVolume * introPlayerStrength;

			if (newLoopPlayer != null && newLoopPlayer.audio.volume != GameObject.Find("OptionsMenu").GetComponent<OptionsMenu>().MusicVolume * loopPlayerStrength)
				newLoopPlayer.audio.volume = GameObject.Find("OptionsMenu").GetComponent<OptionsMenu>().MusicVolume * loopPlayerStrength;

			if (newAmbiencePlayer != null && newAmbiencePlayer.audio.volume != GameObject.Find("OptionsMenu").GetComponent<OptionsMenu>().AmbientVolume * ambiencePlayerStrength)
				newAmbiencePlayer.audio.volume = GameObject.Find("OptionsMenu").GetComponent<OptionsMenu>().AmbientVolume * ambiencePlayerStrength;
		}
	}


}
