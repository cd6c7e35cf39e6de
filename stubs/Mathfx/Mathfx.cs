// Stand-in for the Mathfx helper class (interpolation curves): plain implementation for running the game's scripts under .NET.
using UnityEngine;

public class Mathfx
{
	// Smooth step: eases in and out, value 0..1.
	public static float Hermite(float start, float end, float value)
	{
		return Mathf.Lerp(start, end, value * value * (3.0f - 2.0f * value));
	}

	// Eases out along a quarter sine.
	public static float Sinerp(float start, float end, float value)
	{
		return Mathf.Lerp(start, end, Mathf.Sin(value * Mathf.PI * 0.5f));
	}

	// Unclamped straight interpolation.
	public static float Lerp(float start, float end, float value)
	{
		return ((1.0f - value) * start) + (value * end);
	}

	// Quadratic ease in over distance: start + distance * (t/duration)^2, t clamped to duration.
	public static float EaseInQuad(float start, float distance, float elapsedTime, float duration)
	{
		elapsedTime = (elapsedTime > duration) ? 1.0f : elapsedTime / duration;
		return distance * elapsedTime * elapsedTime + start;
	}

	// Cubic Bezier from p0 to p3 with control points p1 and p2.
	public static Vector3 CalculateBezier(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
	{
		float u = 1.0f - t;
		float uu = u * u;
		float tt = t * t;
		Vector3 p = p0 * (uu * u);
		p += p1 * (3.0f * uu * t);
		p += p2 * (3.0f * u * tt);
		p += p3 * (tt * t);
		return p;
	}
}
