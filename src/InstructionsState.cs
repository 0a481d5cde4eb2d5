/*
 * Pages through numInstructions instruction sprites loaded by index from Resources. The left and
 * right buttons show arrows, or a close icon at either end. Next on the last page marks the first
 * launch done and starts the countdown; Back on the first page returns to the menu.
 */
using UnityEngine;

public class InstructionsState : GUIState
{
	public Sprite close;
	public Sprite leftArrow;
	public Sprite rightArrow;
	
	public SpriteRenderer leftButton;
	public SpriteRenderer rightButton;
	
	public SpriteRenderer image;

	public int numInstructions;
	
	int id = -1;
	bool onFirstPage { get { return id == 0; } }
	bool onLastPage { get { return id == numInstructions-1; } }
	
	public override void OnEnterState (ObjectFSMState previousState)
	{
		
		Game.gui.Fade(1,0.0f);
		
		// Resetting to -1 and then moving by 1 always opens on page 0.
		id = -1;
		Move(1);

		// Screens taller than 640 pixels halve the image scale; others pull the buttons in to x =
		// ±1.35 world units.
		if( Screen.height > 640 ) { // iPad
			image.transform.localScale = Vector3.one*0.5f;
		}
		else { // iPhone
			leftButton.transform.position = Vector3.left*1.35f;
			rightButton.transform.position = Vector3.right*1.35f;
		}
		
		base.OnEnterState (previousState);
	}
	
	public override void OnExitState (ObjectFSMState nextState)
	{
		Game.gui.Fade(0.0f);
	
		base.OnExitState (nextState);
	}
	
	[Signal]
	void Next ()
	{
		if (onLastPage)
		{
			if (!PersistentData.firstLaunchDone)
			{
				PersistentData.firstLaunchDone = true;
			}
			
			fsm.SetState<CountdownState>();
		}
		else 
		{
			Move(1);
		}
	}
	
	[Signal]
	void Back ()
	{
		if (onFirstPage)
		{
			fsm.SetState<MenuState>();
		}
		else
		{
			Move(-1);
		}
	}
	
	void Move (int step)
	{
		id += step;
		// Clamping keeps id within 0..numInstructions-1, so Move(-1) from page 0 stays at 0.
		id = Mathf.Clamp(id, 0, numInstructions-1);
		image.sprite = LoadInstruction(id);
		
		if (onFirstPage)
		{
			leftButton.sprite = close;
		}
		else
		{
			leftButton.sprite = leftArrow;
		}
		
		if (onLastPage)
		{
			rightButton.sprite = close;
		}
		else
		{
			rightButton.sprite = rightArrow;
		}

	}

	Sprite LoadInstruction (int id)
	{
		// Unused assets are unloaded before each load; the path comes from the page index, so page
		// 2 loads instructions/emc_ins_2.
		Resources.UnloadUnusedAssets();
		return Resources.Load("instructions/emc_ins_"+id, typeof(Sprite)) as Sprite;
	}
}
