/*
 * On entry, plays the game-over sound, pauses logic, sends the final score as an analytics event,
 * and shows either a new-record or a game-over message, storing the higher score. While active, it
 * blinks a new-record message, fades out the enemy loop and reloads level 1 on a click.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameOverState : GUIState
{
	public DynamicText messageText;
	
	bool isNewRecord=false;
	
	public override void OnEnterState (ObjectFSMState previousState)
	{
		AudioSource.PlayClipAtPoint(Assets.sound.gameOver, Vector3.zero);
	
		Game.logic.paused = true;
		
		Dictionary<string, object> data = new Dictionary<string,object>();
		data.Add("score", Game.logic.currentScore);
		UnityEngine.Analytics.Analytics.CustomEvent("finishgame", data);
		
		// Only a strictly higher score counts; an equal score shows GAME OVER.
		if (Game.logic.currentScore > PersistentData.highscore)
		{
			isNewRecord = true;
			messageText.SetText( "NEW RECORD" );
			PersistentData.highscore = Game.logic.currentScore;
			AudioSource.PlayClipAtPoint(Assets.sound.highscore, Vector3.zero);
		}
		else
			messageText.SetText( "GAME OVER" );
			
		Game.FixText( messageText );
		
		Game.gui.Fade(0.5f);	
			
		Game.cameraController.SetTarget( Game.player.pivot );
	
		base.OnEnterState (previousState);
	}
	
	public override void OnExitState (ObjectFSMState nextState)
	{
		messageText.color = Color.white;
	
		Game.gui.Fade(0.0f);

		base.OnExitState (nextState);
	}
	
	protected override void Update ()
	{
		// Clicks in the first 0.4 real seconds after entering are ignored.
		if (Time.realtimeSinceStartup - fsm.enterTime > 0.4f && Input.GetMouseButtonUp(0))
		{		
			// Restart without fade
			GuiController.fastRestart = true;
			Application.LoadLevel( 1 );
		}
		
		if (isNewRecord)
		{
			Color c = Color.white;
			
			// Elapsed time times four, truncated, changes parity every 0.25 s: at 0.3 s it gives
			// 1, which is odd, so the text is clear; at 0.6 s it gives 2, so the text shows.
			if ((int)((Time.realtimeSinceStartup - fsm.enterTime) * 4f) % 2 != 0)
				c = Color.clear;
		
			messageText.color = c;
		}
		
		// Lerping toward zero by realDeltaTime each frame makes the loop volume decay roughly
		// exponentially.
		Game.player.enemyLoop.volume = Mathf.Lerp( Game.player.enemyLoop.volume, 0.0f, Game.realDeltaTime );
		
		base.Update ();
	}
}
