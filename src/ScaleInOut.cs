using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Scales the object in from zero to its own scale and out to zero again, raising an event when
/// each ends.
/// </summary>
public class ScaleInOut : MonoBehaviour {

	public float durationIn = 0.25f;
	public float durationOut = 0.25f;

	public event Action onScaledIn;
	public event Action onScaledOut;

	// Taken at the first scale and serialized, so a copy made while this one is half scaled
	// still grows to the full scale.
	[SerializeField]
	private Vector3 fullScale;
	[SerializeField]
	private bool fullScaleTaken;

	public void StartScaleIn () {
		TakeFullScale();
		StopAllCoroutines();
		StartCoroutine(Scale(Vector3.zero, fullScale, durationIn, Easing.Type.OUT_QUAD, true));
	}

	public void StartScaleOut () {
		TakeFullScale();
		StopAllCoroutines();
		StartCoroutine(Scale(transform.localScale, Vector3.zero, durationOut, Easing.Type.IN_QUAD, false));
	}

	private void TakeFullScale () {
		if (!fullScaleTaken) {
			fullScale = transform.localScale;
			fullScaleTaken = true;
		}
	}

	private IEnumerator Scale (Vector3 from, Vector3 to, float duration, Easing.Type type, bool scalingIn) {
		Easing easing = Easing.Get();
		float time = 0f;
		transform.localScale = from;
		while (time < duration) {
			yield return null;
			time += Time.deltaTime;
			transform.localScale = easing.VectorTween(type, time, from, to - from, duration);
		}
		transform.localScale = to;
		Action ended = scalingIn ? onScaledIn : onScaledOut;
		if (ended != null) {
			ended();
		}
	}
}
