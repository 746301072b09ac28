/*
 * Plays movement audio for the soStrategyCharacter on the parent object, fading in while that
 * character is in a move phase and destroying itself once faded out. StartAudio plays one clip on
 * the default audio source, while StartAudioList cycles random clips across two sources. Only
 * these start methods set the character that Update reads every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CombatAudioLoopable : MonoBehaviour
{
	public float currentVolume;

	public float fadeSpeed;

	public float startDelay;

	public float timeBetweenClips;

	public float strength;

	private soStrategyCharacter character;

	private List<AudioClip> currentAudioClips;

	public float walkVolume = 1f;

	private AudioSource rightFootAudio;

	private AudioSource leftFootAudio;

	private void Awake()
	{
		// Needs at least two AudioSource components, and their order decides which one is the
		// right foot and which the left.
		AudioSource[] components = GetComponents<AudioSource>();
		rightFootAudio = components[0];
		leftFootAudio = components[1];
	}

	private void Update()
	{
		if (character.Currentphase == "Move" || character.Currentphase == "Charge Move" || character.Currentphase == "Rally Move")
		{
			// Fades in at fadeSpeed per second, clamped to 0–1; with fadeSpeed 2, going from 0.1
			// to 1 takes 0.45 s.
			strength += Time.deltaTime * fadeSpeed;
			strength = Mathf.Clamp(strength, 0f, 1f);
			UpdateSoundLevelOnClips();
			return;
		}
		strength -= Time.deltaTime * fadeSpeed;
		if (strength < 0f)
		{
			// Detaching first removes the object from the character's hierarchy before it is
			// destroyed.
			base.transform.parent = null;
			UnityEngine.Object.Destroy(base.gameObject);
		}
		UpdateSoundLevelOnClips();
	}

	public void StartAudio(AudioClip audioclip)
	{
		base.audio.clip = audioclip;
		character = base.transform.parent.GetComponent<soStrategyCharacter>();
		strength = 0.1f;
		base.audio.Play();
	}

	public void StartAudioList(List<AudioClip> audioClips)
	{
		character = base.transform.parent.GetComponent<soStrategyCharacter>();
		strength = 0.1f;
		currentAudioClips = audioClips;
		// Invoke locates the method by its name string, so renaming StartAudioListAfterDelay
		// silently stops playback.
		Invoke("StartAudioListAfterDelay", startDelay);
	}

	private void StartAudioListAfterDelay()
	{
		StartCoroutine(PlayLoopingClips());
	}

	public void UpdateSoundLevelOnClips()
	{
		float num = 0f;
		if (strength <= 0f)
		{
			num = 0f;
		}
		else if (GameObject.Find("OptionsMenu") != null)
		{
			num = GameObject.Find("OptionsMenu").GetComponent<OptionsMenu>().SoundEffectVolume;
		}
		else
		{
			num = 1f;
		}
		// With sound effect volume 0.8, strength 0.5 and walkVolume 1, both sources play at 0.4.
		currentVolume = num * strength * walkVolume;
		rightFootAudio.volume = currentVolume;
		leftFootAudio.volume = currentVolume;
	}

	public IEnumerator PlayLoopingClips()
	{
		rightFootAudio.clip = currentAudioClips[UnityEngine.Random.Range(0, currentAudioClips.Count)];
		rightFootAudio.Play();
		yield return new WaitForSeconds(timeBetweenClips);
		leftFootAudio.clip = currentAudioClips[UnityEngine.Random.Range(0, currentAudioClips.Count)];
		leftFootAudio.Play();
		yield return new WaitForSeconds(timeBetweenClips);
		// A new coroutine starts each cycle, so right and left clips alternate until the object is
		// destroyed.
		StartCoroutine(PlayLoopingClips());
	}

	public void UpdateSoundLevel()
	{
		float num = 0f;
		if (strength <= 0f)
		{
			num = 0f;
		}
		else if (GameObject.Find("OptionsMenu") != null)
		{
			num = GameObject.Find("OptionsMenu").GetComponent<OptionsMenu>().SoundEffectVolume;
		}
		else
		{
			num = 1f;
		}
		// Unlike UpdateSoundLevelOnClips, this ignores walkVolume and sets the single source used
		// by StartAudio.
		currentVolume = num * strength;
		base.audio.volume = currentVolume;
	}
}
