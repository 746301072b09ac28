using UnityEngine;
using System.Collections.Generic;
using System.Xml;

/// <summary>Runs the event scripts: holds the event being played, the followers it picked and the followers stored by tag.</summary>
public class EventManager : MonoBehaviour
{
	public static EventManager instance;

	public string Title = string.Empty;
	public string eventTag = string.Empty;
	public int[] maxValues = new int[4];
	public XmlNode eventNode;
	public XmlNodeList randomEvents;
	public bool IsStartedEvent;
	public bool randomEvent;

	public List<Follower> SelectedFollowers = new List<Follower>();
	public Follower LastFollowerChosen;
	public Dictionary<string, Follower> FollowerDictionary = new Dictionary<string, Follower>();
	public XmlNode ActualTravelEvent;

	public bool MusicChanged;
	public bool TreatmentOn;
	public int RationsLost;
	public int MedicineGathered;

	void Awake()
	{
		instance = this;
	}

	public ItemsNHshoesGenerator GridManager
	{
		get { return ItemsNHshoesGenerator.instance; }
	}

	// maxValues are the most equipment, valuables, rations and medicine the event may give, in that order.
	public void SetEventProperties(string title, string tag, int[] maxValues, XmlNode eventNode)
	{
		Title = title;
		eventTag = tag;
		this.maxValues = maxValues;
		this.eventNode = eventNode;
		randomEvents = null;
	}

	// A random event of the given tag is drawn from randomEvents when it starts.
	public void SetEventProperties(string title, string tag, int[] maxValues, XmlNodeList randomEvents)
	{
		Title = title;
		eventTag = tag;
		this.maxValues = maxValues;
		this.randomEvents = randomEvents;
		eventNode = null;
	}

	public void StartEvent(bool random = false)
	{
		randomEvent = random;
		IsStartedEvent = true;
	}

	public void StoreFollower(string tag, Follower follower)
	{
		FollowerDictionary[tag] = follower;
	}

	public Follower RecallFollower(string tag)
	{
		Follower follower;
		FollowerDictionary.TryGetValue(tag, out follower);
		return follower;
	}

	public void ForgetFollower(string tag)
	{
		FollowerDictionary.Remove(tag);
	}

	public void SwitchToMovieScene(bool gameOver)
	{
	}

	public void SwitchToMovieSceneDemo()
	{
	}
}
