/*
 * Keeps the orthographic camera zoomed to fit the player pivot and all artifacts, fades the
 * background back to black after a flash, and tweens the camera position toward a target.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

	public Camera cam;
	private void Start () {}
	
	private void Update ()
	{
		float cameraSize;

		if (Game.gui.fsm.currentState is GameOverState)
		{
			cameraSize = 4f;
		}
		else
		{
			//update bounds
			Bounds b = new Bounds();
			// A new Bounds is centered on the origin with zero size, so the origin always stays
			// inside the box.
			b.Encapsulate(Game.player.pivot.position);
			foreach (Artifact art in Game.logic.artifacts)
			{
				b.Encapsulate(art.transform.position);
			}
			b.Expand(5);

			// The largest absolute extent is used because the view is treated as centered on the
			// origin.
			float valueX = Mathf.Max(Mathf.Abs(b.max.x), Mathf.Abs(b.min.x));
			float valueY = Mathf.Max(Mathf.Abs(b.max.y), Mathf.Abs(b.min.y));

			// orthographicSize is half the view height, so a horizontal extent is divided by the
			// aspect; for example, valueX 16 at aspect 1.6 needs size 10.
			if (valueY > valueX / cam.aspect)
			{
				cameraSize = valueY;
			}
			else
			{
				cameraSize = valueX / cam.aspect;
			}

			cameraSize = Mathf.Max(5f, cameraSize);
			cameraSize = Mathf.Min(30f, cameraSize);
		}

		if (Game.sceneManager.gameSceneActive)
			cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, cameraSize, Game.realDeltaTime * 8);
		cam.backgroundColor = Color.Lerp(cam.backgroundColor, Color.black, Game.realDeltaTime * 3);
	}

	public void Flash ()
	{
		Flash(Color.white);
	}

	public void Flash (Color color)
	{
		cam.backgroundColor = color;
	}

	public void SetTarget (Transform target)
	{
		// setUseEstimatedTime makes the tween ignore timeScale; a null target tweens to the world
		// origin.
		LeanTween.value(this.gameObject, (lerp) => { transform.position = lerp; }, Camera.main.transform.position,
			target ? new Vector3(target.position.x, target.position.y, transform.position.z) : Vector3.zero, 0.6f).setEase(LeanTweenType.easeInOutQuad).setUseEstimatedTime(true);

	}

}
