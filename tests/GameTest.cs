using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test launches the example's scene as the example does, with its own PlayerPrefs file, and
/// drives it with the example's commands.
/// </summary>
public abstract class GameTest : System.IDisposable
{
	readonly string prefs = Path.GetTempFileName();
	protected readonly List<int> loadedLevels = new List<int>();

	protected GameTest ()
	{
		System.Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
		GuiController.fastRestart = false;
		Program.Start();
		System.Action<int> build = PlayerLoop.levelBuilder;
		PlayerLoop.levelBuilder = level => { loadedLevels.Add(level); build(level); };
		Run("tilt 0 0");
	}

	public void Dispose ()
	{
		File.Delete(prefs);
	}

	protected static string Run (params string[] commands)
	{
		string status = null;
		foreach (string command in commands)
			status = Program.Run(command);
		return status;
	}

	protected static string State
	{
		get { return Game.gui.fsm.currentState.GetType().Name; }
	}

	protected static List<Artifact> All (ArtifactType type)
	{
		return Game.logic.artifacts.FindAll(a => a.type == type);
	}

	// From the intro into play, the first launch done; the first enemy is parked out of reach.
	protected static Artifact StartGame ()
	{
		PersistentData.firstLaunchDone = true;
		Run("tap 1 1", "tap 480 160", "wait 1.1");
		Assert.Equal("IngameState", State);
		Artifact enemy = Game.logic.enemies[0];
		Place(enemy, new Vector3(40f, 0f, 0f));
		return enemy;
	}

	protected static void Place (Artifact artifact, Vector3 position)
	{
		artifact.transform.position = position;
		artifact.GetComponent<Rigidbody>().velocity = Vector3.zero;
	}

	// The energy reaches the player, which charges the blast again.
	protected static void Recharge ()
	{
		foreach (Artifact energy in All(ArtifactType.Energy))
			Place(energy, Game.player.pivot.position);
		Run("wait 0.05");
		Assert.Empty(All(ArtifactType.Energy));
	}

	protected static void AssertNear (Vector3 expected, Vector3 actual)
	{
		Assert.True((expected - actual).magnitude < 1e-3f, string.Format("expected {0} {1} {2}, was {3} {4} {5}", expected.x, expected.y, expected.z, actual.x, actual.y, actual.z));
	}
}

/// <summary>
/// Records what the engine calls on the object it sits on.
/// </summary>
public class Probe : MonoBehaviour
{
	public Collision collision;
	public int disabled;
	public bool waited;

	void OnCollisionEnter (Collision collision)
	{
		this.collision = collision;
	}

	void OnDisable ()
	{
		disabled++;
	}

	public IEnumerator Wait (float seconds)
	{
		yield return this.WaitForRealSeconds(seconds);
		waited = true;
	}
}
