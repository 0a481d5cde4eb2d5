/*
 * Moves the player's pivot according to device tilt and draws a line to it whose width and opacity
 * follow the tilt strength. During play it also raises the volume of a loop as enemies get closer.
 * LockPosition freezes the pivot for a given time.
 */
using UnityEngine;
using System.Collections;

public class Player : MonoBehaviour
{
	public PlayerSplitter splitter;
	public PlayerAttractor attractor;
	public AudioSource enemyLoop;
	public Transform pivot;

	private bool positionLock;

	private LineRenderer line;
	private Color lineColor = Color.clear;
	private float lineWidth;

	private void Start ()
	{
		line = GetComponent<LineRenderer>();
	}
	
	private void Update ()
	{
		if (Game.gui.fsm.currentState is IngameState)
		{
			float minDist = 9999999f;
			foreach (Artifact artifact in Game.logic.enemies)
			{
				float dist = (artifact.transform.position - pivot.position).sqrMagnitude;
				if (dist < minDist) minDist = dist;
			}

			// Volume is 20 divided by the squared distance to the nearest enemy; at 10 units it is
			// 0.2, and closer than about 4.47 units it is full; with no enemies it stays near
			// zero.
			enemyLoop.volume = Mathf.Clamp01(1 / minDist * 20);
		}

		float RANGE = 5f;
		// For example, numLevelObjects 10 with min 2 and max 10 gives 0.8, so maxdist = Lerp(5,
		// 20, 0.8) = 17.
		float levelFactor = (float)(Game.logic.numLevelObjects - Game.logic.minNumLevelObjects) / Game.logic.maxNumLevelObjects;
		float maxdist = Mathf.Lerp(RANGE, RANGE * 4f, levelFactor);

		//set delta
		Vector3 targetPosition;
		Vector3 accel = new Vector3(Input.acceleration.x, Input.acceleration.y, 0f);
		targetPosition = accel  * maxdist;

		if (!positionLock)
			pivot.localPosition = Vector3.Lerp(pivot.localPosition, targetPosition, Time.deltaTime * 4f);

		// No tilt gives width 0.1 and a transparent line; full tilt gives width 0.05 and an opaque
		// line.
		float targetWidth = (1 - accel.magnitude) * 0.05f + 0.05f;
		Color targetColor = new Color (1, 1, 1, accel.magnitude);
		lineWidth = Mathf.Lerp(lineWidth, targetWidth, Time.deltaTime * 4f);
		lineColor = Color.Lerp(lineColor, targetColor, Time.deltaTime * 4f);
		line.SetWidth(lineWidth, lineWidth);
		line.SetColors(lineColor, lineColor);
		// Moves only the line's second point, to follow the pivot.
		line.SetPosition (1, pivot.position);
	}

	public void LockPosition (float time)
	{
		StartCoroutine("LockPositionCoroutine", time);
	}

	private IEnumerator LockPositionCoroutine(float time)
	{
		positionLock = true;
		yield return new WaitForSeconds(time);
		positionLock = false;
	}
}
