using UnityEngine;

/// <summary>
/// Draws an arrow with Gizmos in the current Gizmos.color: a shaft and two head lines at its tip.
/// </summary>
public static class DrawArrow
{
	public static void ForGizmo(Vector3 pos, Vector3 direction, float arrowHeadLength, float arrowHeadAngle)
	{
		Gizmos.DrawRay(pos, direction);

		// the head lines turn the reversed direction to either side about the up axis
		Vector3 back = -direction.normalized;
		float sin = Mathf.Sin(arrowHeadAngle * Mathf.Deg2Rad);
		float cos = Mathf.Cos(arrowHeadAngle * Mathf.Deg2Rad);
		Vector3 right = new Vector3(back.x * cos + back.z * sin, back.y, back.z * cos - back.x * sin);
		Vector3 left = new Vector3(back.x * cos - back.z * sin, back.y, back.z * cos + back.x * sin);
		Gizmos.DrawRay(pos + direction, right * arrowHeadLength);
		Gizmos.DrawRay(pos + direction, left * arrowHeadLength);
	}
}
