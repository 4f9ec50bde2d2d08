using UnityEngine;

public static class Helper {

	public class LineToPointData {
		public float distance;
		public Vector3 closestPoint;
	}

	/// <summary>
	/// The distance from p to the segment from a to b, and the point of the segment nearest to p.
	/// </summary>
	public static LineToPointData DistanceAndClosestPointToLine (Vector3 a, Vector3 b, Vector3 p) {
		Vector3 line = b - a;
		// The share of the way from a to b at which p is nearest, kept within the segment.
		float share = Mathf.Clamp01(Vector3.Dot(p - a, line) / line.sqrMagnitude);
		LineToPointData data = new LineToPointData();
		data.closestPoint = a + line * share;
		data.distance = Vector3.Distance(p, data.closestPoint);
		return data;
	}
}
