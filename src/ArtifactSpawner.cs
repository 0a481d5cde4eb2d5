/*
 * Spawns an enemy at this object's position every 3 seconds for the first 25 seconds of play time,
 * and every second after that.
 */
using UnityEngine;

public class ArtifactSpawner : MonoBehaviour
{

	public GameObject artifactPrefab;

	public float radius = 0f;

	private void Start ()
	{

	}
	
	private void Update ()
	{
		if (Time.time < 25 && Time.time - lastSpawn > 3)
		{
			lastSpawn = Time.time;
			Game.logic.Spawn (transform.position, ArtifactType.Enemy);
		}

		if (Time.time > 25 && Time.time - lastSpawn > 1)
		{
			lastSpawn = Time.time;
			Game.logic.Spawn (transform.position, ArtifactType.Enemy);
		}
	}

	private float lastSpawn;
}
