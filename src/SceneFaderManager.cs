using System.Collections;
using UnityEngine;

/// <summary>
/// Fades the screen to black before a scene load and in from black after it, with a black plane
/// of its own in front of the main camera.
/// </summary>
public class SceneFaderManager : MonoBehaviour {

	public float fadeDuration = 0.5f;

	private bool transitionNeeded;
	private GameObject plane;
	private Material planeMaterial;

	public static SceneFaderManager Get () {
		return SbManagerProvider.Get<SceneFaderManager>();
	}

	public void FadeToLevel (string level) {
		transitionNeeded = true;
		StopAllCoroutines();
		StartCoroutine(FadeOutAndLoad(level));
	}

	/// <summary>
	/// The next loaded scene fades in from black, for a screen that was darkened some other way.
	/// </summary>
	public void ForceTransitionNeeded () {
		transitionNeeded = true;
	}

	void OnLevelWasLoaded (int level) {
		if (transitionNeeded) {
			transitionNeeded = false;
			StopAllCoroutines();
			StartCoroutine(FadeIn());
		}
	}

	private IEnumerator FadeOutAndLoad (string level) {
		yield return StartCoroutine(Fade(1f));
		Application.LoadLevel(level);
	}

	private IEnumerator FadeIn () {
		yield return StartCoroutine(Fade(0f));
		Destroy(plane);
	}

	private IEnumerator Fade (float alpha) {
		// The plane is a child of the camera, so it goes with the scene and is made again.
		if (plane == null) {
			MakePlane(1f - alpha);
		}
		Color from = planeMaterial.color;
		Color to = new Color(0f, 0f, 0f, alpha);
		float time = 0f;
		while (time < fadeDuration) {
			yield return null;
			time += Time.deltaTime;
			planeMaterial.color = Color.Lerp(from, to, time / fadeDuration);
		}
		planeMaterial.color = to;
	}

	private void MakePlane (float alpha) {
		Camera camera = Camera.main;
		plane = new GameObject("SceneFaderPlane");
		plane.transform.SetParent(camera.transform, false);
		plane.transform.localPosition = Vector3.forward * (camera.nearClipPlane + 0.01f);
		planeMaterial = plane.AddComponent<MeshRenderer>().material;
		planeMaterial.color = new Color(0f, 0f, 0f, alpha);
		plane.AddComponent<ScalePlaneToScreen>();
	}
}
