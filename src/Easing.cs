using UnityEngine;

/// <summary>
/// Penner-style tweens: a value that starts at start for t = 0 and reaches start + change at
/// t = duration. t is clamped to [0, duration], as callers step slightly past the end.
/// </summary>
public class Easing : MonoBehaviour {

	public enum Type {
		LINEAR,
		IN_SIN,
		OUT_SIN,
		INOUT_SIN,
		IN_QUAD,
		OUT_QUAD
	}

	public static Easing Get () {
		return SbManagerProvider.Get<Easing>();
	}

	public float Ease (Type type, float t, float start, float change, float duration) {
		return start + change * Progress(type, Mathf.Clamp01(t / duration));
	}

	public float EaseWithEnd (Type type, float t, float start, float end, float duration) {
		return Ease(type, t, start, end - start, duration);
	}

	public Vector3 VectorTween (Type type, float t, Vector3 start, Vector3 change, float duration) {
		return start + change * Progress(type, Mathf.Clamp01(t / duration));
	}

	// The eased share of the change at p, the elapsed share of the duration (0 to 1).
	private static float Progress (Type type, float p) {
		switch (type) {
			case Type.IN_SIN:
				return 1f - Mathf.Cos(p * Mathf.PI / 2f);
			case Type.OUT_SIN:
				return Mathf.Sin(p * Mathf.PI / 2f);
			case Type.INOUT_SIN:
				return (1f - Mathf.Cos(p * Mathf.PI)) / 2f;
			case Type.IN_QUAD:
				return p * p;
			case Type.OUT_QUAD:
				return p * (2f - p);
			default:
				return p;
		}
	}
}
