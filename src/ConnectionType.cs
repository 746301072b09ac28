/*
 * Declares the two connection kinds, Connection and ModifyNode, as a plain enum.
 */
using UnityEngine;

public enum ConnectionType {
	Connection, ModifyNode
}
