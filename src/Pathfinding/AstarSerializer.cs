/*
 * Interfaces for writing and reading settings through an AstarSerializer: one for objects
 * serializing themselves, one for editors handling a given graph.
 */
using UnityEngine;

namespace Pathfinding {
	public interface ISerializableObject {
		void SerializeSettings (AstarSerializer serializer);
		void DeSerializeSettings (AstarSerializer serializer);
	}
	
	/** Additionally callable methods on graph editors */
	public interface ISerializableGraphEditor {
		void SerializeSettings(NavGraph target, AstarSerializer serializer);
		void DeSerializeSettings(NavGraph target, AstarSerializer serializer);
	}
}
