/*
 * Declares an empty class with no state and only a parameterless constructor.
 */
using UnityEngine;

public class NodeTrading {


	public NodeTrading () { }
}
