/*
 * Each test starts from GameTest's fresh launch, drives the scene with Program's tap and wait
 * commands, and checks the helpers against numbers derived from the fixed 960x640 screen and the
 * camera settings the test sets. Most checks are round trips, converting one way and back, or
 * counts of what the helpers find and remove.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The GUI helpers, UnityExtensions and the spawner, in the example's scene.
/// </summary>
public class HelperTests : GameTest
{
	[Fact]
	public void GuiAnchorPlacesAnItemAtEachAnchorAndTransformUtilsConvertBothWays ()
	{
		Run("tap 1 1");
		GUIAnchor anchor = Object.FindObjectOfType<GUIAnchor>();
		// TextAnchor values 0 to 8 run row by row from the upper left, so i % 3 picks the column
		// and i / 3 the row; for i = 5, MiddleRight, the viewport point is (0.925, 0.5).
		float[] x = { 0.075f, 0.5f, 0.925f };
		for (int i = 0; i < 9; i++)
		{
			anchor.anchor = (TextAnchor)i;
			anchor.UpdatePosition();
			// Viewport and layout pixels count down from the top, as the anchors do.
			Vector3 viewport = new Vector3(x[i % 3], x[i / 3], 0f);
			Vector3 gui = anchor.transform.localPosition;
			AssertNear(viewport, TransformUtils.GUIToViewportPoint(gui));
			AssertNear(new Vector3(viewport.x * 960f, viewport.y * 640f, 0f), TransformUtils.GUIToPixelPoint(gui));
			AssertNear(gui, TransformUtils.PixelPointToGUI(TransformUtils.GUIToPixelPoint(gui)));
		}
		Vector3 v = new Vector3(0.3f, -0.2f, 0f);
		AssertNear(v, TransformUtils.ViewportVectorToGUI(TransformUtils.GUIToViewportVector(v)));
		AssertNear(v, TransformUtils.PixelVectorToGUI(TransformUtils.GUIToPixelVector(v)));
		// One GUI unit is 320 layout pixels, half the 640 height.
		Assert.Equal(1f, TransformUtils.PixelsToGUI(320f));
		Assert.Equal(320f, TransformUtils.GUIToPixels(1f));
		Camera.main.transform.position = new Vector3(2f, 1f, -10f);
		// With the camera at (2, 1), that world point maps to the GUI origin, and an offset of
		// (7.5, -5) maps to (1.5, -1): five world units to a GUI unit at this camera.
		AssertNear(new Vector3(0f, 0f, 0f), TransformUtils.WorldPointToGUI(new Vector3(2f, 1f, 0f)));
		AssertNear(new Vector3(1.5f, -1f, 0f), TransformUtils.WorldPointToGUI(new Vector3(2f + 5f * 1.5f, 1f - 5f, 0f)));
	}

	[Fact]
	public void ButtonSoundsAreTemporaryObjects ()
	{
		Run("tap 1 1", "tap 888 48");
		// The button sound is a child of the GUI while it plays and is gone after a 0.05 s wait.
		Assert.Single(Game.gui.GetComponentsInChildren<AudioAutoDestroy>());
		Run("wait 0.05");
		Assert.Empty(Game.gui.GetComponentsInChildren<AudioAutoDestroy>());
	}

	[Fact]
	public void TheBackdropFollowsTheCameraAndTrailDotsFadeOut ()
	{
		StartGame();
		Camera.main.transform.position = new Vector3(3f, -6f, -10f);
		Camera.main.orthographicSize = 6f;
		Run("wait 0.02");
		// The backdrop sits at minus the camera offset over the orthographic size: (-3/6, 6/6),
		// that is (-0.5, 1, 0).
		AssertNear(new Vector3(-3f / Camera.main.orthographicSize, 6f / Camera.main.orthographicSize, 0f), Object.FindObjectOfType<GUIFollow>().transform.position);

		TrailDot dot = Object.FindObjectOfType<TrailDot>();
		Run("wait 1");
		float alpha = dot.GetComponent<SpriteRenderer>().color.a;
		// One second in, the dot is part faded; by three seconds it has been destroyed.
		Assert.InRange(alpha, 0.1f, 0.9f);
		Run("wait 2");
		Assert.True(dot == null);
	}

	[Fact]
	public void FindingInChildrenAndPaths ()
	{
		Transform gui = Game.gui.transform;
		Transform pause = gui.FindInChildren("Pause");
		Assert.Equal("GUI/States/IngameState/Pause", pause.Path());
		Assert.Null(gui.FindInChildren("Missing"));
		Assert.Equal(5, gui.FindAllInChildren(new Regex("^OnButtonPressed_")).Length);
		Assert.Same(gui.FindInChildren("Fade"), gui.FirstChild());
		Assert.Equal(gui.childCount, gui.Children().Length);
		Assert.Null(pause.FirstChild());
	}

	[Fact]
	public void ComponentsImplementingATypeAndInParents ()
	{
		GameObject pause = Game.gui.transform.FindInChildren("Pause").gameObject;
		Assert.Single(pause.GetComponentsImplementing<GUIItem>());
		// Pause's single IEnumerable component is its Transform, which enumerates its children.
		Assert.Single(pause.GetComponentsImplementing(typeof(System.Collections.IEnumerable)));
		// A class type counts active objects only; an interface walks them all.
		Assert.IsType<IntroState>(Assert.Single(Game.gui.fsm.gameObject.GetComponentsInChildrenImplementing<GUIState>()));
		Assert.Equal(2, pause.transform.parent.gameObject.GetComponentsInChildrenImplementing<System.Collections.IEnumerable>().Length);
		Assert.Same(Game.gui.fsm, pause.GetComponentInParents<ObjectFSM>());
		Assert.Null(Game.gui.gameObject.GetComponentInParents<ObjectFSM>(false));
		Assert.Equal(2, pause.GetComponent<GUIItem>().Index());
	}

	[Fact]
	public void PhysicsRootsAndContactPoints ()
	{
		Artifact enemy = StartGame();
		Probe probe = Game.player.attractor.gameObject.AddComponent<Probe>();
		SphereCollider attractor = Game.player.attractor.GetComponent<SphereCollider>();
		Assert.Same(attractor.gameObject, attractor.PhysicsRoot());
		Assert.Same(enemy.gameObject, enemy.GetComponent<SphereCollider>().PhysicsRoot());
		Assert.Single(enemy.GetComponent<Rigidbody>().AttachedColliders());

		// The enemy sits 0.8 to the right, close enough to overlap; the contact the attractor
		// receives lies on its own sphere's surface toward the enemy, which the test expects at
		// pivot + (0.5, 0, 0).
		Place(enemy, Game.player.pivot.position + new Vector3(0.8f, 0f, 0f));
		Run("wait 0.02");
		Assert.Same(enemy.gameObject, probe.collision.gameObject);
		AssertNear(Game.player.pivot.position + new Vector3(0.5f, 0f, 0f), probe.collision.AverageContactPoint());
	}

	[Fact]
	public void VisibilityDelayedStateAndRealTimeWait ()
	{
		Assert.True(Camera.main.IsVisible(Game.player.pivot));
		Game.player.transform.position = new Vector3(100f, 0f, 0f);
		Assert.False(Camera.main.IsVisible(Game.player.pivot));

		float switchStart = 0f;
		// With no delay the new state applies at once; with 0.5 s it stays false at 0 s and 0.3 s,
		// turns true once 0.6 s have passed, and switchStart is back to 0.
		Assert.True(false.DelayedState(true, 0f, ref switchStart));
		Assert.False(false.DelayedState(true, 0.5f, ref switchStart));
		Run("wait 0.3");
		Assert.False(false.DelayedState(true, 0.5f, ref switchStart));
		Run("wait 0.3");
		Assert.True(false.DelayedState(true, 0.5f, ref switchStart));
		Assert.Equal(0f, switchStart);

		// Real time runs on while the game is paused.
		Probe probe = Game.gui.gameObject.AddComponent<Probe>();
		Game.logic.paused = true;
		probe.StartCoroutine(probe.Wait(1f));
		// The 1 s real-time wait is still pending after 0.9 s and done after 1.1 s.
		Run("wait 0.9");
		Assert.False(probe.waited);
		Run("wait 0.2");
		Assert.True(probe.waited);
	}

	[Fact]
	public void LayerMasksAndLayers ()
	{
		// -1 is the mask with every layer bit set.
		Assert.Equal(-1, (int)UnityExtensions.DefaultLayerMask(Game.gui.gameObject));
		GameObject states = Game.gui.fsm.gameObject;
		states.transform.FindInChildren("Pause").gameObject.layer = 3;
		// With a second layer given, only objects on that layer change: Pause on 3 becomes 5 and
		// Quit on 0 stays; with one argument every object is set.
		states.SetLayerRecursively(5, 3);
		Assert.Equal(5, states.transform.FindInChildren("Pause").gameObject.layer);
		Assert.Equal(0, states.transform.FindInChildren("Quit").gameObject.layer);
		states.SetLayerRecursively(7);
		Assert.Equal(7, states.transform.FindInChildren("Quit").gameObject.layer);
		Assert.Equal("960x640", new Resolution { width = 960, height = 640 }.ResolutionString());
	}

	[Fact]
	public void PlayClipRestartsTheSameClipOnlyWithResetPlay ()
	{
		GameObject parent = new GameObject("Sounds");
		AudioClip clip = Assets.sound.power;
		AudioSource first = parent.PlayClip(clip, 0.5f, resetPlay: true);
		// With resetPlay the same clip reuses its source; without it a second source is made, two
		// in all.
		Assert.Same(first, parent.PlayClip(clip, 0.5f, resetPlay: true));
		Assert.NotSame(first, parent.PlayClip(clip, 0.5f));
		Assert.Equal(2, parent.transform.GetComponentsInChildren<AudioSource>().Length);
		Assert.Null(parent.PlayClipSafe(null));
		Assert.Throws<UnityException>(() => parent.PlayClip(null));
		AudioSource inWorld = parent.PlayClipInWorld(clip);
		Assert.Null(inWorld.transform.parent);
		Run("wait 0.05");
		Assert.Empty(parent.transform.GetComponentsInChildren<AudioSource>());
	}

	[Fact]
	public void TheSpawnerAddsAnEnemyEachSecondAfterTheFirst25Seconds ()
	{
		// Waits whole seconds until the clock passes 26 s, beyond the 25 s the spawner waits for.
		while (Time.time < 26f)
			Run("wait 1");
		GameObject spawner = new GameObject("Spawner");
		// Far out, since two enemies already head for their merge point.
		spawner.transform.position = new Vector3(400f, 0f, 0f);
		spawner.AddComponent<ArtifactSpawner>();
		Run("wait 3.5");
		Assert.Equal(4, Game.logic.enemies.Count);
	}
}
