/*
 * Builds a fixed catalogue of six injury kinds, each pairing a five-entry risk list with a
 * five-entry cost list, and exposes it through Injuries.
 */
using System.Collections.Generic;

public class InjuriesManager {
	/// <summary>
	/// The names are in the same order as the Injury objects added in the constructor, so an index
	/// into this array matches an index into Injuries.
	/// </summary>
	public static string[] injuriesName = {"Bone fracture","Lacerations","Burns","Ballistic Trauma","Diseased","Poisoned"};

	private List<Injury> injuries;
	/// <summary>
	/// Values are percent chances; every list has five entries, and each risk list goes with the
	/// cost list of the same kind.
	/// </summary>
	private List<int> riskBrokenBones;
	private List<int> riskLacerations;
	private List<int> riskBallisticTrauma;
	private List<int> riskDiseased;
	private List<int> riskPoisoned;

	private List<int> costBrokenBones;
	private List<int> costLacerations;
	private List<int> costBallisticTrauma;
	private List<int> costDiseased;
	private List<int> costPoisoned;

	public List<Injury> Injuries {
		get {
			return this.injuries;
		}
	}
	public InjuriesManager() {
		//percentual of getting the injury
		this.riskBrokenBones = new List<int>(){
			25,30,35,45,60
		};
		this.riskLacerations = new List<int>(){
			20,35,50,65,80
		};
		this.riskBallisticTrauma = new List<int>(){
			40,50,60,70,80
		};
		this.riskDiseased = new List<int>(){
			20,30,40,50,60
		};
		this.riskPoisoned = new List<int>(){
			20,40,60,80,95
		};

		this.costBrokenBones = new List<int>(){
			6,8,10,12,14
		};
		this.costLacerations = new List<int>(){
			8,9,10,11,12
		};
		this.costBallisticTrauma = new List<int>(){
			6,7,8,10,12
		};
		this.costDiseased = new List<int>(){
			10,10,10,10,10
		};
		this.costPoisoned = new List<int>(){
			10,11,12,13,14
		};


		this.injuries = new List<Injury>();
		this.injuries.Add(new Injury("Bone fracture",this.riskBrokenBones,this.costBrokenBones));
		this.injuries.Add(new Injury("Lacerations",this.riskLacerations,this.costLacerations));
		// Burns gets the same list objects as Lacerations, so a change to either list through one
		// Injury shows in the other.
		this.injuries.Add(new Injury("Burns",this.riskLacerations,this.costLacerations));
		this.injuries.Add(new Injury("Ballistic Trauma",this.riskBallisticTrauma,this.costBallisticTrauma));
		this.injuries.Add(new Injury("Diseased",this.riskDiseased,this.costDiseased));
		this.injuries.Add(new Injury("Poisoned",this.riskPoisoned,this.costPoisoned));
	}
}
