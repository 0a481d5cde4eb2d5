/*
 * Shows the main menu on the start scene with the camera on an offset target. Button signals lead
 * to the intro, credits, instructions or countdown states. The highscore button shows the stored
 * highscore and may blast the artifacts away from the player.
 */
using UnityEngine;

public class MenuState : GUIState
{
	public Transform cameraTarget;
	
	public DynamicText highscoreText;
	public Transform offsetCameraTarget;

	
	float lastHighScoreShow;
	
	public override void OnEnterState (ObjectFSMState previousState)
	{
		Game.sceneManager.SetStartScene();
		
		highscoreText.gameObject.SetActive(false);
	
		Game.cameraController.SetTarget( offsetCameraTarget );
		
		base.OnEnterState (previousState);
	}
	
	public override void OnExitState (ObjectFSMState nextState)
	{
		Game.cameraController.SetTarget( null );
		
		base.OnExitState (nextState);
	}
	
	[Signal]
	void OnButtonPressed_Intro ()
	{
		fsm.SetState<IntroState>();
	}
	
	[Signal]
	void OnButtonPressed_Credits ()
	{
		fsm.SetState<CreditsState>();
	}
	
	[Signal]
	void OnButtonPressed_Highscore ()
	{
		ShowHighscore();
	}
	
	[Signal]
	void OnButtonPressed_Instructions ()
	{
		fsm.SetState<InstructionsState>();
	}
	
	[Signal]
	void OnButtonPressed_Start ()
	{
		// Until the first-launch flag is set, Start goes through the instructions, whose last page
		// sets the flag.
		if (!PersistentData.firstLaunchDone)
			fsm.SetState<InstructionsState>();
		else
			fsm.SetState<CountdownState>();
	}
	
	void ShowHighscore ()
	{
		highscoreText.SetText( PersistentData.highscore.ToString() );
		Game.FixText( highscoreText );
		highscoreText.gameObject.SetActive(true);
		
		Game.gui.emcObj.SetActive(false);
		AudioSource.PlayClipAtPoint(Assets.sound.highscore, Game.player.pivot.position);

		// The artifact blast and explosion run at most once per 3 s of scaled time; the highscore
		// text and sound play on every press.
		if (Time.time - lastHighScoreShow > 3f)
		{
			lastHighScoreShow = Time.time;
			
			foreach (var a in Game.logic.artifacts)
			{				
				Vector3 dir = a.transform.position - Game.player.transform.position;
				// VelocityChange adds dir * 12 straight to the velocity, ignoring mass, so farther
				// artifacts fly faster: 2 units away gives 24 units/s.
				a.GetComponent<Rigidbody>().AddForce( dir*12.0f, ForceMode.VelocityChange );
			}
			
			AudioSource.PlayClipAtPoint(Assets.sound.explosion, Game.player.pivot.position);
			FindObjectOfType<MenuScene>().ExplodeStart();
		}
	}
}
