/*
 * Scrolls a credits roll up the screen using Unity's immediate-mode GUI. Begin puts the scroll
 * offset at the screen height and turns the display on. Update then moves the offset up 50 pixels
 * per second and stops on Escape. On the first draw, OnGUI looks up the language handler and fills
 * the entry table; on later draws it wraps each entry to 768 pixels through ParseText, draws it
 * with a black outline and stacks the entries downward from the offset. When the bottom of the
 * last entry passes above the top of the screen, End turns the display off.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Needs background assigned before credits are shown, because OnGUI reads its width every frame;
/// nothing here checks it for null.
/// </summary>
public class Credits : MonoBehaviour {
	
	
	/// <summary>
	/// Maps each displayed string to the style it is drawn in. Keys are the text itself, so every
	/// entry must be unique: Dictionary.Add throws ArgumentException on a repeated key, and
	/// FillCredits would stop part way.
	/// </summary>
	private Dictionary<string, GUIStyle> creditsList;
	
	/// <summary>
	/// Set in FillCredits from the shared style library; OnGUI never compares against it, only
	/// against titleStyle.
	/// </summary>
	private GUIStyle nameStyle;
	/// <summary>
	/// OnGUI compares each entry's style to this by reference to decide whether to add the extra
	/// gap after an entry.
	/// </summary>
	private GUIStyle titleStyle;
	
	/// <summary>
	/// Drawn as a vertical strip as wide as the texture, centred horizontally and stretched to the
	/// full screen height.
	/// </summary>
	public Texture2D background;
	
	/// <summary>
	/// Gates both Update and OnGUI. Setting it through the property does not reset position the way
	/// Begin does, so the roll resumes from wherever it last stopped.
	/// </summary>
	private bool showingCredits = false;
	public bool ShowingCredits{
		get{ return showingCredits;}
		set{ showingCredits = value;}
	}
	
	/// <summary>
	/// Y coordinate, in GUI pixels from the top of the screen, of the first entry's top edge; Begin
	/// sets it to Screen.height and Update lowers it.
	/// </summary>
	private float position = 0;
	
		
	/// <summary>
	/// Looked up by name on the first OnGUI call that runs while credits are showing.
	/// </summary>
	private LanguageHandler _languageHandler;

	//text parsing dictionaries
	public Dictionary<string, string> alreadyParsedText;
	/// <summary>
	/// Heights keyed by the same text as alreadyParsedText; both are filled and cleared together.
	/// </summary>
	public Dictionary<string, int> alreadyParsedTextHeight;
	/// <summary>
	/// prevfont, prevheight and the two X fields record the style, height and bounds of the most
	/// recent uncached parse; prevheight is also the fallback when a cached text has no stored
	/// height.
	/// </summary>
	public GUIStyle prevfont;
	public int prevheight;
	public int initialXTemp;
	public int finalXTemp;
	/// <summary>
	/// Cache size limit: once alreadyParsedText holds more than this many entries, both caches are
	/// emptied.
	/// </summary>
	private int bufferParsing = 1000;
	
	
	// Use this for initialization
	void Awake () {
		// Creates the caches before any OnGUI call can reach ParseText.
		alreadyParsedText = new Dictionary<string, string>();
		alreadyParsedTextHeight = new Dictionary<string, int>();
		prevfont = new GUIStyle();
	}
	
	void OnGUI () {
		if(showingCredits){
			
			// The lookup frame returns without drawing, so the roll first appears on the next
			// OnGUI call. If no active object is named OptionsMenu, Find returns null and the
			// GetComponent call throws.
			if(_languageHandler  == null){
				_languageHandler = GameObject.Find("OptionsMenu").GetComponent<LanguageHandler >();
				return;
			}
			GUI.depth = 10; //make sure this stays on top of everything
			
			// Filled once, on the first draw after the handler is found; GUIStyleLibrary.Instance
			// must exist by then.
			if(creditsList == null){
				creditsList = new Dictionary<string, GUIStyle>();
				FillCredits();
			}
			
			
			
			//background
			GUI.DrawTexture(new Rect(Screen.width/2 - background.width/2, 0, background.width, Screen.height), background, ScaleMode.StretchToFill);
			
			//text
			float pos = position;
			// pos starts at the scroll offset and grows by each entry's height, so entries stack
			// downward in the order the dictionary enumerates them.
			foreach(KeyValuePair<string, GUIStyle> item in creditsList){
				int height;
				// After the first frame every entry is a cache hit in ParseText, so the wrapping
				// cost is paid once per text.
				string parsedText = ParseText(item.Key, item.Value, 0, 768, out height);
				// CalcSize on the wrapped string gives the width of its widest line, so half of it
				// is subtracted from the screen centre to centre the block. Thickness 1 gives a
				// one-pixel black border.
				DrawOutline(
					new Rect(Screen.width/2 - item.Value.CalcSize(new GUIContent(parsedText)).x/2, pos, 768, height),
					new GUIContent(parsedText),
					item.Value,
					Color.black,
					1
					);
				
				// Reference comparison: only entries whose style object is titleStyle get the
				// extra gap.
				if(item.Value == titleStyle){ // a little bit more space for titles
					// The gap is one line height of the title style, measured on a sample string.
					// Example: a one-line title whose line height is 30 advances pos by 30 + 30 =
					// 60.
					pos += height + item.Value.CalcSize(new GUIContent("lol")).y;
				}
				else{
					pos += height;
				}
			}
			
			// After the loop pos is the bottom edge of the last entry, so a negative value means
			// everything has scrolled off the top.
			if(pos < 0)//if this is true then we're probably getting to the end
				End();
			
		}
	}
	
	
	void Update(){
		if(showingCredits){
			if(Input.GetKeyDown(KeyCode.Escape))
				End();
			
			// Scaled by frame time, so the speed does not depend on frame rate: after 2 seconds
			// the roll has moved up 100 pixels.
			position -= 50*Time.deltaTime;
		} 
	}
	
	public void Begin(){
		// Starts the first entry at the bottom edge of the screen, so it scrolls into view.
		position = Screen.height;
		showingCredits = true;
	}
	
	/// <summary>
	/// Only hides the roll; position and both caches are kept, and the next Begin resets position.
	/// </summary>
	public void End(){
		showingCredits = false;
	}
	
	private void FillCredits(){
		//styles
		nameStyle = GUIStyleLibrary.Instance.headline36SerifStyle;
		// Entries are added in pairs: a heading line in nameStyle followed by its detail in
		// titleStyle, so the extra gap in OnGUI falls after each pair.
		titleStyle = GUIStyleLibrary.Instance.headline28Style;
		
		//adding stuff
		creditsList.Add("Person 1", nameStyle);
		creditsList.Add("Producer", titleStyle);
		
		creditsList.Add("Person 2", nameStyle);
		creditsList.Add("Lead Designer, Writer", titleStyle);
		
		creditsList.Add("Person 3", nameStyle);
		creditsList.Add("Lead Programmer", titleStyle);
		
		creditsList.Add("Person 4", nameStyle);
		creditsList.Add("Graphic Designer, Level Designer", titleStyle);
		
		creditsList.Add("Person 5", nameStyle);
		creditsList.Add("Combat Programmer", titleStyle);
		
		creditsList.Add("Person 6", nameStyle);
		creditsList.Add("CG Artist", titleStyle);
		
		creditsList.Add("Person 7", nameStyle);
		creditsList.Add("Animator", titleStyle);

		creditsList.Add("Person 8", nameStyle);
		creditsList.Add("Illustrator", titleStyle);
		
		creditsList.Add("Person 9 - www.person9.example", nameStyle);
		creditsList.Add("Composer", titleStyle);

		creditsList.Add("Person 10", nameStyle);
		creditsList.Add("Sound Designer", titleStyle);

		creditsList.Add("Person 11", nameStyle);
		creditsList.Add("Additional Sound Design", titleStyle);
		
		creditsList.Add("Person 12", nameStyle);
		creditsList.Add("Quality Assurance, Additional Level Design", titleStyle);
		
		creditsList.Add("Person 13", nameStyle);
		creditsList.Add("Additional Programming", titleStyle);
		
		creditsList.Add("Person 14", nameStyle);
		creditsList.Add("Quality Assurance", titleStyle);
		
		creditsList.Add("Person 15", nameStyle);
		creditsList.Add("Additional Quality Assurance", titleStyle);
		
		creditsList.Add("Person 16", nameStyle);
		creditsList.Add("Prototype Animation", titleStyle);
		
		creditsList.Add("Person 17", nameStyle);
		creditsList.Add("Prototype CG Art", titleStyle);

		creditsList.Add("Person 18", nameStyle);
		creditsList.Add("Cinematic Voice-Over", titleStyle);

		creditsList.Add("Special Thanks", nameStyle);
		// Long comma-separated lists like this are wrapped by ParseText into many lines, and the
		// height it returns grows with the line count.
		creditsList.Add("Person 19, Person 20, Person 21, Person 22, Person 23, Person 24, Person 25, Person 26, Person 27, RPG Codex, Person 28 and the IT University of Copenhagen", titleStyle);
		
		creditsList.Add("Play Testers", nameStyle);
		creditsList.Add("Person 29, Person 21, Person 30, Person 31, Person 32, Person 33, Person 34 \"Handle A\", Person 35, Person 36, Person 37, Person 38, Person 39, Person 40 \"Handle B\", Person 41, Person 42, Person 43, Person 44 \"Handle C\", Person 45, Person 46, Person 47, Person 48, Person 49, Person 50, Person 51, Person 52, Person 53, Person 54, Person 55, Person 56, Person 57, Person 58, Person 59, Person 60, Person 61", titleStyle);
		
		creditsList.Add("Launch Trailer", nameStyle);
		creditsList.Add("Person 62", titleStyle);
		
		creditsList.Add("Localisation", nameStyle);
		creditsList.Add("Fabrikam Translations", titleStyle);
		
		creditsList.Add("Marketing", nameStyle);
		creditsList.Add("Tailspin Media", titleStyle);
		
		creditsList.Add("Our Generous Kickstarter Backers", nameStyle);
		creditsList.Add("Person 63, Person 64, Person 65, Person 66, Person 67, Person 68, Person 69, Person 70, Person 71, Person 25, Person 72, Person 73, Person 74, Person 75, Person 76, Person 77, Person 78, Person 79, Person 80, Person 81, Person 82, Person 83, Person 84, Person 85, Person 86, Person 87, Person 88, Person 89, Person 90, Person 91, Person 92, Person 93, Person 38, Person 94, Person 95, Person 96, Person 97, Person 98, Person 99, Person 100, Person 101, Person 102, Person 103, Person 104, Person 105, Person 106, Person 107, Person 108, Person 109, Person 110, Person 19, Person 111, Person 112, Person 113, Person 114, Person 115, Person 116, Person 117, Person 118, Person 119, Person 120, Person 121, GameBanshee.com, Person 122, Person 123, Person 124, Person 125, Person 126, Person 127, Person 128, Person 129, Person 130, Person 131, Person 132, Person 133, Person 134, Person 135, Person 136, Person 137, Person 138, Person 139, Person 140, Person 141, Person 142, Person 143, Person 144, Person 145, Person 146, Person 147, Person 148, Person 149, Person 150, Person 151, Person 152, Person 153, Person 154, Person 155, Person 156, Person 157, Person 28, Person 158, Person 159, Person 160, Person 161, Person 162, Person 163, Person 164, Person 165, Person 166, Person 167, Person 168, Person 169, Person 170, Person 171, Person 172, Person 173, Person 174, Person 175, Person 176, Person 177, Person 178, Person 179, Person 180, Person 181, Person 182, Person 183, Person 184, Person 185, Person 186, Person 187, Person 188, Person 189, Person 190, Person 191, Person 192, Person 193, Person 194, Person 195, Person 196, Person 197, Person 198, Person 199, Person 200, Person 201, Person 202, Person 41, Person 203, Person 204, Person 205, Person 206 , Person 207, Person 208, Person 209, Person 210, Person 211, Person 58, Person 212, Person 213, Person 214, Person 215, Person 216, Person 217, Person 218, Person 219, Person 220, Person 221, Person 222, Person 223, Person 224, Person 225, Person 226 \"Handle D\", Person 227, Person 228, Person 229, Person 230, Person 231, Person 232, Person 233, Person 234, Person 235, Person 236, Person 237, Person 238, Person 239, Person 240 \"Handle E\", Person 241, Person 242, Person 243, Person 244, Person 245, Person 246, Person 247, Person 35 \"Handle F\", Person 248, Person 249, Person 250, Person 251, Person 252, Person 253, Person 254, Person 255, Person 256, Person 257, Person 258, Person 259, Person 260, Person 261, Person 262, Person 263, Person 264, Person 265, Person 266, Person 267, Person 268, Person 269, Person 270, Person 271, Person 272, Person 273, Person 274, Person 275, Person 276, Person 277, Person 278, Person 279, Person 280, Person 281, Person 282, Person 283, Person 284, Person 285, Person 286, Person 287, Person 288, Person 289, Person 290, Person 291, Person 292, Person 293, Person 294, Person 295, Person 296, Person 297, Person 298, Person 299, Person 300, Person 301, Person 302, Person 303, Person 304, Person 305, Person 306, Person 307, Person 308, Person 309, Person 310, Person 311, Person 312, Person 313, Person 314, Person 315, Person 316, Person 317, Person 318, Person 319, Person 320, Person 321, Person 322, Person 323, Person 324, Person 325, Person 326, Person 327, Person 328, Person 30, Person 329, Person 330, Person 331, Person 332, Person 333, Person 334, Person 335, Person 336, Person 337, Person 338, Person 339, Person 340, Person 341, Person 342, Person 343, Person 344, Person 345, Person 346, Person 347, Person 348, Person 349, Person 350, Person 351, Person 352, Person 353, Person 354, Person 355, Person 356, Person 357, Person 358, Person 359, Person 360, Person 361, Person 362, Person 363, Person 364, Person 365, Person 366, Person 44, Person 367, Person 368, Person 369, Person 370, Person 371, Person 372, Person 373, Person 374, Person 375, Person 376, Person 377, Person 378, Person 379, Person 380, Person 381, Person 382, Person 39, Person 56, Person 383, Person 384, Person 385, Person 386, Person 34, Person 387, Person 388, Person 389, Person 390, Person 391, Person 392, Person 393, Person 394, Person 395, Person 396, Person 397, Person 398, Person 399, Person 400, Person 401, Person 402, Person 403, Person 404, Person 405, Person 406, Person 407, Person 408, Person 409, Person 410, Person 411, Person 412, Person 413, Person 414, Person 415 'Handle G', Person 416, Person 417, Person 418, Person 419, Person 420, Person 421, Person 21, Person 422, Person 423, Person 424, Person 425, Person 426, Person 427, Person 428, Person 429, Person 430, Person 431, Person 432, Person 433, Person 434, Person 435, Person 436, Person 437, Person 438, Person 439, Person 440, Person 441, Person 442, Person 443, Person 444, Person 445, Person 446, Person 447, Person 448, Person 449, Person 450 \"Handle H\", Person 451, Person 452, Person 453, Person 454, Person 455, Person 456, Person 457, Person 458, Person 459, Person 460, Person 461, Person 462, Person 463, Person 464, Person 465, Person 466, Person 467, Person 468, Person 469, Person 470, Person 471, Person 472, Person 473, Person 474, Person 475, Person 476, Person 477, Person 478, Person 479, Person 480, Person 481, Person 482, Person 483, Person 484, Person 485, Person 486, Person 487, Person 488, Person 489, Person 490, Person 491, Person 492, Person 493, Person 494, Person 495, Person 496, Person 497, Person 498, Person 499, Person 500, Person 501, Person 502, Person 503, Person 504, Person 505, Person 506, Person 507, Person 508, Person 509, Person 510, Person 511, Person 512, Person 513, Person 514, Person 515, Person 516, Person 517, Person 518, Person 519, Person 520, Person 521, Person 522, Person 523, Person 524, Person 525, Person 526, Person 527, Person 528, Person 529 \"Handle I\", Person 530, Person 531, Person 532, Person 533, Person 534, Person 535, Person 536, Person 537, Person 538, Person 539, Person 540, Person 541, Person 542, Person 543, Person 544, Person 545, Person 546, Person 547, Person 548, Person 549, Person 550 'Handle J', Person 551, Person 552, Person 553, Person 554, Person 555, Person 556, Person 557, Person 558, Person 559, Person 560, Person 561, Person 562, Person 563, Person 564, Person 565, Person 566, Person 567, Person 568, Person 569, Person 570, Person 571, Person 572, Person 573, Person 574, Person 575, Person 576, Person 577, Person 578, Person 579, Person 580, Person 581, Person 582, Person 583, Person 584, Person 585, Person 586, Person 587, Person 588, Person 589, Person 590, Person 591, Person 592, Person 593, Person 594, Person 595, Anonymous, Person 596, Person 597, Person 598, Person 599, Person 600, Person 601, Person 602, Person 603, Person 604, Person 605, Person 606, Person 607, Person 608, Person 609, Person 610, Person 611, Person 612, Person 613, Person 614, Person 615, Person 616, Person 617, Person 618, Person 619, Person 620, Person 621, Person 622, Person 623, Person 624, Person 625, Person 626, Person 627, Person 628, Person 629, Person 630, Person 631, Person 632, Person 633, Person 634, Person 635, Person 636, Person 637, Person 638, Person 639, Person 640, Person 641, Person 642, Person 643, Person 644, Zero Point Software, Person 645, Person 646, Person 647, Person 648, Person 649, Person 650, Anonymous, Person 651, Person 652, Person 653, Person 654, Person 655, Person 656, Person 657, Person 658, Person 659, Person 660, Person 661, Person 662, Person 663, Person 664, Person 665, Person 666, Person 667, Person 668, Person 669, Person 670, Person 671, Person 672, Person 673, Person 674, Person 675, Person 676, Person 54, Person 677, Person 678", titleStyle);
		
		// The last two entries are both titleStyle, so each is followed by its own title gap.
		creditsList.Add("Some textures made from HiRISE images courtesy of NASA/JPL/University of Arizona", titleStyle);
		
		creditsList.Add("© 2013. Distributed by Northwind Publishing Ltd. Northwind Interactive is a brand of Northwind Publishing Ltd. Developed by Contoso Studio Ltd. Expeditions: Conquistador is a registered trademark of Contoso Studio Ltd.", titleStyle);
		
		
	}
	
	/// <summary>
	/// Draws the text four times in outColor, offset by thickness to the left, right, up and down,
	/// then once in the original colour at the unshifted position. With thickness 1 starting at (x,
	/// y), the copies land at (x-1, y), (x+1, y), (x, y-1) and (x, y+1).
	/// </summary>
	private void DrawOutline(Rect position, GUIContent text, GUIStyle style, Color outColor, int thickness)
	{
		GUIStyle backupStyle = style;
		// GUIStyle is a reference type, so changing textColor alters the caller's shared style
		// object; the original colour is saved here and restored before the final draw.
		Color originalColor = style.normal.textColor;
		style.normal.textColor = outColor;
		
		//-THICKNESS
		position.x -= thickness;
		GUI.Label(position, text, style);
		//+THICKNESS *2
		position.x += thickness*2;
		GUI.Label(position, text, style);
		
		//-THICKNESS
		position.x -= thickness;
		// The x offset is back to zero here, so only y moves for the vertical pair.
		position.y -= thickness;
		GUI.Label(position, text, style);
		//+THICKNESS *2
		position.y += thickness*2;
		GUI.Label(position, text, style);
		
		position.y -= thickness;
		
		//foreground
		style.normal.textColor = originalColor;
		// Each step has undone its offset, so the foreground lands exactly at the caller's
		// rectangle.
		GUI.Label(position, text, style);
		
		style = backupStyle;
    }
	
	 /**
     * Parses a text so that it adds line jumps to fit inside UI
     * returns the parsed text.
     * To enhance performance, we keep a list of known parsed text.
     * To avoid using too much memory we keep appending the newly parsed string until
     * a certain point, we need to rebuild the list.
     */
	/// <summary>
	/// Parses text to <paramref name="finalX" /> so that it can be displayed correctly in a GUI
	/// </summary>
	/// <param name='text'>
	/// Text being parsed
	/// </param>
	/// <param name='font'>
	/// Font theme used to draw
	/// </param>
	/// <param name='initialX'>
	/// Initial X position in the GUI
	/// </param>
	/// <param name='finalX'>
	/// Final X position
	/// </param>
	/// <param name='height'>
	/// Out parameter to compute the total height of the displayed text
	/// </param>
	public string ParseText(string text, GUIStyle font, int initialX, int finalX, out int height) {
	
		// Recreates missing caches and logs an error, then goes on parsing normally.
		if(alreadyParsedText == null){//safety measure
			alreadyParsedText = new Dictionary<string, string>();
			alreadyParsedTextHeight = new Dictionary<string, int>();
			prevfont = new GUIStyle();
			Debug.LogError("alreadyParsedText is null");
		}
		
		//Buffer cleaning to save memory
		if(alreadyParsedText.Count > bufferParsing){
			// The limit is checked before the lookup, so the cache can reach one entry over the
			// limit before it is emptied, and the current text is then parsed fresh.
			Debug.LogError("alreadyParsedText is being cleared");//KEEP THIS
			alreadyParsedText.Clear ();
			alreadyParsedTextHeight.Clear();
		}
		
		// Lookups use only the text, not the style or width, so a text parsed once returns that
		// first result for any later style or width.
		if(alreadyParsedText.ContainsKey(text)) {
			if(alreadyParsedTextHeight.ContainsKey(text))
				height = alreadyParsedTextHeight[text];
			else
				height = prevheight;
			return alreadyParsedText[text];
		}
		else{
			alreadyParsedText.Remove(text);
			alreadyParsedTextHeight.Remove(text);
		}
		string parsedText = string.Empty;
		string theBuild = string.Empty;
		// Splits on spaces only, so a newline inside the text stays inside its word and is not
		// counted as a line.
		string[] words = text.Split(' ');
		int lineCount = 1;
		string[] sentences = text.Split('\n');
		
		// Greedy wrap: if the current line plus a space and the next word would be wider than
		// finalX - initialX, the current line is closed with a newline and the word starts a new
		// one. Example with width 768: if "A B " fits but adding " C" measures 790, "A B " goes to
		// theBuild and the line becomes "C ". A single word wider than the limit still sits on its
		// own line. Each line keeps its trailing space.
		foreach(string word in words) {
			if(font.CalcSize(new GUIContent(parsedText + " " + word)).x > finalX-initialX) {
				theBuild = (theBuild + parsedText) + '\n';//WARNING: THIS STRING IS THE HEART OF MOST OF THE PROBLEMS TO TEXT PARSING. BE SURE TO POLISH IF NEW UNEXPECTED BEHAVIOUR APPEARS
				lineCount++;
                parsedText = string.Empty;
			}
            parsedText = parsedText + word + ' ';
		}
		
		// Line count times the height of one line, measured on a sample string and truncated to an
		// int: 3 lines at 32 pixels give 96.
		height = lineCount * (int)font.CalcSize(new GUIContent("Text")).y;
		prevheight = height;
		
		// Recorded for callers; ParseText itself never reads these three fields.
		prevfont = font;
		finalXTemp = finalX;
		initialXTemp = initialX;
		
		// The text and its height are stored together, so later calls return both from the caches.
		if(!alreadyParsedText.ContainsKey(text)){//this kind of mess can be a cause for bugs
			alreadyParsedText.Add(text, theBuild + parsedText);
			alreadyParsedTextHeight.Add(text, height);
		}
      	// The completed lines followed by the last, unfinished line.
      	return theBuild + parsedText;
	}
		
}
