/*
 * Reads a sound node and sets MusicChanged on the scene's EventManager when the first
 * space-separated word of SoundSrc is Music.
 */
using System;
using System.Xml;
using UnityEngine;

public class NodeSound
{	
	public NodeSound()
	{
		
	}
	
	public void PlaySound(System.Xml.XmlElement node)
	{		
		EventManager _events = (EventManager) GameObject.FindObjectOfType(typeof(EventManager));
		string src = node["SoundSrc"].InnerText;
		// Loop must be present, as it is read without a null check.
		string loop = node["Loop"].InnerText;
		
		//Get File Data
		string[] soundSrcParser = src.Split(' ');
		if(soundSrcParser[0] == "Music"){
						
			_events.MusicChanged = true;
		}
	}
}
