using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//System which shows end movies

//The priority, asset wise, is to ensure that the movie format works properly
//in the current build. Figuring out how to make it queue up properly is 
//secondary. It might ultimately be possible to absorb all of this script's functions into
//a separate class specifically called to handle the movies before transition to titlescreen
//but that's primarily just a neatness issue :)
public class MoviePlayer : MonoBehaviour {

	private float startTime;
	public float startDelay=0.5f;
	public float splitDelay=0f;
	
	private float duration;
	
	private bool showingMovie=false;
	private bool cancelAble = false;
	
	private int vsyncCount;
	
	Queue<MoviePackage> movieQueue;
	
	public System.Collections.Generic.List<MoviePackageLight> movieSets;
	
	MoviePackage currentMovie;
	
	bool firstMovie;

	// Use this for initialization
	void Start () {
		// These persistent managers from the game scene are destroyed so they do not carry over
		// into the title screen loaded afterwards.
		if(GameObject.Find("SceneTransitionManager") != null)
		{
			Destroy(GameObject.Find ("SceneTransitionManager"));
		}
		
		if(GameObject.Find("SaveAndLoadManager") != null)
		{
			Destroy(GameObject.Find("SaveAndLoadManager"));
		}
		
		if(GameObject.Find("LoadingMovieGUI") != null)
		{
			Destroy(GameObject.Find("LoadingMovieGUI"));
		}
		
		if(GameObject.Find("LoadingMovieGUI(Clone)") != null)
		{
			Destroy(GameObject.Find("LoadingMovieGUI(Clone)"));
		}
		
		firstMovie=true;
		
		cancelAble=false;
		
		Debug.LogError("Test");
		
		// Without end data there is nothing to play, so it goes straight to the title screen.
		if(GameObject.Find("EndGameInfo") == null)
		{
			Application.LoadLevel("TitleScreen");
			return;
		}
		
		//Setting up the queue here, because it needs several bits of movies, and
		//if the one in question was missing, the game would crash, so it tells the game
		//to load the correct ones, and it then passes those on to be displayed.
		movieQueue = new Queue<MoviePackage>();
		
		EndGameInfo endInfo = GameObject.Find("EndGameInfo").GetComponent<EndGameInfo>();
		if(endInfo.WasDemoGameOver)
		{
			// The demo game over movie is always requested in English.
			FindAndAddMovieToQueue(EndMovieID.DemoGameOver,LanguagesSupported.en);
		}
		else if(endInfo.WasGameOver)
		{
			FindAndAddMovieToQueue(EndMovieID.GameOver,endInfo.EndLanguage);
		}
		else
		{
			FindAndAddMovieToQueue(EndMovieID.EndGameIntro, endInfo.EndLanguage);
			FindAndAddMovieToQueue(ConvertValuablesToID(endInfo.ValuablesEnding),endInfo.EndLanguage);
			FindAndAddMovieToQueue(ConvertFollowerToID(endInfo.FollowerEnding),endInfo.EndLanguage);
			FindAndAddMovieToQueue(ConvertFactionToID(endInfo.FactionEnding),endInfo.EndLanguage);
			FindAndAddMovieToQueue(EndMovieID.Credits, endInfo.EndLanguage);
		}

		ShowNextMovie();
	}
	
	// Update is called once per frame
	void Update () {
		// cancelAble stays false during the start delay, so the duration timer is not checked
		// until the movie has actually started.
		if(showingMovie && cancelAble)
		{
			if(startTime + duration < Time.time)
			{
				Debug.Log("About To End Movie");
				
				EndMovie();
				
				Debug.Log("Now moviequeue contains "+movieQueue.Count);
				
				if(movieQueue.Count > 0)
				{
					ShowNextMovie();
				}
				else
				{
					// EndGameInfo is destroyed here so the next session starts without stale
					// ending data.
					if ((GameObject.Find("EndGameInfo") != null))
					{
						Destroy(GameObject.Find("EndGameInfo"));
					}
					Application.LoadLevel("TitleScreen");
				}
			}
		}
	}
	
	/// <summary>
	/// If the queue is empty, this leaves showingMovie false and Update never advances.
	/// </summary>
	public void ShowNextMovie()
	{
		//We only want to start procedures if there's actually a movie coming up
		if(movieQueue.Count > 0)
		{
			cancelAble=false;
			showingMovie=true;
			StartCoroutine(StartMovie());
		}
	}
	
	IEnumerator StartMovie()
	{
		Debug.Log("Starting Movie");
		
		//First, get rid of any old movies
		guiTexture.enabled = true;
		// The previous movie is stopped and unloaded before the next one, so only one is held in
		// memory at a time.
		Texture oldMovie = guiTexture.texture;
		if(oldMovie != null)
		{
			((MovieTexture)oldMovie).Stop();
			guiTexture.texture = null;
			Resources.UnloadAsset(oldMovie);
			oldMovie=null;
		}
		GameObject.Find("Camera").audio.Stop();
		
		MoviePackage currentMovie = movieQueue.Dequeue();
		
		if(currentMovie.movieTexture == null)
		{
			cancelAble=true;
			startTime = Time.time;
			duration = 0f;
			yield break;
		}
		
		Debug.Log(currentMovie.movieTexture.name+" "+currentMovie.movieTexture.width+" "+currentMovie.movieTexture.height);

		GameObject.Find("Camera").audio.clip = currentMovie.movieTexture.audioClip;
		
		if(firstMovie)
		{
			// The first movie waits startDelay seconds and later ones wait splitDelay seconds. The
			// clock for duration starts only after this wait.
			yield return new WaitForSeconds(startDelay);
		}
		else
		{
			yield return new WaitForSeconds(splitDelay);
		}
		
		firstMovie=false;
		

		cancelAble=true;

		startTime = Time.time;
		
		duration = currentMovie.duration;
		
		GameObject.Find("Camera").audio.volume = currentMovie.volume;
		GameObject.Find("Camera").audio.Play();
		
		// End music starts only while at least two more movies are still queued after this one.
		if(!GameObject.Find("EndMusicPlayer").audio.isPlaying && movieQueue.Count > 1)
		{
			GameObject.Find("EndMusicPlayer").audio.Play();
		}
		
		ResizeToScreenSize();
		
		guiTexture.texture = currentMovie.movieTexture;
		guiTexture.enabled = true;
		currentMovie.movieTexture.Play();
	}
		
	public void EndMovie()
	{
		guiTexture.enabled = false;
		Texture oldMovie = guiTexture.texture;
		if(oldMovie != null)
		{
			((MovieTexture)oldMovie).Stop();
			guiTexture.texture = null;
			Resources.UnloadAsset(oldMovie);
			oldMovie=null;
		}

		GameObject.Find("Camera").audio.Stop();
		showingMovie=false;
		cancelAble=false;
	}	
	
	public void ResizeToScreenSize()
	{
		// The texture is sized to the full screen width at 16:9 and centred. For example, a width
		// of 1280 gives a height of 720 and an inset starting at (-640, -360).
		float screenx = Screen.width;
		float width = Screen.width;
		float height = width*9f/16f;
		float startY = -height/2f;
		float startX = -(width/2f);
		
		guiTexture.pixelInset = new Rect(startX,startY,width,height);
		
	}
	
	/// <summary>
	/// Enqueues the first entry in movieSets that matches both the ID and the language. If none
	/// matches, an error is logged and nothing is queued, so that movie is skipped.
	/// </summary>
	public void FindAndAddMovieToQueue(EndMovieID endMovieID, LanguagesSupported language)
	{
		if(language != LanguagesSupported.en && 
		   language != LanguagesSupported.es &&
		   language != LanguagesSupported.de)
		{
			Debug.LogError ("Had selected a special language for movies, although only English/Spanish/German are supported for that");
			language = LanguagesSupported.en;
		}
		
		//Let's just load one where the ID is an exact match
		for(int x =0; x < movieSets.Count; x++)
		{
			if(movieSets[x].endMovieID == endMovieID && movieSets[x].language == language)
			{
				MoviePackage moPack = new MoviePackage(movieSets[x]);
				Debug.Log(moPack.duration + " " +moPack.volume);
				movieQueue.Enqueue(moPack);
				return;
			}
		}
		
		//Otherwise, go ahead and throw an error back.
		Debug.LogError("Couldn't find the movie with parameters "+endMovieID+" "+language);
	}
	
	public EndMovieID ConvertValuablesToID(ValuablesEnding valuablesEnding)
	{
		switch(valuablesEnding)
		{
		case ValuablesEnding.Low:
			return EndMovieID.ValuablesLow;
		case ValuablesEnding.Medium:
			return EndMovieID.ValuablesMedium;
		case ValuablesEnding.High:
			return EndMovieID.ValuablesHigh;
		default:
			Debug.LogError("Unknown ending: "+valuablesEnding);
			// Unknown values fall back to the last case instead of throwing an error.
			return EndMovieID.ValuablesHigh;
		}
	}
	
	public EndMovieID ConvertFollowerToID(FollowerEnding followerEnding)
	{
		switch(followerEnding)
		{
		case FollowerEnding.LostMany:
			return EndMovieID.FollowerLostMany;
		case FollowerEnding.LostSome:
			return EndMovieID.FollowerLostSome;
		case FollowerEnding.LostNone:
			return EndMovieID.FollowerLostNone;
		case FollowerEnding.ReturnedWithMore:
			return EndMovieID.FollowerReturnedWithMore;
		default:
			Debug.LogError("Unknown ending: "+followerEnding);
			return EndMovieID.FollowerReturnedWithMore;
		}
	}
	
	public EndMovieID ConvertFactionToID(FactionEnding factionEnding)
	{
		switch(factionEnding)
		{
		case FactionEnding.NoneFailure:
			return EndMovieID.FactionNoneFailure;
		case FactionEnding.NoneOptedOut:
			return EndMovieID.FactionNoneOptedOut;
		case FactionEnding.Aztec:
			return EndMovieID.FactionAztec;
		case FactionEnding.Totonac:
 			return EndMovieID.FactionTotonac;
		case FactionEnding.Spanish:
			return EndMovieID.FactionSpanish;
		default:
			Debug.LogError("Unknown ending: "+factionEnding);
			return EndMovieID.FactionSpanish;
		}
	}
}

/// <summary>
/// An inspector entry that names a movie. The texture is loaded only when the movie is queued.
/// </summary>
[System.Serializable]
public class MoviePackageLight{
	public string movieTextureName;
	public EndMovieID endMovieID;
	public LanguagesSupported language;
	public float duration;
	public float volume;
}

[System.Serializable]
public class MoviePackage
{
	public MovieTexture movieTexture;
	public float duration;
	public float volume;
	
	/// <summary>
	/// Loads from Resources/EndGameCinematics. If the load fails, movieTexture stays null and the
	/// error is only logged.
	/// </summary>
	public MoviePackage(MoviePackageLight moviePackageLight)
	{
		Debug.Log ("Trying to load in EndGameCinematics/"+moviePackageLight.movieTextureName);
		movieTexture = (MovieTexture)Resources.Load("EndGameCinematics/"+moviePackageLight.movieTextureName);
		if(movieTexture == null)
		{
			Debug.LogError("Didn't find it!");
		}
		else
		{
			Debug.Log(movieTexture.name+" "+movieTexture.width+" "+movieTexture.height);
		}
		duration = moviePackageLight.duration;
		volume = moviePackageLight.volume;
	}
}	
