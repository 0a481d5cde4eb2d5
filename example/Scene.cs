/*
 * Build creates every object the scene needs from code and fills the static texts list that
 * Program's status line reads. It makes the prefabs first under a deactivated holder. Then come
 * the game logic, the main camera, the scene manager, the player with its pivot-mounted parts and
 * the sound assets, and BuildGui runs last. BuildGui gives the GUI its own camera and an ObjectFSM
 * whose child states come from State. Button, Anchored and Text hang each state's buttons and
 * texts under that state's object. Make names, parents and places most objects, and the other
 * helpers are built on it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the one scene of the game, for levels 0 and 1 alike: what the scripts' fields and lookups
/// ask for, wired as they expect. Positions of GUI items are in GUI units (screen height = 2).
/// </summary>
public static class Scene
{
	// The texts the status line shows while they are active.
	public static readonly List<DynamicText> texts = new List<DynamicText>();

	public static void Build (int level)
	{
		// Build runs on each level load, so the list is emptied first; otherwise a second build
		// would keep the first build's texts next to its own.
		texts.Clear();
		new GameObject("Game").AddComponent<Game>();

		// Prefabs lie under an inactive holder, so they take no part until instantiated.
		GameObject prefabs = new GameObject("Prefabs");
		// The holder is deactivated before any child exists, so its children are inactive in the
		// hierarchy and AddComponent on them never enables their scripts. A clone from Instantiate
		// has no parent, so it is active and starts running.
		prefabs.SetActive(false);
		GameObject trailDot = Make("TrailDot", prefabs.transform, Vector3.zero);
		trailDot.transform.localScale = Vector3.one * 0.2f;
		trailDot.AddComponent<SpriteRenderer>();
		trailDot.AddComponent<TrailDot>();
		GameObject artifact = Make("Artifact", prefabs.transform, Vector3.zero);
		Rigidbody body = artifact.AddComponent<Rigidbody>();
		body.drag = 1f;
		// With position z frozen, artifacts stay in the plane the orthographic cameras look across
		// along z.
		body.constraints = RigidbodyConstraints.FreezePositionZ;
		artifact.AddComponent<ConstantForce>();
		artifact.AddComponent<MeshFilter>();
		artifact.AddComponent<Renderer>();
		artifact.AddComponent<SphereCollider>();
		// The trail dot is a sibling under Prefabs, not part of the artifact's tree, so
		// Instantiate leaves each artifact clone's trailDotPrefab pointing at this one shared
		// prefab.
		artifact.AddComponent<Artifact>().trailDotPrefab = trailDot;

		GameObject logicObj = new GameObject("GameLogic");
		GameLogic logic = logicObj.AddComponent<GameLogic>();
		logic.alertAudio = logicObj.AddComponent<AudioSource>();
		logic.artifactPrefab = artifact;
		logic.enemyMesh = new Mesh { name = "Enemy" };
		logic.energyMesh = new Mesh { name = "Energy" };
		logic.randomColors = new Color[] { new Color(1f, 0.3f, 0.3f, 1f), new Color(0.3f, 1f, 0.3f, 1f), new Color(0.3f, 0.3f, 1f, 1f) };
		logic.colors = new Color[] { new Color(1f, 0.5f, 0f, 1f), new Color(1f, 0f, 0.5f, 1f), new Color(0f, 0.8f, 1f, 1f) };

		GameObject cameraObj = Make("Main Camera", null, new Vector3(0f, 0f, -10f));
		// Camera.main has a setter in this engine, so the scene marks this camera as main by
		// assigning it, and CameraController gets the same instance.
		Camera.main = cameraObj.AddComponent<Camera>();
		cameraObj.AddComponent<CameraController>().cam = Camera.main;

		// Made before the GUI, since Start runs in the order objects are made.
		SceneManager sceneManager = new GameObject("SceneManager").AddComponent<SceneManager>();
		sceneManager.startSceneObj = new GameObject("StartScene");
		sceneManager.startSceneObj.AddComponent<MenuScene>();
		sceneManager.gameSceneObj = new GameObject("GameScene");
		GameObject backdrop = Make("Backdrop", sceneManager.gameSceneObj.transform, Vector3.zero);
		backdrop.AddComponent<SpriteRenderer>();
		backdrop.AddComponent<GUIFollow>();

		GameObject playerObj = new GameObject("Player");
		playerObj.AddComponent<LineRenderer>();
		playerObj.AddComponent<SetSortingOrder>();
		Player player = playerObj.AddComponent<Player>();
		player.enemyLoop = playerObj.AddComponent<AudioSource>();
		// Attractor and splitter are children of the pivot, so moving the pivot moves both; the
		// status line reports this pivot's world position.
		player.pivot = Make("Pivot", playerObj.transform, Vector3.zero).transform;
		GameObject attractor = Make("Attractor", player.pivot, Vector3.zero);
		attractor.AddComponent<SphereCollider>();
		player.attractor = attractor.AddComponent<PlayerAttractor>();
		player.attractor.player = player;
		GameObject splitter = Make("Splitter", player.pivot, Vector3.zero);
		splitter.transform.localScale = Vector3.one * 8f;
		splitter.AddComponent<SpriteRenderer>();
		player.splitter = splitter.AddComponent<PlayerSplitter>();
		player.splitter.player = player;

		SoundAssets sound = new GameObject("SoundAssets").AddComponent<SoundAssets>();
		sound.collisionList = new AudioClip[] { Clip("collision1"), Clip("collision2") };
		sound.splitList = new AudioClip[] { Clip("split1"), Clip("split2") };
		sound.startGame = Clip("startGame");
		sound.explosion = Clip("explosion");
		sound.power = Clip("power");
		sound.gameOver = Clip("gameOver");
		sound.startScreen = Clip("startScreen");
		sound.join = Clip("join");
		sound.highscore = Clip("highscore");

		BuildGui();
	}

	static void BuildGui ()
	{
		GameObject guiCamera = Make("GUI Camera", null, new Vector3(0f, 0f, -10f));
		GameObject guiObj = new GameObject("GUI");
		GuiController gui = guiObj.AddComponent<GuiController>();
		gui.guiCamera = guiCamera.AddComponent<Camera>();
		gui.guiCamera.orthographicSize = TransformUtils.guiOrthographicSize;
		gui.buttonDownSound = Clip("buttonDown");
		gui.buttonUpSound = Clip("buttonUp");
		gui.fade = Make("Fade", guiObj.transform, Vector3.zero).AddComponent<SpriteRenderer>();
		gui.emcObj = Make("EMC", guiObj.transform, new Vector3(0f, 0.5f, 0f));
		gui.emcObj.AddComponent<SpriteRenderer>();
		gui.scoreObj = Make("Score", guiObj.transform, new Vector3(0f, 0.8f, 0f));
		texts.Add(gui.scoreObj.AddComponent<DynamicText>());
		gui.scoreObj.AddComponent<ScoreText>();
		gui.fsm = Make("States", guiObj.transform, Vector3.zero).AddComponent<ObjectFSM>();
		// Each state change prints a "state Name" line, interleaved with the status lines Program
		// prints.
		gui.fsm.OnStateChanged += state => System.Console.WriteLine("state " + state.GetType().Name);

		// The two flags are showEMC and showScore: the intro and menu states show the EMC item,
		// while countdown, ingame, pause and game over show the score.
		State<IntroState>(gui.fsm, true, false);
		State<CreditsState>(gui.fsm, false, false);
		State<CountdownState>(gui.fsm, false, true);

		MenuState menu = State<MenuState>(gui.fsm, true, false);
		menu.cameraTarget = new GameObject("Menu Camera Target").transform;
		// Both camera targets have no parent, so they stay at world (0, 0, 0) and (3, 0, 0).
		menu.offsetCameraTarget = Make("Menu Camera Offset", null, new Vector3(3f, 0f, 0f)).transform;
		menu.highscoreText = Text(menu, "Highscore Text", new Vector3(0f, 0.5f, 0f));
		Anchored(menu, "OnButtonPressed_Intro", TextAnchor.UpperLeft);
		Anchored(menu, "OnButtonPressed_Credits", TextAnchor.LowerRight);
		// At 320 pixels per GUI unit (640 pixels over 2 units), with the GUI camera at the origin,
		// this button at (-0.9, -0.5) is tapped at pixel (192, 160), Start at (480, 160) and
		// Highscore at (768, 160).
		Button(menu, "OnButtonPressed_Instructions", new Vector3(-0.9f, -0.5f, 0f));
		Button(menu, "OnButtonPressed_Start", new Vector3(0f, -0.5f, 0f));
		Button(menu, "OnButtonPressed_Highscore", new Vector3(0.9f, -0.5f, 0f));

		InstructionsState instructions = State<InstructionsState>(gui.fsm, false, false);
		instructions.numInstructions = 3;
		instructions.close = new Sprite { name = "close" };
		instructions.leftArrow = new Sprite { name = "leftArrow" };
		instructions.rightArrow = new Sprite { name = "rightArrow" };
		instructions.image = Make("Image", instructions.transform, Vector3.zero).AddComponent<SpriteRenderer>();
		// Button returns the GUIItem, so the SpriteRenderer goes on the same object as the Back
		// and Next handlers' box.
		instructions.leftButton = Button(instructions, "Back", Vector3.left * 1.35f).gameObject.AddComponent<SpriteRenderer>();
		instructions.rightButton = Button(instructions, "Next", Vector3.right * 1.35f).gameObject.AddComponent<SpriteRenderer>();

		IngameState ingame = State<IngameState>(gui.fsm, false, true);
		Anchored(ingame, "Pause", TextAnchor.UpperRight);

		PauseState pause = State<PauseState>(gui.fsm, false, true);
		Button(pause, "BackToGame", new Vector3(0f, -0.5f, 0f));
		Anchored(pause, "Quit", TextAnchor.LowerLeft);

		GameOverState gameOver = State<GameOverState>(gui.fsm, false, true);
		gameOver.messageText = Text(gameOver, "Message Text", new Vector3(0f, 0.3f, 0f));
	}

	static GameObject Make (string name, Transform parent, Vector3 localPosition)
	{
		GameObject obj = new GameObject(name);
		// Parent is set before localPosition on purpose: the parent setter keeps the world
		// position, so in the reverse order local (0, 0.5) under a parent at (1, 1) would end at
		// world (0, 0.5) instead of (1, 1.5).
		obj.transform.parent = parent;
		obj.transform.localPosition = localPosition;
		return obj;
	}

	static AudioClip Clip (string name)
	{
		// Clips carry only a name; the audio stub plays nothing, so the names only tell them
		// apart.
		return new AudioClip { name = name };
	}

	static T State<T> (ObjectFSM fsm, bool showEMC, bool showScore) where T : GUIState
	{
		// The state's object takes its type's name, the same name the status line prints for the
		// current state, e.g. MenuState.
		T state = Make(typeof(T).Name, fsm.transform, Vector3.zero).AddComponent<T>();
		state.showEMC = showEMC;
		state.showScore = showScore;
		return state;
	}

	static DynamicText Text (GUIState state, string name, Vector3 localPosition)
	{
		DynamicText text = Make(name, state.transform, localPosition).AddComponent<DynamicText>();
		texts.Add(text);
		return text;
	}

	// A button: a GUIItem with a 2D box, whose press sends the handler's name to its state.
	static GUIItem Button (GUIState state, string handler, Vector3 localPosition)
	{
		GameObject obj = Make(handler, state.transform, localPosition);
		// The box is 0.3 GUI units square, which is 96 pixels at 320 pixels per unit.
		obj.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
		GUIItem item = obj.AddComponent<GUIItem>();
		// The press names the state's object and the handler, which is also the button object's
		// name, e.g. OnButtonPressed_Start on the menu state.
		item.pressedSignal.target = state.gameObject;
		item.pressedSignal.method = handler;
		return item;
	}

	// A button at a screen edge, 7.5% of the screen in from the anchored corner.
	static void Anchored (GUIState state, string handler, TextAnchor anchor)
	{
		// The button is placed at zero and left to GUIAnchor; the viewport's far edges are 0.075 +
		// 0.85 = 0.925, so the inset is the same on all four sides.
		GUIAnchor guiAnchor = Button(state, handler, Vector3.zero).gameObject.AddComponent<GUIAnchor>();
		guiAnchor.anchor = anchor;
		guiAnchor.viewport = new Rect(0.075f, 0.075f, 0.85f, 0.85f);
	}
}
