/*
 * Holds one injury's name with its risk and cost lists, storing the given list references as they
 * are, so callers sharing a list share its changes.
 */
using System.Collections.Generic;

public class Injury {
	private string name;
	private List<int> risk;
	private List<int> cost;

	public Injury(string name, List<int> risk, List<int> cost) {
		this.Name = name;
		this.Risk = risk;
		this.Cost = cost;
	}

	public string Name {
		get {
			return this.name;
		}
		set {
			this.name = value;
		}
	}
	public List<int> Risk {
		get {
			return this.risk;
		}
		set {
			this.risk = value;
		}
	}
	public List<int> Cost {
		get {
			return this.cost;
		}
		set {
			this.cost = value;
		}
	}
}
