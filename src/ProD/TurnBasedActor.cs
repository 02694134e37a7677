/*
 * Contract for any actor that starts its turn when called upon.
 */
namespace ProD
{
	public interface TurnBasedActor
	{
		//----------------------------------------------
		void startTurn();
	}
}
