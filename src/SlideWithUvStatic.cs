/*
 * Slides a quad in from one width to the left while moving its texture offset to match, and slides
 * it further right to paint out. ReInit stores the rest position, width and material, then parks
 * the object one width left with texture offset -1. PaintIn and PaintOut both run DoPaint, which
 * raises onPaintDone at the end. A finished paint-out also restores the start material and
 * position and hides the renderer.
 */
using System;
using System.Collections;
using UnityEngine;

public class SlideWithUvStatic : MonoBehaviour
{
	public event Action onPaintDone;

	private Vector3 startPosition;

	private float width;

	private Material material;

	private Material startMaterial;

	public void ReInit()
	{
		startPosition = base.transform.localPosition;
		startMaterial = GetComponent<Renderer>().material;
		width = base.transform.localScale.x;
		base.transform.localPosition = new Vector3(startPosition.x - width, startPosition.y, startPosition.z);
		material = GetComponent<Renderer>().material;
		material.SetTextureOffset("_MainTex", new Vector2(-1f, 0f));
		GetComponent<Renderer>().enabled = true;
	}

	public void PaintIn(float duration)
	{
		base.gameObject.SetActive(true);
		StartCoroutine(DoPaint(duration, paintIn: true));
	}

	public void SetIn()
	{
		StopAllCoroutines();
		base.transform.localPosition = startPosition;
		material.SetTextureOffset("_MainTex", new Vector2(0f, 0f));
	}

	public void PaintOut(float duration)
	{
		StartCoroutine(DoPaint(duration, paintIn: false));
	}

	private IEnumerator DoPaint(float duration, bool paintIn)
	{
		float time = 0f;
		while (time < duration)
		{
			// The offset runs from 0 to 1 when painting in and from 1 to 2 when painting out; at
			// offset 1 the object sits at startPosition with texture offset 0.
			float offset = Mathf.Lerp(paintIn ? 0f : 1f, paintIn ? 1f : 2f, time / duration);
			material.SetTextureOffset("_MainTex", new Vector2(-1f + offset, 0f));
			base.transform.localPosition = new Vector3(startPosition.x - width + offset * width, startPosition.y, startPosition.z);
			yield return null;
			time += Time.deltaTime;
		}
		if (this.onPaintDone != null)
		{
			this.onPaintDone();
		}
		// This runs after the onPaintDone handlers, which therefore still see the slid-out state.
		if (!paintIn)
		{
			GetComponent<Renderer>().material = startMaterial;
			base.transform.localPosition = startPosition;
			GetComponent<Renderer>().enabled = false;
		}
	}
}
