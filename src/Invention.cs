using System;
using UnityEngine;

[Serializable]
public class Invention {
	private int unlockLevel; // 0 means player has, 1 means under develop, 2 means don't have
	private bool underdevelop;
	private int firstUnlockBarlevel; //how many beats are required to get to the first stage of unlocking, 0 means already there
	private int secondUnlockBarlevel; //how many beats are required to get to the second stage of unlocking, 0 means already there 
	private InventionLevel level; //what is the current development stage, none, lvl1sub, lvl1, lvl2
	private int firstUnlockBarSize; //how many beats are required to complete first stage
	private int secondUnlockBarSize; //how many beats are required to complete second stage
	
	/// <summary>
	/// Argument order is first bar level, first bar size, second bar level, second bar size; levels
	/// and sizes alternate, so swapping two ints still compiles.
	/// </summary>
	public Invention(int firstUnlockBarlevel, int firstUnlockBarSize, int secondUnlockBarlevel, int secondUnlockBarSize, InventionLevel level ){
		this.firstUnlockBarlevel = firstUnlockBarlevel;
		this.secondUnlockBarlevel = secondUnlockBarlevel;
		this.firstUnlockBarSize = firstUnlockBarSize;
		this.secondUnlockBarSize = secondUnlockBarSize;
		
		
		// unlockLevel and underdevelop are not set here and start at 0 and false.
		this.level = level;
	}
	
	public int UnlockLevel{
		get{return this.unlockLevel;}
		set{this.unlockLevel = value;}
	}
	
	public bool UnderDevelop{
		get{return this.underdevelop;}
		set{this.underdevelop = value;}
	}
	
	public int FirstUnlockBarlevel{
		get{ return this.firstUnlockBarlevel; }
		set{this.firstUnlockBarlevel = value;}
	}
	
	public int SecondUnlockBarlevel{
		get{return this.secondUnlockBarlevel;}
		set{this.secondUnlockBarlevel = value;}
	}
	
	public InventionLevel Level{
		get{return this.level;}
		set{this.level = value;}
	}
	
	public int FirstUnlockBarSize{
		get{return this.firstUnlockBarSize;}
		set{this.firstUnlockBarSize = value;}
	}
	
	public int SecondUnlockBarSize{
		get{return this.secondUnlockBarSize;}
		set{this.secondUnlockBarSize = value;}
	}
	
	
}
