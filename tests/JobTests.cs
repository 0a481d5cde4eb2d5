/*
 * Each test plays one job from a fresh launch by tapping layout-pixel points and waiting, then
 * reads the GUI state, the artifacts, PersistentData and the status text that Program.Run returns.
 * The taps land on buttons by fixed coordinates, so moving a button means changing these numbers.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job, played through the example's commands.
/// </summary>
public class JobTests : GameTest
{
	[Fact]
	public void LaunchShowsTheIntroAndATapTheMenuWhoseIntroButtonReturns ()
	{
		Assert.Equal("IntroState", State);
		// The intro shows 60 menu shapes; back from the menu, they are the only artifacts there
		// are.
		Assert.Equal(60, All(ArtifactType.Menu).Count);
		Run("tap 300 400");
		Assert.Equal("MenuState", State);
		Run("tap 72 592");
		Assert.Equal("IntroState", State);
		Assert.Equal(60, Game.logic.artifacts.Count);
	}

	[Fact]
	public void HighscoreShowsTheSavedBestAndCreditsCloseOnATap ()
	{
		PersistentData.highscore = 12;
		Run("tap 1 1");
		Assert.DoesNotContain("\"12\"", Program.Status());
		// The saved best shows only on the screen that the tap at (768, 160) opens.
		Assert.Contains("\"12\"", Run("tap 768 160"));
		Run("tap 888 48");
		Assert.Equal("CreditsState", State);
		Run("tap 500 500");
		Assert.Equal("MenuState", State);
	}

	[Fact]
	public void InstructionsWalkThePagesAndTheLastOneStartsTheGameFromThenOn ()
	{
		Run("tap 1 1", "tap 480 160");
		Assert.Equal("InstructionsState", State);
		InstructionsState instructions = Game.gui.fsm.GetState<InstructionsState>();
		Assert.Equal("emc_ins_0", instructions.image.sprite.name);
		Assert.Equal("close", instructions.leftButton.sprite.name);
		Run("tap 912 320");
		Assert.Equal("emc_ins_1", instructions.image.sprite.name);
		Assert.Equal("leftArrow", instructions.leftButton.sprite.name);
		// From page 1, the first left tap goes back to page 0, and the second, on its close
		// button, returns to the menu without setting firstLaunchDone.
		Run("tap 48 320", "tap 48 320");
		Assert.Equal("MenuState", State);
		Assert.False(PersistentData.firstLaunchDone);

		Run("tap 192 160", "tap 912 320", "tap 912 320");
		Assert.Equal("emc_ins_2", instructions.image.sprite.name);
		Assert.Equal("close", instructions.rightButton.sprite.name);
		// On the last page the right button is close; it starts the countdown and sets
		// firstLaunchDone, so after a relaunch the same tap skips the instructions.
		Run("tap 912 320");
		Assert.Equal("CountdownState", State);
		Assert.True(PersistentData.firstLaunchDone);

		Program.Start();
		Run("tap 1 1", "tap 480 160");
		Assert.Equal("CountdownState", State);
	}

	[Fact]
	public void CountdownClearsTheShapesThenPlayStartsAndTheEnergyComesBackToRecharge ()
	{
		PersistentData.firstLaunchDone = true;
		Run("tap 1 1", "tap 480 160");
		Assert.Equal("CountdownState", State);
		Assert.Empty(Game.logic.artifacts);
		Run("wait 0.9");
		Assert.Equal("CountdownState", State);
		// The countdown ends between 0.9 s and 1.1 s.
		Run("wait 0.2");
		Assert.Equal("IngameState", State);
		Assert.Single(Game.logic.enemies);
		Assert.Single(All(ArtifactType.Energy));
		Place(Game.logic.enemies[0], new Vector3(40f, 0f, 0f));

		// Not charged until the energy is back: a tap fires nothing.
		Run("tap 1 1");
		Assert.Single(All(ArtifactType.Energy));
		// Waits up to ten seconds, in half-second steps, for the energy to return.
		for (int i = 0; i < 20 && All(ArtifactType.Energy).Count > 0; i++)
			Run("wait 0.5");
		Assert.Empty(All(ArtifactType.Energy));
		Run("tap 1 1");
		Assert.Single(All(ArtifactType.Energy));
	}

	[Fact]
	public void TiltSteersAndTheBlastSplitsAnEnemyInReachUntilEnoughMerge ()
	{
		Artifact enemy = StartGame();
		Run("tilt 1 0", "wait 2");
		Assert.True(Game.player.pivot.position.x > 4.5f);
		Run("tilt 0 0", "wait 2");
		Recharge();
		Place(enemy, Game.player.pivot.position + new Vector3(4f, 0f, 0f));
		// An enemy 4 units away is in reach; 0.7 s after the blast it has split in two, and 3 s
		// later the two have merged, raising the level to 1.
		Run("tap 1 1", "wait 0.7");
		Assert.Equal(2, Game.logic.enemies.Count);
		Assert.Equal(0, Game.logic.level);
		Run("wait 3");
		Assert.Equal(1, Game.logic.level);
		Assert.Single(Game.logic.enemies);
		Assert.Contains("\"2\"", Program.Status());
	}

	[Fact]
	public void PauseResumesOrQuitsToTheIntroThroughLevelZero ()
	{
		StartGame();
		Run("tap 888 592");
		Assert.Equal("PauseState", State);
		Assert.True(Game.logic.paused);
		// Pausing mutes the listener; quitting loads level 0 and brings the volume back to 1.
		Assert.Equal(0f, AudioListener.volume);
		Run("tap 480 160");
		Assert.Equal("IngameState", State);
		Assert.False(Game.logic.paused);

		Run("tap 888 592", "tap 72 48", "wait 0.1");
		Assert.Equal(new int[] { 0 }, loadedLevels);
		Assert.Equal("IntroState", State);
		Assert.Equal(60, All(ArtifactType.Menu).Count);
		Assert.Equal(1f, AudioListener.volume);
	}

	[Fact]
	public void TouchEndsTheGameWithARecordOnlyWhenBeatenAndATapRestartsThroughLevelOne ()
	{
		StringWriter output = new StringWriter();
		System.IO.TextWriter console = System.Console.Out;
		// Console output is captured to find the finishgame event line, and it is restored in
		// finally so that a failure still puts it back.
		System.Console.SetOut(output);
		try
		{
			Artifact enemy = StartGame();
			Place(enemy, Game.player.pivot.position + new Vector3(0.5f, 0f, 0f));
			// The test's own prefs file starts with no saved best, so a score of 1 is a record.
			Assert.Contains("\"NEW RECORD\"", Run("wait 0.05"));
			Assert.Equal(1, PersistentData.highscore);
			Assert.Contains("event finishgame score 1", output.ToString());

			// Taps in the first 0.4 s are ignored.
			Run("wait 0.2", "tap 1 1");
			Assert.Equal("GameOverState", State);
			// 0.2 s plus 0.3 s is past the 0.4 s in which taps are ignored.
			Run("wait 0.3", "tap 1 1", "wait 0.05");
			Assert.Equal(new int[] { 1 }, loadedLevels);
			Assert.Equal("CountdownState", State);

			Run("wait 1.1");
			Place(Game.logic.enemies[0], Game.player.pivot.position + new Vector3(0.5f, 0f, 0f));
			// A second score of 1 only equals the record, so the end shows GAME OVER and the best
			// stays 1.
			Assert.Contains("\"GAME OVER\"", Run("wait 0.05"));
			Assert.Equal(1, PersistentData.highscore);
		}
		finally
		{
			System.Console.SetOut(console);
		}
	}
}
