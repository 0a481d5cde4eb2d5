/*
 * Holds the game paused on the game scene for one real-time second, then switches to the in-game
 * state; leaving this state starts the game logic.
 */
using UnityEngine;

public class CountdownState : GUIState
{	
	public override void OnEnterState (ObjectFSMState previousState)
	{
		Game.logic.paused = true;
		
		Game.sceneManager.SetGameScene();
		
		base.OnEnterState(previousState);
	}
	
	public override void OnExitState (ObjectFSMState nextState)
	{
		Game.logic.StartGame();
		
		base.OnExitState(nextState);
	}
	
	protected override void Update ()
	{
		if (Time.realtimeSinceStartup - fsm.enterTime > 1f)
		{
			fsm.SetState<IngameState>();
		}
		
		base.Update ();
	}
}
