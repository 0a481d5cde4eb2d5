/*
 * Pauses game logic, sets the fade to 0.5 and mutes all audio while active, undoing each on exit.
 * Its signals resume play or reload level 0.
 */
using UnityEngine;

public class PauseState : GUIState
{
	
	public override void OnEnterState (ObjectFSMState previousState)
	{
		Game.logic.paused = true;
		
		Game.gui.Fade(0.5f);
		
		AudioListener.volume = 0;
		
		base.OnEnterState (previousState);
	}
	
	public override void OnExitState (ObjectFSMState nextState)
	{
		AudioListener.volume = 1;
	
		Game.gui.Fade(0.0f);
		
		Game.logic.paused = false;
	
		base.OnExitState (nextState);
	}
	
	[Signal]
	void BackToGame ()
	{
		fsm.SetState<IngameState>();
	}
	
	[Signal]
	void Quit ()
	{

		AudioListener.volume = 1;
		
		Application.LoadLevel(0);
	}
	
}
