/*
 * Turns combat events into floating text labels and draws them above their world positions on
 * every GUI pass. AddNewMessage has CreateCFM build one or more messages for an event, then files
 * each one into a cluster keyed by world position. A message that joins a cluster pushes the older
 * messages in that cluster further along in progress, so they draw higher up. OnGUI advances each
 * message's progress by deltaTime / messageDuration, removes any message past 1, and draws the
 * rest rising, fading and outlined. Awake creates the dictionary and Start copies the default
 * style, so both must run before any message is added.
 */
using UnityEngine;
using System.Collections.Generic;

public class CombatMessageManager : MonoBehaviour {
	
	private static CombatMessageManager instance;

	//messages spawned that are located in the same area will "stack up"
	public Dictionary<Vector3, List<CombatFadingMessage>> messageClusterDictionary;

	public AnimationCurve alphaFading;
	public float messageMoveSpeed;
	public float minimumProgressSpacing;  //between 0 and 1.0 (progress value before slowed progress)
	/// <summary>
	/// Seconds a message takes to go from progress 0 to 1; OnGUI draws nothing while this is 0 or
	/// less.
	/// </summary>
	public float messageDuration = 1f;
	private GUIStyle defaultStyle;

	public enum CombatMessageType {
		Inflict,//yellow
		Heal,//green
		StatusEffect,//white
		Special
	} 

	/// <summary>
	/// Looks for the component on the object named CombatManagerMulti first, falls back to the one
	/// named CombatManager, and caches whichever it finds.
	/// </summary>
	public static CombatMessageManager Instance
	{
		get
		{
			if(instance == null)
			{
				//find singleton
                if (GameObject.Find("CombatManagerMulti") != null)
                {
                    instance = GameObject.Find("CombatManagerMulti").GetComponent<CombatMessageManager>();
                }
                else
                {
                    instance = GameObject.Find("CombatManager").GetComponent<CombatMessageManager>();
                }
			}
			return instance;
		}
	}


	void Awake() {
		messageClusterDictionary = new Dictionary<Vector3, List<CombatFadingMessage>>();
	}

	void Start () {
		// CreateCFM copies this style, so messages can only be built after Start has run.
		defaultStyle = GUIStyleLibrary.Instance.combatMessageStyle;
	}


	void Update () {
	}


	/// <summary>
	/// Messages from one event are clustered in list order, and each new one pushes the earlier
	/// ones up, so the first message of the list ends up highest: a critical hit for "12" shows
	/// "Critical Hit!" above "12".
	/// </summary>
	public void AddNewMessage(string phasename, string customText, CombatMessageType cmt, string amount, bool wasCritical, bool wasBlock, Vector3 initialPosition) {
		List<CombatFadingMessage> namePlusAmountCFMList = CreateCFM(phasename, customText, cmt, amount, wasCritical, wasBlock, initialPosition);
		foreach (CombatFadingMessage cfm in namePlusAmountCFMList) {
			AddMessageToCluster(cfm);
		}
	}
	

	void AddMessageToCluster(CombatFadingMessage cfm) {
		//go through cluster and determine if message should be added to existing cluster key
		bool createNewVector3Key = false;
		// The flag is set once the message has joined an existing cluster; if it is still false
		// after the loop, the message starts a new key.
		foreach (KeyValuePair<Vector3, List<CombatFadingMessage>> kvp in messageClusterDictionary) {
			// Anything within 0.5 world units of a key joins that key's list; the key stays the
			// position of the message that created the cluster, while each message still draws
			// from its own initialPosition.
			if (Vector3.Distance(kvp.Key, cfm.initialPosition) < .5f) {
				createNewVector3Key = true;

				List<CombatFadingMessage> cfmlist = kvp.Value;
				cfmlist.Add(cfm);

				//eliminating progress spacing if we can
				bool hasReachedDeathThreshold = false;
				// Walks from the newest-but-one entry back to the oldest, keeping each older entry
				// at least minimumProgressSpacing ahead of the next newer one. With spacing 0.2
				// and progresses [0.5, 0.1, 0], the 0.1 becomes 0.21, and the 0.5 stays because
				// 0.5 - 0.21 is not below 0.2.
				for (int i = cfmlist.Count - 2; i >= 0; i--) {
					// Once one entry has been pushed past the end of its life, every entry older
					// than it is dropped as well.
					if (hasReachedDeathThreshold) {
						cfmlist.RemoveAt(i);
					}
					else {
						if (cfmlist[i].progress - cfmlist[i+1].progress < minimumProgressSpacing) {
							// The extra 0.01 keeps the gap strictly above the minimum, so the same
							// pair is not pushed again on the next insert.
							cfmlist[i].progress = cfmlist[i+1].progress + minimumProgressSpacing + 0.01f;
							if (cfmlist[i].progress > 1f) {
								hasReachedDeathThreshold = true;
								cfmlist.RemoveAt(i);
							}
						}
					}
				}

			}
		}

		
		//create new cluster key
		if (!createNewVector3Key) {
			// The new cluster starts with just this message, whose progress is 0.
			messageClusterDictionary.Add(cfm.initialPosition, new List<CombatFadingMessage>{cfm});	
		}
		

	}

	/// <summary>
	/// Builds the list of messages for one event; text is translated through the LanguageHandler on
	/// the OptionsMenu object when that object exists, and falls back to built-in English strings
	/// when it does not.
	/// </summary>
	List<CombatFadingMessage> CreateCFM (string phasename, string customText, CombatMessageType cmt, string amount, bool wasCritical, bool wasBlock, Vector3 initialPosition) {
		GameObject optionsMenuObject = GameObject.Find("OptionsMenu");

		if (optionsMenuObject == null) {Debug.LogError("Couldn't find language handler");}

		List<CombatFadingMessage> list = new List<CombatFadingMessage>();
		string message = string.Empty;
		Color color = Color.black;
		Texture icon = null;
		// Every message built in this call holds this same GUIStyle object, so the textColor last
		// assigned in this call is the colour all of them draw with.
		GUIStyle style = new GUIStyle(defaultStyle);



		//----EMBEDDED LANGUAGE USE-----

		if (cmt == CombatMessageType.StatusEffect) {
			message = customText;
			// Maps a status effect name to its displayed past-tense form; any other name passes
			// through unchanged.
			switch (customText) { //customText is equal to just needed translation
			case "Stun":
				message = "Stunned"; 
				break;
			case "Distraction":
				message = "Distracted";
				break;
			case "Taunt":
				message = "Taunted";
				break;
			case "Expose Weakness":
				message = "Weakness Exposed";
				break;
			case "Curse":
				message = "Cursed";
				break;
			case "Coordinate Attack":
				message = "Coordinated";
				break;
			case "Poison":
				message = "Poisoned";
				break;
			case "Terrify":
				message = "Terrified";
				break;
			default:
				break;
			}
			// The translated text is used as it comes back, while the untranslated fallback gets
			// "!" appended.
			if (optionsMenuObject != null) {message = optionsMenuObject.GetComponent<LanguageHandler>().ShowTranslation(message, LanguagesSupported.en);}
			else {message += "!";}

			// The icon is looked up by the raw effect name, not by the displayed or translated
			// text.
			icon = CombatTextureLibrary.Instance.GetStatusEffectTexture(customText);
			style.normal.textColor = Color.white;

			list.Add(new CombatFadingMessage(icon, message, style, initialPosition));
		} 
		else if (cmt == CombatMessageType.Inflict) { //could be crit, block, miss, or damage
			icon = null;

			//block, critical
			if (phasename == "Spike Trap") { //only place we use this
				if (optionsMenuObject != null) {message = optionsMenuObject.GetComponent<LanguageHandler>().ShowTranslation(phasename, LanguagesSupported.en) + "!";}
				else {message = phasename + "!";}

				style.normal.textColor = Color.white;
				list.Add(new CombatFadingMessage(icon, message, style, initialPosition));
			}
			if (wasCritical) {
				style.normal.textColor = GUIStyleLibrary.Instance.TextColorYellow;
				if (optionsMenuObject != null) {message = optionsMenuObject.GetComponent<LanguageHandler>().ShowTranslation("Critical Hit!", LanguagesSupported.en);}
				else {message = "Critical Hit!";}

				list.Add(new CombatFadingMessage(icon, message, style, initialPosition));
			}  else {
				style.normal.textColor = Color.white;
			}

			if (wasBlock) {
				if (optionsMenuObject != null) {message = optionsMenuObject.GetComponent<LanguageHandler>().ShowTranslation("Blocked!", LanguagesSupported.en);}
				else {message = "Blocked!";}

				list.Add(new CombatFadingMessage(icon, message, style, initialPosition));
			}

			//number, miss
			if (amount == "0") {
				if (optionsMenuObject != null) {message = optionsMenuObject.GetComponent<LanguageHandler>().ShowTranslation("Miss!", LanguagesSupported.en);}
				else {message = "Miss!";}
			} else {
				message = amount;
			}

			list.Add(new CombatFadingMessage(icon, message, style, initialPosition));

		} 
		else if (cmt == CombatMessageType.Special) {
			icon = null;
			style.normal.textColor = Color.white;

			switch (phasename) {
			// Relentless produces a single message, the one added after the switch.
			case "Relentless":
				if (optionsMenuObject != null) {message = optionsMenuObject.GetComponent<LanguageHandler>().ShowTranslation("AbilityPassive_RELENTLESS", LanguagesSupported.en) + "!";}
				else {message = phasename + "!";}
				break;
			// A Caltrop Trap adds the trap name first, then "Move -amount" after the switch; an
			// amount of "2" gives "Move -2".
			case "Caltrop Trap": //slightly different
				if (optionsMenuObject != null) {message = optionsMenuObject.GetComponent<LanguageHandler>().ShowTranslation(phasename, LanguagesSupported.en) + "!";}
				else {message = phasename + "!";}
				list.Add(new CombatFadingMessage(icon, message, style, initialPosition));

				if (optionsMenuObject != null) {message = optionsMenuObject.GetComponent<LanguageHandler>().ShowTranslation("Move", LanguagesSupported.en) + " -" + amount;}
				else {message = "Move" + " -" + amount;}
				break;
			default:
				// Any other special phase shows the phase name with "!" followed by "Turn Lost!".
				if (optionsMenuObject != null) {message = optionsMenuObject.GetComponent<LanguageHandler>().ShowTranslation(phasename, LanguagesSupported.en) + "!";}
				else {message = phasename + "!";}
				list.Add(new CombatFadingMessage(icon, message, style, initialPosition));

				if (optionsMenuObject != null) {message = optionsMenuObject.GetComponent<LanguageHandler>().ShowTranslation("Turn Lost!", LanguagesSupported.en);}
				else {message = "Turn Lost!";}
				break;
			}
			list.Add(new CombatFadingMessage(icon, message, style, initialPosition));
		} 
		else { //heals
			icon = null;
			style.normal.textColor = GUIStyleLibrary.Instance.TextColorGreenLight;

			switch (phasename) {
			case "Cure":
				if (optionsMenuObject != null) {message = optionsMenuObject.GetComponent<LanguageHandler>().ShowTranslation("Cured", LanguagesSupported.en) + "!";}
				else {message = "Cured!";}
				break;
			case "Restore":
				if (optionsMenuObject != null) {message = optionsMenuObject.GetComponent<LanguageHandler>().ShowTranslation("Restored", LanguagesSupported.en) + "!";}
				else {message = "Restored!";}
				break;
			case "Revive":
				if (optionsMenuObject != null) {message = optionsMenuObject.GetComponent<LanguageHandler>().ShowTranslation("Revived", LanguagesSupported.en) + "!";}
				else {message = "Revived!";}
				break;
			case "Fountain of Youth Water":
				if (optionsMenuObject != null) {message = optionsMenuObject.GetComponent<LanguageHandler>().ShowTranslation("Fountain of Youth Water", LanguagesSupported.en) + "!";}
				else {message = "Fountain of Youth Water!";}
				break;
			default:
				message = "Healed!";
				// An unrecognised heal phase still shows "Healed!" but logs the name as an error.
				Debug.LogError(phasename + " not recognized");
				break;
			}
			list.Add(new CombatFadingMessage(icon, message, style, initialPosition));

			message = amount;
			list.Add(new CombatFadingMessage(icon, message, style, initialPosition));

		}
		return list;

	}

	
	void OnGUI (){

		// With damage numbers turned off, pending messages are dropped, so they do not reappear
		// when the option is turned back on.
		if (!OptionsMenu.Instance.showDamageNumbers) {
			messageClusterDictionary.Clear();
			return;
		}

		foreach (KeyValuePair<Vector3, List<CombatFadingMessage>> kvp in messageClusterDictionary) {
			List<CombatFadingMessage> cfcList = kvp.Value;
			for (int i = 0; i < cfcList.Count; i++) {
				CombatFadingMessage cmg = cfcList[i];
				if (messageDuration <= 0) { return; }
				// With messageDuration 2, a frame of 0.016 s adds 0.008 progress, so a message
				// lasts about 2 seconds.
				cmg.progress += (Time.deltaTime / messageDuration);
				if (cmg.progress > 1) {
					//destroy this directly
					cfcList.RemoveAt(i);
					// Stepping the index back after RemoveAt keeps the element that shifted into
					// this slot from being skipped.
					i--;
				} else {
					Vector3 pos = Camera.main.WorldToScreenPoint(cmg.initialPosition);
					// WorldToScreenPoint measures y from the bottom of the screen while GUI
					// measures from the top, so y is flipped.
					pos.y = Screen.height - pos.y;
					// Rises by progress * messageMoveSpeed pixels: with a speed of 60 and progress
					// 0.5, the label sits 30 pixels above its start.
					pos.y -= Mathf.RoundToInt(cmg.progress * messageMoveSpeed);
					GUIContent content = new GUIContent(cmg.text);
					Vector2 size = cmg.messageStyle.CalcSize(content);
					// Opacity comes from the curve evaluated at progress; GUI.color tints
					// everything drawn after it.
					GUI.color = new Color(1,1,1, alphaFading.Evaluate(cmg.progress));

					// The label is centred horizontally on the anchor, and its top edge sits at
					// the anchor.
					Rect cliprect = new Rect(pos.x - (size.x / 2f), pos.y, size.x, size.y);
					DrawOutline(cliprect, content, cmg.messageStyle, Color.black, cmg.messageStyle.normal.textColor, 1);

					if (cmg.icon != null) {
						// The icon sits 5 pixels to the left of the text, vertically centred on
						// it.
						Rect iconRect = new Rect(cliprect.xMin - (cmg.icon.width + 5), cliprect.yMax - (cliprect.height / 2f) - (cmg.icon.height / 2), cmg.icon.width, cmg.icon.height);
						GUI.Label (iconRect, new GUIContent(cmg.icon), cmg.messageStyle);
					}

					// Restores opaque white so GUI drawn later is not faded.
					GUI.color = new Color(1,1,1, 1);
				}
			}
		}
	}


	/// <summary>
	/// Draws the text four times in outColor, shifted by thickness to the left, right, up and down,
	/// then once in indColor at the original position, which gives an outline.
	/// </summary>
	void DrawOutline (Rect position, GUIContent text, GUIStyle style, Color outColor, Color indColor, int thickness) {

		//sets alpha to 1
		outColor = new Color(outColor.r, outColor.g, outColor.b, 1);
		// Both colours are forced opaque; fading still applies through GUI.color, which tints
		// these labels.
		indColor = new Color(indColor.r, indColor.g, indColor.b, 1);

		GUIStyle backupStyle = new GUIStyle (style);
		Color standardColor = new Color(style.normal.textColor.r, style.normal.textColor.g, style.normal.textColor.b, 1);

		style.normal.textColor = outColor;
		// The x and y offsets go -t, +2t, -t, then y -t, +2t, -t, which leaves the position back
		// at the centre for the final draw.
		position.x -= thickness;
		GUI.Label (position, text, style);

		position.x += thickness * 2;
		GUI.Label (position, text, style);

		position.x -= thickness;
		position.y -= thickness;
		GUI.Label (position, text, style);

		position.y += thickness * 2;
		GUI.Label (position, text, style);

		position.y -= thickness;

		// The inner text is drawn last so that it sits on top of the four outline copies.
		style.normal.textColor = indColor;
		GUI.Label (position, text, style);

		style = backupStyle;
	}


}
