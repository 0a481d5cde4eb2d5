/*
 * Implements the player's one-shot blast. While the splitter is ready, a click during play calls
 * Activate, which plays a sound, starts a split coroutine for each enemy, spawns one energy pickup
 * and runs Explosion. Explosion grows the sprite and fades it out over explosionTime. Each split
 * coroutine waits until the growing blast reaches its enemy, then spawns a copy if the enemy count
 * is below numLevelObjects, and pushes the enemy and any copy away. Collecting energy calls
 * SetReady, which allows the next blast.
 */
using UnityEngine;
using System.Collections;

public class PlayerSplitter: MonoBehaviour
{
	public Player player;
	private float scale;

	private float readyValue = 0.1f;

	private float explosionValue = 0.0f;
	private float explosionTime = 0.68f;
	private bool exploding = false;
	private bool ready = true;

	private SpriteRenderer spriteRenderer;

	private void Start()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
		// The authored scale becomes the full blast radius; the sprite starts hidden.
		scale = transform.localScale.x;
		transform.localScale = Vector3.zero;
	}

	private void Update()
	{
		if (!(Game.gui.fsm.currentState is IngameState)) return;

		if (Input.GetMouseButtonDown(0))
		{
			Activate();
		}

		float newScale;
		if (ready)
		{
			// The ready state takes precedence and shows a small marker at 10% of the full size.
			newScale = readyValue * scale;
		}
		else if (exploding)
		{
			newScale = (readyValue + explosionValue) * scale;
		}
		else
		{
			// Hidden between the end of a blast and the next recharge.
			newScale = 0;
		}

		transform.localScale = Vector3.one * newScale;
	}

	public void Activate ()
	{
		if (!ready) return;
		AudioSource.PlayClipAtPoint (Assets.sound.explosion, player.pivot.position);
		Split ();
		SpawnEnergy();
		ready = false;
		Game.cameraController.Flash();
		StartCoroutine(Explosion());
	}

	private void Split()
	{
		//split splittable
		foreach (Artifact artifact in Game.logic.enemies)
		{
			// The initial splitPos of 1 always makes the coroutine yield before spawning, so
			// enemies is not changed while this loop runs.
			StartCoroutine(SplitCoroutine(artifact));
		}
	}

	private IEnumerator SplitCoroutine (Artifact artifact)
	{
		//wait until explosion is in range
		float splitPos = 1f; 
		// splitPos is the distance in units of scale; with scale 10, an enemy 6 units away gives
		// 0.6 and splits once explosionValue passes 0.5.
		while (readyValue + explosionValue < splitPos) 
		{
			if (!artifact) yield break;
			Vector3 dist = artifact.transform.position - this.transform.position;
			splitPos = dist.magnitude / scale;
			yield return 0;
		}
		
		//spawn fragment
		if (!artifact) yield break;

		// Caps the enemy count at the level's limit; beyond it, the enemy is only pushed.
		if (Game.logic.enemies.Count < Game.logic.numLevelObjects)
		{
			Vector3 dist = artifact.transform.position - this.transform.position;
			// The copy appears 10% farther out along the same direction, flattened to z = 0.
			Vector3 pos = this.transform.position + dist * 1.1f;
			pos.z = 0f;

			Artifact splitArtifact = Game.logic.Spawn (pos, ArtifactType.Enemy);
			splitArtifact.transform.localScale = artifact.transform.localScale;

			AudioSource.PlayClipAtPoint (Assets.sound.split, pos);

			// VelocityChange ignores mass, and the blast radius equals the full scale.
			splitArtifact.GetComponent<Rigidbody>().AddExplosionForce(20f, transform.position, this.scale, 0, ForceMode.VelocityChange);

		}
		
		artifact.GetComponent<Rigidbody>().AddExplosionForce(20f, transform.position, this.scale, 0, ForceMode.VelocityChange);
	}

	private void SpawnEnergy()
	{
		float angle = Random.Range(0, Mathf.PI * 2f);
		Vector3 pos = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0);

		//spawn
		Vector3 spawnPos = this.transform.position + pos * 5;
		spawnPos.z = 0;
		Artifact artifact = Game.logic.Spawn(spawnPos, ArtifactType.Energy);
		artifact.GetComponent<Rigidbody>().AddForce(pos * 700);
		artifact.transform.localScale = Vector3.one * 0.7f;
	}

	IEnumerator Explosion()
	{
		exploding = true;
		explosionValue = 0f;

		float lerp = 0;

		Color col = spriteRenderer.color;
		while (lerp < 1f)
		{
			lerp += Time.deltaTime / explosionTime;
			// Sinerp eases the growth, and alpha falls as the blast grows.
			explosionValue = Interpolation.Sinerp(0f, 1f, lerp);
			col.a = Mathf.Clamp01(1 - explosionValue);

			spriteRenderer.color = col;

			yield return 0;
		}



		//explosion finished
		exploding = false;
		explosionValue = 0f;
		col.a = 1f;

		transform.localScale = Vector3.zero;
		spriteRenderer.color = col;

		// This also stops every pending split coroutine whose enemy the blast never reached.
		StopAllCoroutines();
	}

	public void SetReady()
	{
		AudioSource.PlayClipAtPoint(Assets.sound.power, Vector3.zero);

		ready = true;
	}

}
