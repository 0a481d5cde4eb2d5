// Stand-in for the Asset Store tweening library LeanTween: value() eases a Vector3 from one value to
// another over the frames, on unscaled time when asked.
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeInOutQuad }

public class LTDescr
{
	internal GameObject gameObject;
	internal System.Action<Vector3> onUpdate;
	internal Vector3 from, to;
	internal float time, passed;
	internal LeanTweenType ease;
	internal bool useEstimatedTime;

	public LTDescr setEase (LeanTweenType ease)
	{
		this.ease = ease;
		return this;
	}

	public LTDescr setUseEstimatedTime (bool useEstimatedTime)
	{
		this.useEstimatedTime = useEstimatedTime;
		return this;
	}
}

public class LeanTween : MonoBehaviour
{
	static readonly List<LTDescr> tweens = new List<LTDescr>();
	static LeanTween runner;

	public static LTDescr value (GameObject gameObject, System.Action<Vector3> onUpdate, Vector3 from, Vector3 to, float time)
	{
		if (!runner)
			runner = new GameObject("~LeanTween").AddComponent<LeanTween>();
		LTDescr tween = new LTDescr { gameObject = gameObject, onUpdate = onUpdate, from = from, to = to, time = time };
		tweens.Add(tween);
		return tween;
	}

	// A tween ends with its object.
	void Update ()
	{
		foreach (LTDescr tween in tweens.ToArray())
		{
			tween.passed += tween.useEstimatedTime ? Time.unscaledDeltaTime : Time.deltaTime;
			float t = Mathf.Clamp01(tween.passed / tween.time);
			if (tween.ease == LeanTweenType.easeInOutQuad)
				t = t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
			if (tween.gameObject)
				tween.onUpdate(Vector3.Lerp(tween.from, tween.to, t));
			if (!tween.gameObject || tween.passed >= tween.time)
				tweens.Remove(tween);
		}
	}
}
