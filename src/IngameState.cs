/*
 * Unpauses game logic and plays the start sound on entry; the Pause signal switches to the pause
 * state.
 */
using UnityEngine;

public class IngameState : GUIState
{
	public override void OnEnterState (ObjectFSMState previousState)
	{
		Game.logic.paused = false;
		AudioSource.PlayClipAtPoint(Assets.sound.startGame, Vector3.zero);
		
		base.OnEnterState (previousState);
	}

	protected override void Update ()
	{
		base.Update ();
	}

	public override void OnExitState (ObjectFSMState nextState)
	{

		base.OnExitState (nextState);
	}
	
	/// <summary>
	/// Reached through the Signal mechanism; nothing in this class calls it.
	/// </summary>
	[Signal]
	void Pause ()
	{
		fsm.SetState<PauseState>();
	}
}
