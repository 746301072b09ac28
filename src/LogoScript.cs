/*
 * Plays the intro movie and then moves on to the title screen. Start loads the INI settings. The
 * first Update resizes the movie GUI, routes the movie's audio through the intro camera, and
 * starts both. Pressing Space or Escape, or letting switchTime seconds pass, mutes and hides the
 * movie, and the title scene loads one frame later.
 */
using UnityEngine;

public class LogoScript : MonoBehaviour {

	public float switchTime;
	bool firstRealFrame;
	float startTime;

	bool frameDelay;
	bool signalOut;
	// Use this for initialization
	void Start ()
	{
		GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<OptionsMenu>().LoadingINIConfigFile();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(!firstRealFrame)
		{
			firstRealFrame=true;
			startTime=Time.time;
			GameObject.Find("IntroMovieGUI").GetComponent<IntroMovieGUI>().ResizeToScreenSize();
			
			MovieTexture textureLoaded = (MovieTexture) GameObject.Find("IntroMovieGUI").GetComponent<GUITexture>().texture;
			
			GameObject.Find("IntroCamera").audio.clip=textureLoaded.audioClip;
			
			textureLoaded.Play();
			GameObject.Find("IntroCamera").audio.Play();
		}
		if(Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Escape) || (startTime+switchTime<Time.time))
		{
			signalOut=true;
			GameObject.Find("IntroCamera").audio.volume=0;
			GameObject.Find("IntroMovieGUI").GetComponent<GUITexture>().enabled=false;
			
		}
		if(signalOut)
		{
			if(!frameDelay)
				frameDelay=true;
			else
				Application.LoadLevel("TitleScreen");
		}
	}
}
