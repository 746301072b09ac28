/*
 * Draws a tutorial side panel at the right screen edge that lists the active tutorial sets, and a
 * centred window that pages through slides. Active sets live in currentSets, their panel names
 * come from setInfos, and each set's read flag is kept in its SetInfo. Update slides the panel in
 * and out through dockState and currentSlideX, while OnGUI draws both parts and turns clicks into
 * paging, closing or set selection. Sets whose last slide was reached wait in tempRead and are
 * marked read only when the window closes or another set is opened. GetSaveableTutorials and
 * LoadTutorialsFromFile round-trip the active sets with their read flags.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// setInfos needs an entry for every set that becomes active, because several callers read ReadSet
/// on the result of GetSetInfo without checking for null.
/// </summary>
public class TutorialManager : MonoBehaviour {

	/// <summary>
	/// When true, OnGUI draws nothing and usedArea collapses to zero. The K key toggles it, and a
	/// ticked Disable checkbox sets it on the next SetVisibility call.
	/// </summary>
	public bool disabled;
	bool checkboxTicked = false;
	public bool showTutorial;

	public List<DisplaySet> allSlides;
	public List<SetInfo> setInfos;


	/// <summary>
	/// Sets in the order they were added. That order fixes the panel rows, since topTutorialIndex
	/// and selectionIndex index the side names built from this list.
	/// </summary>
	List<TutorialSetID> currentSets;
	/// <summary>
	/// Slides the window can page through, filled by AddToSelection. currentSlide indexes this
	/// list.
	/// </summary>
	List<DisplaySet> currentSlides;

	int currentSlide = 0;

    bool readCInitial = false;
    bool readCSelectionMelee = false;
    bool readCSelectionRanged = false;
    bool readSecondTurn = false;
    bool readThirdTurn = false;
    bool readIncap = false;
    bool readItemPlacement = false;
    bool readItemPlaced = false;
    bool readAllActed = false;

    bool readMapInitial = false;
    bool readMapNoMoreMoves = false;
    bool readMapFollowerManagement = false;
    bool readMapInfo = false;
    bool readMapInventory = false;
    bool readMapReturnFromBattle =  false;
    bool readMapInjured = false;
    bool readMapTreatment = false;
    bool readMapTrading = false;
    bool readMapLeaveCity = false;
    bool readMapGoal = false;

	public Texture vertileableLeft;
	public Texture hortileableTop;
	public Texture vertileableRight;
	public Texture hortileableBottom;
	public Texture background;
	public Texture topleftcorner;
	public Texture botleftcorner;
	public Texture toprightcorner;
	public Texture botrightcorner;

	public Texture topLineLeft;
	public Texture topLineMiddle;
	public Texture topLineRight;
	public Texture botLineLeft;
	public Texture botLineMiddle;
	public Texture botLineRight;

	public Texture placeHolder;

	public Texture tutorialHeadline;
	public Texture tutorialBackground;





	GUIStyle headline;
	GUIStyle disableText;
	GUIStyle button;
	GUIStyle buttonGreyed;
	GUIStyle leftButton;
	GUIStyle rightButton;
	GUIStyle checkboxOn;
	GUIStyle checkboxOff;
	GUIStyle tutorialStyle;
	GUIStyle tutorialFadedStyle;
	GUIStyle tutorialButtonUpStyle;
	GUIStyle tutorialButtonDownStyle;
	GUIStyle tutorialButtonLeftStyle;
	GUIStyle tutorialButtonRightStyle;
	GUIStyle buttonInvis;

	/// <summary>
	/// Thickness of the border pieces, which are drawn outside the rectangle passed to
	/// DrawTutorialWindowOutline.
	/// </summary>
	public int texturesize;

	/// <summary>
	/// currentSlideX runs from 0 when the panel is open to MaxSlideX when it is closed, and it is
	/// added to every panel x position.
	/// </summary>
	public int MaxSlideX;
	public float slideSpeed;
	int currentSlideX = 0;

	public bool instantShow= true;

	/// <summary>
	/// Drives the slide animation in Update. Opening and Closing are transient states that end in
	/// Open or Closed.
	/// </summary>
	DockState dockState ;
	/// <summary>
	/// Zero until OnGUI has drawn the panel with at least one set, and zero again while disabled.
	/// </summary>
	Rect usedArea;
	/// <summary>
	/// A 32x64 strip at the right screen edge beside the panel arrow, read by MouseHoversOverArrow.
	/// </summary>
	Rect combatNonScrollable;
	
	/// <summary>
	/// Side-name index of the top row. Rows run downward from here to at most four lower indices,
	/// so the newest entries appear first.
	/// </summary>
	int topTutorialIndex;
	/// <summary>
	/// Sets whose last slide has been shown but which are not yet marked read. Each place that
	/// commits them also clears the list.
	/// </summary>
	List<TutorialSetID> tempRead;
	
	
	
	public Rect UsedArea{
		get{return usedArea;}
	}


	/// <summary>
	/// Copies the library styles so that changing alignment here leaves the shared instances
	/// untouched.
	/// </summary>
	void Start () {
		headline = new GUIStyle(GUIStyleLibrary.Instance.headline24SerifStyle);
		headline.alignment = TextAnchor.UpperCenter;

		disableText = new GUIStyle(GUIStyleLibrary.Instance.headline18SerifStyle);
		disableText.alignment = TextAnchor.MiddleLeft;



		button = new GUIStyle(GUIStyleLibrary.Instance.buttonStyle);
		buttonGreyed = new GUIStyle(GUIStyleLibrary.Instance.buttonGreyedStyle);
		checkboxOn = new GUIStyle(GUIStyleLibrary.Instance.toggleOnStyle);
		checkboxOff = new GUIStyle(GUIStyleLibrary.Instance.toggleOffStyle);
		tutorialStyle= new GUIStyle(GUIStyleLibrary.Instance.tutorialStyle);
		tutorialFadedStyle = new GUIStyle(GUIStyleLibrary.Instance.tutorialFadedStyle);
		tutorialButtonUpStyle = new GUIStyle(GUIStyleLibrary.Instance.tutorialButtonUpStyle);
		tutorialButtonDownStyle = new GUIStyle(GUIStyleLibrary.Instance.tutorialButtonDownStyle);
		tutorialButtonLeftStyle = new GUIStyle(GUIStyleLibrary.Instance.tutorialButtonLeftStyle);
		tutorialButtonRightStyle = new GUIStyle(GUIStyleLibrary.Instance.tutorialButtonRightStyle);
		buttonInvis = new GUIStyle(GUIStyleLibrary.Instance.buttonInvisible);

	
		
		leftButton = new GUIStyle (GUIStyleLibrary.Instance.buttonArrowLeftStyle);
		rightButton = new GUIStyle (GUIStyleLibrary.Instance.buttonArrowRightStyle);
		
		
		
		// LoadTutorialsFromFile creates these lists the same way, so these checks keep a list it
		// already made instead of replacing it.
		if (tempRead==null)
			tempRead = new List<TutorialSetID>();
		
		if (currentSets == null)
			currentSets = new List<TutorialSetID>();

		dockState = DockState.Open;
		// Must follow the list setup above, because AddSetToActive reads currentSets and tempRead.
		AddSetToActive(TutorialSetID.InitialTutorial);

        usedArea = new Rect(0,0,0,0);

    }
	
	/// <summary>
	/// currentSlides is created here because Unity runs Awake before Start, so AddToSelection works
	/// even before this object's Start.
	/// </summary>
	void Awake(){
		if(currentSlides == null)
			currentSlides = new List<DisplaySet>();


	}
	
	// Update is called once per frame
	void Update () {
		if(disabled&&showTutorial)
				showTutorial=false;
		if(Input.GetKeyDown(KeyCode.K))
			disabled = !disabled;
		// Step per frame is deltaTime*slideSpeed truncated, with a floor of 1 px so the slide
		// always finishes. For example, 600 px/s at 0.016 s gives 9.6, so 9 px, and a MaxSlideX of
		// 250 closes in 28 frames.
		if(dockState==DockState.Closing){
			float val = Time.deltaTime*slideSpeed;
			int val2 = (int)val;
			if(val2<1)
				val2=1;
			if(currentSlideX+val2>=MaxSlideX){
				currentSlideX = MaxSlideX;
				dockState = DockState.Closed;
			}
			else currentSlideX+= val2;
		}
		else if(dockState==DockState.Opening){
			
			float val = Time.deltaTime*slideSpeed;
			int val2 = (int)val;
			if(val2<1)
				val2=1;
			if(currentSlideX-val2<=0){
				currentSlideX = 0;
				dockState = DockState.Open;
			}
			else currentSlideX-= val2;
		}
		// Escape hides the window, marks the queued sets read, then collapses the panel if nothing
		// active is still unread.
		if(showTutorial && Input.GetKeyDown(KeyCode.Escape)){
			showTutorial = false;
			for(int i = 0; i<tempRead.Count; i++)
			{
				this.GetSetInfo(tempRead[i]).ReadSet=true;
			}
			tempRead.Clear();
			CloseSideOnExit();
		}
	}
	
	//Use this to add a set to the the list of sets used. This essentially adds the different slides that will be available to the player
	
	public void AddToSelection(int index){
		if(index>=0 && index<=allSlides.Count-1){
			currentSlides.Add(allSlides[index]);
		}
		Debug.Log("added");
	}
	
	/// <summary>
	/// Adds only the first slide whose id matches, and adds nothing when none matches.
	/// </summary>
	public void AddToSelection(string id){
		for(int i = 0; i<allSlides.Count; i++){
			if(allSlides[i].id==id){
				currentSlides.Add(allSlides[i]);
				return;
			}
		}
	}
	
	/// <summary>
	/// Also reverses a close in progress. Does nothing while disabled.
	/// </summary>
	void OpenSideIfClosed(){
		if(!disabled){
			if(dockState==DockState.Closed||(dockState==DockState.Closing))
				dockState = DockState.Opening;
		}
	}
	
	void CloseSideIfOpened(){
		if(!disabled){
			if(dockState==DockState.Open||dockState==DockState.Opening)
				dockState = DockState.Closing;
		}
	}

	/// <summary>
	/// The local named close means an unread set remains, which keeps the panel open. With no
	/// active sets the panel closes.
	/// </summary>
	void CloseSideOnExit(){
		if(!showTutorial && !disabled){
			bool close = false;

			for(int i = 0; i < currentSets.Count; i++)
			{
				if(!GetSetInfo(currentSets[i]).ReadSet)
				{
					close=true;
					break;
				}
			}

			if(!close){
				CloseSideIfOpened();
			}
		}
	}
	
	/// <summary>
	/// Returns false for a set that is already active. Sets whose enum name starts with "Map"
	/// return true without being added.
	/// </summary>
	public bool AddSetToActive(TutorialSetID tutorialset){
		bool alreadyAdded = false;

		for(int i =0 ; i<currentSets.Count; i++)
		{
			if(currentSets[i] == tutorialset)
			{
				alreadyAdded = true;
				break;
			}
		}


		if(alreadyAdded)
			return false;
		if(!tutorialset.ToString().StartsWith("Map")){

			currentSets.Add(tutorialset);
			// Side names are deduplicated, so this is the last distinct name. Two sets that share
			// a name do not grow the count.
			topTutorialIndex = GetCurrentSideNames().Count-1;
			OpenSideIfClosed();
			if(instantShow){
				List<string> names = GetCurrentSideNames();
				// Resolves the set back from its side name, which gives the first setInfos entry
				// with that name and not necessarily tutorialset.
				TutorialSetID id = GetSetFromSideName(names[topTutorialIndex]);
				if(showTutorial){
					for(int i = 0; i<tempRead.Count; i++)
					{
						this.GetSetInfo(tempRead[i]).ReadSet=true;
					}
					tempRead.Clear();
				}
				ShowSlides(id);
			}
		}

		return true;
	}

	/// <summary>
	/// Returns false and changes no state.
	/// </summary>
	public bool ShowSlides(TutorialSetID tutorialset){
		return false;

	}
	

	
	public void ClearAll(){
		currentSlides.Clear();
		currentSlide = 0;
	}
	
	/// <summary>
	/// Moving onto the last slide queues that slide's set in tempRead. For example, with 3 slides,
	/// going from 1 to 2 queues it. Going back and forward again queues it a second time, which
	/// only repeats the same marking.
	/// </summary>
	public void SeeNext(){
		Debug.Log("Seeing next");
		if(currentSlide+1<=currentSlides.Count-1)
		{
			currentSlide+=1;
			if(currentSlide == currentSlides.Count-1)
			{
				tempRead.Add(currentSlides[currentSlide].associatedTutorial);
			}
		}
	}
	
	public void SeePrevious(){
		if(currentSlide-1>=0)
		{
			currentSlide-=1;
		}
	}
	


	
	/// <summary>
	/// With 8 names, topTutorialIndex can drop from 7 to 4 at most, so five rows (4..0) always stay
	/// filled.
	/// </summary>
	public void ScrollDown(){
		List<string> names = GetCurrentSideNames();
		if(names.Count<=5)
			return;
		if(topTutorialIndex>=5){
			topTutorialIndex--;
		}
	}
	
	/// <summary>
	/// Stops at the newest name. With five or fewer names, neither scroll method moves.
	/// </summary>
	public void ScrollUp(){
		List<string> names = GetCurrentSideNames();
		if(names.Count<=5)
			return;
		if(topTutorialIndex!=names.Count-1){
			topTutorialIndex++;
		}
		
	}
	
	
	
	/// <summary>
	/// A ticked checkbox is applied only here: it disables the tutorial and unticks itself.
	/// showTutorial has already been set from the earlier disabled value.
	/// </summary>
	public void SetVisibility(bool visible){
		if(!disabled)
			showTutorial = visible;
		else showTutorial = false;
		if(checkboxTicked){
			disabled= true;
			checkboxTicked = false;
		}
		
	}
	
	/// <summary>
	/// Checks for an exact, case-sensitive enum name before Enum.Parse, so unknown text returns
	/// Invalid with a warning instead of throwing.
	/// </summary>
	public TutorialSetID ConvertStringToSet(string setname){
		string[] setnames = Enum.GetNames(typeof(TutorialSetID));
		foreach(string name in setnames){
			if(name == setname)
			{
				TutorialSetID id = (TutorialSetID)Enum.Parse(typeof(TutorialSetID),setname);
				return id;
			}
		}
		Debug.LogWarning("No matching tutorial found to set name " + setname);
		return TutorialSetID.Invalid;
	}

	/// <summary>
	/// Every set without an entry maps to "No name", so such sets merge into one row in
	/// GetCurrentSideNames.
	/// </summary>
	public string GetSideName(TutorialSetID tutorialset){
		if(tutorialset == TutorialSetID.Invalid){
			Debug.LogWarning("Invalid set to find side name");
			return "No name";
		}
		for(int i = 0; i < setInfos.Count; i++){
			if(setInfos[i].tutorialSet == tutorialset)
				return setInfos[i].sideName;
		}
		Debug.LogWarning("No side name found to tutorialset " + tutorialset.ToString());
		return "No name";
	}

	public SetInfo GetSetInfo(TutorialSetID tutorialSet){
		for(int i = 0; i < setInfos.Count; i++){
			if(setInfos[i].tutorialSet == tutorialSet)
				return setInfos[i];
		}	
		return null;
	}

	/// <summary>
	/// Distinct side names in the order the sets were added. Panel rows and selectionIndex use
	/// these indices.
	/// </summary>
	public List<string> GetCurrentSideNames(){
		List<string> result = new List<string>();
		for(int i = 0; i < currentSets.Count; i++)
		{
			string val = GetSideName(currentSets[i]);
			if(!result.Contains(val))
				result.Add(val);
		}
		return result;
	}

	public TutorialSetID GetSetFromSideName(string sidename){
		for(int i = 0; i <setInfos.Count; i++)
		{
			if(setInfos[i].sideName == sidename)
				return setInfos[i].tutorialSet;
		}
		Debug.LogError("Couldn't find set from side name: "+sidename);
		return TutorialSetID.Invalid;
	}

	/// <summary>
	/// Returns 0 both for Invalid or missing sets and for a match at the first slide, so callers
	/// cannot tell these cases apart.
	/// </summary>
	public int GetEntryForSet(TutorialSetID tutorialSet){
		if(tutorialSet == TutorialSetID.Invalid)
		{
			Debug.LogError("Invalid Set to search from");
			return 0;
		}
		for(int i = 0; i < currentSlides.Count; i++)
		{
			if(currentSlides[i].associatedTutorial == tutorialSet)
				return i;
		}
		Debug.LogError("Couldn't find corresponding set");
		return 0;
	}

	/// <summary>
	/// Sets starting with "Map" never enter currentSets, so they are not saved.
	/// </summary>
	public List<SaveableTutorialSet> GetSaveableTutorials(){
		List<SaveableTutorialSet> val = new List<SaveableTutorialSet>();
		for(int i = 0; i<currentSets.Count; i++){
			val.Add(new SaveableTutorialSet(currentSets[i],GetSetInfo(currentSets[i]).ReadSet));
		}
		return val;
	}

	/// <summary>
	/// Each read flag is set before AddSetToActive, so the row is drawn faded from the start.
	/// Duplicates in the input are skipped by AddSetToActive, but their read flag still applies.
	/// </summary>
	public void LoadTutorialsFromFile(List<SaveableTutorialSet> tutorials){
		if(tempRead==null)
			tempRead = new List<TutorialSetID>();
		
		if(currentSets == null)
			currentSets = new List<TutorialSetID>();

		Debug.Log(tutorials.Count);

		for(int i = 0; i< tutorials.Count; i++){
			if(tutorials[i].readSet)
				GetSetInfo(tutorials[i].tutorialSet).ReadSet = true;
			AddSetToActive(tutorials[i].tutorialSet);
		}
	}

	/// <summary>
	/// Input.mousePosition has its origin at the bottom left, so y is flipped to compare with
	/// GUI-space rectangles. Only reports hovering while the panel is closed or opening.
	/// </summary>
	public bool MouseHoversOverArrow(){
		if(dockState == DockState.Closed || dockState == DockState.Opening){
			if(combatNonScrollable.Contains(new Vector2(Input.mousePosition.x, Screen.height-Input.mousePosition.y )))
				return true;
		}
		return false;
	}

	/// <summary>
	/// OnGUI draws nothing until no object named BlackBackgroundStarting exists, after which this
	/// latches true.
	/// </summary>
	private bool startDrawinggui = false;

	void OnGUI () {
		if(!startDrawinggui)
		{
			if(GameObject.Find("BlackBackgroundStarting")==null){
				startDrawinggui = true;
				Debug.Log("Waiting for BlackBackgroundStarting to be destroyed");
			}
			else{
				return;
			}
		}
		if(disabled){
			usedArea = new Rect(0,0,0,0);
			return;
		}
		GUI.depth= 7;

		int selectionIndex= -1;
		bool arrowPressed = false;
		Rect arrowPos = new Rect(0,0,0,0);
		// The panel is drawn only when at least one set is active.
		if(currentSets.Count>0){
		
			 int tutorialYoffset =212; 
			
			combatNonScrollable = new Rect(Screen.width-32,tutorialYoffset-15,32,64);
			
			 
			
			GUI.DrawTexture(new Rect(currentSlideX+Screen.width-189-95,tutorialYoffset,285,32),tutorialHeadline);

			if(dockState==DockState.Open||dockState==DockState.Opening){
					 if (GUI.Button(new Rect(currentSlideX+Screen.width-189-23,tutorialYoffset+5,18,21),new GUIContent(string.Empty), tutorialButtonRightStyle)) 
						dockState = DockState.Closing;
			}
			else{
					 if (GUI.Button(new Rect(currentSlideX+Screen.width-189-23,tutorialYoffset+5,18,21),new GUIContent(string.Empty), tutorialButtonLeftStyle)) 
						dockState = DockState.Opening;

			}
			
			List<string> currentNames = GetCurrentSideNames();
			
			 // Row i sits at ypos = 212+60+46*(topTutorialIndex-i). For example, with a top index
			 // of 6, rows 6 down to 2 sit at y 272, 318, 364, 410 and 456.
			 for(int i = topTutorialIndex; i >=  Math.Max(topTutorialIndex-4,0); i--){
				 TutorialSetID setid = GetSetFromSideName(currentNames[i]);
				 SetInfo info = GetSetInfo(setid);
				 GUIStyle theStyle = tutorialStyle;
				 if(info.ReadSet)
					theStyle = tutorialFadedStyle;
				
				int ypos = tutorialYoffset+60+(46)*(topTutorialIndex-i);
				
				GUI.DrawTexture(new Rect(currentSlideX+Screen.width-203,ypos-9,204,64),tutorialBackground);

				// The click is only recorded here and handled after the window is drawn.
				if (GUI.Button(new Rect(currentSlideX+Screen.width-189 ,ypos,190,46), new GUIContent(currentNames[i]), theStyle)) {
					selectionIndex = i;
				
				}
				
			}
			
			
			
			if(currentNames.Count>5)
			{
				 if (GUI.Button(new Rect(currentSlideX+Screen.width-95-18 ,tutorialYoffset+40,35,17), new GUIContent(string.Empty), tutorialButtonUpStyle)) {
					ScrollUp ();
					
				}
				
				
				 if (GUI.Button(new Rect(currentSlideX+Screen.width-95-18 ,tutorialYoffset+230+60+3,35,17), new GUIContent(string.Empty), tutorialButtonDownStyle)) {
					ScrollDown();	
				}	
			}
			 // With 3 names the height is 60+46*3 = 198. With 5 or more it is 60+230+30 = 320,
			 // where the extra 30 covers the down arrow.
			 int height = 60+(46)*Mathf.Min(5,currentNames.Count);
			if(Mathf.Min(5,currentNames.Count)==5)
				height+=30;
			 usedArea = (new Rect (Screen.width+currentSlideX - 284 + 50, tutorialYoffset, 285, height )); //Custom 50 value to catch popup from mulligan
			
		}
			


		// Outside combat, hovering over the panel sets MousePartOverview on MainScreenHUD.
		if(GameObject.Find("CombatManager")==null && GameObject.Find("CombatManagerMulti")==null && usedArea.Contains(Event.current.mousePosition) && GameObject.Find("MainScreenHUD")!=null){

			GameObject.Find("MainScreenHUD").GetComponent<MainScreenHUD>().MousePartOverview = true;
		}
		
		if(showTutorial){
		
			// When currentSlide is out of range, including when currentSlides is empty, the window
			// is hidden instead of drawn.
			if(currentSlide>=0 && currentSlide<= currentSlides.Count-1){
				
				
	
				
				//Window Outline left!			
				int width = 880;
				int height = 678;
				
				
				int xpos = Screen.width/2-width/2;
				int ypos = Screen.height/2-height/2;

				DrawTutorialWindowOutline(Screen.width/2-width/2,Screen.height/2-height/2,width,height);
				
				
				int currentRunningHeight = 0;
				
				
				// The height is measured from a fixed sample string, so it is the same for every
				// slide's headline.
				int headlineHeight = (int)headline.CalcHeight(new GUIContent("Combat Tutorial: Actions"),5000);
				
				
				GUI.Label (new Rect(xpos,ypos,width,headlineHeight),new GUIContent(currentSlides[currentSlide].headline), headline);


            currentRunningHeight += headlineHeight;
				
				GUI.DrawTexture(new Rect (xpos,ypos+currentRunningHeight,8,8),topLineLeft);
				
				TileTexture(topLineMiddle,new Rect(0,0,8,8),new Rect(xpos+8,ypos+currentRunningHeight,width-16,8),ScaleMode.StretchToFill);
				
				GUI.DrawTexture(new Rect (xpos+width-8,ypos+currentRunningHeight,8,8),topLineRight);

				currentRunningHeight+=8;
				
				Texture slide = null;
				
				if (currentSlides[currentSlide].texture== null){
					slide = placeHolder;
				}
				else{
					
					slide = currentSlides[currentSlide].texture;
				}
				
				// The 800x600 slide is inset (880-800)/2 = 40 px from the window's left edge.
				GUI.DrawTexture (new Rect(xpos + (width-800)/2,ypos+currentRunningHeight,800,600),slide);

            // Greys out the left arrow on the first slide. GUI.enabled is reset after each arrow
            // so later controls stay active.
            if (currentSlide==0){
					GUI.enabled = false;
					
				}
				
				if(GUI.Button(new Rect(xpos,ypos+currentRunningHeight+600/2 -16,32,32),new GUIContent(string.Empty),leftButton))
					SeePrevious();
				GUI.enabled = true;
				
				
				
				if(currentSlide==currentSlides.Count-1){
					GUI.enabled = false;
				}
				
				
				arrowPressed = false;
				arrowPos = new Rect(xpos+width-24,ypos+currentRunningHeight+600/2 -16,32,32);
				
				// A press only sets arrowPressed. SeeNext runs after the window is drawn.
				if(GUI.Button(new Rect(xpos+width-24,ypos+currentRunningHeight+600/2 -16,32,32),new GUIContent(string.Empty),rightButton))
					arrowPressed = true;
				
				GUI.enabled = true;
				
				currentRunningHeight+=600;
				
				GUI.DrawTexture(new Rect (xpos,ypos+currentRunningHeight,8,8),botLineLeft);
				
				TileTexture(botLineMiddle,new Rect(0,0,8,8),new Rect(xpos+8,ypos+currentRunningHeight,width-16,8),ScaleMode.StretchToFill);
				
				GUI.DrawTexture(new Rect (xpos+width-8,ypos+currentRunningHeight,8,8),botLineRight);
				
				
				
				
				currentRunningHeight+=12;
				
				
				
				if(checkboxTicked){
					if (GUI.Button(new Rect(xpos + 40 , ypos+currentRunningHeight, 32, 32), new GUIContent(string.Empty),checkboxOn))
						checkboxTicked = false;
				}
				else{
					if (GUI.Button(new Rect(xpos + 40 , ypos+currentRunningHeight, 32, 32), new GUIContent(string.Empty),checkboxOff))
						checkboxTicked = true;
				}	
				
				GUI.Label (new Rect(xpos + 76, ypos+currentRunningHeight, 90, 32),new GUIContent("Disable"), disableText);
				
				
				
				// CLOSE replaces CONTINUE on the last slide or while the checkbox is ticked. It
				// marks the queued sets read, and SetVisibility applies the checkbox.
				if(checkboxTicked||currentSlide==currentSlides.Count-1){
					
					if (GUI.Button(new Rect(xpos + width-40-96 , ypos+currentRunningHeight, 96, 32), new GUIContent("CLOSE"),button)) {
						SetVisibility(false);
						for(int i = 0; i<tempRead.Count; i++)
						{
							this.GetSetInfo(tempRead[i]).ReadSet=true;
						}
						tempRead.Clear();
						CloseSideOnExit();
					}
						
					
				}
				else{
				
					if (GUI.Button(new Rect(xpos + width-40-96 , ypos+currentRunningHeight, 96, 32), new GUIContent("CONTINUE"),button))
						SeeNext();
				}
			
			}
			else
				SetVisibility(false);
			}
			
			
		// Clicks are resolved in order: the right arrow first, then a row click with the raw
		// Input.mousePosition inside arrowPos counts as next, and otherwise a row click commits
		// tempRead and selects that row's set.
		if(selectionIndex==-1 && arrowPressed){
			Debug.Log("A");
			SeeNext ();
		}
		else if(selectionIndex> -1 && arrowPos.Contains(Input.mousePosition)){
			Debug.Log("B");
			SeeNext ();
		}
		else if(selectionIndex> -1){
			List<string> currentNames = GetCurrentSideNames();
			TutorialSetID setid = GetSetFromSideName(currentNames[selectionIndex]);
			if(showTutorial){
				for(int i = 0; i<tempRead.Count; i++)
				{
					this.GetSetInfo(tempRead[i]).ReadSet=true;
				}
				tempRead.Clear();
			}
			
			
			ShowSlides(setid);
		}


	}
	
	/// <summary>
	/// Corners and edges sit outside the given rectangle, so the whole frame covers
	/// width+2*texturesize. The returned size is not used by OnGUI.
	/// </summary>
	public Vector2 DrawTutorialWindowOutline(int xpos, int ypos, int width, int height){
		
		
		GUI.DrawTexture (new Rect(xpos, ypos, width, height),background);
		
		
		GUI.DrawTexture(new Rect(xpos-texturesize, ypos-texturesize, texturesize, texturesize),topleftcorner);
		GUI.DrawTexture(new Rect(xpos-texturesize, ypos+height, texturesize, texturesize),botleftcorner);
		GUI.DrawTexture(new Rect(xpos+width, ypos-texturesize, texturesize, texturesize),toprightcorner);
		GUI.DrawTexture(new Rect(xpos+width, ypos+height, texturesize, texturesize),botrightcorner);
		
		
		GUI.DrawTexture(new Rect(xpos, ypos-texturesize, width, texturesize),hortileableTop,ScaleMode.StretchToFill);
		GUI.DrawTexture(new Rect(xpos-texturesize, ypos, texturesize, height),vertileableLeft,ScaleMode.StretchToFill);
		GUI.DrawTexture(new Rect(xpos, ypos+height, width, texturesize),hortileableBottom,ScaleMode.StretchToFill);
		GUI.DrawTexture(new Rect(xpos+width, ypos, texturesize, height),vertileableRight,ScaleMode.StretchToFill);
		
		return new Vector2(width-texturesize, height - texturesize);
		
	}
	
	/// <summary>
	/// Stretches the texture over the whole area. The tile rectangle is not read.
	/// </summary>
	void TileTexture(Texture texture, Rect tile, Rect areaToFill, ScaleMode scaleMode) {
		GUI.DrawTexture(areaToFill, texture, scaleMode);
	}
}

/// <summary>
/// One slide. Neither constructor sets associatedTutorial, so it stays at the enum's default value
/// unless serialized data assigns it.
/// </summary>
[System.Serializable]
public class DisplaySet{
	public Texture texture;
	public string headline;
	public string text;
	public string id;
	public TutorialSetID associatedTutorial;

	public DisplaySet (Texture texture, string headline, string id) {
		this.texture = texture;
		this.text = String.Empty;
		this.headline = headline;
		this.id = id;	
	}
	public DisplaySet (Texture texture, string headline, string text, string id) {
		this.texture = texture;
		this.headline = headline;
		this.text = text;
		this.id = id;	
	}
}

/// <summary>
/// Maps a set to its panel name and holds its read flag. readSet is private and not marked for
/// serialization, so Unity does not keep it with the inspector data, and it persists through
/// SaveableTutorialSet instead.
/// </summary>
[System.Serializable]
public class SetInfo{
	public TutorialSetID tutorialSet;
	public string sideName;
	bool readSet;

	public SetInfo(){

	}

	public bool ReadSet{
		get{
			return readSet;
		}
		set{
			readSet = value;
		}
	}
}
