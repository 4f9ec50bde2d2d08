/*
 * Spawns one copy of the prefab at start, parented to the main camera one unit in front of it.
 */
using UnityEngine;

public class TestSpawning : MonoBehaviour {

	public GameObject touchletAnchorPrefab;
	private bool toggle = false;

	void Start () {
		Spawn ();
	}

	private void Spawn () {
		GameObject go = Instantiate(touchletAnchorPrefab);
		go.transform.parent = Camera.main.transform;
		go.transform.localPosition = Vector3.forward;

		toggle = !toggle;
	}
}
