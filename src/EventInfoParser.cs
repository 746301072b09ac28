/*
 * Loads the game's level-event, random-event and codex XML data, and keeps a per-language override
 * folder on disk that players can edit. Awake sets the static instance and builds the override
 * folder tree, copying in bundled defaults that are missing. It then parses the bundled English,
 * Spanish and German documents and builds the starting followers, map event locations and market
 * values from them. GetXMLInfo later picks a language folder from the options menu and loads the
 * level, random and GUI-language documents. On-disk copies whose VersionXML is missing or lower
 * than the bundled one are renamed with an "_old" plus hour-minute suffix and replaced. Unlocked
 * codex tags are kept in a string list that is saved to and loaded from an ini file in the
 * gameplay save directory.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using System.IO;


public class EventInfoParser : MonoBehaviour {

	/// <summary>
	/// Bundled English level events. Its asset name is also the file name used for the level XML
	/// inside every language folder (correctPath + LevelEventsXMLFile.name + ".xml"), whatever the
	/// language.
	/// </summary>
	public TextAsset LevelEventsXMLFile;
	/// <summary>
	/// Bundled English random events. Its asset name is the random-events file name in every
	/// language folder, and it is the fallback whenever the on-disk randoms cannot be used.
	/// </summary>
	public TextAsset RandomEventsXMLFile;
	/// <summary>
	/// Bundled Spanish and German level and random documents. They are loaded in place of the disk
	/// file for those languages, and they serve as the version reference when checking on-disk
	/// copies.
	/// </summary>
	public TextAsset LevelEventsXMLFile_Es;
	public TextAsset RandomEventsXMLFile_Es;
	public TextAsset LevelEventsXMLFile_DE;
	public TextAsset RandomEventsXMLFile_DE;

	/// <summary>
	/// Only the English and Spanish codex assets are parsed in Awake. GetCodexXML picks between
	/// those two documents.
	/// </summary>
	public TextAsset CodexXML_en; //for codex unlockables
	public TextAsset CodexXML_es;
	public TextAsset CodexXML_de;

	/// <summary>
	/// Level document for the current language, built by GetXMLInfo. It stays null until GetXMLInfo
	/// has run, so EventsList and XmldocLevel depend on that call.
	/// </summary>
	XmlDocument xmldocLevel;
	/// <summary>
	/// Random-events document for the current language, also built by GetXMLInfo.
	/// </summary>
	XmlDocument xmldocRandoms;
	/// <summary>
	/// Followers from the English START event, filled once by XmlReaderOverrideXML during Awake.
	/// InitialListFollower pairs them by index with the Spanish list.
	/// </summary>
	private List<Follower> _initialListFollower;
	public Options options;
	/// <summary>
	/// Set in Awake, so the most recently awakened parser is the one other code reaches.
	/// </summary>
	public static EventInfoParser instance;

	XmlDocument xmldocCodex;
	XmlDocument xmldocCodex_Es;
	/// <summary>
	/// Unlocked codex tags. AddCodexXML and SaveCodexIniFile check Contains before adding, but
	/// LoadCodexIniFile adds every matching line as read.
	/// </summary>
	List<string> codexUnlockedDict;

	/// <summary>
	/// Appended to GamePlay.instance.SaveDirectoryPath to form the codex ini path.
	/// </summary>
	private string fileName = "Codices.ini";

	/// <summary>
	/// Followers from the Spanish START event. Only their Bio text is used, copied into the English
	/// followers by InitialListFollower.
	/// </summary>
	private List<Follower> _initialListFollowerEs;

	/// <summary>
	/// Bundled documents parsed once in Awake. GetXMLInfo saves them over outdated disk copies, and
	/// XmlReaderOverrideXML reads followers and market values from them.
	/// </summary>
	public XmlDocument xmldocLevelOriginalES;
	public XmlDocument xmldocLevelOriginalEN;
	public XmlDocument xmldocLevelOriginalDE;
	public XmlDocument xmldocRandomOriginalES;
	public XmlDocument xmldocRandomOriginalEN;
	public XmlDocument xmldocRandomOriginalDE;

	/// <summary>
	/// Set inside the folder loop of InitilializeOverrideFolder, so it ends up pointing at the
	/// folder of the last language index processed, not at the current language.
	/// </summary>
	private string loadedXMLLevelPath = string.Empty;
	/// <summary>
	/// Root override folder chosen per platform in InitilializeOverrideFolder. The language
	/// subfolders sit directly under it.
	/// </summary>
	private string directoryPath;

	/// <summary>
	/// One asset per language index. The count of LevelsYucatan sets numberLanguages, and index 0,
	/// 1 and 2 map to the English, Spanish and Deutsch folders.
	/// </summary>
	public List<TextAsset> LevelsYucatan;
	public List<TextAsset> LevelsHispaniola;
	/// <summary>
	/// Random-event defaults per language index. They are copied into a language folder only when
	/// that folder lacks the random file.
	/// </summary>
	public List<TextAsset> AllRandomXMLs;

	/// <summary>
	/// Text written once as README.txt in the override root.
	/// </summary>
	public TextAsset READMEFILE;

	// The map's event location (icon, hover collider, triggers) that a level event not preplaced in the level is put in.
	public GameObject eventLocationPrefab;


	/// <summary>
	/// Number of language folders to seed, taken from LevelsYucatan.Count.
	/// </summary>
	private int numberLanguages = 0;

	/// <summary>
	/// The order of steps matters. The instance and codex list come first. The folder setup runs
	/// next, and it needs LanguageHandler.Instance to be ready whenever a default file is missing.
	/// The follower lists must exist, and every original document must be parsed, before
	/// XmlReaderOverrideXML reads them. That final call also needs GamePlay.instance for the market
	/// dictionaries.
	/// </summary>
	private void Awake()
	{
		instance = this;
		codexUnlockedDict = new List<string>();

		InitilializeOverrideFolder ();

		_initialListFollower = new List<Follower> ();
		_initialListFollowerEs = new List<Follower> ();

		xmldocLevelOriginalEN = new XmlDocument ();
		// LoadXml throws on malformed text, so a broken bundled asset stops the rest of Awake at
		// that point.
		xmldocLevelOriginalEN.LoadXml (LevelEventsXMLFile.text);
		xmldocLevelOriginalES = new XmlDocument ();
		xmldocLevelOriginalES.LoadXml (LevelEventsXMLFile_Es.text);
		xmldocLevelOriginalDE = new XmlDocument ();
		xmldocLevelOriginalDE.LoadXml (LevelEventsXMLFile_DE.text);

		xmldocRandomOriginalEN = new XmlDocument ();
		xmldocRandomOriginalEN.LoadXml (RandomEventsXMLFile.text);
		xmldocRandomOriginalES = new XmlDocument ();
		xmldocRandomOriginalES.LoadXml (RandomEventsXMLFile_Es.text);
		xmldocRandomOriginalDE = new XmlDocument ();
		xmldocRandomOriginalDE.LoadXml (RandomEventsXMLFile_DE.text);
		
		xmldocCodex = new XmlDocument();
		xmldocCodex.LoadXml(CodexXML_en.text);
		
		xmldocCodex_Es = new XmlDocument();
		xmldocCodex_Es.LoadXml(CodexXML_es.text);
		
		// Builds followers and market data from the bundled originals, not from the override
		// copies on disk.
		XmlReaderOverrideXML();
	}

	/// <summary>
	/// Chooses the override root for the platform, creates it, writes the README once, and then
	/// seeds each language folder with missing defaults. Awake runs it and GetXMLInfo runs it
	/// again, so files deleted meanwhile are recreated. Files that already exist are never
	/// overwritten.
	/// </summary>
	private void InitilializeOverrideFolder()
	{
		Debug.Log ("InitilializeOverrideFolder");
		// The loop below indexes LevelsHispaniola, AllRandomXMLs and
		// LanguageHandler.Instance.languagesDefault with the same i. Each of them therefore needs
		// at least this many entries.
		numberLanguages = LevelsYucatan.Count;

		// macOS and Linux place the override folder under LocalApplicationData. Every other
		// platform uses MyDocuments, then "My Games", then the game's folder, then Override.
		if (Application.platform == RuntimePlatform.OSXEditor ||
		    Application.platform == RuntimePlatform.OSXDashboardPlayer ||
		    Application.platform == RuntimePlatform.OSXPlayer ||
		    Application.platform == RuntimePlatform.OSXWebPlayer) {
			directoryPath = System.Environment.GetFolderPath (System.Environment.SpecialFolder.LocalApplicationData) + System.IO.Path.DirectorySeparatorChar + "Expeditions-Conquistador" + System.IO.Path.DirectorySeparatorChar + "Override";

		} else if (Application.platform == RuntimePlatform.LinuxPlayer) {
			directoryPath = System.Environment.GetFolderPath (System.Environment.SpecialFolder.LocalApplicationData) + System.IO.Path.DirectorySeparatorChar + "Expeditions-Conquistador" + System.IO.Path.DirectorySeparatorChar + "Override";
		}else
			directoryPath = System.Environment.GetFolderPath (System.Environment.SpecialFolder.MyDocuments) + System.IO.Path.DirectorySeparatorChar + "My Games" + System.IO.Path.DirectorySeparatorChar + "Expeditions Conquistador" + System.IO.Path.DirectorySeparatorChar + "Override";

		
		// The result is not used. CreateFolder returns true only when the folder already existed.
		bool success = this.CreateFolder (directoryPath);

		// The README is written only when absent, so a user's edits to it survive later runs.
		if(!File.Exists(this.directoryPath + Path.DirectorySeparatorChar + "README.txt"))
		{
			File.WriteAllText(this.directoryPath + Path.DirectorySeparatorChar + "README.txt",this.READMEFILE.text);
		}


		for(int i = 0; i< numberLanguages; i++)
		{
			string folderName = string.Empty;
			// Index 0 maps to English, 1 to Spanish and 2 to Deutsch. Any higher index leaves
			// folderName empty, so its files go straight into the override root.
			switch (i) {
			case 0:
				folderName = DefaultLanguageFolders.English.ToString();
				break;
			case 1:
				folderName = DefaultLanguageFolders.Spanish.ToString();
				break;
			case 2:
				folderName = DefaultLanguageFolders.Deutsch.ToString();
				break;
			default:
				break;
			}
		

			this.CreateFolder (directoryPath + Path.DirectorySeparatorChar + folderName);
			this.loadedXMLLevelPath = directoryPath + Path.DirectorySeparatorChar + folderName;
			string tempPath = directoryPath + Path.DirectorySeparatorChar + folderName + Path.DirectorySeparatorChar;
			// Existence is checked against the file name of entry 0, and the copy is saved under
			// that same name, but the content comes from entry i. Every language folder therefore
			// has the same file name holding language-specific content.
			if (!File.Exists (tempPath + LevelsHispaniola [0].name + ".xml")) {
				XmlDocument xmlDoc = new XmlDocument ();
				
				StringReader s = new StringReader (this.LevelsHispaniola[i].text);
				s.Read ();
				XmlReader spreadsheetBook = XmlReader.Create (s);
				xmlDoc.LoadXml (LevelsHispaniola[i].text);
				xmlDoc.Save (tempPath + LevelsHispaniola [0].name + ".xml");
				// The default GUI-language file for index i is written only when the level file
				// was missing. A deleted GUI file on its own is not restored here.
				xmlDoc.LoadXml (LanguageHandler.Instance.languagesDefault[i].text);
				xmlDoc.Save (tempPath + LanguageHandler.Instance.languagesDefault[i].name + ".xml");
			}
			
			// Same seeding for the second level set. The GUI-language default is written again
			// under the same name with the same content.
			if (!File.Exists (tempPath + LevelsYucatan [0].name + ".xml")) {
				XmlDocument xmlDoc = new XmlDocument ();
				StringReader s = new StringReader (this.LevelsYucatan[i].text);
				s.Read ();
				XmlReader spreadsheetBook = XmlReader.Create (s);
				xmlDoc.LoadXml (LevelsYucatan[i].text);
				xmlDoc.Save (tempPath + LevelsYucatan [0].name + ".xml");
				xmlDoc.LoadXml (LanguageHandler.Instance.languagesDefault[i].text);
				xmlDoc.Save (tempPath + LanguageHandler.Instance.languagesDefault[i].name + ".xml");
			}
			
			// Random-event defaults get no GUI file alongside them.
			if (!File.Exists (tempPath + AllRandomXMLs [0].name + ".xml")) {
                XmlDocument xmlDoc = new XmlDocument();
                StringReader s = new StringReader(this.AllRandomXMLs[i].text);
                s.Read();
                XmlReader spreadsheetBook = XmlReader.Create(s);
                xmlDoc.LoadXml(AllRandomXMLs[i].text);
                xmlDoc.Save(tempPath + AllRandomXMLs[0].name + ".xml");
			}
		}
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	//CODEX SAVES IN DISK

	/// <summary>
	/// Saves the codex dictionary values into an ini file
	/// </summary>
	public void SaveCodexIniFile()
	{
		// Rewrites the whole file each time: a "[Codices Unlocked]" header, then one "Codex=tag"
		// line per list entry. For example, the list ["A"] produces the header, "Codex=A" and
		// "Codex=Codex".
		using (StreamWriter file = new StreamWriter(GamePlay.instance.SaveDirectoryPath + this.fileName))
		{
			file.WriteLine("[Codices Unlocked]");
			// The "Codex" tag is added to the list itself before writing, so every saved file
			// holds at least that entry.
			if(!codexUnlockedDict.Contains("Codex"))
				codexUnlockedDict.Add("Codex");
			foreach(string x in codexUnlockedDict)
			{
				file.WriteLine("Codex=" + x);
			}
		}
	}

	/// <summary>
	/// Loads the codex ini file with the unlocked codices values
	/// </summary>
	public void LoadCodexIniFile()
	{
		Debug.Log("LoadCodexIniFile");
		// The list is cleared first, so after loading it reflects only the file's contents.
		codexUnlockedDict.Clear();
		string readLine = "-";
		int index = 0;
		try
		{
			using (StreamReader loadFile = new StreamReader(GamePlay.instance.SaveDirectoryPath + Path.DirectorySeparatorChar + this.fileName))
			{	
				readLine = loadFile.ReadLine();
				while (readLine != null)
				{ 			
					// The key is the text before the first '='. The header has no '=' (index -1),
					// and a line starting with '=' gives index 0, so the index > 0 test skips
					// both.
					index = readLine.IndexOf("=");
					
					if (index > 0)
					{	
						
						switch (readLine.Substring(0, index))
						{
						case "Codex":	
							Debug.Log("codexUnlockedDict.Add: " + readLine.Substring(index + 1));
							// The value is everything after the first '=', so "Codex=A=B" stores
							// "A=B". Repeated lines in the file are added repeatedly.
							codexUnlockedDict.Add(readLine.Substring(index + 1));

							break;
							
						}
					}
					readLine = loadFile.ReadLine();
				}
				
			}
		}
		catch (System.Exception ex)
		{
			// On any failure, such as a missing file, a fresh file is written from the current
			// list. After the Clear above, that list holds only entries read before the error plus
			// "Codex".
			Debug.LogWarning("Codex Load failed: " + GamePlay.instance.SaveDirectoryPath + this.fileName + " Error: " + ex + " CREATING DEFAULT FILE");
			this.SaveCodexIniFile();
		}
	}

	/// <summary>
	/// Saves one codex in the dictionary and calls the savecodexinifile f
	/// </summary>
	/// <param name="tagCodex">Tag codex.</param>
	public void AddCodexXML(string tagCodex)
	{	
		// Only a tag not already in the list is added, and each new tag causes a full rewrite of
		// the ini file.
		if(!codexUnlockedDict.Contains(tagCodex))
		{
			codexUnlockedDict.Add(tagCodex);
			this.SaveCodexIniFile();
		}
	}

	private void AppendNewEntry(string entry)
	{
		// Appends a single "Codex=" line to the ini file without touching the in-memory list.
		using (StreamWriter file = System.IO.File.AppendText(GamePlay.instance.SaveDirectoryPath + this.fileName))
		{
			file.WriteLine("Codex=" + entry);
			file.Close();
		}
	}

		
	 //CODEX LOAD FROM XML
	#region Codex Unlockable data

	/// <summary>
	/// Gets all the unlocked codices of the XML from the unlokced dictionary.
	/// </summary>
	/// <returns>The codex XML.</returns>
	public SortedDictionary<string,string> GetCodexXML()
	{
		
		XmlNodeList codexList = null;

		// Spanish uses the Spanish codex document. English and every other language, including de
		// and custom, use the English one. The language is read from the object tagged
		// "OptionsMenu", which must exist in the scene.
		if(GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<OptionsMenu>().CurrentLanguage == LanguagesSupported.es)
		{
			codexList = xmldocCodex_Es.GetElementsByTagName ("Codex");
		} else if(GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<OptionsMenu>().CurrentLanguage == LanguagesSupported.en)
		{
			codexList = xmldocCodex.GetElementsByTagName ("Codex");
		} else {
			codexList = xmldocCodex.GetElementsByTagName ("Codex");
		}
		
		Debug.LogError("codexList: " + codexList.Count);
		SortedDictionary<string, string> tempDictioanry = new SortedDictionary<string, string>();
		
		// Each Codex element needs a CodexTag child, and unlocked ones also need Title and Text.
		// Results are keyed and sorted by Title, so two unlocked codices with the same title make
		// SortedDictionary.Add throw.
		foreach(System.Xml.XmlNode node in codexList)
		{
			// This log line reads the first list entry, so the unlocked list must hold at least
			// one tag or an ArgumentOutOfRangeException is thrown.
			Debug.Log ("HERE: " + node["CodexTag"].InnerText + " codexUnlockedDict: " + this.codexUnlockedDict[0]);
			if(this.codexUnlockedDict.Contains(node["CodexTag"].InnerText))
			{
				Debug.Log ("node[Title].InnerText: " + node["Title"].InnerText);
				tempDictioanry.Add(node["Title"].InnerText, node["Text"].InnerText);
			}
		}
		return tempDictioanry;
	}

	#endregion

	#region Object Data (Unwalkable/ maniobras / Start XML)

	/// <summary>
	/// Per-event record filled from an Event element. Within this class it is used only as a
	/// temporary record in XmlReaderOverrideXML, feeding map placement and market values.
	/// </summary>
	public struct EventXML
	{
		public string Tag;
		public string Name;
		public Point location;
		public string food;
		public string icon;
		public bool preplaced, isLogic;
		public int MaxEquipment;
		public int MaxValuables;
		public int MaxRations;
		public int MaxMedicine;
	}

	/// <summary>
	/// Modes with fixed integer values from 0 to 6.
	/// </summary>
	public enum Options
	{
		SetUnwalkables = 0,
		SetStartPosition = 1,
		Play = 2,
		SetTreasures = 3,
		SetHunting = 4,
		SetMedicine = 5,
		SetFreeMove = 6,
	}

	#endregion
	
	#region Property Impl
	
	/// <summary>
	/// Folder of the last language index seeded by InitilializeOverrideFolder, which is not
	/// necessarily the folder GetXMLInfo used.
	/// </summary>
	public string LoadedXMLLevelPath {
		get {
			return this.loadedXMLLevelPath;
		}
	}
	
	/// <summary>
	/// Logs the tag attribute of the first Event child through Debug.LogError. Any failure in that
	/// logging is caught and logged, and the document is returned, which is null before GetXMLInfo
	/// runs.
	/// </summary>
	public XmlDocument XmldocLevel {
		get {
			try {
				Debug.LogError (xmldocLevel.DocumentElement ["Event"].Attributes ["tag"].InnerText);
			} catch (System.Exception ex) {
				Debug.LogError (ex);
			}
			return xmldocLevel;
		}
	}
	
	/// <summary>
	/// Returns the random-events document built by GetXMLInfo. The logging block catches its own
	/// exceptions, so the getter always reaches the return.
	/// </summary>
	public XmlDocument XmldocRandoms {
		get {
			try {
				Debug.LogError (xmldocLevel.DocumentElement ["Event"].Attributes ["tag"].InnerText);
			} catch (System.Exception ex) {
				Debug.LogError (ex);
			}
			
			return xmldocRandoms;
		}
	}

	/// <summary>
	/// On every read, Spanish bios are copied into the English followers by position, so both START
	/// events must list their followers in the same order. For example, with 5 followers on each
	/// side, English follower 2 gets Spanish follower 2's Bio. If the counts differ, an error is
	/// logged and the English list is returned without new Spanish bios.
	/// </summary>
	public List<Follower> InitialListFollower {
		get {

			//ADDS ESPANOL BIOS
			if(this._initialListFollower.Count == this._initialListFollowerEs.Count)
			{
				for(int i = 0; i < this._initialListFollower.Count; i++)
				{
					this._initialListFollower[i].followerBio_Es = this._initialListFollowerEs[i].followerBio;
				}
			}
			else
			{
				Debug.LogError("Something wrong here: " + this._initialListFollowerEs);
			}

			return _initialListFollower;
		}
	}
	
	public XmlNodeList EventsList {
		get {
			// Runs a fresh tag search on each access against the document GetXMLInfo loaded.
			return xmldocLevel.GetElementsByTagName ("Event");
		}
	}

	public XmlNodeList EventsListRandoms {
		get {
			return xmldocRandoms.GetElementsByTagName ("Event");
		}
	}

	public XmlNodeList EventsListForMapNameES {
		get {
			// Reads the bundled Spanish level document, which is available from Awake onward.
			return xmldocLevelOriginalES.GetElementsByTagName ("Event");
		}
	}
	
	public List<string> CodexUnlockedDict {
		get {
			// Returns the live list, so callers' changes affect what SaveCodexIniFile writes.
			return codexUnlockedDict;
		}
	}

	public string DirectoryPath {
		get {
			return directoryPath;
		}
	}
	
	#endregion
	
	#region XML WRITER / READER 
	
	/// <summary>
	/// First open the level xml to get all the language strings, go into Epedition calls this function the xmloption the menu select
	/// </summary>

	public void GetXMLInfo()
	{
		// An hour-minute stamp used in the "_old" suffix of renamed files. At 14:05, for example,
		// it gives "1405", so a file becomes "<name>_old1405.xml".
		string runTimeStamp = System.DateTime.Now.ToString("HHmm");

		// Starts from an empty level document. Each branch below loads the bundled asset or the
		// disk file into it.
		xmldocLevel =  new XmlDocument();

		// Re-runs folder setup so any default files deleted since startup are back before reading.
		this.InitilializeOverrideFolder ();


		// Rebuilds the language combo box from the override root's subfolders. Each entry is the
		// full path minus the root and one separator, so "<root>/Spanish" becomes "Spanish". The
		// names are sorted before being added.
		GameObject.FindGameObjectWithTag ("OptionsMenu").GetComponent<OptionsMenu>().comboBoxListLanguage.Clear();
		System.Collections.Generic.List<string> kk = new List<string>();
		
		foreach(string subdir in System.IO.Directory.GetDirectories(this.directoryPath))
		{
			string tempString = subdir.Remove(0, (this.directoryPath.Length + 1));
			Debug.Log(tempString);
			kk.Add(tempString);
		}
		kk.Sort();
		foreach(string temp in kk)
		{
			GameObject.FindGameObjectWithTag ("OptionsMenu").GetComponent<OptionsMenu>().comboBoxListLanguage.Add(new GUIContent(temp));
		}

		string currentLanguageFolder = string.Empty;

		Debug.Log ("GameObject.FindGameObjectWithTag(OptionsMenu).GetComponent<OptionsMenu>().CurrentLanguage: " + GameObject.FindGameObjectWithTag ("OptionsMenu").GetComponent<OptionsMenu>().CurrentLanguage);

		// Maps the menu language to a folder. Custom uses the folder name the menu holds in
		// SelectedCustomLanguage, and any other value leaves the name empty, which points at the
		// root.
		switch(GameObject.FindGameObjectWithTag ("OptionsMenu").GetComponent<OptionsMenu>().CurrentLanguage)
		{
		case LanguagesSupported.es:
			currentLanguageFolder = DefaultLanguageFolders.Spanish.ToString();
			break;
		case LanguagesSupported.en:
			currentLanguageFolder = DefaultLanguageFolders.English.ToString();
			break;
		case LanguagesSupported.de:
			currentLanguageFolder = DefaultLanguageFolders.Deutsch.ToString();
			break;
		case LanguagesSupported.custom:
			currentLanguageFolder = GameObject.FindGameObjectWithTag ("OptionsMenu").GetComponent<OptionsMenu>().SelectedCustomLanguage;
			break;
		}
		Debug.Log ("Current foldername: " + currentLanguageFolder);

		// Ends with a separator, so file names are appended directly.
		string correctPath = this.directoryPath +  Path.DirectorySeparatorChar + currentLanguageFolder + Path.DirectorySeparatorChar;


		if (File.Exists (correctPath + LevelEventsXMLFile.name + ".xml")) {
			xmldocLevel = new XmlDocument ();
			Debug.LogError ("LOADING LEVEL XML: " + correctPath);
			try {
				using (FileStream fs = new FileStream(correctPath + LevelEventsXMLFile.name + ".xml", FileMode.Open, FileAccess.Read))
				{
					
					Debug.LogError("LOADING LEVEL XML 1: " + correctPath);
					// Only custom (or an unlisted language) parses the opened disk file. English,
					// Spanish and German load their bundled asset text while the stream is open.
					switch(GameObject.FindGameObjectWithTag ("OptionsMenu").GetComponent<OptionsMenu>().CurrentLanguage)
					{
					case LanguagesSupported.es:
						xmldocLevel.LoadXml(LevelEventsXMLFile_Es.text);
						break;
					case LanguagesSupported.en:
						xmldocLevel.LoadXml(LevelEventsXMLFile.text);
						break;
					case LanguagesSupported.de:
						xmldocLevel.LoadXml(LevelEventsXMLFile_DE.text);
						break;
					case LanguagesSupported.custom:
					default:
						xmldocLevel.Load(fs);
						break;
					}
				}

				//CHECK IF THE XML IS THE LATEST VERSION
				if ((xmldocLevel.DocumentElement ["VersionXML"] == null)) 
				{
					Debug.LogError("VersionXML is old, replacing with a new one");
					switch(GameObject.FindGameObjectWithTag ("OptionsMenu").GetComponent<OptionsMenu>().CurrentLanguage)
					{
					case LanguagesSupported.es:
						File.Move(correctPath + LevelEventsXMLFile.name + ".xml", correctPath + LevelEventsXMLFile.name + "_old" + runTimeStamp + ".xml");
						xmldocLevelOriginalES.Save(correctPath + LevelEventsXMLFile.name + ".xml");
						xmldocLevel.LoadXml(LevelEventsXMLFile_Es.text);
						break;
					case LanguagesSupported.en:
						File.Move(correctPath + LevelEventsXMLFile.name + ".xml", correctPath + LevelEventsXMLFile.name + "_old" + runTimeStamp + ".xml");
						xmldocLevelOriginalEN.Save(correctPath + LevelEventsXMLFile.name + ".xml");
						xmldocLevel.LoadXml(LevelEventsXMLFile.text);
						break;
					case LanguagesSupported.de:
						File.Move(correctPath + LevelEventsXMLFile.name + ".xml", correctPath + LevelEventsXMLFile.name + "_old" + runTimeStamp + ".xml");
						xmldocLevelOriginalDE.Save(correctPath + LevelEventsXMLFile.name + ".xml");
						xmldocLevel.LoadXml(LevelEventsXMLFile_DE.text);
						break;
						
					// Custom folders are replaced with the English original.
					case LanguagesSupported.custom:
						Debug.LogError("Replacing old folder: " + correctPath + LevelEventsXMLFile.name + ".xml");
						File.Move(correctPath + LevelEventsXMLFile.name + ".xml", correctPath + LevelEventsXMLFile.name + "_old" + runTimeStamp + ".xml");
						xmldocLevel.LoadXml(LevelEventsXMLFile.text);
						xmldocLevelOriginalEN.Save(correctPath + LevelEventsXMLFile.name + ".xml");
						break;
					}
				}
				else
				{
					// Compares the disk version against the bundled level document for the current
					// language. True means the bundle is newer, which triggers the same
					// rename-and-replace as above.
					bool isNotUptoDate = IsOlderVersionLevelXML(xmldocLevel.DocumentElement ["VersionXML"].InnerText, false);
					Debug.Log("isNotUptoDate: " + isNotUptoDate);
					if(isNotUptoDate)
					{
						switch(GameObject.FindGameObjectWithTag ("OptionsMenu").GetComponent<OptionsMenu>().CurrentLanguage)
						{
						case LanguagesSupported.es:
							File.Move(correctPath + LevelEventsXMLFile.name + ".xml", correctPath + LevelEventsXMLFile.name + "_old" + runTimeStamp + ".xml");
							xmldocLevelOriginalES.Save(correctPath + LevelEventsXMLFile.name + ".xml");
							xmldocLevel.LoadXml(LevelEventsXMLFile_Es.text);
							break;
						case LanguagesSupported.en:
							File.Move(correctPath + LevelEventsXMLFile.name + ".xml", correctPath + LevelEventsXMLFile.name + "_old" + runTimeStamp + ".xml");
							xmldocLevelOriginalEN.Save(correctPath + LevelEventsXMLFile.name + ".xml");
							xmldocLevel.LoadXml(LevelEventsXMLFile.text);
							break;
						case LanguagesSupported.de:
							File.Move(correctPath + LevelEventsXMLFile.name + ".xml", correctPath + LevelEventsXMLFile.name + "_old" + runTimeStamp + ".xml");
							xmldocLevelOriginalDE.Save(correctPath + LevelEventsXMLFile.name + ".xml");
							xmldocLevel.LoadXml(LevelEventsXMLFile_DE.text);
							break;
							
						case LanguagesSupported.custom:
							Debug.LogError("Replacing old folder: " + correctPath + LevelEventsXMLFile.name + ".xml");
							File.Move(correctPath + LevelEventsXMLFile.name + ".xml", correctPath + LevelEventsXMLFile.name + "_old" + runTimeStamp + ".xml");
							xmldocLevelOriginalEN.Save(correctPath + LevelEventsXMLFile.name + ".xml");
							xmldocLevel.LoadXml(LevelEventsXMLFile.text);
							break;
						}
					}
				}

				#region LANGUAGE file check
				//LOAD THE GUI FROM THE RIGHT LANGUAGE BASED ON THE OPTIONS MENU LANG SELECTION
				if(xmldocLevel.DocumentElement["GUILanguageFile"] == null)
				{
					Debug.LogError("GUILanguageFile is null so the default language is loaded ");
					XmlDocument newXDoc = new XmlDocument();
					switch(GameObject.FindGameObjectWithTag ("OptionsMenu").GetComponent<OptionsMenu>().CurrentLanguage)
					{
					case LanguagesSupported.es:
						newXDoc.LoadXml(LanguageHandler.Instance.languagesDefault[1].text);
						LanguageHandler.Instance.XmlGUILanguage = newXDoc;
						break;
					case LanguagesSupported.en:
						newXDoc.LoadXml(LanguageHandler.Instance.languagesDefault[0].text);
						LanguageHandler.Instance.XmlGUILanguage = newXDoc;
						break;
					case LanguagesSupported.de:
						break;
					case LanguagesSupported.custom:
						newXDoc.LoadXml(LanguageHandler.Instance.languagesDefault[0].text);
						LanguageHandler.Instance.XmlGUILanguage = newXDoc;
						break;
					}
				}
				//LOADS EITHER DEFAULT LANGUAGE OR FROM THE XML
				else if(File.Exists(correctPath + xmldocLevel.DocumentElement["GUILanguageFile"].InnerText + ".xml"))
				{
					XmlDocument xmldocLanguage = new XmlDocument();
					Debug.Log ("Found gui xml declared in the level xml so we are adding it ");
					try
					{
						using (FileStream fs = new FileStream(correctPath + xmldocLevel.DocumentElement["GUILanguageFile"].InnerText + ".xml", FileMode.Open, FileAccess.Read))
						{
							xmldocLanguage.Load(fs);
							LanguageHandler.Instance.XmlGUILanguage = xmldocLanguage;
						}
						
						string GUIFileName = xmldocLevel.DocumentElement["GUILanguageFile"].InnerText;

						// Unlike level documents, the GUI version is a VersionXML attribute on the
						// root element. When it is missing, the declared file is renamed, and a
						// default is loaded and saved under the default's own name, which may
						// differ from GUIFileName.
						if ((xmldocLanguage.DocumentElement.Attributes ["VersionXML"] == null)) 
						{
							Debug.LogError("languageGUI is old, replacing with a new one");
							switch(GameObject.FindGameObjectWithTag ("OptionsMenu").GetComponent<OptionsMenu>().CurrentLanguage)
							{
							case LanguagesSupported.es:
								File.Move(correctPath + GUIFileName + ".xml", correctPath + GUIFileName + "_old" + runTimeStamp + ".xml");
								xmldocLanguage.LoadXml(LanguageHandler.Instance.languagesDefault[1].text);
								Debug.LogError("Loading default language gui xml");
								xmldocLanguage.Save(correctPath + LanguageHandler.Instance.languagesDefault[1].name + ".xml");
								break;
							case LanguagesSupported.en:
								File.Move(correctPath + GUIFileName + ".xml", correctPath + GUIFileName + "_old" + runTimeStamp + ".xml");

						
								xmldocLanguage.LoadXml(LanguageHandler.Instance.languagesDefault[0].text);
								Debug.LogError("Loading default language gui xml");
								xmldocLanguage.Save(correctPath + LanguageHandler.Instance.languagesDefault[0].name + ".xml");
								break;
							case LanguagesSupported.de:
								File.Move(correctPath + GUIFileName + ".xml", correctPath + GUIFileName + "_old" + runTimeStamp + ".xml");
								xmldocLanguage.LoadXml(LanguageHandler.Instance.languagesDefault[0].text);
								Debug.LogError("Loading default language gui xml");
								xmldocLanguage.Save(correctPath + LanguageHandler.Instance.languagesDefault[0].name + ".xml");
								break;
							case LanguagesSupported.custom:
								Debug.LogError("Replacing old folder: " + correctPath + LevelEventsXMLFile.name + ".xml");
								File.Move(correctPath + GUIFileName + ".xml", correctPath + GUIFileName+ "_old" + runTimeStamp + ".xml");
								xmldocLanguage.LoadXml(LanguageHandler.Instance.languagesDefault[0].text);
								Debug.LogError("Loading default language gui xml");
								xmldocLanguage.Save(correctPath + LanguageHandler.Instance.languagesDefault[0].name + ".xml");
								break;
							}
						}
						else
						{
							// Compares against the default GUI document for the current language.
							// A newer default causes the same rename and reload.
							bool isNotUptoDate = IsOlderVersionLanguageXML(xmldocLanguage.DocumentElement.Attributes ["VersionXML"].InnerText);
							Debug.Log("isNotUptoDate: " + isNotUptoDate);
							if(isNotUptoDate)
							{
								switch(GameObject.FindGameObjectWithTag ("OptionsMenu").GetComponent<OptionsMenu>().CurrentLanguage)
								{
								case LanguagesSupported.es:
									File.Move(correctPath + GUIFileName + ".xml", correctPath + GUIFileName + "_old" + runTimeStamp + ".xml");

									Debug.LogError("Loading default language gui xml");
									xmldocLanguage.LoadXml(LanguageHandler.Instance.languagesDefault[1].text);
									xmldocLanguage.Save(correctPath + LanguageHandler.Instance.languagesDefault[1].name + ".xml");
									break;
								case LanguagesSupported.en:
									File.Move(correctPath + GUIFileName + ".xml", correctPath + GUIFileName + "_old" + runTimeStamp + ".xml");

									Debug.LogError("Loading default language gui xml");
									xmldocLanguage.LoadXml(LanguageHandler.Instance.languagesDefault[0].text);
									xmldocLanguage.Save(correctPath + LanguageHandler.Instance.languagesDefault[0].name + ".xml");
									break;
								case LanguagesSupported.de:
									File.Move(correctPath + GUIFileName + ".xml", correctPath + GUIFileName + "_old" + runTimeStamp + ".xml");

									Debug.LogError("Loading default language gui xml");
									xmldocLanguage.LoadXml(LanguageHandler.Instance.languagesDefault[0].text);
									xmldocLanguage.Save(correctPath + LanguageHandler.Instance.languagesDefault[0].name + ".xml");
									break;
								case LanguagesSupported.custom:
									Debug.LogError("Replacing old folder: " + correctPath + GUIFileName + ".xml");
									File.Move(correctPath + GUIFileName + ".xml", correctPath + GUIFileName + "_old" + runTimeStamp + ".xml");

									Debug.LogError("Loading default language gui xml");
									xmldocLanguage.LoadXml(LanguageHandler.Instance.languagesDefault[0].text);
									break;
								}
							}
						}
					}
					catch(System.Exception ex)
					{
						// Any failure in reading or replacing the declared GUI file lands here. A
						// fresh default is used, and for Spanish and English it is also saved into
						// the folder.
						Debug.LogError("Could not load language declared in the level xml, GUILanguageFile tag. Loading default ones: " + ex);
						xmldocLanguage = new XmlDocument();
						PlayerMessage.Instance.ShowMessage("Problem loading declared GUI xml. Loading default english version instead",Color.red, false);
						switch(GameObject.FindGameObjectWithTag ("OptionsMenu").GetComponent<OptionsMenu>().CurrentLanguage)
						{
						case LanguagesSupported.es:
							xmldocLanguage.LoadXml(LanguageHandler.Instance.languagesDefault[1].text);
							LanguageHandler.Instance.XmlGUILanguage = xmldocLanguage;
							xmldocLanguage.Save(correctPath + LanguageHandler.Instance.languagesDefault[1].name + ".xml");
							break;
						case LanguagesSupported.en:
							xmldocLanguage.LoadXml(LanguageHandler.Instance.languagesDefault[0].text);
							LanguageHandler.Instance.XmlGUILanguage = xmldocLanguage;
							xmldocLanguage.Save(correctPath + LanguageHandler.Instance.languagesDefault[0].name + ".xml");
							break;
						case LanguagesSupported.de:
							break;
						case LanguagesSupported.custom:
							xmldocLanguage.LoadXml(LanguageHandler.Instance.languagesDefault[0].text);
							LanguageHandler.Instance.XmlGUILanguage = xmldocLanguage;
							break;
						}
					}
				}
				else
				{
					// The level document names a GUI file that is not in the folder. A default is
					// used, and for Spanish and English it is saved there under the default's
					// name.
					Debug.LogError("Could not find the language declared in the level xml");
					XmlDocument xmldocLanguage = new XmlDocument();
					switch(GameObject.FindGameObjectWithTag ("OptionsMenu").GetComponent<OptionsMenu>().CurrentLanguage)
					{
					case LanguagesSupported.es:
						xmldocLanguage.LoadXml(LanguageHandler.Instance.languagesDefault[1].text);
						LanguageHandler.Instance.XmlGUILanguage = xmldocLanguage;
						xmldocLanguage.Save(correctPath + LanguageHandler.Instance.languagesDefault[1].name + ".xml");
						break;
					case LanguagesSupported.en:
						xmldocLanguage.LoadXml(LanguageHandler.Instance.languagesDefault[0].text);
						LanguageHandler.Instance.XmlGUILanguage = xmldocLanguage;
						xmldocLanguage.Save(correctPath + LanguageHandler.Instance.languagesDefault[0].name + ".xml");
						break;
					case LanguagesSupported.de:
						break;
					case LanguagesSupported.custom:
						xmldocLanguage.LoadXml(LanguageHandler.Instance.languagesDefault[0].text);
						LanguageHandler.Instance.XmlGUILanguage = xmldocLanguage;
						break;
					}
				}
				#endregion
			
			} catch (System.Exception) {
				// Any exception in loading or version-checking the level, or in the GUI handling
				// above, falls back to the English GUI and the bundled English level document.
				PlayerMessage.Instance.ShowMessage("Wrong XML structure on the xml: " + LevelEventsXMLFile.name + ".xml",Color.red, false);
				
				XmlDocument newXDoc = new XmlDocument();
				newXDoc.LoadXml(LanguageHandler.Instance.languagesDefault[0].text);
				LanguageHandler.Instance.XmlGUILanguage = newXDoc;


				StringReader s = new StringReader (this.LevelEventsXMLFile.text);
				s.Read ();
				XmlReader levelBook = XmlReader.Create (s);
				// LoadXml replaces whatever the level document already held, including partial
				// content from the failed attempt.
				xmldocLevel.LoadXml(this.LevelEventsXMLFile.text);
			}
			
		} else {
			
			// With no level file in the folder, the English GUI and English level are used
			// whatever the language. The English level is then saved into that folder.
			Debug.LogError("Could not find the xml. Loading default one");
			
			XmlDocument newXDoc2 = new XmlDocument();
			newXDoc2.LoadXml(LanguageHandler.Instance.languagesDefault[0].text);
			LanguageHandler.Instance.XmlGUILanguage = newXDoc2;

			xmldocLevel = new XmlDocument ();
			StringReader s = new StringReader (this.LevelEventsXMLFile.text);
			s.Read ();
			XmlReader levelBook = XmlReader.Create (s);
			xmldocLevel.LoadXml(this.LevelEventsXMLFile.text);
			xmldocLevel.Save(correctPath + LevelEventsXMLFile.name + ".xml");
		}
		#region RANDOMS
		// Random events follow the same pattern as the level file, without any GUI-language
		// handling.
		if (File.Exists (correctPath + RandomEventsXMLFile.name + ".xml")) {
			xmldocRandoms =  new XmlDocument();
			try {
				using (FileStream fs = new FileStream(correctPath + RandomEventsXMLFile.name + ".xml", FileMode.Open, FileAccess.Read))
				{
					switch(GameObject.FindGameObjectWithTag ("OptionsMenu").GetComponent<OptionsMenu>().CurrentLanguage)
					{
					case LanguagesSupported.es:
						xmldocRandoms.LoadXml(RandomEventsXMLFile_Es.text);
						break;
					case LanguagesSupported.en:
						xmldocRandoms.LoadXml(RandomEventsXMLFile.text);
						break;
					case LanguagesSupported.de:
						xmldocRandoms.LoadXml(RandomEventsXMLFile_DE.text);
						break;
					case LanguagesSupported.custom:
					default:
						xmldocRandoms.Load(fs);
						break;
					}
				}
				
				//CHECK IF THE XML IS THE LATEST VERSION
				if ((xmldocRandoms.DocumentElement ["VersionXML"] == null)) 
				{
					Debug.LogError("VersionXML is old for Randoms, replacing with a new one");
					switch(GameObject.FindGameObjectWithTag ("OptionsMenu").GetComponent<OptionsMenu>().CurrentLanguage)
					{
					case LanguagesSupported.es:
						File.Move(correctPath + RandomEventsXMLFile.name + ".xml", correctPath + RandomEventsXMLFile.name + "_old" + runTimeStamp + ".xml");
						xmldocRandomOriginalES.Save(correctPath + RandomEventsXMLFile.name + ".xml");
						xmldocRandoms.LoadXml(RandomEventsXMLFile_Es.text);
						break;
					case LanguagesSupported.en:
						File.Move(correctPath + RandomEventsXMLFile.name + ".xml", correctPath + RandomEventsXMLFile.name + "_old" + runTimeStamp + ".xml");
						xmldocRandomOriginalEN.Save(correctPath + RandomEventsXMLFile.name + ".xml");
						xmldocRandoms.LoadXml(RandomEventsXMLFile.text);
						break;
					case LanguagesSupported.de:
						File.Move(correctPath + RandomEventsXMLFile.name + ".xml", correctPath + RandomEventsXMLFile.name + "_old" + runTimeStamp + ".xml");
						xmldocRandomOriginalDE.Save(correctPath + RandomEventsXMLFile.name + ".xml");
						xmldocRandoms.LoadXml(RandomEventsXMLFile_DE.text);
						break;
						
					case LanguagesSupported.custom:
						Debug.LogError("Replacing old folder: " + correctPath + RandomEventsXMLFile.name + ".xml");
						File.Move(correctPath + RandomEventsXMLFile.name + ".xml", correctPath + RandomEventsXMLFile.name + "_old" + runTimeStamp + ".xml");
						// Custom reloads the bundled English randoms and saves them into the
						// folder.
						xmldocRandoms.LoadXml(RandomEventsXMLFile.text);
						xmldocRandoms.Save(correctPath + RandomEventsXMLFile.name + ".xml");
						break;
					}
				}
				else
				{
					// Passes true so the comparison uses the bundled random-events document as the
					// reference.
					bool isNotUptoDate = IsOlderVersionLevelXML(xmldocRandoms.DocumentElement ["VersionXML"].InnerText, true);
					Debug.LogError("isNotUptoDate: " + isNotUptoDate);
					if(isNotUptoDate)
					{
						switch(GameObject.FindGameObjectWithTag ("OptionsMenu").GetComponent<OptionsMenu>().CurrentLanguage)
						{
						case LanguagesSupported.es:
							File.Move(correctPath + RandomEventsXMLFile.name + ".xml", correctPath + RandomEventsXMLFile.name + "_old" + runTimeStamp + ".xml");
							xmldocRandomOriginalES.Save(correctPath + RandomEventsXMLFile.name + ".xml");
							xmldocRandoms.LoadXml(RandomEventsXMLFile_Es.text);
							break;
						case LanguagesSupported.en:
							File.Move(correctPath + RandomEventsXMLFile.name + ".xml", correctPath + RandomEventsXMLFile.name + "_old" + runTimeStamp + ".xml");
							xmldocRandomOriginalEN.Save(correctPath + RandomEventsXMLFile.name + ".xml");
							xmldocRandoms.LoadXml(RandomEventsXMLFile.text);
							break;
						case LanguagesSupported.de:
							File.Move(correctPath + RandomEventsXMLFile.name + ".xml", correctPath + RandomEventsXMLFile.name + "_old" + runTimeStamp + ".xml");
							xmldocRandomOriginalDE.Save(correctPath + RandomEventsXMLFile.name + ".xml");
							xmldocRandoms.LoadXml(RandomEventsXMLFile_DE.text);
							break;
							
						case LanguagesSupported.custom:
							Debug.LogError("Replacing old folder: " + correctPath + RandomEventsXMLFile.name + ".xml");
							File.Move(correctPath + RandomEventsXMLFile.name + ".xml", correctPath + RandomEventsXMLFile.name + "_old" + runTimeStamp + ".xml");
							xmldocRandomOriginalEN.Save(correctPath + RandomEventsXMLFile.name + ".xml");
							xmldocRandoms.LoadXml(RandomEventsXMLFile.text);
							break;
						}
					}
				}
			} catch (System.Exception) {
				// Any exception in loading or replacing the randoms falls back to the bundled
				// English random document.
				PlayerMessage.Instance.ShowMessage("Wrong XML structure on the xml: " + RandomEventsXMLFile.name + ".xml",Color.red, false);

				xmldocRandoms = new XmlDocument ();
				
				StringReader s = new StringReader (this.RandomEventsXMLFile.text);
				s.Read ();
				XmlReader randomBook = XmlReader.Create (s);
				xmldocRandoms.LoadXml(this.RandomEventsXMLFile.text);
			}
						
			
		} else {
			
			// With no random file in the folder, the bundled English randoms are used but, unlike
			// the level file, not saved to disk.
			Debug.LogError("Could not find the xml. Loading default one");

			xmldocRandoms =  new XmlDocument();
			xmldocRandoms.LoadXml(RandomEventsXMLFile.text);
		}
		#endregion
	}

	/// <summary>
	/// Returns true when the default GUI document for the current language is newer than version p.
	/// Spanish uses default index 1, and all other languages use index 0. A reference without a
	/// VersionXML attribute counts as newer.
	/// </summary>
	private bool IsOlderVersionLanguageXML(string p)
	{
		XmlDocument xdocCheck = new XmlDocument ();

		switch (GameObject.FindGameObjectWithTag ("OptionsMenu").GetComponent<OptionsMenu> ().CurrentLanguage) {
		case LanguagesSupported.en:
			xdocCheck.LoadXml (LanguageHandler.Instance.languagesDefault[0].text);
			break;
		case LanguagesSupported.es:
			xdocCheck.LoadXml (LanguageHandler.Instance.languagesDefault[1].text);
			break;
		case LanguagesSupported.de:
			xdocCheck.LoadXml (LanguageHandler.Instance.languagesDefault[0].text);
			break;
		case LanguagesSupported.custom:
			xdocCheck.LoadXml (LanguageHandler.Instance.languagesDefault[0].text);
			break;
		}

		// Both versions are split on '.' and compared component by component as integers, left to
		// right. With reference "1.2.0": p "1.1.5" gives true (2 > 1), p "1.3" gives false (2 <
		// 3), and p "1.2" gives true because p has no third component.
		string[] pVersion = p.Split ('.');
		if ((xdocCheck.DocumentElement.Attributes["VersionXML"] == null)) 
		{
			return true;
		}
		string[] xVersion = (xdocCheck.DocumentElement.Attributes["VersionXML"].InnerText.Split ('.'));

		int index = 0;
		
		foreach (string item in xVersion) {
			Debug.Log (item);
			int parsedValue = 0;
			int parsedOtherValue = 0;
			
			// A non-numeric reference component is skipped, but the index still advances. A
			// missing or non-numeric p component counts as older, so the method returns true.
			if(int.TryParse(item, out parsedValue))
			{			
				if(index < pVersion.Length && int.TryParse(pVersion[index], out parsedOtherValue))
				{
					if(parsedValue > parsedOtherValue)
					{
						return true;
					}
					else if(parsedValue < parsedOtherValue)
					{
						return false;
					}
				}
				else
					return true;
				
			}
			
			index++;
		}
		// All compared components are equal. Extra components in p are ignored, so reference "1.2"
		// against p "1.2.9" gives false.
		return false;
	}

	/// <summary>
	/// Sees if the loaded xml is the same age as the main xml
	/// </summary>
	/// <returns><c>true</c>, if older version was ised, <c>false</c> otherwise.</returns>
	/// <param name="p">The p value.</param>
	private bool IsOlderVersionLevelXML(string p, bool isRandom = false)
	{
		// Same comparison as IsOlderVersionLanguageXML, but the reference is the bundled level
		// document (or the random one when isRandom is true) for the current language. Custom uses
		// English, and the version is read from a VersionXML child element rather than an
		// attribute.
		XmlDocument xdocCheck = new XmlDocument ();
		if (!isRandom) {
			switch (GameObject.FindGameObjectWithTag ("OptionsMenu").GetComponent<OptionsMenu> ().CurrentLanguage) {
			case LanguagesSupported.es:
				xdocCheck.LoadXml (LevelEventsXMLFile_Es.text);
				break;
			case LanguagesSupported.de:
				xdocCheck.LoadXml (LevelEventsXMLFile_DE.text);
				break;
			case LanguagesSupported.en:
				xdocCheck.LoadXml (LevelEventsXMLFile.text);
				break;
			case LanguagesSupported.custom:
				xdocCheck.LoadXml (LevelEventsXMLFile.text);
				break;
			}
		} else {
			switch (GameObject.FindGameObjectWithTag ("OptionsMenu").GetComponent<OptionsMenu> ().CurrentLanguage) {
			case LanguagesSupported.es:
				xdocCheck.LoadXml (RandomEventsXMLFile_Es.text);
				break;
			case LanguagesSupported.de:
				xdocCheck.LoadXml (RandomEventsXMLFile_DE.text);
				break;
			case LanguagesSupported.en:
				xdocCheck.LoadXml (RandomEventsXMLFile.text);
				break;
			case LanguagesSupported.custom:
				xdocCheck.LoadXml (RandomEventsXMLFile.text);
				break;
			}
		}

		string[] pVersion = p.Split ('.');
		// A bundled reference without VersionXML makes every disk copy count as outdated.
		if ((xdocCheck.DocumentElement ["VersionXML"] == null)) 
		{
			return true;
		}
		Debug.Log ("xdoc.DocumentElement[VersionXML].InnerText: " + xdocCheck.DocumentElement ["VersionXML"].InnerText + " isRandom:" + isRandom);
		string[] xVersion = (xdocCheck.DocumentElement ["VersionXML"].InnerText.Split ('.'));
		
		int index = 0;
		
		foreach (string item in xVersion) {

			int parsedValue = 0;
			int parsedOtherValue = 0;
			
			if(int.TryParse(item, out parsedValue))
			{			
				if(index < pVersion.Length && int.TryParse(pVersion[index], out parsedOtherValue))
				{ 
					Debug.Log(parsedValue + " here");
					if(parsedValue > parsedOtherValue)
					{
						Debug.LogError("newversion: " + parsedValue + " oldversion: " + parsedOtherValue);

						return true;
					}
					else if(parsedValue < parsedOtherValue)
					{
						return false;
					}
				}
				else
					return true;
				
			}
			
			index++;
		}
		return false;
	}
	
	/// <summary>
	/// Returns true only when the folder already existed. It returns false both when the folder is
	/// newly created and when creation throws, in which case the error is logged.
	/// </summary>
	private bool CreateFolder(string path)
	{
		
		try
		{
			if (System.IO.Directory.Exists(path))
			{
				// All ready exists, skip this stage.
				return true;
			}
			
			// Create a folder.
			System.IO.Directory.CreateDirectory(path);


			return false;

			
		}
		catch (System.Exception ex)
		{
			Debug.LogError("Error creating the save game directory - " + ex.ToString());
			return false;
		}
	}
	
	/// <summary>
	/// Makes two passes over the Event elements. The Spanish original yields only START followers.
	/// The English original yields START followers, and for every event a map location and market
	/// values. The English random document then adds market values for events with nonzero limits.
	/// </summary>
	private void XmlReaderOverrideXML()
	{
		XmlNodeList eventListEs = xmldocLevelOriginalES.GetElementsByTagName ("Event");
		foreach(System.Xml.XmlNode node in eventListEs)
		{
			// Every Event element needs a "tag" attribute, because its value chooses the case.
			switch(node.Attributes["tag"].InnerText)
			{
			case "Event: START":		
				

				// Direct FollowerAdd children of the START event, one follower each.
				XmlNodeList followerNodes =  node.SelectNodes("FollowerAdd");

				foreach (XmlNode follower in followerNodes)
				{
					// Each FollowerAdd needs GivenName, FamilyName, Portrait, Gender, Type,
					// Ethnicity, Trait1 to Trait3, ProficencyMelee, ProficencyRange, Age and Bio
					// children; Trait4 is optional. The portrait name gets "Tiny" appended, so
					// "P1" becomes "P1Tiny".
					string GivenName = follower["GivenName"].InnerText;
					string FamilyName = follower["FamilyName"].InnerText;
					string portraitname = follower["Portrait"].InnerText + "Tiny";
					
					// Enum values match only on the exact, case-sensitive name. Unmatched text
					// keeps the defaults Male, Amazon and Aztec.
					FollowerGender Gender = FollowerGender.Male;
					foreach (FollowerGender selectable in System.Enum.GetValues(typeof(FollowerGender)))
					{
						if(selectable.ToString() == follower["Gender"].InnerText)
					{
							Gender = selectable;
						}
					}
					FollowerType Type = FollowerType.Amazon;
					foreach (FollowerType selectable in System.Enum.GetValues(typeof(FollowerType)))
					{
						if(selectable.ToString() == follower["Type"].InnerText)
						{
							Type = selectable;
						}
					}
					Ethnicity Ethnicity = Ethnicity.Aztec;
					foreach (Ethnicity selectable in System.Enum.GetValues(typeof(Ethnicity)))
					{
						if(selectable.ToString() == follower["Ethnicity"].InnerText)
						{
							Ethnicity = selectable;
						}
					}
					List<FollowerTraits> traitList = new List<FollowerTraits>();
					// Loops over enum values rather than slots, so each trait is added at most
					// once. If Trait1 and Trait2 name the same trait, the list gets it once. Names
					// that match no enum value are dropped.
					foreach (FollowerTraits selectable in System.Enum.GetValues(typeof(FollowerTraits)))
					{
						if (follower["Trait1"].InnerText == selectable.ToString())
						{
							traitList.Add(selectable);
						}
						else if (follower["Trait2"].InnerText == selectable.ToString())
						{
							traitList.Add(selectable);
						}
						else if (follower["Trait3"].InnerText == selectable.ToString())
						{
							traitList.Add(selectable);
						}
						else if (follower["Trait4"] != null && follower["Trait4"].InnerText == selectable.ToString())
						{
							traitList.Add(selectable);
						}
					
					}
					

					// Sorts the traits by their enum values.
					traitList.Sort();
					
					List<string> weaponList = new List<string>();
					

					// Every follower gets a dagger. Sword and pole-arm are added only for the two
					// listed melee values, and unknown text adds nothing more.
					switch(follower["ProficencyMelee"].InnerText)
					{
					case "Sword/Maquahuitl":
						weaponList.Add("Weapon: Dagger");
						weaponList.Add("Weapon: Sword");
						break;
					case "Halberd/Spear":
						weaponList.Add("Weapon: Dagger");
						weaponList.Add("Weapon: Pole-arm");
						break;
					case "Dagger/Knives":
						weaponList.Add("Weapon: Dagger");
						break;
					default:
						weaponList.Add("Weapon: Dagger");
						break;
					}
					// The range text adds a bow or a rifle. "None" or any other text adds nothing.
					switch(follower["ProficencyRange"].InnerText)
					{
					case "Bow":
						weaponList.Add("Weapon: Bow");
						break;
					case "Rifle/Blowgun":
						weaponList.Add("Weapon: Rifle");
						break;
					case "None":
						break;
					default:
						break;
					}

					// Scholars and Shamans also get one ability string in the same list as their
					// weapons.
					if (Type == FollowerType.Scholar) {
						weaponList.Add ("Expose Weakness");

					} else if (Type == FollowerType.Shaman) {
						weaponList.Add ("Poisoned Tip");
					}
					
					int exhaustion = 0;
					
					string portraitFileName = string.Empty;
					int age = 0;
					// Unparseable Age text leaves age at 0, and the same value is passed as both
					// the minimum and maximum age.
					int.TryParse(follower["Age"].InnerText, out age);
					int minAge = age;
					int maxAge = age;
					string bio = follower["Bio"].InnerText;
					
					// New followers start with zero exhaustion, an empty portrait file name, an
					// empty string and false.
					_initialListFollowerEs.Add(new Follower(GivenName, FamilyName, portraitname, Gender, Type, Ethnicity, traitList, weaponList, exhaustion, portraitFileName, age, age, bio, string.Empty, false));
				}


				break;
			case "Event: MUTINY":
				
				break;
			case "Event: UNWALKABLE":
				
				break;
			case "Event: CAMP":
				break;
			default:
				break;
			}
		}

		// The English pass fills the main follower list and, unlike the Spanish pass, also builds
		// event records below.
		XmlNodeList eventList = xmldocLevelOriginalEN.GetElementsByTagName("Event");
	
		foreach(System.Xml.XmlNode node in eventList)
		{
			switch(node.Attributes["tag"].InnerText)
			{
			case "Event: START":		
				XmlNodeList followerNodes =  node.SelectNodes("FollowerAdd");
				
				foreach (XmlNode follower in followerNodes)
				{
					string GivenName = follower["GivenName"].InnerText;
					string FamilyName = follower["FamilyName"].InnerText;
					string portraitname = follower["Portrait"].InnerText + "Tiny";
					
					FollowerGender Gender = FollowerGender.Male;
					foreach (FollowerGender selectable in System.Enum.GetValues(typeof(FollowerGender)))
					{
						if(selectable.ToString() == follower["Gender"].InnerText)
						{
							Gender = selectable;
						}
					}
					FollowerType Type = FollowerType.Amazon;
					foreach (FollowerType selectable in System.Enum.GetValues(typeof(FollowerType)))
					{
						if(selectable.ToString() == follower["Type"].InnerText)
						{
							Type = selectable;
						}
					}
					Ethnicity Ethnicity = Ethnicity.Aztec;
					foreach (Ethnicity selectable in System.Enum.GetValues(typeof(Ethnicity)))
					{
						if(selectable.ToString() == follower["Ethnicity"].InnerText)
						{
							Ethnicity = selectable;
						}
					}
					List<FollowerTraits> traitList = new List<FollowerTraits>();
					foreach (FollowerTraits selectable in System.Enum.GetValues(typeof(FollowerTraits)))
					{
						if (follower["Trait1"].InnerText == selectable.ToString())
						{
							traitList.Add(selectable);
						}
						else if (follower["Trait2"].InnerText == selectable.ToString())
						{
							traitList.Add(selectable);
						}
						else if (follower["Trait3"].InnerText == selectable.ToString())
						{
							traitList.Add(selectable);
						}
						else if (follower["Trait4"] != null && follower["Trait4"].InnerText == selectable.ToString())
						{
							traitList.Add(selectable);
						}
						
					}
					
					traitList.Sort();
					
					List<string> weaponList = new List<string>();
					
					switch(follower["ProficencyMelee"].InnerText)
					{
					case "Sword/Maquahuitl":
							weaponList.Add("Weapon: Dagger");
							weaponList.Add("Weapon: Sword");
						break;
					case "Halberd/Spear":
							weaponList.Add("Weapon: Dagger");
						weaponList.Add("Weapon: Pole-arm");
						break;
					case "Dagger/Knives":
						weaponList.Add("Weapon: Dagger");
						break;
					default:
						weaponList.Add("Weapon: Dagger");
						break;
					}
					switch(follower["ProficencyRange"].InnerText)
					{
					case "Bow":
						weaponList.Add("Weapon: Bow");
						break;
					case "Rifle/Blowgun":
						weaponList.Add("Weapon: Rifle");
						break;
					case "None":
						break;
					default:
						break;
					}
					
					if (Type == FollowerType.Scholar) {
						weaponList.Add ("Expose Weakness");

					} else if (Type == FollowerType.Shaman) {
						weaponList.Add ("Poisoned Tip");
					}

					int exhaustion = 0;
					
					string portraitFileName = string.Empty;
					int age = 0;
					int.TryParse(follower["Age"].InnerText, out age);
					int minAge = age;
					int maxAge = age;
					string bio = follower["Bio"].InnerText;
					
					_initialListFollower.Add(new Follower(GivenName, FamilyName, portraitname, Gender, Type, Ethnicity, traitList, weaponList, exhaustion, portraitFileName, age, age, bio, string.Empty, false));
				}
				
				
				break;
			case "Event: MUTINY":
				
				break;
			case "Event: UNWALKABLE":
				
				break;
			case "Event: CAMP":
				break;
			default:
				break;
			}
			
			// Built for every English level event, whatever its tag. Each Event needs Tag, Name,
			// X, Y, Food, Icon, Preplaced, IsLogicEvent, MaxEq, MaxVal, MaxRat and MaxMed
			// children.
			EventXML RecordNodeStructure;
			RecordNodeStructure = new EventXML();
			RecordNodeStructure.Tag = node["Tag"].InnerText;
			RecordNodeStructure.Name = node["Name"].InnerText;
			// An empty X or Y becomes 0. Non-numeric text makes Convert.ToInt32 throw a
			// FormatException.
			RecordNodeStructure.location = new Point(System.Convert.ToInt32(node["X"].InnerText == string.Empty ? "0" : node["X"].InnerText), System.Convert.ToInt32(node["Y"].InnerText == string.Empty ? "0" : node["Y"].InnerText));
			RecordNodeStructure.food = node["Food"].InnerText;
			
			RecordNodeStructure.icon = node["Icon"].InnerText;
			
			// Only the exact lowercase text "true" sets these flags, so "True" reads as false.
			RecordNodeStructure.preplaced = (node["Preplaced"].InnerText == "true" ? true : false);
			RecordNodeStructure.isLogic = (node["IsLogicEvent"].InnerText == "true" ? true : false);
			// An event with a place that is not preplaced in the level goes on the map at its X and Y (the map grid's
			// world coordinates).
			if (!RecordNodeStructure.preplaced && !RecordNodeStructure.isLogic && eventLocationPrefab != null)
			{
				// The prefab is placed at (X, 0, Y), named after the event tag, and given that tag
				// through its EventInfo component, which the prefab must carry.
				GameObject placed = (GameObject)Instantiate(eventLocationPrefab, new Vector3(RecordNodeStructure.location.x, 0f, RecordNodeStructure.location.y), Quaternion.identity);
				placed.name = RecordNodeStructure.Tag;
				placed.GetComponent<EventInfo>().eventTag = RecordNodeStructure.Tag;
			}
			// Each empty limit becomes 0.
			RecordNodeStructure.MaxEquipment = (node["MaxEq"].InnerText == string.Empty ? 0 : System.Convert.ToInt32(node["MaxEq"].InnerText));
			RecordNodeStructure.MaxValuables = (node["MaxVal"].InnerText == string.Empty ? 0 : System.Convert.ToInt32(node["MaxVal"].InnerText));
			RecordNodeStructure.MaxRations = (node["MaxRat"].InnerText == string.Empty ? 0 : System.Convert.ToInt32(node["MaxRat"].InnerText));
			RecordNodeStructure.MaxMedicine = (node["MaxMed"].InnerText == string.Empty ? 0 : System.Convert.ToInt32(node["MaxMed"].InnerText));
			// Array order is equipment, valuables, rations, medicine.
			int[] intArray = new int[] { RecordNodeStructure.MaxEquipment,
				RecordNodeStructure.MaxValuables,
				RecordNodeStructure.MaxRations,
				RecordNodeStructure.MaxMedicine };
			
			// Every level event gets an entry keyed by its Tag, even when all four limits are
			// zero, unlike the random events below.
			GamePlay.instance.InitialMarketValues.Add(RecordNodeStructure.Tag, intArray);
			
			//add them to the original dictionary so we can reset it later
			GamePlay.instance.CurrentMarketValues.Add(RecordNodeStructure.Tag, (int[])intArray.Clone());
		}

		// Random-event market data comes only from the English original. Random events create no
		// followers and no map locations.
		XmlNodeList eventListRandom = xmldocRandomOriginalEN.GetElementsByTagName("Event");
		foreach(System.Xml.XmlNode node in eventListRandom)
		{
			EventXML RecordXML = new EventXML();
			RecordXML.Tag = node["Tag"].InnerText;
			RecordXML.Name = node["Name"].InnerText;
			RecordXML.location = new Point(System.Convert.ToInt32(node["X"].InnerText == string.Empty ? "0" : node["X"].InnerText), System.Convert.ToInt32(node["Y"].InnerText == string.Empty ? "0" : node["Y"].InnerText));
			RecordXML.food = node["Food"].InnerText;
			RecordXML.icon = node["Icon"].InnerText;
			RecordXML.preplaced = (node["Preplaced"].InnerText == "true" ? true : false);
			RecordXML.isLogic = (node["IsLogicEvent"].InnerText == "true" ? true : false);
			RecordXML.MaxEquipment = (node["MaxEq"].InnerText == string.Empty ? 0 : System.Convert.ToInt32(node["MaxEq"].InnerText));
			RecordXML.MaxValuables = (node["MaxVal"].InnerText == string.Empty ? 0 : System.Convert.ToInt32(node["MaxVal"].InnerText));
			RecordXML.MaxRations = (node["MaxRat"].InnerText == string.Empty ? 0 : System.Convert.ToInt32(node["MaxRat"].InnerText));
			RecordXML.MaxMedicine = (node["MaxMed"].InnerText == string.Empty ? 0 : System.Convert.ToInt32(node["MaxMed"].InnerText));
			
			// Events whose four limits sum to zero get no market entry. For example, 0,0,0,0 is
			// skipped and 0,2,0,0 is added.
			if((RecordXML.MaxEquipment + RecordXML.MaxValuables +RecordXML.MaxRations + RecordXML.MaxMedicine) == 0) 
			{
			}
			else
			{
				
				int[] intArray = new int[] { RecordXML.MaxEquipment,
					RecordXML.MaxValuables,
					RecordXML.MaxRations,
					RecordXML.MaxMedicine };
				
				GamePlay.instance.InitialMarketValues.Add(RecordXML.Tag, intArray);
				
				//add them to the original dictionary so we can reset it later
				GamePlay.instance.CurrentMarketValues.Add(RecordXML.Tag, (int[])intArray.Clone());
			}
			
		}
	}
	#endregion
}
