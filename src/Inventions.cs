/*
 * Builds the starting invention table. Each call returns a new dictionary keyed by InventionTypes,
 * with one fresh Invention per handled type, each at level None with both unlock bars at 0 and bar
 * sizes of 8 and 16.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Inventions {
	
	public Inventions(){
		
	}

	/// <summary>
	/// Gets the initial inventions.
	/// </summary>
	/// <returns>The initial inventions.</returns>
	public  Dictionary<InventionTypes,Invention> GetInitialInventions(){
		
		Dictionary<InventionTypes,Invention> dicInventions = new Dictionary<InventionTypes,Invention>();
		
		// Enum values without a case below get no entry, and Dictionary.Add would throw if the
		// same key were added twice.
		foreach(InventionTypes tp in Enum.GetValues(typeof(InventionTypes))){
			switch(tp){
				case InventionTypes.Tent:
					
					dicInventions.Add(tp, new Invention(0, 8, 0, 16, InventionLevel.None));
					
					break;
				case InventionTypes.Axe:
					
					dicInventions.Add(tp, new Invention(0, 8, 0, 16, InventionLevel.None));
					break;
				case InventionTypes.Cart:
					dicInventions.Add(tp, new Invention(0, 8, 0, 16, InventionLevel.None));
					break;
				case InventionTypes.Pickaxe:
					dicInventions.Add(tp, new Invention(0, 8, 0, 16, InventionLevel.None));
					break;
			}
		}
		
		return dicInventions;
	}

	
	
}
