using UnityEngine;

/// <summary>
/// Eased interpolation between two values; t is clamped to 0..1.
/// </summary>
public static class Interpolation
{
	// Eases in and out.
	public static float Hermite (float start, float end, float t)
	{
		t = Mathf.Clamp01(t);
		return Mathf.Lerp(start, end, t * t * (3f - 2f * t));
	}

	// Eases out along a quarter sine.
	public static float Sinerp (float start, float end, float t)
	{
		return Mathf.Lerp(start, end, Mathf.Sin(Mathf.Clamp01(t) * Mathf.PI * 0.5f));
	}
}
