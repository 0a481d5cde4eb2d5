/*
 * Finds the scene's singleton components once in Awake and exposes them as statics used throughout
 * the game. It also measures an unscaled frame delta.
 */
using UnityEngine;

/// <summary>
///  Entry Point, Stores global references, manages game.
/// </summary>
public class Game : MonoBehaviour
{
	public static CameraController cameraController;
	public static GuiController gui;
	public static SceneManager sceneManager;
	public static Player player;

	public static GameLogic logic = null;

	/// <summary>
	/// Based on realtimeSinceStartup, so it keeps advancing while Time.timeScale is near zero; on
	/// the first frame it equals all the time since startup.
	/// </summary>
	public static float realDeltaTime { get; private set; }
	private static float lastRealtime = 0;

	private void Awake ()
	{
		Application.targetFrameRate = 60;

		logic = GameObject.FindObjectOfType(typeof (GameLogic)) as GameLogic;
		cameraController = GameObject.FindObjectOfType(typeof(CameraController)) as CameraController;
		gui = GameObject.FindObjectOfType(typeof(GuiController)) as GuiController;
		sceneManager = GameObject.FindObjectOfType(typeof(SceneManager)) as SceneManager;
		player = GameObject.FindObjectOfType(typeof(Player)) as Player;
	}

	private void Update()
	{
		realDeltaTime = Time.realtimeSinceStartup - lastRealtime;
		lastRealtime = Time.realtimeSinceStartup;
	}

	public static void FixText (DynamicText messageText)
	{
		//Re-generate TextMesh to fix font kerning
		messageText.GetText();
		messageText.GenerateMesh();
		messageText.OnDisable();
		messageText.OnEnable();
	}
}
