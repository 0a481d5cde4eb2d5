/*
 * Sets the fade to 0.5 while the credits show and back to 0 on exit; any left mouse button release
 * returns to the menu.
 */
using UnityEngine;

public class CreditsState : GUIState
{

	public override void OnEnterState (ObjectFSMState previousState)
	{
	
		Game.gui.Fade(0.5f);
		
		base.OnEnterState (previousState);
	}
	
	public override void OnExitState (ObjectFSMState nextState)
	{
	
		Game.gui.Fade(0.0f);
	
		base.OnExitState (nextState);
	}
	
	protected override void Update ()
	{
	
		if (Input.GetMouseButtonUp(0))
		{
			fsm.SetState<MenuState>();
		}
		
		base.Update ();
	}
	
}
