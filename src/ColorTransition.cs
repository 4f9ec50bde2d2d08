using System.Collections;
using UnityEngine;

/// <summary>
/// Fades the colour of its TextMesh, or else of its renderer's material, between colorA and colorB.
/// The object shows colorA until the first transit or SetToB.
/// </summary>
public class ColorTransition : AbstractTransitionSequence {

	public Color colorA = new Color(1f, 1f, 1f, 0f);
	public Color colorB = Color.white;
	public float durationFromAToB = 0.5f;
	public float durationFromBToA = 0.5f;

	private bool colorSet;

	void Awake () {
		// Another component may already have started a transit from its own OnEnable.
		if (!colorSet) {
			SetColor(colorA);
		}
	}

	public override void TransitFromAToB () {
		Transit(colorA, colorB, durationFromAToB);
	}

	public override void TransitFromBToA () {
		Transit(colorB, colorA, durationFromBToA);
	}

	public void SetToB () {
		StopAllCoroutines();
		SetColor(colorB);
	}

	// A new transit replaces a running one.
	private void Transit (Color from, Color to, float duration) {
		StopAllCoroutines();
		SetColor(from);
		StartCoroutine(Fade(from, to, duration));
	}

	private IEnumerator Fade (Color from, Color to, float duration) {
		float time = 0f;
		while (time < duration) {
			yield return null;
			time += Time.deltaTime;
			SetColor(Color.Lerp(from, to, time / duration));
		}
		SetColor(to);
	}

	// A TextMesh object also has a MeshRenderer; its text is coloured through TextMesh.color.
	private void SetColor (Color color) {
		colorSet = true;
		TextMesh textMesh = GetComponent<TextMesh>();
		if (textMesh != null) {
			textMesh.color = color;
		} else {
			GetComponent<Renderer>().material.color = color;
		}
	}
}
