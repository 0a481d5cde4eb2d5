/*
 * Tests the game's state machine, overlay visibility, enemies needed per level, enemy merging,
 * blast splitting, camera sizing and GUI button release, driving play through Run, Place, Recharge
 * and StartGame from GameTest. The state machine test puts Recording subclasses under a bare
 * object so their shared static log shows the order of the ObjectFSM hooks.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on, where a fault could hide.
/// </summary>
public class RuleTests : GameTest
{
	[Fact]
	public void StatesExitBeforeTheNextEntersAndTheCurrentOrAnUnregisteredTypeAreHandled ()
	{
		// The log is static and shared by every Recording state, so stale entries would break the
		// exact sequence compared below.
		Recording.log.Clear();
		GameObject machine = new GameObject("Machine");
		First first = Child<First>(machine);
		Second second = Child<Second>(machine);
		ObjectFSM fsm = machine.AddComponent<ObjectFSM>();
		// Adding ObjectFSM is expected to leave the child states inactive before any SetState
		// call.
		Assert.False(first.gameObject.activeInHierarchy);
		int changes = 0;
		// Two real transitions happen, so changes must stay at 2 even after the repeated request
		// below.
		fsm.OnStateChanged += state => changes++;

		fsm.SetState<First>();
		fsm.SetState<Second>(state => Recording.log.Add("callback " + state.GetType().Name));
		// First exits while its object is still active and before Second enters; the callback runs
		// after enter but before late enter.
		Assert.Equal(new[] { "enter First from none", "late First", "exit First to Second while active", "enter Second from First", "callback Second", "late Second" }, Recording.log);
		Assert.False(first.gameObject.activeInHierarchy);
		Assert.True(second.gameObject.activeInHierarchy);

		// Asking for the current state only runs the callback.
		Recording.log.Clear();
		Assert.Same(second, fsm.SetState<Second>(state => Recording.log.Add("callback again")));
		Assert.Equal(new[] { "callback again" }, Recording.log);
		Assert.Equal(2, changes);

		// An unregistered type gets a state object of its own under the machine, kept for later.
		Unlisted unlisted = fsm.SetState<Unlisted>();
		Assert.Same(machine.transform, unlisted.transform.parent);
		fsm.SetState<First>();
		Assert.Same(unlisted, fsm.SetState<Unlisted>());
		Assert.False(first.gameObject.activeInHierarchy);
		// stateHistory lists every switch in order, including returns to earlier types, but not
		// the repeated request for the current state.
		Assert.Equal(new[] { typeof(First), typeof(Second), typeof(Unlisted), typeof(First), typeof(Unlisted) }, fsm.stateHistory);
	}

	/// <summary>
	/// Creates a child named after T under parent and adds T to it.
	/// </summary>
	static T Child<T> (GameObject parent) where T : Component
	{
		GameObject child = new GameObject(typeof(T).Name);
		child.transform.parent = parent.transform;
		return child.AddComponent<T>();
	}

	[Fact]
	public void OverlaysStayUpAcrossStatesThatShareThem ()
	{
		// Set so these taps follow the path for a launch that is not the first.
		PersistentData.firstLaunchDone = true;
		// A disabled count of 0 shows the overlay was never switched off between the two states.
		Probe emc = Game.gui.emcObj.AddComponent<Probe>();
		Assert.True(Game.gui.emcObj.activeInHierarchy);
		Assert.False(Game.gui.scoreObj.activeInHierarchy);
		Run("tap 1 1");
		Assert.Equal(0, emc.disabled);
		Run("tap 888 48");
		Assert.False(Game.gui.emcObj.activeInHierarchy);
		Run("tap 1 1");
		Assert.True(Game.gui.emcObj.activeInHierarchy);

		Run("tap 480 160");
		Assert.False(Game.gui.emcObj.activeInHierarchy);
		Assert.True(Game.gui.scoreObj.activeInHierarchy);
		Probe score = Game.gui.scoreObj.AddComponent<Probe>();
		Run("wait 1.1", "tap 888 592", "tap 480 160");
		Assert.Equal("IngameState", State);
		Assert.Equal(0, score.disabled);
	}

	[Fact]
	public void EachLevelNeedsOneEnemyMoreUpToTheCap ()
	{
		GameLogic logic = Game.logic;
		// Worked values: level 0 needs 2, level 1 needs 3, level 8 needs 10, and level 20 is held
		// at the cap of 10.
		int[] levels = { 0, 1, 8, 20 };
		int[] needed = { 2, 3, 10, 10 };
		for (int i = 0; i < levels.Length; i++)
		{
			// Reflection sets level directly instead of playing through the levels.
			typeof(GameLogic).GetProperty("level").SetValue(logic, levels[i]);
			Assert.Equal(needed[i], logic.numLevelObjects);
		}
		typeof(GameLogic).GetProperty("level").SetValue(logic, 0);
		// At level 0 two are needed, so one spawn is not enough and the second makes the level
		// ready.
		logic.Spawn(new Vector3(400f, 0f, 0f), ArtifactType.Enemy);
		Assert.False(logic.readyForNextLevel);
		logic.Spawn(new Vector3(400f, 0f, 0f), ArtifactType.Enemy);
		Assert.True(logic.readyForNextLevel);
	}

	[Fact]
	public void EnemiesMergeOnlyWhenAllAreNearTheCentreForOverASecond ()
	{
		Artifact first = StartGame();
		Game.logic.Spawn(new Vector3(6.5f, 0f, 0f), ArtifactType.Enemy);
		Place(first, new Vector3(5.5f, 0f, 0f));
		// 0.8 s near the centre is too short; 1.2 s in total passes the one second mark.
		Run("wait 0.8");
		Assert.Equal(0, Game.logic.level);
		Run("wait 0.4");
		Assert.Equal(1, Game.logic.level);
		Assert.Equal(1, Game.logic.levelScore);

		// Three are needed now; held apart they don't merge, however long they are ready.
		Artifact[] three = { Game.logic.enemies[0], Game.logic.Spawn(Vector3.zero, ArtifactType.Enemy), Game.logic.Spawn(Vector3.zero, ArtifactType.Enemy) };
		// 90 frames of 0.0167 s is about 1.5 s, and each frame puts the three back apart.
		for (int frame = 0; frame < 90; frame++)
		{
			Place(three[0], new Vector3(2f, 6f, 0f));
			Place(three[1], new Vector3(10f, 6f, 0f));
			Place(three[2], new Vector3(6f, 10f, 0f));
			Run("wait 0.0167");
		}
		Assert.Equal(1, Game.logic.level);
		Place(three[0], new Vector3(5.5f, 6f, 0f));
		Place(three[1], new Vector3(6.5f, 6f, 0f));
		Place(three[2], new Vector3(6f, 6.5f, 0f));
		Run("wait 0.05");
		Assert.Equal(2, Game.logic.level);
		// levelScore rose by 1 at the first merge and by 2 here.
		Assert.Equal(3, Game.logic.levelScore);
	}

	[Fact]
	public void TheBlastNeverSplitsPastTheLevelsCount ()
	{
		Artifact first = StartGame();
		Recharge();
		Game.logic.Spawn(new Vector3(3f, -6f, 0f), ArtifactType.Enemy);
		Place(first, new Vector3(3f, 6f, 0f));
		Run("tap 1 1", "wait 0.7");
		// Two enemies remain after the blast, the count for level 0, and the level is unchanged.
		Assert.Equal(2, Game.logic.enemies.Count);
		Assert.Equal(0, Game.logic.level);
	}

	[Fact]
	public void TheCameraFitsThePlayBetween5And30AndHoldsAt4AtGameOver ()
	{
		PersistentData.firstLaunchDone = true;
		Run("tap 1 1", "tap 480 160");
		// The size starts at 12 and settles at the lower bound 5.
		Camera.main.orthographicSize = 12f;
		Run("wait 0.9");
		Assert.Equal(5f, Camera.main.orthographicSize, 2);
		Run("wait 0.2");
		Recharge();
		Artifact enemy = Game.logic.enemies[0];
		// One enemy far from the player drives the size to the upper bound 30.
		Place(enemy, new Vector3(100f, 0f, 0f));
		Run("wait 1");
		Assert.Equal(30f, Camera.main.orthographicSize, 2);
		// An enemy beside the player ends the game, and the size then holds at 4.
		Place(enemy, Game.player.pivot.position + new Vector3(0.5f, 0f, 0f));
		Run("wait 1");
		Assert.Equal("GameOverState", State);
		Assert.Equal(4f, Camera.main.orthographicSize, 2);
	}

	[Fact]
	public void AButtonFiresOnlyWhenReleasedOnTheItemPressed ()
	{
		Run("tap 1 1");
		// Pressing a button and releasing elsewhere must leave the menu in place and clear
		// downGuiItem.
		Drag(new Vector3(480f, 160f, 0f), new Vector3(768f, 160f, 0f));
		Drag(new Vector3(480f, 160f, 0f), new Vector3(300f, 400f, 0f));
		Assert.Equal("MenuState", State);
		Assert.Null(Game.gui.downGuiItem);
		Assert.DoesNotContain("\"0\"", Program.Status());
		Run("tap 480 160");
		Assert.Equal("InstructionsState", State);
	}

	/// <summary>
	/// Holds the pointer down at from for one frame, then releases at to on the next.
	/// </summary>
	static void Drag (Vector3 from, Vector3 to)
	{
		Input.mousePosition = from;
		Input.touching = true;
		PlayerLoop.Frame(1f / 60f);
		Input.mousePosition = to;
		Input.touching = false;
		PlayerLoop.Frame(1f / 60f);
	}
}

/// <summary>
/// States that log what the machine calls on them.
/// </summary>
public class Recording : ObjectFSMState
{
	public static readonly List<string> log = new List<string>();

	public override void OnEnterState (ObjectFSMState previousState)
	{
		log.Add("enter " + GetType().Name + " from " + Name(previousState));
	}

	public override void OnLateEnterState (ObjectFSMState previousState)
	{
		log.Add("late " + GetType().Name);
	}

	public override void OnExitState (ObjectFSMState nextState)
	{
		// Notes whether the object was still active when its exit hook ran.
		log.Add("exit " + GetType().Name + " to " + Name(nextState) + (gameObject.activeInHierarchy ? " while active" : ""));
	}

	static string Name (ObjectFSMState state)
	{
		// Unity's object truth test turns a null or destroyed state into none.
		return state ? state.GetType().Name : "none";
	}
}

public class First : Recording
{
}

public class Second : Recording
{
}

/// <summary>
/// Unlisted is never made a child of the machine, so it exercises the unregistered type path.
/// </summary>
public class Unlisted : Recording
{
}
