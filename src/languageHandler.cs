/*
 * Loads bundled XML translation files and answers lookups of GUI text. LoadLanguage parses the en,
 * es and de assets from languagesDefault. It then fills one dictionary for the language selected
 * in OptionsMenu, plus fixed English and Spanish dictionaries, each mapping the name of a root
 * child element to its text. ShowTranslation strips spaces and punctuation from the requested
 * text, looks it up and caches the result. ShowTranslationNoOptimization does the same lookup
 * without the cache, and both load the languages themselves if the selected dictionary is still
 * null.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Text;

//http://forum.unity3d.com/threads/95563-XmlDocument-unsuported-in-the-web-player
public class LanguageHandler : MonoBehaviour
{
	private static LanguageHandler instance;
	/// <summary>
	/// Returns the instance stored in Awake while an object tagged CombatManager exists. Otherwise
	/// it prefers the LanguageHandler on the object tagged OptionsMenu, and falls back to the
	/// stored instance if there is none.
	/// </summary>
	public static LanguageHandler Instance {
		get {
			if (GameObject.FindGameObjectWithTag("CombatManager") != null) {
				return instance;
			}else if (GameObject.FindGameObjectWithTag("OptionsMenu") != null) {
				return GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<LanguageHandler>();
			}else
			return instance;
		}
	}

	private string folderName = "LanguageGUI";

	private string directoryPath;
	private XmlDocument xmlGUILanguage;
	private XmlDocument xmlGUILanguageEN;
	private XmlDocument xmlGUILanguageES;
	private XmlDocument xmlGUILanguageDE;
	
	public List<UnityEngine.TextAsset> languagesDefault;
	/// <summary>
	/// Holds the document for the custom language. LoadLanguage never fills it, so it must be set
	/// through this property before the custom language is selected.
	/// </summary>
	public XmlDocument XmlGUILanguage {
		get {
			return this.xmlGUILanguage;
		}
		set {
			xmlGUILanguage = value;
		}
	}
	
	public XmlDocument XmlGUILanguageEN {
		get {
			return this.xmlGUILanguageEN;
		}
	}
	
	public XmlDocument XmlGUILanguageES {
		get {
			return this.xmlGUILanguageES; 
		}
	}
	public XmlDocument XmlGUILanguageDE {
		get {
			return this.xmlGUILanguageDE;
		}
		set {
			xmlGUILanguageDE = value;
		}
	}
	
	Dictionary<string,string> GUITranslatedDict = null;
	Dictionary<string,string> GUITranslatedDictEN = null;
	Dictionary<string,string> GUITranslatedDictES = null;
	Dictionary<string,string> GUITranslatedDictDE = null;

	/// <summary>
	/// Caches finished translations for ShowTranslation. Plain lookups are keyed by the original
	/// text, and independent lookups by the language name plus the text.
	/// </summary>
	Dictionary<string,string> temporaryLabels;

	LanguagesSupported prevLanguage;
	bool haschangedLanguage;
	
	void Awake()
	{
		instance=this;
		xmlGUILanguage = new XmlDocument();
		temporaryLabels =new Dictionary<string, string>();
	}

	// Use this for initialization
	void Start ()
	{
		
	}

	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// Loads the bundled XML by name suffix after the dash (en, es or de), then builds dictionaries
	/// keyed by element name. Any other suffix is ignored.
	/// </summary>
	public void LoadLanguage()
	{		
		temporaryLabels.Clear();

		foreach(TextAsset tAsset in languagesDefault)
		{
			// IndexOf finds the first dash, so a name such as "a-b-en" yields the suffix "b-en"
			// and is skipped. Names without a dash, or starting with one, are skipped too.
			int dashLocation = tAsset.name.IndexOf("-");

			if(dashLocation >0)
			{
				//GUILanguage
				if(tAsset.name.Substring(dashLocation+1) =="en")
				{
					xmlGUILanguageEN = new XmlDocument();
					StringReader strRead = new StringReader(tAsset.text);
					strRead.Read();
					XmlReader xr = XmlReader.Create(strRead);
					xmlGUILanguageEN.LoadXml(tAsset.text);
					xr.Close();
					strRead.Close();
				}else if(tAsset.name.Substring(dashLocation+1) =="es")
				{
					xmlGUILanguageES = new XmlDocument();
					StringReader strRead = new StringReader(tAsset.text);
					strRead.Read();
					XmlReader xr = XmlReader.Create(strRead);
					xmlGUILanguageES.LoadXml(tAsset.text);
					xr.Close();
					strRead.Close();
				}else if(tAsset.name.Substring(dashLocation+1) =="de")
				{
					xmlGUILanguageDE = new XmlDocument();
					xmlGUILanguageDE.LoadXml(tAsset.text);
				}
			}
		}

		// At most one branch rebuilds GUITranslatedDict, from the document of the selected
		// language, which must already be loaded. For any other language value the dictionary
		// keeps its previous content.
		if (GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<OptionsMenu>().CurrentLanguage == LanguagesSupported.es)
		{	
			// xml file managment using document
			//uiLabels
			GUITranslatedDict = new Dictionary<string, string>();
			foreach(XmlNode node in xmlGUILanguageES.DocumentElement.ChildNodes)
			{
				// When element names repeat, the first one wins.
				if (! GUITranslatedDict.ContainsKey(node.Name))
				{
					GUITranslatedDict.Add (node.Name, node.InnerText);
				}
			}

		}
		else if (GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<OptionsMenu>().CurrentLanguage == LanguagesSupported.en)
		{
			// xml file managment using document
			//uiLabels
			GUITranslatedDict = new Dictionary<string, string>();
			foreach(XmlNode node in xmlGUILanguageEN.DocumentElement.ChildNodes)
			{
				if (! GUITranslatedDict.ContainsKey(node.Name))
				{
					GUITranslatedDict.Add (node.Name, node.InnerText);
				}
			}

		}
		else if (GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<OptionsMenu>().CurrentLanguage == LanguagesSupported.de)
		{	
			// xml file managment using document
			//uiLabels
			GUITranslatedDict = new Dictionary<string, string>();
			foreach(XmlNode node in xmlGUILanguageDE.DocumentElement.ChildNodes)
			{
				if (! GUITranslatedDict.ContainsKey(node.Name))
				{
					GUITranslatedDict.Add (node.Name, node.InnerText);
				}
			}
			
		}
		else if (GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<OptionsMenu>().CurrentLanguage == LanguagesSupported.custom)
		{
			// xml file managment using document
			//uiLabels
			GUITranslatedDict = new Dictionary<string, string>();
			foreach(XmlNode node in xmlGUILanguage.DocumentElement.ChildNodes)
			{
				if (! GUITranslatedDict.ContainsKey(node.Name))
				{
					GUITranslatedDict.Add (node.Name, node.InnerText);
				}
			}
		}

		// EN
		
		// xml file managment using document
		//uiLabels
		GUITranslatedDictEN = new Dictionary<string, string>();
		// The English and Spanish dictionaries are rebuilt on every call whatever language is
		// selected, so both bundled files must be present.
		foreach(XmlNode node in xmlGUILanguageEN.DocumentElement.ChildNodes)
		{
			if (! GUITranslatedDictEN.ContainsKey(node.Name))
			{
				GUITranslatedDictEN.Add (node.Name, node.InnerText);
			}
		}
		
		// ES
		
		// xml file managment using document
		//uiLabels
		GUITranslatedDictES = new Dictionary<string, string>();
		foreach(XmlNode node in xmlGUILanguageES.DocumentElement.ChildNodes)
		{
			if (! GUITranslatedDictES.ContainsKey(node.Name))
			{
				GUITranslatedDictES.Add (node.Name, node.InnerText);
			}
		}
	}

	/// <summary>
	/// Returns true only when the directory already existed. A newly created directory and a
	/// failure both return false, and failures are logged.
	/// </summary>
	private bool CreateFolder(string path)
	{		
		try
		{
			// Determine whether the directory exists.
			if (Directory.Exists(path))
			{				
				return true;
			}
			
			// Try to create the directory.
			Directory.CreateDirectory(path);			
			return false;
		}
		catch (Exception e)
		{
			Debug.LogError(string.Format("Error creating the save game directory - {0}", e.ToString()));
			return false;
		}
	}

	// This one shows the translation of a given word, input word needs to be unoptimized (with capital letters, without tildes, spaces replaced to underscores)
	public string ShowTranslation(string p, LanguagesSupported language = LanguagesSupported.en,bool indpendentTranslation = false)
	{
		// The cache is cleared once it holds more than 2000 entries, or when the OptionsMenu
		// language differs from the last one seen, so no cached text belongs to an earlier
		// language.
		if(temporaryLabels.Count>2000 || prevLanguage != OptionsMenu.Instance.CurrentLanguage)
		{
			Debug.LogError("Cleaning up dictionary");
			if(prevLanguage!=OptionsMenu.Instance.CurrentLanguage)
				prevLanguage=OptionsMenu.Instance.CurrentLanguage;
			temporaryLabels.Clear();
		}
		// The NUL separator keeps independent keys apart from plain ones. For language es and
		// "Start", the key is "es\0Start", while a plain lookup caches under "Start".
		string cacheKey = indpendentTranslation ? language.ToString() + "\u0000" + p : p;
		if(! temporaryLabels.ContainsKey(cacheKey))
		{
		// Begin optimization
			
		string fix = p;
		// Keys are matched after removing spaces and the characters _ - : ? , . ! ' while case is
		// left as it is. For example, "Load Game?" is looked up as "LoadGame".
		p = new StringBuilder(p).Replace(" ", string.Empty)
								.Replace("_", string.Empty)
								.Replace("-", string.Empty)
								.Replace(":", string.Empty)
								.Replace("?", string.Empty)
								.Replace(",", string.Empty)
								.Replace(".", string.Empty)
								.Replace("!", string.Empty)
								.Replace("'", string.Empty)
								.ToString();
		// End optimization
		
			if(GUITranslatedDict == null)
			{
				Debug.LogWarning("GUITranslatedDict is null");
				LoadLanguage();
			}
			
			if(! indpendentTranslation)
			{
				if (! GUITranslatedDict.ContainsKey(p))
				{
					// A missing key returns the original text and is not cached, so the error is
					// logged again on every call.
					Debug.LogError("Key not found: " + p);
					return fix;
				}
				temporaryLabels.Add(fix, GUITranslatedDict[p]);
				return GUITranslatedDict[p];
			}
			else
			{
				// Independent lookups support only en and es. Any other language falls through to
				// the empty string at the end.
				if(language==LanguagesSupported.en)
				{
					if (! GUITranslatedDictEN.ContainsKey(p))
					{
						Debug.LogError("Key not found: " + p);
						return fix;
					}
					temporaryLabels.Add(cacheKey, GUITranslatedDictEN[p]);
					return GUITranslatedDictEN[p];
				}
				else if(language==LanguagesSupported.es)
				{
					if (! GUITranslatedDictES.ContainsKey(p))
					{
						Debug.LogError("Key not found: " + p);
						return fix;
					}
					temporaryLabels.Add(cacheKey, GUITranslatedDictES[p]);
					return GUITranslatedDictES[p];
				}
			}
		}else
		{
			return temporaryLabels[cacheKey];
		}
		return string.Empty;
	}

	// This one shows the translation of a given word, input word needs to be unoptimized (with capital letters, without tildes, spaces replaced to underscores)
	public string ShowTranslationNoOptimization(string p, LanguagesSupported language = LanguagesSupported.en,bool indpendentTranslation = false)
	{
		
		// Begin optimization
		string fix = p;
		// Applies the same normalisation and lookup as ShowTranslation, but it neither reads nor
		// writes temporaryLabels.
		p = p.Replace(" ", string.Empty);
		p = p.Replace("_", string.Empty);
		p = p.Replace("-", string.Empty);
		p = p.Replace(":", string.Empty);
		p = p.Replace("?", string.Empty);
		p = p.Replace(",", string.Empty);
		p = p.Replace(".", string.Empty);
		p = p.Replace("!", string.Empty);
		p = p.Replace("'", string.Empty);
		// End optimization
		
		if(GUITranslatedDict == null)
		{
			Debug.LogWarning("GUITranslatedDict is null");
			LoadLanguage();
		}
		
		if(! indpendentTranslation)
		{
			if (! GUITranslatedDict.ContainsKey(p))
			{
				Debug.LogError("Key not found: " + p);
				return fix;
			}
			return GUITranslatedDict[p];
		}
		else
		{
			if(language==LanguagesSupported.en)
			{
				if (! GUITranslatedDictEN.ContainsKey(p))
				{
					Debug.LogError("Key not found: " + p);
					return fix;
				}
				return GUITranslatedDictEN[p];
			}
			else if(language==LanguagesSupported.es)
			{
				if (! GUITranslatedDictES.ContainsKey(p))
				{
					Debug.LogError("Key not found: " + p);
					return fix;
				}
				return GUITranslatedDictES[p];
			}
		}
		return string.Empty;
	}
}
