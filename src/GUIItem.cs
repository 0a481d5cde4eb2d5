/*
 * Reports presses and down/release changes of a GUI element through both C# events and Signal
 * objects, and dims its child texts and sprites while it is held down. Press fires on every call;
 * SetDownState fires only when the held flag changes.
 */
using UnityEngine;

public class GUIItem : MonoBehaviour
{
	public event System.Action OnPressed;
	public event System.Action OnDown;
	public event System.Action OnRelease;
	
	public Signal pressedSignal = new Signal(typeof(GUIItem));
	public Signal downSignal = new Signal(typeof(GUIItem));
	public Signal releaseSignal = new Signal(typeof(GUIItem));
	
	bool isDown = false;
	
	DynamicText[] dt;
	SpriteRenderer[] sp;

	void Awake ()
	{
		// Passing true includes inactive children, so elements hidden at Awake are still tinted
		// later.
		dt = GetComponentsInChildren<DynamicText>(true);
		sp = GetComponentsInChildren<SpriteRenderer>(true);
	}
	
	public void Press ()
	{
		if (OnPressed != null)
		{
			OnPressed();
		}
		
		pressedSignal.Invoke(this);
	}
	
	public void SetDownState (bool isDown)
	{
		if (isDown && !this.isDown)
		{
			if (OnDown != null)
			{
				OnDown();
			}
			
			downSignal.Invoke(this);		
		}
	
		if (!isDown && this.isDown)
		{
			if (OnRelease != null)
			{
				OnRelease();
			}
			
			releaseSignal.Invoke(this);
		}
		
		this.isDown = isDown;
		
		// Alpha becomes 0.5 while down and 1 when up, keeping each color's RGB; this runs on every
		// call, even when the flag did not change.
		for (int i = 0; i < dt.Length; i++)
		{
			dt[i].color = new Color(dt[i].color.r, dt[i].color.g, dt[i].color.b, isDown ? 0.5f : 1f);
		}
		
		for (int i = 0; i < sp.Length; i++)
		{
			sp[i].color = new Color(sp[i].color.r, sp[i].color.g, sp[i].color.b, isDown ? 0.5f : 1f);
		}
	}	
}
