/*
 * Writes an integer counter into GamePlay.instance.FunctionDict from the node's Variable and Value
 * elements. A missing counter is created and an existing one is updated. Value may be "+ N" or "-
 * N" with a space, "Today+N", "True" or a plain integer. Counters whose names start with
 * FactionStanding_ also show a price message when raised or lowered.
 */
using System;
using System.Xml;
using UnityEngine;

public class NodeSetInteger
{
	private LanguageHandler _languageHandler;
	
	
	public NodeSetInteger()
	{
		
	}
	
	public void SetInt(XmlElement node)
	{
		_languageHandler = LanguageHandler.Instance;
		
		// For a new counter, the signed forms store N or -N directly. For an existing counter they
		// add or subtract, so "- 4" applied to 7 gives 3.
		if(!GamePlay.instance.FunctionDict.ContainsKey(node["Variable"].InnerText)){
			
			//Math option	
			string[] operation = node["Value"].InnerText.Split(' ');
			
			// Two or more space-separated parts whose first part is neither + nor - change
			// nothing.
			if(operation.Length>1){
				if(operation[0] == "+"){
					GamePlay.instance.FunctionDict.Add(node["Variable"].InnerText,
															Convert.ToInt32(operation[1]));
					// Remove(0,16) strips the 16-character FactionStanding_ prefix, so
					// FactionStanding_X puts X into the message.
					if(node["Variable"].InnerText.StartsWith("FactionStanding_")){
						PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("The prices offered by ",LanguagesSupported.en,false) + 
																node["Variable"].InnerText.Remove(0,16) + 
																_languageHandler.ShowTranslation(" merchants have improved",LanguagesSupported.en,false),
																GUIStyleLibrary.Instance.TextColorBlue,false);
					}
				}
				else if(operation[0] == "-"){	
					GamePlay.instance.FunctionDict.Add(node["Variable"].InnerText,
															Convert.ToInt32(operation[1])*-1);
					if(node["Variable"].InnerText.StartsWith("FactionStanding_")){
						PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("The prices offered by ",LanguagesSupported.en,false) + 
																node["Variable"].InnerText.Remove(0,16) + 
																_languageHandler.ShowTranslation(" merchants have worsened",LanguagesSupported.en,false),
																GUIStyleLibrary.Instance.TextColorBlue,false);
					}
				}
			}
			else if(operation[0].Contains("Today")){
				// "Today+3" with DaysPassed 10 stores 13; the day is fixed now and not tracked
				// afterwards.
				string[] operation2 = operation[0].Split('+');
				GamePlay.instance.FunctionDict.Add(node["Variable"].InnerText,
															PlayerInfo.instance.DaysPassed + Convert.ToInt32(operation2[1]));
			}
			else{
				// A new counter given "True" stores 1, as an existing counter does.
				GamePlay.instance.FunctionDict.Add(node["Variable"].InnerText,
															(operation[0]=="True")?1:Convert.ToInt32(operation[0]));
			}								
														
		}
		else{
			//Check if exist variable
			foreach(string key in GamePlay.instance.FunctionDict.Keys){
				
				// The loop only locates the matching key. Breaking right after the write leaves
				// before the next MoveNext, because changing a Dictionary while enumerating its
				// Keys can invalidate the enumerator.
				if(key == node["Variable"].InnerText){
					
					//Math option	
					string[] operation = node["Value"].InnerText.Split(' ');
										
					if(operation.Length>1){
						if(operation[0] == "+"){
							GamePlay.instance.FunctionDict[key] = GamePlay.instance.FunctionDict[key]+Convert.ToInt32(operation[1]);
							if(node["Variable"].InnerText.StartsWith("FactionStanding_")){
								PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("The prices offered by ",LanguagesSupported.en,false) + 
																		node["Variable"].InnerText.Remove(0,16) + 
																		_languageHandler.ShowTranslation(" merchants have improved",LanguagesSupported.en,false),
																		GUIStyleLibrary.Instance.TextColorBlue,false);
							}
						}
						else if(operation[0] == "-"){							
							GamePlay.instance.FunctionDict[key] = GamePlay.instance.FunctionDict[key]-Convert.ToInt32(operation[1]);
							if(node["Variable"].InnerText.StartsWith("FactionStanding_")){
								PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("The prices offered by ",LanguagesSupported.en,false) + 
																		node["Variable"].InnerText.Remove(0,16) + 
																		_languageHandler.ShowTranslation(" merchants have worsened",LanguagesSupported.en,false),
																		GUIStyleLibrary.Instance.TextColorBlue,false);
							}
						}
					}
					else if(operation[0].Contains("Today")){
						string[] operation2 = operation[0].Split('+');
						GamePlay.instance.FunctionDict[key] = PlayerInfo.instance.DaysPassed + Convert.ToInt32(operation2[1]);
					}
					else{
						int num = (operation[0]=="True")?1:Convert.ToInt32(node["Value"].InnerText);
						GamePlay.instance.FunctionDict[key] = num;
					}
					
					break;
				}				
			}			
		}
	}
}
