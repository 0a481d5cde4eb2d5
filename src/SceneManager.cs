/*
 * Switches between the start screen and the game scene by toggling their root objects. Entering
 * the start screen unpauses the game and fills it with 60 menu artifacts. Entering the game scene
 * from the start screen removes every artifact through Kill. Each switch returns early if its
 * scene is already active.
 */
using UnityEngine;

public class SceneManager : MonoBehaviour {

	public GameObject startSceneObj;
	public GameObject gameSceneObj;

	public bool startScreenActive { get; private set; }
	public bool gameSceneActive { get; private set; }

	private void Start ()
	{
		startSceneObj.SetActive (false);
		gameSceneObj.SetActive (false);
	}

	public void SetStartScene ()
	{
		if (startScreenActive) return;

		startScreenActive = true;

		Game.logic.paused = false;

		if (gameSceneActive)
		{
			gameSceneActive = false;
			gameSceneObj.SetActive(false);
		}

		//activate start screen
		startSceneObj.SetActive(true);

		//spawn menu objects
		for (int i = 0; i < 60; i++)
		{
			Artifact art = Game.logic.Spawn(Random.onUnitSphere * 10, ArtifactType.Menu);
			// Clears every constraint, so menu artifacts move and rotate on all axes.
			art.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
		}
	}

	public void SetGameScene ()
	{
		if (gameSceneActive) return;
		if (startScreenActive)
		{
			//deactivate start screen
			startScreenActive = false;
			startSceneObj.SetActive (false);
			// Iterates backward because Kill removes entries from artifacts.
			for (int i = Game.logic.artifacts.Count - 1; i >= 0; i--)
			{
				Game.logic.Kill (Game.logic.artifacts[i]);
			}
		}

		gameSceneActive = true;
		gameSceneObj.SetActive (true);
	}
}
