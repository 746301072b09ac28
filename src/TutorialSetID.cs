/*
 * Identifiers for combat, map, trading and camping tutorial sets; Invalid is first, so an enum's
 * default value of zero matches no set.
 */
using UnityEngine;

public enum TutorialSetID
{
	Invalid,
	CombatInitial,
	CombatSelectionMelee,
	CombatSelectionRanged,
	CombatSecondTurn,
	CombatThirdTurn,
	CombatItemPlacement,
	CombatItemPlaced,
	CombatIncap,
	CombatAllActed,
	InitialTutorial,
	NoMoreMovesTutorial,
	FollowerManagementTutorial,
	InjuredTutorial,
	MapTreatment,
	LeaveCityTutorial,
	MapGoal,
	Trading,
	CampingTutorialTasks,
	CampingTutorialTinkering,
	CampingTutorialRations,
	CampingTutorialTreatment
}
