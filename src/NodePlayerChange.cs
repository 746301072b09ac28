/*
 * Applies one XML event node's effects to the player. First come five skill elements, each either
 * reset by "-All" or added to. Then eight optional resource and material elements each adjust a
 * PlayerInfo amount and send the same delta to DialogGUI. A resource value may be "-All", a signed
 * integer, or the name of a counter in GamePlay.instance.FunctionDict, so counters written by
 * NodeSetInteger.SetInt can set amounts. PlayerInfo and DialogGUI are looked up in the scene on
 * every call, and player stats are recomputed once, after all changes.
 */
using System;
using System.Xml;
using UnityEngine;

public class NodePlayerChange
{
	public NodePlayerChange()
	{
		
	}
	
	/// <summary>
	/// Preconditions: the node must contain Tactics, Healing, Language, Leadership and Hunting
	/// elements, because they are read without a null check. A GameObject named DialogGUI must
	/// exist in the scene. Skill text other than "-All", empty or an integer makes Convert.ToInt32
	/// throw.
	/// </summary>
	public void ChangePlayer(XmlElement node)
	{
		//Get Scripts
		EventManager _events = (EventManager) GameObject.FindObjectOfType(typeof(EventManager));
		PlayerInfo _playerInfo = (PlayerInfo) GameObject.FindObjectOfType(typeof(PlayerInfo));		
		DialogGUI _dialogGUI = GameObject.Find("DialogGUI").GetComponent<DialogGUI>();
		
		// For skills, "-All" sets the value straight to 0 and shows no dialog delta, and empty
		// text leaves the skill unchanged.
		if(node["Tactics"].InnerText == "-All"){
			_playerInfo.skillTactics = 0;
		}else if(node["Tactics"].InnerText != string.Empty){
			// Convert.ToInt32 accepts a leading sign, so "-2" with skillTactics 5 gives 3.
			_playerInfo.skillTactics += Convert.ToInt32(node["Tactics"].InnerText);
		}
		
		if(node["Healing"].InnerText == "-All"){
			_playerInfo.skillHealing = 0;
		}else if(node["Healing"].InnerText != string.Empty){
			_playerInfo.skillHealing += Convert.ToInt32(node["Healing"].InnerText);
		}
		
		// The Language element feeds skillDiplomacy, and further down Hunting feeds skillSurvival,
		// so element names and field names differ.
		if(node["Language"].InnerText == "-All"){
			_playerInfo.skillDiplomacy = 0;
		}else if(node["Language"].InnerText != string.Empty){
			_playerInfo.skillDiplomacy += Convert.ToInt32(node["Language"].InnerText);
		}
		
		if(node["Leadership"].InnerText == "-All"){
			_playerInfo.skillLeadership = 0;
		}else if(node["Leadership"].InnerText != string.Empty){
			_playerInfo.skillLeadership += Convert.ToInt32(node["Leadership"].InnerText);
		}
		
		if(node["Hunting"].InnerText == "-All"){
			_playerInfo.skillSurvival = 0;
		}else if(node["Hunting"].InnerText != string.Empty){
			_playerInfo.skillSurvival += Convert.ToInt32(node["Hunting"].InnerText);
		}
		
		//Numeric Player Changes
						
		if(node["Rations"] != null){
			// Unlike skills, each resource element is optional: a missing element is skipped, and
			// empty text does nothing.
			if(node["Rations"].InnerText == "-All")
			{
				// "-All" becomes a delta of minus the current amount, so with 12 rations the
				// change passed is -12, and the update and the dialog see the same number.
				int change = -_playerInfo.resourceRations;
				_playerInfo.UpdateRations(change);
				// The dialog receives the identical delta, so what is shown matches what was
				// applied.
				_dialogGUI.UpdateResourceDelta(Resource.resourceRations,change);
			}
			else if(node["Rations"].InnerText != string.Empty)
			{
				int charge;
				// Text is tried as an integer first. Only text that fails to parse is looked up as
				// a FunctionDict key, so a counter holding 3 adds 3 rations. A key that is absent
				// leaves both the rations and the dialog untouched.
				if(int.TryParse(node["Rations"].InnerText,out charge))
				{
					_playerInfo.UpdateRations(charge);
					_dialogGUI.UpdateResourceDelta(Resource.resourceRations,charge);
				}
				else if(GamePlay.instance.FunctionDict.ContainsKey(node["Rations"].InnerText))
				{
					charge = GamePlay.instance.FunctionDict[node["Rations"].InnerText];
					_playerInfo.UpdateRations(charge);
					_dialogGUI.UpdateResourceDelta(Resource.resourceRations,charge);
				}
			}		
		}
		
		// Medicine, Valuables and Equipment repeat the Rations rule: "-All", then integer, then
		// FunctionDict lookup, each with a matching dialog delta.
		if(node["Medicine"] != null){
			if(node["Medicine"].InnerText == "-All")
			{
				int change = -_playerInfo.resourceMedicine;
				_playerInfo.UpdateMedicine(change);
				_dialogGUI.UpdateResourceDelta(Resource.resourceMedicine,change);
			}
			else if(node["Medicine"].InnerText != string.Empty){
				
				int charge;
				if(int.TryParse(node["Medicine"].InnerText,out charge))
				{				
					_playerInfo.UpdateMedicine(charge);
					_dialogGUI.UpdateResourceDelta(Resource.resourceMedicine,charge);
				}
				else if(GamePlay.instance.FunctionDict.ContainsKey(node["Medicine"].InnerText))
				{
					charge = GamePlay.instance.FunctionDict[node["Medicine"].InnerText];
					_playerInfo.UpdateMedicine(charge);
					_dialogGUI.UpdateResourceDelta(Resource.resourceMedicine,charge);
				}
			}		
		}
		
		if(node["Valuables"] != null){
			if(node["Valuables"].InnerText == "-All")
			{
				int change = -_playerInfo.resourceValuables;
				_playerInfo.UpdateValuables(change);
				_dialogGUI.UpdateResourceDelta(Resource.resourceValuables,change);
			}
			else if(node["Valuables"].InnerText != string.Empty){
				
				int charge;
				if(int.TryParse(node["Valuables"].InnerText,out charge))
				{				
					_playerInfo.UpdateValuables(charge);
					_dialogGUI.UpdateResourceDelta(Resource.resourceValuables,charge);
				}
				else if(GamePlay.instance.FunctionDict.ContainsKey(node["Valuables"].InnerText))
				{
					charge = GamePlay.instance.FunctionDict[node["Valuables"].InnerText];
					_playerInfo.UpdateValuables(charge);
					_dialogGUI.UpdateResourceDelta(Resource.resourceValuables,charge);
				}
			}		
		}
		
		if(node["Equipment"] != null){
			if(node["Equipment"].InnerText == "-All")
			{
				int change = -_playerInfo.resourceEquipment;
				_playerInfo.UpdateEquipment(change);
				_dialogGUI.UpdateResourceDelta(Resource.resourceEquipment,change);
			}
			else if(node["Equipment"].InnerText != string.Empty){
				
				int charge;
				if(int.TryParse(node["Equipment"].InnerText,out charge))
				{				
					_playerInfo.UpdateEquipment(charge);
					_dialogGUI.UpdateResourceDelta(Resource.resourceEquipment,charge);
				}
				else if(GamePlay.instance.FunctionDict.ContainsKey(node["Equipment"].InnerText))
				{
					charge = GamePlay.instance.FunctionDict[node["Equipment"].InnerText];
					_playerInfo.UpdateEquipment(charge);
					_dialogGUI.UpdateResourceDelta(Resource.resourceEquipment,charge);
				}
			}		
		}
		
		//Materials
		
		if(node["Wood"] != null){
			// Materials follow the same three-way rule against the material fields and the
			// Resource.material entries.
			if(node["Wood"].InnerText == "-All")
			{
				int change = -_playerInfo.materialWood;
				_playerInfo.UpdateWood(change);
				_dialogGUI.UpdateResourceDelta(Resource.materialWood,change);
			}
			else if(node["Wood"].InnerText != string.Empty)
			{
				int charge;
				if(int.TryParse(node["Wood"].InnerText,out charge))
				{				
					_playerInfo.UpdateWood(charge);
					_dialogGUI.UpdateResourceDelta(Resource.materialWood,charge);
				}		
				else if(GamePlay.instance.FunctionDict.ContainsKey(node["Wood"].InnerText))
				{
					charge = GamePlay.instance.FunctionDict[node["Wood"].InnerText];
					_playerInfo.UpdateWood(charge);
					_dialogGUI.UpdateResourceDelta(Resource.materialWood,charge);
				}
			}
		}
		
		if(node["Metal"] != null){
			if(node["Metal"].InnerText == "-All")
			{
				int change = -_playerInfo.materialMetal;
				_playerInfo.UpdateMetal(change);
				_dialogGUI.UpdateResourceDelta(Resource.materialMetal,change);
			}
			else if(node["Metal"].InnerText != string.Empty)
			{
				int charge;
				if(int.TryParse(node["Metal"].InnerText,out charge))
				{				
					_playerInfo.UpdateMetal(charge);
					_dialogGUI.UpdateResourceDelta(Resource.materialMetal,charge);
				}
				else if(GamePlay.instance.FunctionDict.ContainsKey(node["Metal"].InnerText))
				{
					charge = GamePlay.instance.FunctionDict[node["Metal"].InnerText];
					_playerInfo.UpdateMetal(charge);
					_dialogGUI.UpdateResourceDelta(Resource.materialMetal,charge);
				}
			}
		}
		
		if(node["Rope"] != null){
			if(node["Rope"].InnerText == "-All")
			{
				int change = -_playerInfo.materialRope;
				_playerInfo.UpdateRope(change);
				_dialogGUI.UpdateResourceDelta(Resource.materialRope,change);
			}
			else if(node["Rope"].InnerText != string.Empty)
			{
				int charge;
				if(int.TryParse(node["Rope"].InnerText,out charge))
				{				
					_playerInfo.UpdateRope(charge);
					_dialogGUI.UpdateResourceDelta(Resource.materialRope,charge);
				}
				else if(GamePlay.instance.FunctionDict.ContainsKey(node["Rope"].InnerText))
				{
					charge = GamePlay.instance.FunctionDict[node["Rope"].InnerText];
					_playerInfo.UpdateRope(charge);
					_dialogGUI.UpdateResourceDelta(Resource.materialRope,charge);
				}
			}
		}
		
		if(node["Oil"] != null){
			if(node["Oil"].InnerText == "-All")
			{
				int change = -_playerInfo.materialOil;
				_playerInfo.UpdateOil(change);
				_dialogGUI.UpdateResourceDelta(Resource.materialOil,change);
			}
			else if(node["Oil"].InnerText != string.Empty)
			{
				int charge;
				if(int.TryParse(node["Oil"].InnerText,out charge))
				{				
					_playerInfo.UpdateOil(charge);
					_dialogGUI.UpdateResourceDelta(Resource.materialOil,charge);
				}
				else if(GamePlay.instance.FunctionDict.ContainsKey(node["Oil"].InnerText))
				{
					charge = GamePlay.instance.FunctionDict[node["Oil"].InnerText];
					_playerInfo.UpdateOil(charge);
					_dialogGUI.UpdateResourceDelta(Resource.materialOil,charge);
				}
			}
		}
		
		if(node["Meat"] != null){
			if(node["Meat"].InnerText == "-All")
			{
				int change = -_playerInfo.materialMeat;
				_playerInfo.UpdateMeat(change);
				_dialogGUI.UpdateResourceDelta(Resource.materialMeat,change);
			}
			else if(node["Meat"].InnerText != string.Empty)
			{
				int charge;
				if(int.TryParse(node["Meat"].InnerText,out charge))
				{				
					_playerInfo.UpdateMeat(charge);
					_dialogGUI.UpdateResourceDelta(Resource.materialMeat,charge);
				}
				else if(GamePlay.instance.FunctionDict.ContainsKey(node["Meat"].InnerText))
				{
					charge = GamePlay.instance.FunctionDict[node["Meat"].InnerText];
					_playerInfo.UpdateMeat(charge);
					_dialogGUI.UpdateResourceDelta(Resource.materialMeat,charge);
				}
			}
		}
		
		if(node["Herbs"] != null){
			if(node["Herbs"].InnerText == "-All")
			{
				int change = -_playerInfo.materialHerbs;
				_playerInfo.UpdateHerbs(change);
				_dialogGUI.UpdateResourceDelta(Resource.materialHerbs,change);
			}
			else if(node["Herbs"].InnerText != string.Empty)
			{
				int charge;
				if(int.TryParse(node["Herbs"].InnerText,out charge))
				{				
					_playerInfo.UpdateHerbs(charge);
					_dialogGUI.UpdateResourceDelta(Resource.materialHerbs,charge);
				}
				else if(GamePlay.instance.FunctionDict.ContainsKey(node["Herbs"].InnerText))
				{
					charge = GamePlay.instance.FunctionDict[node["Herbs"].InnerText];
					_playerInfo.UpdateHerbs(charge);
					_dialogGUI.UpdateResourceDelta(Resource.materialHerbs,charge);
				}
			}
		}	
		
		// Stats are recomputed only once, after every skill, resource and material change, so they
		// reflect the whole node at once.
		_playerInfo.UpdatePlayerStats();
	}	
}
