/*
 * Switches to the start scene and plays the start-screen sound if the GUI has not started yet; a
 * left mouse release moves to the menu.
 */
using UnityEngine;

public class IntroState : GUIState
{
	public override void OnEnterState (ObjectFSMState previousState)
	{
		Game.sceneManager.SetStartScene();
		
	
		if (!Game.gui.started)
		{
			AudioSource.PlayClipAtPoint(Assets.sound.startScreen, Vector3.zero);
		}
		
		base.OnEnterState (previousState);
	}
	
	public override void OnExitState (ObjectFSMState nextState)
	{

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
