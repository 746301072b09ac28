/*
 * Records how a run ended, together with the language for the ending, on an object kept across
 * level loads. The outcome is a game over, a demo game over, or a completed game graded on
 * valuables, followers and faction. One SetStatus method is called when the run ends, and the
 * getters are read afterwards, as MoviePlayer does to choose which ending movies to queue.
 */
using UnityEngine;

//Stores the information for endgame
//Necessary, since the each stage of the ending sequence is doing a full level load back to titlescreen at present
//and for scripting purposes, having the information more easily accessible is desirable
public class EndGameInfo : MonoBehaviour {

	/// <summary>
	/// Only ever set to true here, so a later SetStatusAsCompletedGame leaves an earlier flag in
	/// place; MoviePlayer checks the demo flag before this one.
	/// </summary>
	private bool wasGameOver = false;
	private bool wasDemoGameOver = false;
	
	public ValuablesEnding valuablesEnding;
	public FollowerEnding followerEnding;
	public FactionEnding factionEnding;
	
	private LanguagesSupported endLanguage;
	
	public bool WasGameOver
	{
		get
		{
			return wasGameOver;
		}
	}
	
	public bool WasDemoGameOver
	{
		get
		{
			return wasDemoGameOver;
		}
	}
	
	public LanguagesSupported EndLanguage
	{
		get
		{
			return endLanguage;
		}
	}
	
	public FactionEnding FactionEnding
	{
		get
		{
			return factionEnding;
		}
	}
	
	public FollowerEnding FollowerEnding
	{
		get
		{
			return followerEnding;
		}
	}
	
	public ValuablesEnding ValuablesEnding
	{
		get
		{
			return valuablesEnding;
		}
	}
		
	// Use this for initialization
	void Awake () {
		GameObject.DontDestroyOnLoad(this.gameObject);
	}
	
	public void SetStatusAsGameOver()
	{
		wasGameOver = true;
		
		// Any language other than English, Spanish or German falls back to English, matching the
		// languages MoviePlayer looks movies up in.
		endLanguage = OptionsMenu.Instance.language;
		if(endLanguage != LanguagesSupported.en && 
		   endLanguage != LanguagesSupported.es &&
		   endLanguage != LanguagesSupported.de)
		{
			endLanguage=LanguagesSupported.en;
		}
	}
	public void SetStatusAsDemoGameOver()
	{
		wasDemoGameOver = true;
		
		endLanguage = OptionsMenu.Instance.language;
		if(endLanguage != LanguagesSupported.en && 
		   endLanguage != LanguagesSupported.es &&
		   endLanguage != LanguagesSupported.de)
		{
			endLanguage=LanguagesSupported.en;
		}
	}
	
	public void SetStatusAsCompletedGame()
	{
		// Valuables grade: below 20000 is Low, 20000 to 49999 is Medium, and 50000 or more is
		// High; 35000 gives Medium.
		if(PlayerInfo.instance.resourceValuables < 20000)
		{
			valuablesEnding = ValuablesEnding.Low;
		}
		else if(	PlayerInfo.instance.resourceValuables < 50000)
		{
			valuablesEnding = ValuablesEnding.Medium;
		}
		else
		{
			valuablesEnding = ValuablesEnding.High;
		}
		
		// Checked in order. More than 10 present followers with fewer than 3 dead gives
		// ReturnedWithMore; otherwise fewer than 8 gives LostMany; otherwise no dead gives
		// LostNone, else LostSome. For example, 12 followers with 4 dead gives LostSome, and 9
		// with 0 dead gives LostNone.
		if(PlayerInfo.instance.GetFollowersNonDeadOrAbsent().Count > 10 && PlayerInfo.instance.GetNumberofDead() < 3)
		{
			followerEnding = FollowerEnding.ReturnedWithMore;
		}
		else 
		if(PlayerInfo.instance.GetFollowersNonDeadOrAbsent().Count < 8)
		{
			followerEnding = FollowerEnding.LostMany;
		}
		else if(PlayerInfo.instance.GetNumberofDead() == 0)
		{
			followerEnding = FollowerEnding.LostNone;
		}
		else
		{
			followerEnding = FollowerEnding.LostSome;
		}
		
		int temp = 0;
		
		bool success = false;
		// Faction wins are tried in priority order Spanish, Totonac, Aztec. A flag counts only
		// when present with value exactly 1, and a match stops the later checks.
		if(GamePlay.instance.FunctionDict.ContainsKey("SpanishVictory"))
		{
			GamePlay.instance.FunctionDict.TryGetValue("SpanishVictory",out temp);
			if(temp == 1)
			{
				factionEnding = FactionEnding.Spanish;
				success = true;
			}
		}
		
		if(!success && GamePlay.instance.FunctionDict.ContainsKey("TotonacQuest08Completed"))
		{
			GamePlay.instance.FunctionDict.TryGetValue("TotonacQuest08Completed",out temp);
			if(temp == 1)
			{
				factionEnding = FactionEnding.Totonac;
				success = true;
			}
		}
		if(!success && GamePlay.instance.FunctionDict.ContainsKey("AztecQuest08Completed"))
		{
			GamePlay.instance.FunctionDict.TryGetValue("AztecQuest08Completed",out temp);
			if(temp == 1)
			{
				factionEnding = FactionEnding.Aztec;
				success = true;
			}
		}
		
		// NoneOptedOut results only when both quest 04 flags are missing or zero; any non-zero one
		// gives NoneFailure.
		if(!success)
		{
			int aztecCleared=0;
			int totonacCleared=0;
			bool okAztec = GamePlay.instance.FunctionDict.TryGetValue("AztecQuest04Completed",out aztecCleared);
			bool okTotonac = GamePlay.instance.FunctionDict.TryGetValue("TotonacQuest04Completed",out totonacCleared);
			//Check to see if the player's chosen a side - basically, only a loss if they've supported one or the other
			if(!okAztec || aztecCleared == 0)
			{
				if(!okTotonac || totonacCleared == 0)
				{
					factionEnding = FactionEnding.NoneOptedOut;
				}
				else
				{
					factionEnding = FactionEnding.NoneFailure;
				}
			}
			else
			{
				factionEnding = FactionEnding.NoneFailure;
			}
		}
		
		endLanguage = OptionsMenu.Instance.language;
		if(endLanguage != LanguagesSupported.en && 
		   endLanguage != LanguagesSupported.es &&
		   endLanguage != LanguagesSupported.de)
		{
			endLanguage=LanguagesSupported.en;
		}
	}
}
