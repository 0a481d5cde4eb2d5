/*
 * Fades a white sprite from opaque to transparent over 2.7 seconds, then destroys its object.
 */
using UnityEngine;
using System.Collections;

public class TrailDot : MonoBehaviour {

	private float lifeTime = 2.7f;

	private IEnumerator Start ()
	{
		SpriteRenderer sprite = GetComponent<SpriteRenderer>();

		float lerp = 0f;
		float startValue = 1f;
		float endValue = 0f;
		while (lerp < 1f)
		{
			// Scaled time is used, so the fade almost halts while the game is paused.
			lerp += Time.deltaTime / lifeTime;
			float alpha = Mathf.Lerp(startValue, endValue, lerp);
			sprite.color = new Color(1f, 1f, 1f, alpha);
			yield return 0;
		}

		Destroy(gameObject);
	}
}
