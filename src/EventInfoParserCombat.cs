/*
 * Loads a combat level's layout from an XML TextAsset set in the Inspector and exposes each
 * section as a raw string. Parse creates a new follower list and passes the asset to XmlReader.
 * XmlReader clears every section string, parses the text into xmldocGrid, and copies the inner
 * text of known child elements under the Event element tagged "Event: UNWALKABLE". The getters
 * return whatever the last Parse left behind, so they read null before the first call.
 */
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

public class EventInfoParserCombat : MonoBehaviour {

	public enum Options
	{
		SetUnwalkables,
		SetPlayerStarts,
		SetEnemyStarts,
		SetCoverPoint,
		SetEscapeZone,
		SetNetTrap,
		SetNailTrap,
		SetSpikeTrap,
		SetBarricade,
		Play
	}

	public TextAsset UnwalkableAndItemsXMLFile;
	private XmlDocument xmldocGrid;
	private XmlDocument xmldocLevel;

	public XmlDocument XmldocGrid
	{
		get {return this.xmldocGrid;}
	}

	public XmlDocument XmldocLevel
	{
		get {return this.xmldocLevel;}
	}

	public string LoadedXMLLevelPath
	{
		get {return this.loadedXMLLevelPath;}
	}

	public struct EventXML
	{
		public string Tag;
		
		public string Name;
		
		public Point location;
		
		public string food;
		
		public string icon;
		
		public bool preplaced;
		
		public bool isRandom;

		public int MaxEquipment;
		
		public int MaxValuables;
		
		public int MaxRations;
		
		public int MaxMedicine;
	}

	private List<Follower> _initialListFollower;
	public Options options;
	private bool doneParsing = false;
	private string unwalkables;
	private string _barricades;
	private string _netTraps;
	private string _nailTraps;
	private string _spikeTraps;
	private string _startEnemies;
	private string _startPlayer;
	private string _escapeZone;
	private string _coverPoint;
	private string loadedXMLLevelPath = string.Empty;
	private static EventInfoParserCombat instance;

	public List<Follower> InitialListFollower
	{
		get {return this._initialListFollower;}
	}

	public string Unwalkables
	{
		get {return this.unwalkables;}
	}

	public string Barricades
	{
		get {return this._barricades;}
	}

	public string NetTraps
	{
		get {return this._netTraps;}
	}

	public string NailTraps
	{
		get {return this._nailTraps;}
	}

	public string SpikeTraps
	{
		get {return this._spikeTraps;}
	}

	public string StartEnemies
	{
		get {return this._startEnemies;}
	}

	public string StartPlayer
	{
		get {return this._startPlayer;}
	}

	public string EscapeZone
	{
		get {return this._escapeZone;}
	}
	
	public string CoverPoint
	{
		get {return this._coverPoint;}
	}


	/// <summary>
	/// Finds the scene object named "EventParserCombat" on first access and caches its component;
	/// if that object is absent, Find yields null and GetComponent throws.
	/// </summary>
	public static EventInfoParserCombat Instance
	{
		get
		{
			if(instance == null)
			{
				instance = GameObject.Find("EventParserCombat").GetComponent<EventInfoParserCombat>();
			}
			return instance;
		}
	}
	// Use this for initialization
	void Start () {

	}

	public void Parse() {
		// The list is replaced on every call, so callers holding the earlier list keep the old
		// instance.
		this._initialListFollower = new List<Follower>();
		{
			
			// A missing asset only logs an error. XmlReader is still called, returns early on
			// null, and leaves the section strings as they were.
			if( UnwalkableAndItemsXMLFile == null )
			{
				Debug.LogError("Add an XML ");
				
			}
			else
			{
				Debug.Log("UnwalkableAndItemsXMLFile: " + UnwalkableAndItemsXMLFile.name);
			}
			
			XmlReader( UnwalkableAndItemsXMLFile );
		}
	
	}

	// Update is called once per frame
	void Update () {
	}



	void XmlReader( TextAsset xmlGridInfoDocument )
	{
		if( xmlGridInfoDocument == null )
		{
			Debug.LogError("XML Document is null");
			return;
		}
		
		//Reset the events
		this.unwalkables = string.Empty;
		// Clearing first means a section missing from the new file reads as empty instead of
		// keeping text from an earlier parse.
		this._barricades = string.Empty;
		this._netTraps = string.Empty;
		this._nailTraps = string.Empty;
		this._spikeTraps = string.Empty;
		this._startEnemies = string.Empty;
		this._startPlayer = string.Empty;
		this._coverPoint = string.Empty;
		this._escapeZone = string.Empty;
		
		// Load the file into XmlDocument(Grid File)
		this.xmldocGrid = new XmlDocument();
 		{

			// Malformed text makes LoadXml throw an uncaught XmlException after the strings have
			// already been cleared.
			this.xmldocGrid.LoadXml( xmlGridInfoDocument.text );
		
		}
		
		// Will find all Event elements, and every of these elements has the attribute "tag"
		XmlNodeList results = xmldocGrid.GetElementsByTagName( "Event" );
		
		// Every Event needs a "tag" attribute, since a missing one makes the indexer return null
		// and the comparison throw; only an exact text match is processed.
		foreach( XmlNode tableEvent in results )
		{
			if( "Event: UNWALKABLE" == tableEvent.Attributes["tag"].InnerText )
			{
				foreach (XmlNode eventNode in tableEvent.ChildNodes) 
				{
					
					// Comment and whitespace nodes fail the name test before Attributes is read. A
					// matching element without a "tag" attribute throws. If an element name
					// repeats, the last one wins, because each match overwrites the field.
					if (eventNode.Name == "Text" && eventNode.Attributes["tag"].Value != null) 
					{
						this.unwalkables = (string) eventNode.InnerText;
					}  
					else if ( eventNode.Name == "StartPlayer" && eventNode.Attributes["tag"].Value != null) 
					{
						this._startPlayer = (string) eventNode.InnerText;
					}
					else if ( eventNode.Name == "StartEnemies" && eventNode.Attributes["tag"].Value != null) 
					{
						this._startEnemies = (string) eventNode.InnerText;
					}
					else if ( eventNode.Name == "Barricades" && eventNode.Attributes["tag"].Value != null) 
					{
						this._barricades = (string) eventNode.InnerText;
					}
					else if ( eventNode.Name == "NetTraps" && eventNode.Attributes["tag"].Value != null) 
					{
						this._netTraps = (string) eventNode.InnerText;
					}
					else if ( eventNode.Name == "SpikeTraps" && eventNode.Attributes["tag"].Value != null) 
					{
						this._spikeTraps = (string) eventNode.InnerText;
					}
					else if ( eventNode.Name == "NailTraps" && eventNode.Attributes["tag"].Value != null) 
					{
						this._nailTraps = (string) eventNode.InnerText;
					}
					else if ( eventNode.Name == "CoverPoints" && eventNode.Attributes["tag"].Value != null) 
					{
						// Plural element names map to singular fields here and for EscapeZones;
						// children with any other name are ignored.
						this._coverPoint = (string) eventNode.InnerText;
					}
					else if ( eventNode.Name == "EscapeZones" && eventNode.Attributes["tag"].Value != null) 
					{
						this._escapeZone= (string) eventNode.InnerText;
					}
					
				}
				
			}
		}
	}
}
