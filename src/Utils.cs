using UnityEngine;

public static class Utils
{
	/// <summary>
	/// True when b lies within range of a on both x and z (a square; height is ignored).
	/// </summary>
	public static bool IsQuadRangeLow(Vector3 a, Vector3 b, float range)
	{
		return Mathf.Abs(a.x - b.x) <= range && Mathf.Abs(a.z - b.z) <= range;
	}

	/// <summary>
	/// True when the distance from a to b is at most range.
	/// </summary>
	public static bool IsRangeLow(Vector3 a, Vector3 b, float range)
	{
		return (a - b).sqrMagnitude <= range * range;
	}
}
