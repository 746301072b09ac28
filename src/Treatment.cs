/*
 * Draws the camp treatment page with Unity's immediate-mode GUI. The left panel shows the selected
 * patient's injury, risk, cost and doctor, the right panel is a scrollable grid of doctors with
 * Assign and Unassign buttons, and a footer shows the running cost and the medicine in stock.
 * Assignments are stored on the followers themselves (DoctorAssigned and PatientAssigned) and in
 * campingSystemGUI.listAssignedDoctors. The running cost lives in campingSystemGUI.minMaxList,
 * which holds one exact total or a min/max pair. AddCostTreatment and SubstractCostTreatment
 * update it as doctors are assigned and unassigned. Costs come from the InjuriesManager table,
 * indexed by injury level and reduced by half the player's healing skill.
 */
using UnityEngine;
using System.Collections.Generic;
public class Treatment
{
	/// <summary>
	/// Shared screen object. It supplies the layout metrics, styles and textures, and it holds the
	/// selected follower, the doctor lists and minMaxList that the methods here read and change.
	/// </summary>
	CampingSystemGUI campingSystemGUI;
	GUIStyleLibrary guiStyleLib;
	/// <summary>
	/// Tooltip for whatever the mouse is over in the current pass. It is cleared at the start of
	/// each TreatmentGUI call, and the last hovered element checked wins.
	/// </summary>
	string tooltiptext;
	Tooltips tooltipsbase;
	PlayerInfo _playerInfo;
	GameObject camera;
	InjuriesManager injuriesManager;
	/// <summary>
	/// Only assigned in TreatmentGUI, so DrawDoctors and the other callers of ShowTranslation
	/// depend on TreatmentGUI having run at least once.
	/// </summary>
	LanguageHandler _languageHandler;
	/// <summary>
	/// Resolves the camera, the screen object, the style library and the player info by tag and
	/// name. These objects must already exist in the scene when this is constructed, because each
	/// GetComponent call is made on the lookup result.
	/// </summary>
	public Treatment()
	{
		camera = GameObject.FindGameObjectWithTag("MainCamera");
		campingSystemGUI = GameObject.Find("GUICampingSystem").GetComponent<CampingSystemGUI>();
		guiStyleLib = GameObject.Find("GUIStyleLibrary").GetComponent<GUIStyleLibrary>();
		tooltipsbase = new Tooltips();
		_playerInfo=GameObject.Find("PlayerInfo").GetComponent<PlayerInfo>();
		injuriesManager=new InjuriesManager();
		
	}
	/// <summary>
	/// Draws the whole page and returns the tooltip text for the hovered element, or an empty
	/// string. It uses GUI calls and Event.current, so it must run during an OnGUI pass. The values
	/// passed in for theight and scrollviewwidth are replaced before use.
	/// </summary>
	public string TreatmentGUI(int portraitHeight, int pagewidth, int pageheight, int theight, int scrollviewwidth)
	{
		if(_languageHandler==null){
			_languageHandler=GameObject.Find("OptionsMenu").GetComponent<LanguageHandler>();
		}
		int gyOffset;
		tooltiptext = string.Empty;
		// String representing the title (short name) of the page
		string pagetitle = _languageHandler.ShowTranslation ("Treatment", LanguagesSupported.en, false);
		// Centres the title in the width left of rightPageLeftOffset. For example, with pagewidth
		// 600 and an offset of 40 the centre is 280, so a 100-wide title starts at x 230.
		float middleposition = (pagewidth - campingSystemGUI.rightPageLeftOffset) / 2;
		float xPosition = middleposition - campingSystemGUI.headerStyle.CalcSize(new GUIContent(pagetitle)).x / 2;
		float ymargin = campingSystemGUI.margintop5 + campingSystemGUI.buttonGUIstyle.fixedHeight+3 * campingSystemGUI.margintop5;

		GUI.Label(new Rect(xPosition,ymargin,
				campingSystemGUI.headerStyle.CalcSize(new GUIContent(pagetitle)).x,
				campingSystemGUI.headerStyle.CalcSize(new GUIContent(pagetitle)).y), 
			pagetitle,campingSystemGUI.headerStyle);
		// gy becomes the y of the first trim line. The += inside the second DrawTrimLine call
		// moves gy down by one title height plus two margins, and that moved value is where the
		// patient panel starts.
		int gy = (int)campingSystemGUI.headerStyle.CalcSize(new GUIContent(pagetitle)).y + campingSystemGUI.margintop5;
		campingSystemGUI.DrawTrimLine(pagewidth, gy, DialogGUI.TrimBarDirection.Down, 5);
		campingSystemGUI.DrawTrimLine(pagewidth, gy+=(int)campingSystemGUI.headerStyle.CalcSize(new GUIContent(pagetitle)).y + 2 *campingSystemGUI.margintop5, DialogGUI.TrimBarDirection.Down, 5);

		// left panel, patient 
		GUI.BeginGroup(new Rect(0, 0, pagewidth, campingSystemGUI.patientInfoHeightLeft));
		gyOffset = gy + campingSystemGUI.trimTopMiddle.height + campingSystemGUI.margintop5;
		int portraitY = gyOffset;
		// Falls back to the first follower when nothing is selected or the selection is not in the
		// Normal state. With an empty follower list the current selection is kept, and the code
		// below reads it without a null check.
		if (campingSystemGUI.listofFollowers.Count > 0){
			if (campingSystemGUI.lastSelectedFollower == null || campingSystemGUI.lastSelectedFollower.followerState!=FollowerState.Normal)
			{
				campingSystemGUI.lastSelectedFollower = campingSystemGUI.listofFollowers[0];
			}
		}
		
		
		if (campingSystemGUI.lastSelectedFollower.followerTextureSmall == null){
			Debug.LogError("The portrait for "+campingSystemGUI.lastSelectedFollower.followerGivenName+" "+campingSystemGUI.lastSelectedFollower.followerFamilyName+"is null");
		}
		// Draws the tiny portrait with the portrait button frame texture on top of it, both at the
		// same origin.
		Texture portraitBig=campingSystemGUI.lastSelectedFollower.followerTextureTiny;
		
		GUI.DrawTexture(new Rect(campingSystemGUI.marginleft5, gyOffset, portraitBig.width, portraitBig.height), portraitBig);
		GUI.DrawTexture(new Rect(campingSystemGUI.marginleft5, gyOffset, campingSystemGUI.portraitButtonstyle.normal.background.width, campingSystemGUI.portraitButtonstyle.normal.background.height), campingSystemGUI.portraitButtonstyle.normal.background);
		
		
		//Injury
		gyOffset = gyOffset + campingSystemGUI.attribYOffset;
		string name = campingSystemGUI.lastSelectedFollower.followerGivenName + " " + campingSystemGUI.lastSelectedFollower.followerFamilyName;
		GUI.Label(new Rect(campingSystemGUI.leftPosInfoPatient, 
				gyOffset, 
				campingSystemGUI.textLargeStyle.CalcSize(new GUIContent(name)).x, 
				campingSystemGUI.textLargeStyle.CalcSize(new GUIContent(name)).y), name, campingSystemGUI.textLargeStyle);
		
		// Two-word injury names are joined into single tokens so that the space split below keeps
		// each one as a single translation key.
		string text=campingSystemGUI.lastSelectedFollower.InjuryDesc();
		text=text.Replace("bone fracture","bonefracture");
		text=text.Replace("ballistic trauma","ballistictrauma");
		
		
		// When the second word contains "trauma", the first word is looked up with the suffix
		// "Masc". For example, "severe ballistic trauma" becomes the words "severe" and
		// "ballistictrauma", which are translated with the keys "severeMasc" and
		// "ballistictrauma".
		string[] allwords=text.Split(' ');
		string genre=string.Empty;
		if(allwords.Length>1){
			if(allwords[1].Contains("trauma")){
				genre="Masc";
			}
		}
		
		text=string.Empty;
		// Rebuilds the description from the translated words, with a space between words and none
		// after the last one.
		for(int nwords=0;nwords<allwords.Length;nwords++){
			if(nwords==0){
				text=text+_languageHandler.ShowTranslation(allwords[nwords]+genre, LanguagesSupported.en, false)+(nwords==(allwords.Length-1)?string.Empty:" ");
			}else{
				text=text+_languageHandler.ShowTranslation(allwords[nwords], LanguagesSupported.en, false)+(nwords==(allwords.Length-1)?string.Empty:" ");
			} 
		}
		GUIContent injuryContent = new GUIContent(text);
		gyOffset = gyOffset + campingSystemGUI.attribnumbersDivsionOffset + 
			(int)campingSystemGUI.textStyle.CalcSize(injuryContent).y;
		// Picks the text colour from the injury level: 0 is green, 1 to 4 are yellow and 5 is red.
		// Any other level leaves GUI.color unchanged. The original colour is saved first and
		// restored after the label.
		int ColorLevel = campingSystemGUI.lastSelectedFollower.injuryLevel;
		Rect ButtonHighlightRect = new Rect(
			campingSystemGUI.leftPosInfoPatient, 
			gyOffset, 
			campingSystemGUI.textStyle.CalcSize(injuryContent).x, 
			campingSystemGUI.textStyle.CalcSize(injuryContent).y);
		
		Color BasicColor = GUI.color;		
		switch(ColorLevel){
			case 0:
				GUI.color=guiStyleLib.TextColorGreen;
				break;
			case 1:
				GUI.color=guiStyleLib.TextColorYellow;
				break;
			case 2:
				GUI.color=guiStyleLib.TextColorYellow;
				break;
			case 3:
				GUI.color=guiStyleLib.TextColorYellow;
				break;
			case 4:
				GUI.color=guiStyleLib.TextColorYellow;
				break;
			case 5:
				GUI.color=guiStyleLib.TextColorRed;
				break;
		}
		GUI.Label(ButtonHighlightRect, injuryContent, campingSystemGUI.textStyle);
		GUI.color=BasicColor;
		// Hover checks run in drawing order, so a later match in this pass, including matches
		// inside DrawDoctors, overwrites this tooltip.
		if(ButtonHighlightRect.Contains(Event.current.mousePosition))
		{
			tooltiptext = _languageHandler.ShowTranslation("treatmentCondition", LanguagesSupported.en, false);
		}
		
		GUIContent riskContent;
		// Without a doctor, the line shows the relapse percentage. With a doctor, it shows "Being
		// treated" in green, and that colour is reset only after the label has been drawn.
		if (campingSystemGUI.lastSelectedFollower.DoctorAssigned==null)
		{
			riskContent = new GUIContent(GetRelapseTreatment(campingSystemGUI.lastSelectedFollower) + "% " +
				_languageHandler.ShowTranslation("risk of deterioration",
					LanguagesSupported.en, false));
				
		}
		else
		{
			GUI.color=GUIStyleLibrary.Instance.TextColorGreen;
			riskContent = new GUIContent(_languageHandler.ShowTranslation("Being treated",
					LanguagesSupported.en, false));
		}
		
		// The += inside the Rect constructor moves gyOffset down before the rectangle is built, so
		// each line sits one text height plus attribnumbersDivsionOffset below the previous one.
		Rect ButtonRect = new Rect(campingSystemGUI.leftPosInfoPatient, 
				gyOffset+=campingSystemGUI.attribnumbersDivsionOffset+(int)campingSystemGUI.textStyle.CalcSize(riskContent).y, 
				campingSystemGUI.textStyle.CalcSize(riskContent).x, 
				campingSystemGUI.textStyle.CalcSize(riskContent).y);
		GUI.Label(ButtonRect, riskContent, campingSystemGUI.textStyle);
		if(ButtonRect.Contains(Event.current.mousePosition))
		{
			tooltiptext = _languageHandler.ShowTranslation("treatmentDeterioration", LanguagesSupported.en, false);
		}
		GUI.color=BasicColor;
		
		GUIContent costContent = new GUIContent(GetCostTreatment(campingSystemGUI.lastSelectedFollower) + 
			" " + _languageHandler.ShowTranslation("Medicine to treat",
				LanguagesSupported.en, false));
		ButtonRect = new Rect(campingSystemGUI.leftPosInfoPatient, gyOffset+=campingSystemGUI.attribnumbersDivsionOffset+(int)campingSystemGUI.textStyle.CalcSize(costContent).y, campingSystemGUI.textStyle.CalcSize(costContent).x, campingSystemGUI.textStyle.CalcSize(costContent).y);
		GUI.Label(ButtonRect, costContent, campingSystemGUI.textStyle);
		if(ButtonRect.Contains(Event.current.mousePosition))
		{
			tooltiptext = _languageHandler.ShowTranslation("treatmentCost", LanguagesSupported.en, false);
		}
		gyOffset=gyOffset+campingSystemGUI.attribnumbersDivsionOffset+(int)campingSystemGUI.textStyle.CalcSize(costContent).y;
		// Shows the doctor's family name, or a translated placeholder. When a doctor is assigned,
		// the doctor icon is drawn to the left and the label is pushed right to make room for it.
		GUIContent follower=new GUIContent(campingSystemGUI.lastSelectedFollower.DoctorAssigned!=null?
			campingSystemGUI.lastSelectedFollower.DoctorAssigned.followerFamilyName :
			_languageHandler.ShowTranslation("No doctor assigned", LanguagesSupported.en, false));
		if(campingSystemGUI.lastSelectedFollower.DoctorAssigned!=null)
			GUI.DrawTexture(new Rect(campingSystemGUI.leftPosInfoPatient-campingSystemGUI.marginleft5, 
				gyOffset+campingSystemGUI.textStyle.CalcSize(follower).y/2-campingSystemGUI.iconDoctorAssigned.height/2,
				campingSystemGUI.iconDoctorAssigned.width, campingSystemGUI.iconDoctorAssigned.height), campingSystemGUI.iconDoctorAssigned); 
		ButtonRect = new Rect(campingSystemGUI.lastSelectedFollower.DoctorAssigned!=null?
			campingSystemGUI.leftPosInfoPatient + campingSystemGUI.iconDoctorAssigned.height-campingSystemGUI.marginleft5:campingSystemGUI.leftPosInfoPatient,
			gyOffset,
			campingSystemGUI.textStyle.CalcSize(follower).x, 
			campingSystemGUI.textStyle.CalcSize(follower).y);
		GUI.Label(ButtonRect, follower, campingSystemGUI.textStyle);
		
		if(ButtonRect.Contains(Event.current.mousePosition))
		{
			tooltiptext = _languageHandler.ShowTranslation("treatmentAssignedPatient", LanguagesSupported.en, false);
		}
		// Uses portraitY rather than gyOffset so that the closing trim line sits just below the
		// portrait, whatever height the text lines took.
		campingSystemGUI.DrawTrimLine(pagewidth, portraitY + portraitBig.height + campingSystemGUI.margintop5, DialogGUI.TrimBarDirection.Up, 5);
		GUI.EndGroup();
		
		//Right panel
		int numberOfColumns=2;
		// Scroll content height is vertPosOffset plus one row per two doctors, rounded up. For
		// example, 5 doctors give Ceiling(2.5), which is 3 rows of tinyPortraitHeight plus two top
		// margins.
		theight=campingSystemGUI.vertPosOffset;
		theight+=((int)System.Math.Ceiling((campingSystemGUI.doctors.Count/(double)numberOfColumns))*
			(campingSystemGUI.tinyPortraitHeight+2*campingSystemGUI.topmargin5));
		scrollviewwidth=pagewidth-campingSystemGUI.scrollBarOffset;
		
		// The scroll view fills the space between the patient panel and the bottom info bar. The
		// returned scroll position is written back to scrollviewposition2 so that it persists
		// between frames.
		campingSystemGUI.scrollviewposition2 = GUI.BeginScrollView(new Rect(0, campingSystemGUI.patientInfoHeightLeft, scrollviewwidth+
					30, 
			 pageheight - campingSystemGUI.bottomInfoBar - campingSystemGUI.patientInfoHeightLeft),
			campingSystemGUI.scrollviewposition2,
			new Rect(0, 0, scrollviewwidth, theight+4*campingSystemGUI.topmargin5));

		gy=4*campingSystemGUI.margintop5;
		// A patient at injury level 0 gets a 75%-opacity "is healthy" message instead of the
		// doctor grid.
		if (campingSystemGUI.lastSelectedFollower.injuryLevel==0)
		{
			Color BasicColorh = GUI.color;
			GUI.color=new Color(1f, 1f, 1f, 0.75f);
			string key = campingSystemGUI.lastSelectedFollower.followerGivenName + " " + 
			campingSystemGUI.lastSelectedFollower.followerFamilyName + " " + 
			_languageHandler.ShowTranslation("is healthy", LanguagesSupported.en, false);
			
			GUI.Label(new Rect(5 * campingSystemGUI.marginleft5, 
				gy,
				campingSystemGUI.nameStyle.CalcSize(new GUIContent(key)).x, 
				campingSystemGUI.nameStyle.CalcSize(new GUIContent(key)).y), 
				 new GUIContent(key), campingSystemGUI.nameStyle);
			GUI.color=BasicColorh;
		}
		else
		{
			DrawDoctors(gy, campingSystemGUI.doctors, campingSystemGUI.tinyPortraitWidth, portraitHeight, numberOfColumns, pagewidth, new Rect(0, campingSystemGUI.scrollviewposition.y, pagewidth, pageheight));
		}
		GUI.EndScrollView();
		
		campingSystemGUI.DrawTrimLine(pagewidth, pageheight - campingSystemGUI.bottomInfoBar, DialogGUI.TrimBarDirection.Down, 5);

		GUIContent guiDailyCost;
		// Footer total. An empty list shows 0, one entry shows an exact sum, and two entries show
		// a "min - max" range.
		if (campingSystemGUI.minMaxList.Count>0)
			guiDailyCost = new GUIContent(_languageHandler.ShowTranslation(
				"Total cost to treat: ", LanguagesSupported.en, false)+
				(campingSystemGUI.minMaxList.Count>1?campingSystemGUI.minMaxList[0]+" - "
					+campingSystemGUI.minMaxList[1]:campingSystemGUI.minMaxList[0].ToString()));
		else
			guiDailyCost = new GUIContent(_languageHandler.ShowTranslation(
				"Total cost to treat:", LanguagesSupported.en, false)+" 0");
		
		
		// The cost line is centred one third of the info bar above the page bottom, and the
		// medicine line below it is centred two thirds up.
		Rect rectCost = new Rect(campingSystemGUI.leftSideOffsetPortrBio, pageheight - campingSystemGUI.bottomInfoBar / 3 -campingSystemGUI.textStyle.CalcSize(guiDailyCost).y/2, campingSystemGUI.textStyle.CalcSize(guiDailyCost).x, campingSystemGUI.textStyle.CalcSize(guiDailyCost).y);
		GUI.Label(rectCost, guiDailyCost, campingSystemGUI.textStyle);
		
		GUIContent guiDailyMed = new GUIContent(_languageHandler.ShowTranslation(
			"Medicine available: ", LanguagesSupported.en, false)+_playerInfo.resourceMedicine);
		Rect rectMed = new Rect(campingSystemGUI.leftSideOffsetPortrBio, pageheight - campingSystemGUI.bottomInfoBar / 3 * 2 -campingSystemGUI.textStyle.CalcSize(guiDailyMed).y/2, campingSystemGUI.textStyle.CalcSize(guiDailyMed).x, campingSystemGUI.textStyle.CalcSize(guiDailyMed).y);
		GUI.Label(rectMed, guiDailyMed, campingSystemGUI.textStyle);
		
		return tooltiptext;
	}
	
	
	/// <summary>
	/// Lays out doctors in a grid, with each column pageWidth / totalnumberOfColumns wide. Each
	/// cell shows the portrait, the name, the type and rank icons, the assigned patient and one
	/// action button. Clicking Assign or Unassign changes the assignment links, listAssignedDoctors
	/// and minMaxList right away, in the same GUI pass.
	/// </summary>
	public void DrawDoctors(int Yposition, List<Follower> listDoctors, int portraitWidth, int portraitHeight, int totalnumberOfColumns, int pageWidth, Rect imagePos)
	{
		int widthFreeSpace = 0;
		widthFreeSpace = pageWidth / totalnumberOfColumns;
		int columnNr = 0;
		int rowNr = 0;
		int yPosition = Yposition;
		int xPosition = campingSystemGUI.marginleft5;
		foreach (Follower follower in listDoctors)
		{
			// rowNr is a running index over all doctors, so the remainder gives the column.
			columnNr = rowNr % totalnumberOfColumns;
			// X moves right by one column width for each column after the first, and is reset to
			// the left margin at column 0. With 2 columns, index 0 is at the margin, index 1 is
			// one column width further right, and index 2 returns to the margin.
			if (columnNr > 0 && rowNr > 0)
			{
				xPosition += widthFreeSpace;
			}
			else
			{
				xPosition = campingSystemGUI.marginleft5;
			}
			// At the start of each new row after the first, Y moves down by one portrait height
			// plus three margins.
			if (rowNr % totalnumberOfColumns == 0 && rowNr > 0)
			{
				yPosition += portraitHeight + 3 * campingSystemGUI.topmargin5;
			}
			int yval = yPosition + campingSystemGUI.attribYOffset;
			int xval = xPosition + portraitWidth + campingSystemGUI.attribXOffset;
			// Shows the family name, or the given name when the family name is empty.
			string text = follower.followerFamilyName == string.Empty ? follower.followerGivenName : follower.followerFamilyName;
			// Running y cursor for the text column. Each block below advances it before or while
			// drawing.
			int nextRectangle = yval;
			GUI.Label(new Rect(xval, yval, campingSystemGUI.nameStyle.CalcSize(new GUIContent(text)).x, campingSystemGUI.nameStyle.CalcSize(new GUIContent(text)).y), new GUIContent(text), campingSystemGUI.nameStyle);
			nextRectangle+=campingSystemGUI.marginDoctorInfoY+(int)campingSystemGUI.nameStyle.CalcSize(new GUIContent(text)).y;

			Rect smallFrameRect = new Rect(xval, nextRectangle, campingSystemGUI.SmallIconFrame.width, campingSystemGUI.SmallIconFrame.height);
			Rect smallIconTypePosition = new Rect(
				smallFrameRect.center.x - campingSystemGUI.SoldierIconSmall.width / 2, 
				smallFrameRect.center.y - campingSystemGUI.SoldierIconSmall.height / 2, 
				campingSystemGUI.SoldierIconSmall.width, 
				campingSystemGUI.SoldierIconSmall.height);

			GUI.DrawTexture(smallFrameRect, campingSystemGUI.SmallIconFrame);
			// The doctor tooltip is set whenever the type icon area is hovered. For a Shaman it is
			// then replaced by the shaman tooltip. A Player-type follower is drawn with the Doctor
			// icon, and other types get the empty frame only.
			if (smallIconTypePosition.Contains(Event.current.mousePosition))
			{
				tooltiptext=_languageHandler.ShowTranslation("characterTypeDoctor", LanguagesSupported.en, false);
			}
			if (follower.followerType == FollowerType.Shaman)
			{
				GUI.DrawTexture(smallIconTypePosition, campingSystemGUI.smalliconsTypeDict[FollowerType.Shaman]);
				if (smallIconTypePosition.Contains(Event.current.mousePosition))
				{
					tooltiptext=_languageHandler.ShowTranslation("characterTypeShaman", LanguagesSupported.en, false);
				}
			}
			else if (follower.followerType == FollowerType.Doctor)
			{
				GUI.DrawTexture(smallIconTypePosition, campingSystemGUI.smalliconsTypeDict[FollowerType.Doctor]);
			}
			else if (follower.followerType == FollowerType.Player)
			{
				GUI.DrawTexture(smallIconTypePosition, campingSystemGUI.smalliconsTypeDict[FollowerType.Doctor]);
			}
			int xposition = xval+campingSystemGUI.marginleft5+campingSystemGUI.SmallIconFrame.width;
			Rect SmallIconFrameRank = new Rect(xposition, 
				smallFrameRect.yMin, 
				campingSystemGUI.SmallIconFrame.width, 
				campingSystemGUI.SmallIconFrame.height);
			Rect RankIconSmallPosition = new Rect(SmallIconFrameRank.center.x - campingSystemGUI.RankRecruitIconSmall.width / 2, 
				SmallIconFrameRank.center.y - campingSystemGUI.RankRecruitIconSmall.height / 2, 
				campingSystemGUI.RankRecruitIconSmall.width, 
				campingSystemGUI.RankRecruitIconSmall.height);
			// The rank frame and icon are drawn for every type except Player. The hover check that
			// follows builds the tooltip key from "rank" plus the rank's enum name.
			if (follower.followerType != FollowerType.Player){
				GUI.DrawTexture(SmallIconFrameRank, campingSystemGUI.SmallIconFrame);
				GUI.DrawTexture(RankIconSmallPosition, campingSystemGUI.smalliconsRankDict[follower.followerRank]);
			}
			
			if (RankIconSmallPosition.Contains(Event.current.mousePosition))
			{	
				tooltiptext=_languageHandler.ShowTranslation("rank"+follower.followerRank.ToString(), LanguagesSupported.en, false);
			}
			// The patient's family name, or the given name when that is empty, or the translated
			// "Not assigned" when the doctor has no patient.
			string nameFollower=follower.PatientAssigned!=null?
				(follower.PatientAssigned.followerFamilyName==string.Empty?
				follower.PatientAssigned.followerGivenName: 
				follower.PatientAssigned.followerFamilyName):
				_languageHandler.ShowTranslation("Not assigned", LanguagesSupported.en, false);
				
			// The branch is chosen by comparing the text with the translated placeholder. An
			// assigned patient gets the doctor icon on the left, with the name shifted right of
			// it.
			if(nameFollower==_languageHandler.ShowTranslation("Not assigned", LanguagesSupported.en, false)){
				GUI.Label(new Rect(xval, nextRectangle+=(campingSystemGUI.marginDoctorInfoY+campingSystemGUI.SmallIconFrame.height), 
					campingSystemGUI.infoStyle.CalcSize(new GUIContent(nameFollower)).x, 
					campingSystemGUI.infoStyle.CalcSize(new GUIContent(nameFollower)).y), 
						  new GUIContent(nameFollower), 	
						  campingSystemGUI.infoStyle);
			}else{
				nextRectangle+=campingSystemGUI.marginDoctorInfoY+campingSystemGUI.SmallIconFrame.height;
				GUI.DrawTexture(new Rect(xval-campingSystemGUI.marginleft5,nextRectangle+((int)campingSystemGUI.infoStyle.CalcSize(new GUIContent(nameFollower)).y/2)-campingSystemGUI.iconDoctorAssigned.height/2,
					campingSystemGUI.iconDoctorAssigned.width, campingSystemGUI.iconDoctorAssigned.height), campingSystemGUI.iconDoctorAssigned); 
				GUI.Label(new Rect(xval+campingSystemGUI.iconDoctorAssigned.width-campingSystemGUI.marginleft5, 
					nextRectangle, 
					campingSystemGUI.infoStyle.CalcSize(new GUIContent(nameFollower)).x, 
					campingSystemGUI.infoStyle.CalcSize(new GUIContent(nameFollower)).y), 
						  new GUIContent(nameFollower), 	
						  campingSystemGUI.infoStyle);
			}
				
			// The hover area always uses the width of the "Not assigned" text and the current y
			// cursor, whichever branch was drawn.
			Rect nameRectangle=new Rect(xval, 
				nextRectangle, 
				campingSystemGUI.infoStyle.CalcSize(new GUIContent(_languageHandler.ShowTranslation("Not assigned", 
					LanguagesSupported.en, false))).x, 
				campingSystemGUI.infoStyle.CalcSize(new GUIContent(nameFollower)).y);
			if (nameRectangle.Contains(Event.current.mousePosition))
			{	
				tooltiptext=_languageHandler.ShowTranslation("treatmentAssignedDoctor", LanguagesSupported.en, false);
			}
			
			//check if this is a doctor subordinate upon selected patient
			Follower AddressedFollower;
			bool GreyedOut = false;
			
			// Portrait state. If the selected patient already has a doctor, only that doctor is
			// drawn normally and every other doctor is greyed. Otherwise, any doctor already in
			// listAssignedDoctors is greyed. Doctors are matched by given and family name.
			Texture portraitBig = follower.followerTextureTiny;
			if (campingSystemGUI.lastSelectedFollower.DoctorAssigned != null)
			{
				if (campingSystemGUI.lastSelectedFollower.DoctorAssigned.followerGivenName == follower.followerGivenName && campingSystemGUI.lastSelectedFollower.DoctorAssigned.followerFamilyName == follower.followerFamilyName)
				{
					GUI.DrawTexture(new Rect(xPosition, yPosition, portraitBig.width, portraitBig.height), portraitBig);
					GUI.DrawTexture(new Rect(xPosition, yPosition, campingSystemGUI.portraitButtonstyle.normal.background.width, campingSystemGUI.portraitButtonstyle.normal.background.height), campingSystemGUI.portraitButtonstyle.normal.background);
				}
				else
				{
					GreyedOut = true;
					GUI.DrawTexture(new Rect(xPosition, yPosition, portraitBig.width, portraitBig.height), follower.followerTextureTinyGreyed);
					GUI.DrawTexture(new Rect(xPosition, yPosition, campingSystemGUI.portraitButtonstyle.normal.background.width, campingSystemGUI.portraitButtonstyle.normal.background.height), campingSystemGUI.portraitButtonstyle.normal.background);
				}		
			}
			else if (IsDoctorAssignedtoOther(follower) == true)
			{
				GreyedOut = true;
				GUI.DrawTexture(new Rect(xPosition, yPosition, portraitBig.width, portraitBig.height), follower.followerTextureTinyGreyed);
				GUI.DrawTexture(new Rect(xPosition, yPosition, campingSystemGUI.portraitButtonstyle.normal.background.width, campingSystemGUI.portraitButtonstyle.normal.background.height), campingSystemGUI.portraitButtonstyle.normal.background);
			}
			else
			{
				GUI.DrawTexture(new Rect(xPosition, yPosition, portraitBig.width, portraitBig.height), portraitBig);
				GUI.DrawTexture(new Rect(xPosition, yPosition, campingSystemGUI.portraitButtonstyle.normal.background.width, campingSystemGUI.portraitButtonstyle.normal.background.height), campingSystemGUI.portraitButtonstyle.normal.background);
			}
			// Despite its name, notunaffordable being true means the treatment is affordable. It
			// compares the lower running total, plus this patient's minimum cost when no doctor is
			// assigned yet, with the medicine stock. For example, a list of [8, 9], a patient cost
			// of 4 and 11 medicine give 12 > 11, so the treatment is unaffordable.
			bool notunaffordable = true;
			if (campingSystemGUI.minMaxList.Count == 1)
			{
				// GetMinimumCost kills a patient above level 5 who is not Dead, so this check can
				// kill the patient while the page is being drawn.
				if (campingSystemGUI.minMaxList[0] + (campingSystemGUI.lastSelectedFollower.DoctorAssigned == null ? GetMinimumCost(campingSystemGUI.lastSelectedFollower) : 0) > _playerInfo.resourceMedicine)
					notunaffordable = false;
			}
			else if (campingSystemGUI.minMaxList.Count > 1)
			{
				if (campingSystemGUI.minMaxList[0] + (campingSystemGUI.lastSelectedFollower.DoctorAssigned == null ? GetMinimumCost(campingSystemGUI.lastSelectedFollower) : 0) > _playerInfo.resourceMedicine)
					notunaffordable = false;
			}
			else
				if (GetMinimumCost(campingSystemGUI.lastSelectedFollower) > _playerInfo.resourceMedicine)
					notunaffordable = false;
			// When the current total is over budget and the patient already has a doctor, the
			// screen's UnselectPreviousTreatmentTask is called. This happens on every pass in
			// which the condition holds.
			if (notunaffordable == false && campingSystemGUI.lastSelectedFollower.DoctorAssigned!=null)
				campingSystemGUI.UnselectPreviousTreatmentTask();
			// Button choice. A doctor with a patient gets Unassign when affordable. Otherwise a
			// greyed, inert button is shown when there are no followers, when the patient already
			// has a doctor, or when funds are short, and it reads Unaffordable or Assign. Any
			// other doctor gets a live Assign button.
			if ((AddressedFollower = HasAssignedPatient(follower)) != null && notunaffordable == true)
			{
				if (GreyedOut == true)
				{
					// The result of this greyed button is ignored, so clicking it does nothing.
					GUI.Button(new Rect(xval, nextRectangle += campingSystemGUI.marginDoctorInfoY + (int)campingSystemGUI.infoStyle.CalcSize(new GUIContent(nameFollower)).y, campingSystemGUI.buttonGUIstyle.fixedWidth, campingSystemGUI.buttonGUIstyle.fixedHeight), _languageHandler.ShowTranslation("Unassign", 
							LanguagesSupported.en, false)										   , campingSystemGUI.buttonGreyedGUIstyle);
				}
				else
				{
					if (GUI.Button(new Rect(xval, nextRectangle += campingSystemGUI.marginDoctorInfoY + (int)campingSystemGUI.infoStyle.CalcSize(new GUIContent(nameFollower)).y, campingSystemGUI.buttonGUIstyle.fixedWidth, campingSystemGUI.buttonGUIstyle.fixedHeight), 
							 _languageHandler.ShowTranslation("Unassign", LanguagesSupported.en, false),
							 campingSystemGUI.buttonGUIstyle))
					{
						// The click sound plays only when the HUD object has an AudioSource.
						if(GameObject.FindGameObjectWithTag("HUD").audio!=null){
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonClick);
						}
						// Unassign clears the doctor's patient link and resets the doctor's action
						// and the selected follower's action. It then takes the patient's cost
						// back out of minMaxList, clears the patient's doctor link, and drops the
						// doctor from listAssignedDoctors by name.
						follower.PatientAssigned = null;
						
						SetDoctorAction(follower, Actions.None);//Reset doctor action
						campingSystemGUI.lastSelectedFollower.CurrentAction=Actions.None;
						
						SubstractCostTreatment(AddressedFollower);
						
						UnassignPatient(AddressedFollower);
						Follower remove = null;
						foreach (Follower assigned in campingSystemGUI.listAssignedDoctors)
						{
							if (assigned.followerFamilyName == follower.followerFamilyName && assigned.followerGivenName == follower.followerGivenName)
							{
								remove = assigned;
								break;
							}
						}
						campingSystemGUI.listAssignedDoctors.Remove(remove); 
					}
				}
			}
			else if (campingSystemGUI.listofFollowers.Count == 0 || campingSystemGUI.lastSelectedFollower.DoctorAssigned != null || notunaffordable == false)
				GUI.Button(new Rect(xval, nextRectangle += campingSystemGUI.marginDoctorInfoY + (int)campingSystemGUI.infoStyle.CalcSize(new GUIContent(nameFollower)).y, campingSystemGUI.buttonGUIstyle.fixedWidth, campingSystemGUI.buttonGUIstyle.fixedHeight), notunaffordable == false ? 
						_languageHandler.ShowTranslation("Unaffordable", 
							LanguagesSupported.en, false) : 
					_languageHandler.ShowTranslation("Assign", 
						LanguagesSupported.en, false), 
					campingSystemGUI.buttonGreyedGUIstyle);
			else if (GUI.Button(new Rect(xval, nextRectangle += campingSystemGUI.marginDoctorInfoY + (int)campingSystemGUI.infoStyle.CalcSize(new GUIContent(nameFollower)).y, campingSystemGUI.buttonGUIstyle.fixedWidth, campingSystemGUI.buttonGUIstyle.fixedHeight), _languageHandler.ShowTranslation("Assign",
					LanguagesSupported.en, false),
				campingSystemGUI.buttonGUIstyle))
			{
				// Assign frees the doctor from post, craft and invention tasks before setting the
				// doctor to Treating. It then calls the no-argument versions of the same three
				// screen methods and marks the selected patient as Treated.
				if(GameObject.FindGameObjectWithTag("HUD").audio!=null){
					GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonClick);
				}
				if (campingSystemGUI.lastSelectedFollower.DoctorAssigned!=null)
					SubstractCostTreatment(campingSystemGUI.lastSelectedFollower);
				campingSystemGUI.UnselectPreviousPostTask(follower);
				campingSystemGUI.UnselectPreviousCraftTask(follower);
				campingSystemGUI.UnassignInventionDevelopment(follower);
				SetDoctorAction(follower, Actions.Treating);
				campingSystemGUI.UnselectPreviousPostTask();
				campingSystemGUI.UnselectPreviousCraftTask();
				campingSystemGUI.UnassignInventionDevelopment();
				campingSystemGUI.lastSelectedFollower.CurrentAction=Actions.Treated;

				// This must run before PatientAssigned is set. Otherwise the search would find
				// this same doctor already linked to the patient, and would unlink it and return
				// it.
				Follower remove = RemoveIfThisPacientAssigned(campingSystemGUI.lastSelectedFollower);
				follower.PatientAssigned = campingSystemGUI.lastSelectedFollower;

				if (remove != null)
					campingSystemGUI.listAssignedDoctors.Remove(remove);
				// Both sides are linked and the doctor is recorded in listAssignedDoctors. The
				// patient's cost is then added to the running total.
				campingSystemGUI.listAssignedDoctors.Add(follower);
				campingSystemGUI.lastSelectedFollower.DoctorAssigned = follower;
				AddCostTreatment(campingSystemGUI.lastSelectedFollower);
			}
			rowNr++;
		}
	}
	/// <summary>
	/// Returns the truncated cost for the follower's injury: the table entry for the level minus
	/// half the healing skill. For example, a Cost[2] of 7 at level 3 with skill 3 gives 5.5, which
	/// becomes 5. It returns 0 when no injury name matches. Above level 5 it kills a follower who
	/// is not Dead and returns 0.
	/// </summary>
	public int GetMinimumCost(Follower lastSelectedFollower)
	{
		float cost = 0;
		int intPart = 0;
		foreach (Injury injury in injuriesManager.Injuries)
		{

			if (injury.Name.ToLower() == lastSelectedFollower.injuryType.ToLower())
			{
				if (lastSelectedFollower.injuryLevel > 5 && lastSelectedFollower.followerState != FollowerState.Dead)
				{
					PlayerInfo.instance.KillFollower(lastSelectedFollower);
					break;
				}
				// At level 0 the table is not read, so the cost is just minus half the skill. A
				// skill of 3 gives -1.5, which truncates toward zero to -1.
				if (lastSelectedFollower.injuryLevel > 0)
					cost = injury.Cost[lastSelectedFollower.injuryLevel - 1];
				cost -= _playerInfo.skillHealing / 2f;
				intPart = (int)cost;
				break;
			}
	
		}
		return intPart;
	}
	/// <summary>
	/// Adds the follower's treatment cost to minMaxList and returns the updated total as text. A
	/// fractional cost widens the total into a range of the truncated value and that value plus
	/// one.
	/// </summary>
	public string AddCostTreatment(Follower lastSelectedFollower)
	{
		float cost = 0;
		int intPart = 0;
		foreach (Injury injury in injuriesManager.Injuries)
		{
			bool isValid = false;
			// An injury type that is missing from injuriesName is replaced with "Lacerations" on
			// the first pass of the loop. The later name comparisons therefore use the
			// replacement.
			for(int QueryEquipment=0;QueryEquipment<InjuriesManager.injuriesName.Length;QueryEquipment++){
				if(lastSelectedFollower.injuryType.ToLower()==InjuriesManager.injuriesName[QueryEquipment].ToLower()) 
					isValid=true;
			} 
			if(!isValid){
				Debug.LogWarning("Unrecognixzed injury: "+lastSelectedFollower.injuryType);
				lastSelectedFollower.injuryType="Lacerations";
			}

			if (injury.Name.ToLower() == lastSelectedFollower.injuryType.ToLower())
			{
				// A follower above level 5 who is not Dead is killed, and the loop stops with a
				// cost of 0.
				if (lastSelectedFollower.injuryLevel > 5 && lastSelectedFollower.followerState != FollowerState.Dead)
				{
					_playerInfo.KillFollower(lastSelectedFollower);
					Debug.LogWarning("lastSelectedFollower.injuryLevel: "+lastSelectedFollower.injuryLevel);
					break;
				}
				if (lastSelectedFollower.injuryLevel > 0)
					cost = injury.Cost[lastSelectedFollower.injuryLevel - 1];
				cost -= _playerInfo.skillHealing / 2f;
				intPart = (int)cost;
				break;
			}

		}
		
		Debug.Log("(float)intPart < cost: "+intPart+" cost: "+cost);
		// Example: cost 5.5 with an empty list gives [5, 6]. Adding 3.0 afterwards gives [8, 9],
		// because whole costs change both entries.
		if ((float)intPart < cost)
		{
			if (campingSystemGUI.minMaxList.Count == 0)
			{
				campingSystemGUI.minMaxList.Add(intPart);
				campingSystemGUI.minMaxList.Add(intPart + 1);
			}
			else
			{
				// A single exact total is first duplicated into a pair, so that the range can grow
				// from it.
				if (campingSystemGUI.minMaxList.Count == 1)
					campingSystemGUI.minMaxList.Add(campingSystemGUI.minMaxList[0]);
				campingSystemGUI.minMaxList[0] = campingSystemGUI.minMaxList[0] + intPart;
				campingSystemGUI.minMaxList[1] = campingSystemGUI.minMaxList[1] + (intPart + 1);
			}
			return campingSystemGUI.minMaxList[0].ToString()+" - "+campingSystemGUI.minMaxList[1].ToString();
		}
		else
		{
			// A whole cost adds the same amount to each entry that exists, or starts the list with
			// one exact entry.
			if (campingSystemGUI.minMaxList.Count == 0)
				campingSystemGUI.minMaxList.Add(intPart);
			else
			{
				campingSystemGUI.minMaxList[0] = campingSystemGUI.minMaxList[0] + intPart;
				if (campingSystemGUI.minMaxList.Count > 1)
					campingSystemGUI.minMaxList[1] = campingSystemGUI.minMaxList[1] + intPart;
			}
			return campingSystemGUI.minMaxList[0].ToString();
		}
			
	}
	/// <summary>
	/// Returns the relapse percentage from the injury's Risk table for the current level, as text.
	/// It returns "0" for a null follower, for level 0 or for an unmatched injury. It returns "-"
	/// for a follower who is not Normal or is above level 5, but that check sits inside the loop,
	/// so it only applies when the injury list is non-empty.
	/// </summary>
	public string GetRelapseTreatment(Follower lastSelectedFollower)
	{
		int RiskOfAdverseEvent = 0;
		if (lastSelectedFollower != null && lastSelectedFollower.injuryLevel > 0)
		{
			foreach (Injury injury in injuriesManager.Injuries)
			{
				if(lastSelectedFollower.followerState!=FollowerState.Normal || lastSelectedFollower.injuryLevel>5)
					return "-";
				if (injury.Name.ToLower() == lastSelectedFollower.injuryType.ToLower())
				{
					RiskOfAdverseEvent = injury.Risk[lastSelectedFollower.injuryLevel - 1];
					break;
				}	
			}
		}
		return RiskOfAdverseEvent.ToString();
		
	}
	/// <summary>
	/// Finds the first doctor linked to this exact patient object, comparing references rather than
	/// names. If that doctor is in doctorsGrayedOut, it returns null without unlinking and stops
	/// searching. Otherwise it clears that doctor's PatientAssigned and returns the doctor.
	/// </summary>
	Follower RemoveIfThisPacientAssigned(Follower lastSelectedPacient)
	{
		foreach (Follower follower in campingSystemGUI.doctors)
		{
			if (follower.PatientAssigned == lastSelectedPacient)
			{
				if (!campingSystemGUI.doctorsGrayedOut.Contains(follower))
				{
					follower.PatientAssigned = null;
					return follower;
				}
				else
					return null;
			}
		}
		return null;
	}
	/// <summary>
	/// Clears DoctorAssigned on the first follower in the player's list who has a doctor and
	/// matches the patient's given and family name.
	/// </summary>
	public void UnassignPatient(Follower assignedPatient)
	{
		if (assignedPatient != null)
		{
			foreach (Follower follower in _playerInfo.followerList)
			{
				if (follower.DoctorAssigned != null)
				{
					if (follower.followerGivenName == assignedPatient.followerGivenName && follower.followerFamilyName == assignedPatient.followerFamilyName)
					{
						follower.DoctorAssigned = null;
						break;
					}
				}
			}
		}
	}
	/// <summary>
	/// Clears the doctor's task, contextual task and construction selection. The action itself is
	/// written to the matching entry in listofFollowers, found by name, so a doctor missing from
	/// that list gets no new action.
	/// </summary>
	public void SetDoctorAction(Follower doctor, Actions actions)
	{
		doctor.taskAssigned = Task.None;
		doctor.contextualTaskAssigned = ContextualTasks.None.ToString();
		doctor.SelectedContructionItem = -1;
		for (int x = 0; x < campingSystemGUI.listofFollowers.Count; x++)
		{
			if (campingSystemGUI.listofFollowers[x].followerFamilyName == doctor.followerFamilyName && campingSystemGUI.listofFollowers[x].followerGivenName == doctor.followerGivenName)
			{
				campingSystemGUI.listofFollowers[x].CurrentAction = actions;
				return;
			}
		}
	}
	/// <summary>
	/// Returns the first follower whose assigned doctor shares this doctor's family name. Given
	/// names are not compared, and it returns null for a null doctor or when there is no match.
	/// </summary>
	Follower HasAssignedPatient(Follower doctor)
	{
		if (doctor != null)
		{
			foreach (Follower follower in campingSystemGUI.listofFollowers)
			{
				if (follower.DoctorAssigned != null)
				{
					if (follower.DoctorAssigned.followerFamilyName == doctor.followerFamilyName)
						return follower;
				}
			}
		}

		return null;
	}
	/// <summary>
	/// True when a doctor with the same given and family name is already in listAssignedDoctors.
	/// </summary>
	bool IsDoctorAssignedtoOther(Follower doctor)
	{
		foreach (Follower follower in campingSystemGUI.listAssignedDoctors)
		{
			if (follower.followerGivenName == doctor.followerGivenName && follower.followerFamilyName == doctor.followerFamilyName)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Reverses AddCostTreatment. It subtracts the truncated cost from the minimum entry and that
	/// value plus one from the maximum. For example, [8, 9] minus 5.5 gives [3, 3]. At level 0 the
	/// cost stays 0. On an empty list it adds entries, as AddCostTreatment would. It never kills a
	/// follower.
	/// </summary>
	public string SubstractCostTreatment(Follower lastSelectedFollower)
	{
		float cost = 0;
		int intPart = 0;
		foreach (Injury injury in injuriesManager.Injuries)
		{
			if (lastSelectedFollower.injuryLevel > 0 && injury.Name.ToLower() == lastSelectedFollower.injuryType.ToLower())
			{
				Debug.Log("lastSelectedFollower.injuryLevel: "+lastSelectedFollower.injuryLevel);
				cost = injury.Cost[lastSelectedFollower.injuryLevel - 1];
				cost -= _playerInfo.skillHealing / 2f;
				intPart = (int)cost;
				break;
			}
	
		}
		if ((float)intPart < cost)
		{
			if (campingSystemGUI.minMaxList.Count == 0)
			{
				campingSystemGUI.minMaxList.Add(intPart);
				campingSystemGUI.minMaxList.Add(intPart + 1);
			}
			else
			{
				if (campingSystemGUI.minMaxList.Count == 1)
					campingSystemGUI.minMaxList.Add(campingSystemGUI.minMaxList[0]);
				campingSystemGUI.minMaxList[0] = campingSystemGUI.minMaxList[0] - intPart;
				campingSystemGUI.minMaxList[1] = campingSystemGUI.minMaxList[1] - (intPart + 1);
			}
			return campingSystemGUI.minMaxList[0].ToString()+" - "+campingSystemGUI.minMaxList[1].ToString();
		}
		else
		{
			if (campingSystemGUI.minMaxList.Count == 0)
				campingSystemGUI.minMaxList.Add(intPart);
			else
			{
				campingSystemGUI.minMaxList[0] = campingSystemGUI.minMaxList[0] - intPart;
				if (campingSystemGUI.minMaxList.Count > 1)
					campingSystemGUI.minMaxList[1] = campingSystemGUI.minMaxList[1] - intPart;
			}
			return campingSystemGUI.minMaxList[0].ToString();
		}
	}
	/// <summary>
	/// Returns the display cost for one patient: an exact value, or a "n - n+1" range when half the
	/// healing skill leaves a fraction. It returns "0" for level 0, for levels above 5, for
	/// followers who are not Normal and for unmatched injuries. Nothing in minMaxList changes.
	/// </summary>
	public string GetCostTreatment(Follower lastSelectedFollower){
		
		float cost = 0;
		int intPart = 0;
		if(lastSelectedFollower.injuryLevel==0 || lastSelectedFollower.injuryLevel>5
			|| lastSelectedFollower.followerState!=FollowerState.Normal){
			return "0";
		}
		foreach (Injury injury in injuriesManager.Injuries)
		{
			if (injury.Name.ToLower() == lastSelectedFollower.injuryType.ToLower())
			{
				cost = injury.Cost[lastSelectedFollower.injuryLevel - 1];
				cost -= _playerInfo.skillHealing / 2f;
				intPart = (int)cost;
				break;
			}
		}
		if ((float)intPart < cost)
			return intPart.ToString()+" - "+(intPart+1).ToString();
		else
			return ((int)cost).ToString();
	}
	/// <summary>
	/// Settles a cost range by chance. Random.Range(0, 101) yields 0 to 100, so the minimum is
	/// returned for 50 of the 101 values and the maximum for the other 51. With a single entry that
	/// entry is returned, and the list must not be empty.
	/// </summary>
	public int CalculateCostTreatment(List<int> minMaxInjuryCost)
	{
		int percentageDifferentiator=Random.Range(0, 101);
		if (minMaxInjuryCost.Count > 1)
		{
			if (percentageDifferentiator>50)
				return minMaxInjuryCost[0];
			else
				return minMaxInjuryCost[1];
		}
		else 
			return minMaxInjuryCost[0];
	}
	/// <summary>
	/// Picks a concrete cost for one patient from a local InjuriesManager. A fractional cost
	/// becomes the truncated value or that value plus one, using the same random split as the list
	/// version. Level 0 returns 0, and an unmatched injury returns 0.
	/// </summary>
	public int CalculateCostTreatment(Follower lastSelectedFollower)
	{
		float cost = 0;
		int intPart1 = 0;
		InjuriesManager injuriesManager = new InjuriesManager();
		if (lastSelectedFollower.injuryLevel == 0)
			return 0;
		foreach (Injury injury in injuriesManager.Injuries)
		{
			if (injury.Name.ToLower() == lastSelectedFollower.injuryType.ToLower())
			{
				cost = injury.Cost[lastSelectedFollower.injuryLevel - 1];
				cost -= _playerInfo.skillHealing / 2f;
				intPart1 = (int)cost;
				break;
			}

		}
		int percentageDifferentiator=Random.Range(0, 101);
		if ((float)intPart1 < cost)
		{
			if (percentageDifferentiator>50)
				return intPart1;
			else
				return intPart1 + 1;
		}
		else
			return (int)cost;
	}
}
