/*
 * Plays a timed alert each time the object is enabled: it scales in while its color moves from A
 * to B, waits, then reverses both and deactivates itself. Every duration is a beat count times
 * beatTime and is set in OnEnable before each play. ScaleInOut's callbacks drive the later steps,
 * so ScaleInOut and ColorTransition must sit on the same object.
 */
using System.Collections;
using UnityEngine;

public class HUDAlertController : MonoBehaviour
{
	private ScaleInOut scaleComponent;

	private ColorTransition colorComponent;

	public float beatTime = 1f;

	public float scaleDurationInBeats = 0.25f;

	public float colorDurationInBeats = 0.2f;

	public float stayDurationInBeats = 1f;

	private void Awake()
	{
		scaleComponent = GetComponent<ScaleInOut>();
		colorComponent = GetComponent<ColorTransition>();
		scaleComponent.onScaledIn += OnScaledIn;
		scaleComponent.onScaledOut += OnScaledOut;
	}

	private void OnEnable()
	{
		scaleComponent.durationIn = scaleDurationInBeats * beatTime;
		// Going out takes half as long as coming in; with beatTime 1 and 0.25 beats, scaling in
		// lasts 0.25 s and scaling out 0.125 s.
		scaleComponent.durationOut = scaleDurationInBeats * beatTime / 2f;
		colorComponent.durationFromAToB = colorDurationInBeats * beatTime;
		colorComponent.durationFromBToA = colorDurationInBeats * beatTime / 2f;
		scaleComponent.StartScaleIn();
		colorComponent.TransitFromAToB();
	}

	private void OnScaledIn()
	{
		StartCoroutine(Stay());
	}

	private IEnumerator Stay()
	{
		float time = 0f;
		while (time < stayDurationInBeats * beatTime)
		{
			yield return null;
			time += Time.deltaTime;
		}
		scaleComponent.StartScaleOut();
		colorComponent.TransitFromBToA();
	}

	private void OnScaledOut()
	{
		base.gameObject.SetActive(false);
	}
}
