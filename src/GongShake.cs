using System.Collections;
using UnityEngine;

/// <summary>
/// Sways the gong sideways for a moment, fading out, and puts it back where it rests.
/// </summary>
public class GongShake : MonoBehaviour {

	public float duration = 0.6f;
	public float amplitude = 0.05f;
	public float swaysPerSecond = 8f;

	private Vector3 restPosition;

	void Awake () {
		restPosition = transform.localPosition;
	}

	public void Shake () {
		StopAllCoroutines();
		StartCoroutine(Sway());
	}

	private IEnumerator Sway () {
		float time = 0f;
		while (time < duration) {
			float offset = Mathf.Sin(time * swaysPerSecond * 2f * Mathf.PI) * amplitude * (1f - time / duration);
			transform.localPosition = restPosition + Vector3.right * offset;
			yield return null;
			time += Time.deltaTime;
		}
		transform.localPosition = restPosition;
	}
}
