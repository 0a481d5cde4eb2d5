/*
 * Base for menu states: on entry it shows the EMC and score objects when flagged, and on exit it
 * hides each one unless the next state also wants it.
 */
using UnityEngine;

public class GUIState : ObjectFSMState
{
	public bool showEMC=false;
	public bool showScore=false;

	public override void OnEnterState (ObjectFSMState previousState)
	{
		if(showEMC)
			Game.gui.emcObj.SetActive(true);
		if(showScore)
			Game.gui.scoreObj.SetActive(true);
			
		base.OnEnterState (previousState);
	}
	
	public override void OnExitState (ObjectFSMState nextState)
	{
		// nextState is cast to GUIState, so the next state must be a GUIState; a null result of
		// the cast would throw here.
		if( !(nextState as GUIState).showEMC )
			Game.gui.emcObj.SetActive(false);
		if( !(nextState as GUIState).showScore)
			Game.gui.scoreObj.SetActive(false);
		base.OnExitState (nextState);
	}

	protected virtual void Update ()
	{
	}
}
