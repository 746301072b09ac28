/// <summary>
/// Camping processes.
/// Used by TreatmentController to control its state
/// </summary>
public enum CampingState
{
	/// <summary>
	/// Camp processing runs through these states in declared order until Done.
	/// </summary>
	ProccessCamping,		//Start of camp processing. Linked with ProcessCamping method in TreatmentController
	/// <summary>
	/// This step is not automatic; each scene must call it, or goals and moves are not advanced.
	/// </summary>
	UpdateMovementNGoals,	//Update number of moves available to player (athletics skill) and Goals. Method has to be called manually from each scene
	Mutiny,					//Mutiny. Linked with Mutiny() method in TreatmentController
	CampingRandoms,			//Process for picking random camp event
	TreatmentRandoms,		//Process for picking Injuries to be treated
	CheckInjured,			//Check if there are injured people. Sets state to Treatment if so. Linked with CheckInjured() method in TreatmentController
	Treatment,				//Treatment process. Moves to Treatment scene
	Done,					//Camping over
}
