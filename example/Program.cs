using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: plays the host's part. It registers the scene for levels 0 and 1, loads level 0, runs
/// frames at 60 a second and takes the device's input as commands, one a line:
/// `wait S`, `tap X Y` (screen pixels, origin bottom left, 960x640) and `tilt X Y`.
/// </summary>
public static class Program
{
	const float frameTime = 1f / 60f;

	public static void Main ()
	{
		Start();
		string line;
		while ((line = System.Console.ReadLine()) != null)
		{
			string status = Run(line);
			if (status != null)
				System.Console.WriteLine(status);
		}
	}

	// The first frame loads the level, the second starts it.
	public static void Start ()
	{
		PlayerLoop.levelBuilder = Scene.Build;
		Application.LoadLevel(0);
		PlayerLoop.Frame(frameTime);
		PlayerLoop.Frame(frameTime);
	}

	/// <summary>
	/// Runs one command and gives the status line after it; null for a blank or # line.
	/// </summary>
	public static string Run (string line)
	{
		string[] words = line.Trim().Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
			return null;
		if (words[0] == "wait" && words.Length == 2)
		{
			for (int frames = Mathf.RoundToInt(Number(words[1]) * 60f); frames > 0; frames--)
				PlayerLoop.Frame(frameTime);
		}
		else if (words[0] == "tap" && words.Length == 3)
		{
			Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0f);
			Input.touching = true;
			PlayerLoop.Frame(frameTime);
			Input.touching = false;
			PlayerLoop.Frame(frameTime);
		}
		else if (words[0] == "tilt" && words.Length == 3)
			Input.acceleration = new Vector3(Number(words[1]), Number(words[2]), 0f);
		else
			return "commands: wait S | tap X Y | tilt X Y";
		return Status();
	}

	public static string Status ()
	{
		GameLogic logic = Game.logic;
		string line = string.Format(CultureInfo.InvariantCulture, "{0} score {1} level {2} enemies {3} artifacts {4} highscore {5} pivot {6:0.00} {7:0.00} camera {8:0.00}",
			Game.gui.fsm.currentState ? Game.gui.fsm.currentState.GetType().Name : "-", logic.currentScore, logic.level, logic.enemies.Count,
			logic.artifacts.Count, PersistentData.highscore, Game.player.pivot.position.x, Game.player.pivot.position.y, Camera.main.orthographicSize);
		foreach (DynamicText text in Scene.texts)
		{
			if (text.gameObject.activeInHierarchy)
				line += " \"" + text.GetText() + "\"";
		}
		return line;
	}

	static float Number (string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}
}
