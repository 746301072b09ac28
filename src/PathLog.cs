using UnityEngine;
using System.IO;
using Pathfinding;

/** Indicates what kind of path debugging should be done by the Seeker */
public enum PathLog {
	/** Path debugging will not be done */
	None,
	/** Normal path debugging. Shows start and target points and basic information about the path */
	Normal,
	/** Heavy path debugging. Shows stack traces for where a path originated in addition to normal debug info. */
	Heavy,
	/** Path debugging for using with the in-game debug overlay. Shows nice on-screen text info. */
	InGame,
	/** Only log when errors occur */
	OnlyErrors
}
