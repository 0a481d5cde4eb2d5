/*
 * Each time the object is enabled, its scale pops toward 1.5 for 0.1 seconds and then eases back
 * to 1, with Update lerping the scale toward the current target.
 */
using UnityEngine;
using System.Collections;

public class MenuScene : MonoBehaviour
{
	private void OnEnable()
	{
		ExplodeStart();
	}

	public void ExplodeStart ()
	{
		// Restarting ensures that a repeated trigger begins the pop again instead of overlapping
		// it.
		StopAllCoroutines();
		StartCoroutine(ExplodeStartC());
	}

	private float startSceneTargetSize;

	private IEnumerator ExplodeStartC()
	{
		startSceneTargetSize = 1.5f;
		yield return new WaitForSeconds(0.1f);
		startSceneTargetSize = 1.0f;
	}

	private void Update ()
	{
		transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one * startSceneTargetSize, Time.deltaTime * 12);
	}
}
