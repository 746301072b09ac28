/*
 * Names the four phases of a leg's step cycle.
 */
using UnityEngine;

public enum LegCyclePhase
{
	Stance,
	Lift,
	Flight,
	Land
}
