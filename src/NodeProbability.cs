/*
 * Rolls a percent chance.
 */
using System;
using UnityEngine;

public class NodeProbability
{
	public NodeProbability()
	{
		
	}
	
	public bool CheckProbability(int probability)
	{
		// Range(0,100) yields 0 to 99, so probability 30 succeeds on 30 values.
		int randomNum = UnityEngine.Random.Range(0,100);		
		Debug.Log("Probability : " + probability + " Random obtained:" + randomNum);
		if(randomNum < probability){
		
			return true;
		
		}else{
		
			return false;
		
		}
	}
}
