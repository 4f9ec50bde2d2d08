using UnityEngine;

/// <summary>
/// Shakes the camera's local position, leaving its rotation alone, until the shake has decayed.
/// </summary>
public class CameraShake : MonoBehaviour {

	/// <summary>
	/// The largest offset in world units per unit of intensity.
	/// </summary>
	public float amplitude = 0.1f;

	private float intensity;
	private float decay;
	private Vector3 restPosition;

	/// <summary>
	/// intensity falls by decay each frame. Without overrideStronger a weaker shake leaves a
	/// stronger running one alone.
	/// </summary>
	public void Shake (float intensity, float decay, bool overrideStronger) {
		if (!overrideStronger && intensity < this.intensity) {
			return;
		}
		if (this.intensity <= 0f) {
			restPosition = transform.localPosition;
		}
		this.intensity = intensity;
		this.decay = decay;
	}

	void Update () {
		if (intensity <= 0f) {
			return;
		}
		intensity -= decay;
		if (intensity <= 0f) {
			transform.localPosition = restPosition;
		} else {
			Vector3 offset = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f);
			transform.localPosition = restPosition + offset * intensity * amplitude;
		}
	}
}
