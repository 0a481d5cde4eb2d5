/*
 * Drives one physics-based game object whose kind picks its mesh, color and steering force.
 * GameLogic.Spawn sets type right after instantiation, which pulls the mesh and color from
 * Game.logic. Start then aims an initial velocity at the player. Each frame UpdateForce rewrites
 * the ConstantForce from the current kind and level, and once the game has started it drops a
 * trail dot at a fixed interval. Hard collisions play an impact sound that is louder at higher
 * relative speed.
 */
using UnityEngine;

[RequireComponent(typeof (Rigidbody))]
[RequireComponent(typeof (ConstantForce))]
public class Artifact : MonoBehaviour
{
	Color _color;
	public Color color
	{
		get { return _color; }
		private set 
		{
			_color = value;
			// Reads back through the getter, so _color must be assigned first; the material access
			// gives this renderer its own material color.
			GetComponent<Renderer>().material.color = color;
		}
	}

	public GameObject trailDotPrefab;

	ArtifactType _type;
	public float spawnTime { get; private set; }
	public ArtifactType type { 
		get
		{
			return _type;
		}
		set 
		{
		
			_type = value;
			// GetMesh throws for any kind it has no mesh for, so assigning such a type fails here.
			GetComponent<MeshFilter>().sharedMesh = Game.logic.GetMesh(type);
			if (type == ArtifactType.Enemy)
			{
				color = Game.logic.enemyColor;
			}

			if (type == ArtifactType.Menu)
			{
				// Picks a random palette index; for example, with 5 colors Random.value * 4 is
				// rounded, so the first and last colors come up half as often as the middle ones.
				color = Game.logic.randomColors[Mathf.RoundToInt(Random.value * (Game.logic.randomColors.Length - 1))];
			}
		}
	}

	private Vector3 randomPoint;
	private float randomSpeed;
	private float startDrag;
	private float nextTrailDotTime;

	private void Start()
	{
		spawnTime = Time.time;
		// The base drag is kept so that later levels add to it instead of compounding it.
		startDrag = GetComponent<Rigidbody>().drag;
		randomPoint = Random.onUnitSphere;
		// Flattening z keeps the offset in the play plane; the result is no longer unit length.
		randomPoint.z = 0f;
		randomSpeed = Random.Range(-1f, 1f);

		Vector3 velForce = (Game.player.transform.position - transform.position);
		// The starting velocity is 20% of the offset to the player, so farther spawns start
		// faster.
		GetComponent<Rigidbody>().velocity = velForce * 0.2f;
		GetComponent<Rigidbody>().AddTorque((Vector3)Random.insideUnitCircle * 200);
	}

	private void Update()
	{
		UpdateForce();
		if (Game.logic.gameStarted) UpdateTrail();
	}

	private void OnCollisionEnter(Collision collision)
	{
		float FORCE_TRESHOLD = 20f;
		 
		//collision impact sound
		float forceSqr = collision.relativeVelocity.sqrMagnitude;
		if (forceSqr > FORCE_TRESHOLD * FORCE_TRESHOLD)
		{
			float force = Mathf.Sqrt(forceSqr);
			// Maps speed above the threshold to volume; for example, a relative speed of 30 gives
			// (30 - 20) / 20 = 0.5, and 40 or more gives full volume.
			float relVelFactor = Mathf.Clamp01((force - FORCE_TRESHOLD) / 20f);
			AudioSource.PlayClipAtPoint (Assets.sound.collision, collision.contacts[0].point, relVelFactor);
		}
	}

	private void UpdateForce()
	{
		Vector3 f = Vector3.zero;
		switch (type)
		{
			case ArtifactType.Enemy:
			if (Game.logic.readyForNextLevel)
			{
				//join by moving to center of enemies
				f = GetForceToEnemyCenter() * 30f;
			}
			else
			{
				//chase player
				f = (GetForceToPlayer() * (2f + Game.logic.level * 1f));

			} break;
			case ArtifactType.Energy:
				f = (GetForceToPlayer() * (24 + Game.logic.level * 2)); break;
			case ArtifactType.Menu:
				f = (GetForceToPlayer() * 50f) + (new Vector3(Input.acceleration.x, Input.acceleration.y, 0f) * (30f + 10 * randomSpeed)) ; break;
			default: break;
		}
		
		// randomSpeed in [-1, 1] varies each artifact's force by up to ±20%.
		GetComponent<ConstantForce>().force = f * (1f + randomSpeed * 0.2f);

		if (Game.logic.level > 10)
		{
			// Past level 10, drag rises by 0.05 per level; at level 14 it is startDrag + 0.2.
			GetComponent<Rigidbody>().drag = startDrag + (Game.logic.level - 10) / 20f;
		}
	}

	private Vector3 GetForceToEnemyCenter ()
	{
		//compute vector to enemy center
		Vector3 vec = Game.logic.enemyCenter - transform.position;

		//compute vector length
		float dist = vec.magnitude;
		return (vec / dist);
	}

	private Vector3 GetForceToPlayer()
	{
		//compute vector to player attractor position
		Vector3 vec = Game.player.attractor.transform.position - transform.position;
		
		//compute vector length
		float dist = vec.magnitude;

		float maxDist = 5f;
		if (dist > maxDist)
		{
			// Beyond 5 units the artifact aims at its own point on a ring around the attractor,
			// which spreads distant artifacts apart.
			vec = Game.player.attractor.transform.position + randomPoint * maxDist - transform.position;
			dist = vec.magnitude;
		}

		return (vec / dist);
	}

	private void UpdateTrail ()
	{
		if (Time.time > nextTrailDotTime)
		{
			GameObject.Instantiate(trailDotPrefab, transform.position + Vector3.forward * 5, Quaternion.identity);
			// Limits trail output to one dot every 0.08 seconds.
			nextTrailDotTime = Time.time + 0.08f;
		}
	}

}
