using System.Collections;
using UnityEngine;

/// <summary>
/// Fades its material in from transparent to the material's own colour each time the object is
/// activated.
/// </summary>
public class ColorFade : MonoBehaviour {

	public float fadeDuration = 0.5f;

	private Material material;
	private Color color;

	void Awake () {
		material = GetComponent<Renderer>().material;
		color = material.color;
	}

	void OnEnable () {
		StartCoroutine(FadeIn());
	}

	private IEnumerator FadeIn () {
		Color clear = new Color(color.r, color.g, color.b, 0f);
		float time = 0f;
		material.color = clear;
		while (time < fadeDuration) {
			yield return null;
			time += Time.deltaTime;
			material.color = Color.Lerp(clear, color, time / fadeDuration);
		}
		material.color = color;
	}
}
