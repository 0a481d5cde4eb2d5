/*
 * Holds the lists of live artifacts and enemies, the level and the score, and runs the level loop.
 * Spawn and Kill keep both lists in step with the scene. When the enemy count reaches
 * numLevelObjects, Update computes the enemies' center, which Artifact steers them toward. Once
 * every enemy is within 3 units of the center and more than a second has passed, Update kills them
 * all, raises the level and score, and spawns one enemy in their place.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameLogic : MonoBehaviour {
	
	public AudioSource alertAudio;
	public GameObject explosionPrefab;
	public GameObject artifactPrefab;
	public Mesh enemyMesh;
	public Mesh energyMesh;

	public int minNumLevelObjects = 2;
	public int maxNumLevelObjects = 10;

	public Color[] randomColors;
	public Color[] colors;


	public int currentScore 
	{
		get
		{
			// The banked level score plus the enemies still alive.
			return levelScore + enemies.Count;
		}
	}


	private bool _paused;
	public bool paused 
	{
		get
		{
			return _paused;
		}
		set 
		{
			_paused = value;
			if (_paused)
				//pause does not work with shaders and other things
				Time.timeScale = 0.001f;
			else {
				Time.timeScale = 1f;

			}
		}
	}

	public List<Artifact> artifacts = new List<Artifact> ();
	public List<Artifact> enemies = new List<Artifact> ();

	public int numLevelObjects
	{
		get
		{
			// With min 2 and max 10: level 0 gives 2, level 3 gives 5, and level 8 or higher gives
			// 10.
			return Mathf.Min(level, maxNumLevelObjects - minNumLevelObjects) + minNumLevelObjects;
		}
	}

	public bool readyForNextLevel
	{
		get
		{
			return enemies.Count >= numLevelObjects;
		}
	}

	public Color enemyColor 
	{
		get 
		{ 
			// Cycles through the palette by level.
			return colors[level % colors.Length];
		}
	}

	public Vector3 enemyCenter { get; private set; }
	public int level { get; private set; }
	public int levelScore { get; private set; }

	/// <summary>
	/// Accumulates time while the level is ready and is reset only after a merge.
	/// </summary>
	private float readyForNextLevelTime = 0f;

	private void Start ()
	{
		level = 0;
	}

	private void Update ()
	{
		if (gameStarted && readyForNextLevel)
		{
			alertAudio.volume = 1f;

			//compute center of enemies
			enemyCenter = Vector3.zero;
			foreach (Artifact artifact in enemies)
			{
				enemyCenter += artifact.transform.position;
			}
			enemyCenter /= enemies.Count;

			//set center position a fixed distance from the player
			float centerDist = enemyCenter.magnitude;
			// Clamps the center's distance from the world origin to at most 10 along the same
			// direction; a center 25 units out moves to 10.
			enemyCenter *= (1 / centerDist) * Mathf.Min(centerDist, 10f);

			//check if all enemies managed to joined in center
			float maxDist = 0;
			foreach (Artifact artifact in enemies)
			{
				Vector3 dist = artifact.transform.position - enemyCenter;
				// Squared distances, compared against 3 squared below.
				maxDist = Mathf.Max(maxDist, dist.sqrMagnitude);
			}

			readyForNextLevelTime += Time.deltaTime;
			if (maxDist < Mathf.Pow(3, 2) && readyForNextLevelTime > 1f)
			{
				//destroy all enemies
				readyForNextLevelTime = 0f;

				// Iterates backward because Kill removes entries from enemies.
				for (int i = enemies.Count - 1; i >= 0; i--)
				{
					Kill(enemies[i]);
				}
				// For example, merging 5 enemies adds 4 here, and the spawned parent adds 1
				// through enemies.Count, so currentScore is unchanged at the moment of the merge.
				levelScore += numLevelObjects - 1;
				level++;

				//spawn their parent
				Artifact artifactParent = Spawn (enemyCenter, ArtifactType.Enemy);
				// Pushes the merged enemy away from the player pivot.
				artifactParent.GetComponent<Rigidbody>().AddForce((artifactParent.transform.position - Game.player.pivot.position).normalized * 280f);
				AudioSource.PlayClipAtPoint (Assets.sound.join, enemyCenter);

				//flash background
				Game.cameraController.Flash(Game.logic.enemyColor);
			}
		}
		else
		{
			alertAudio.volume = 0f;
		}

	}

	public bool gameStarted { get; private set; }

	public void StartGame ()
	{
		gameStarted = true;
		Game.player.splitter.Activate();

		float angle = Random.Range  (0, Mathf.PI * 2f);
		Vector3 pos = new Vector3 (Mathf.Cos (angle), Mathf.Sin (angle), 0);
		// Places the first enemy 2 units beyond the attractor's scale, in a random direction.
		Artifact artifact = Game.logic.Spawn (pos * (Game.player.attractor.transform.localScale.x + 2), ArtifactType.Enemy);

		artifact.GetComponent<Rigidbody>().AddForce(pos * 400f);

	}

	public void Add (Artifact artifact)
	{
		artifacts.Add (artifact);
		if (artifact.type == ArtifactType.Enemy)
			enemies.Add (artifact);
	}

	public Artifact Spawn (Vector3 pos, ArtifactType type)
	{
		GameObject obj = Instantiate (artifactPrefab, pos, Quaternion.identity) as GameObject;
		Artifact artifact = obj.GetComponent<Artifact>();
		// Type must be set before Add, because Add uses it to decide whether the artifact joins
		// enemies.
		artifact.type = type;
		Add(artifact);
		return artifact;
	}

	public void Kill (Artifact artifact)
	{
		// Relies on type being the same as when Add ran, so that the matching list entry is
		// removed.
		if (artifact.type == ArtifactType.Enemy)
			enemies.Remove (artifact);
		artifacts.Remove (artifact);
		Destroy (artifact.gameObject);
	}

	public Mesh GetMesh(ArtifactType meshType)
	{
		switch (meshType)
		{
			case ArtifactType.Enemy: return enemyMesh;
			case ArtifactType.Energy: return energyMesh;
			case ArtifactType.Menu: return enemyMesh;
		}

		throw new UnityException("No Mesh defined");
	}

}
