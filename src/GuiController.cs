/*
 * Routes mouse input to GUIItem components under the pointer, picks the starting state of the GUI
 * state machine, and fades a full-screen sprite. A press is recorded on the item under the pointer
 * at button down. Press fires at button up only if the pointer is still over that same item.
 */
using UnityEngine;
using System.Collections;

public class GuiController : MonoBehaviour {

    public bool started = false;

	public static bool fastRestart = false;
	public SpriteRenderer fade;

	public ObjectFSM fsm;

	public Camera guiCamera;

	public GameObject emcObj;
	public GameObject scoreObj;

	public GUIItem downGuiItem;
	public GUIItem activeGuiItem;

	private void Start ()
	{
		fade.color = Color.black;
		Fade (0);


		scoreObj.SetActive(false);
		emcObj.SetActive(false);

		// fastRestart is static, so it outlives this instance; it is cleared once used so that it
		// applies to a single start.
		if (fastRestart)
		{
			fastRestart = false;
			fsm.SetState<CountdownState>();
		}
		else if (started)
		{
			fsm.SetState<MenuState>();
		}
		else
		{
			fsm.SetState<IntroState>();
		}

		started = true;
	}

	private void Update ()
	{
		// Casts from the GUI camera into 2D physics, then tests for a collider at the hit point.
		RaycastHit2D raycast = Physics2D.GetRayIntersection(guiCamera.ScreenPointToRay(Input.mousePosition));
		Debug.DrawLine(raycast.point + Vector2.up, raycast.point + Vector2.down);
		Debug.DrawLine(raycast.point + Vector2.left, raycast.point + Vector2.right);
		Collider2D col = Physics2D.OverlapPoint(raycast.point);
		if (col && col.gameObject)
		{
			activeGuiItem = col.gameObject.GetComponentInParent<GUIItem> ();
		}
		else
		{
			activeGuiItem = null;
		}

		bool down = Input.GetMouseButtonDown(0);
		bool up   = Input.GetMouseButtonUp(0);
		
		if (down)
		{
			downGuiItem = activeGuiItem;
			if (downGuiItem)
			{
				downGuiItem.SetDownState(true);

                if (buttonDownSound)
					gameObject.PlayClip(buttonDownSound, 0.3f, resetPlay: true);
			}
		}
		
		// The release sound and reset happen even when the pointer has left the item; only Press
		// depends on it still being there.
		if (up && downGuiItem) 
		{
            if (buttonUpSound)
                gameObject.PlayClip(buttonUpSound, 0.5f, resetPlay: true);

		    downGuiItem.SetDownState(false);
			
			if (downGuiItem == activeGuiItem)
				downGuiItem.Press ();
			
			downGuiItem = null;
		}
	}

    public AudioClip buttonDownSound;
    public AudioClip buttonUpSound;

	public void Fade (float alpha)
	{
		fadeTime = 0.6f;
		// Stopping by name first ensures that only one fade writes the alpha at a time.
		StopCoroutine ("FadeCoroutine");
		StartCoroutine ("FadeCoroutine", alpha);
	}

	public void Fade (float alpha, float iFadeTime)
	{
		fadeTime = iFadeTime;
		StopCoroutine ("FadeCoroutine");
		StartCoroutine ("FadeCoroutine", alpha);
	}

	private float fadeTime;

	private IEnumerator FadeCoroutine (float targetVal)
	{
		float startVal = fade.color.a;
		float lerp = 0f;
		while (lerp < 1f)
		{
			// A zero fade time jumps straight to the target.
			if (fadeTime == 0)
				lerp = 1f;
			else
				lerp += Game.realDeltaTime / fadeTime;

			Color col = fade.color;
			col.a = Interpolation.Hermite(startVal, targetVal, lerp);
			fade.color = col;

			yield return 0;
		}
	}
}
