using UnityEngine;

/// <summary>
/// The enemy's idle bob around the local position it has when enabled. Disabling it (while the
/// enemy falls) stops the bob and puts the object back there.
/// </summary>
public class EnemyMove : MonoBehaviour {

	public float amplitude = 0.1f;
	public float period = 2f;

	private Vector3 startPosition;
	private float time;

	void OnEnable () {
		startPosition = transform.localPosition;
		time = 0f;
	}

	void OnDisable () {
		transform.localPosition = startPosition;
	}

	void Update () {
		time += Time.deltaTime;
		transform.localPosition = startPosition + Vector3.up * Mathf.Sin(time * 2f * Mathf.PI / period) * amplitude;
	}
}
