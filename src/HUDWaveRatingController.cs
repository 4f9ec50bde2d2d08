/*
 * Plays the end-of-wave banner. It fills in the localized wave number and rating, paints the
 * slider in, fades both texts in, holds, then paints out, fades the texts out and raises onDone.
 * DoTimedEvents sequences these steps with beat-scaled waits. The slider's onPaintDone event is
 * used twice: first SlidingDone marks the end of painting in, then TriggerDone fires onDone. Each
 * handler unsubscribes itself, so the two never fire together.
 */
using System;
using System.Collections;
using UnityEngine;

public class HUDWaveRatingController : MonoBehaviour
{
	public SlideWithUvStatic slider;

	public ColorTransition ratingObject;

	public ColorTransition waveCounter;

	private PointManager _pointManager;

	public float paintInDurationInBeats = 1f;

	public float fadeTextAfterInBeats = 0.5f;

	public float stayMovelessInBeats = 1f;

	public float removeTextAfterMovelessInBeats = 0.5f;

	public float paintOutDurationInBeats = 1f;

	public float textFadeTimeMultiplier = 0.25f;

	private bool sliding;

	private PointManager pointManager
	{
		get
		{
			if (_pointManager == null)
			{
				_pointManager = PointManager.Get();
			}
			return _pointManager;
		}
	}

	public event Action onDone;

	public void ShowWaveResults(int waveNumber, float beatTime)
	{
		waveCounter.durationFromAToB = beatTime * textFadeTimeMultiplier;
		// Text fades take the same time in both directions; for example, beatTime 0.5 with
		// multiplier 0.25 gives 0.125 s.
		waveCounter.durationFromBToA = waveCounter.durationFromAToB;
		ratingObject.durationFromAToB = beatTime * textFadeTimeMultiplier;
		ratingObject.durationFromBToA = ratingObject.durationFromAToB;
		TextMesh waveCounterMesh = waveCounter.GetComponent<TextMesh>();
		if (waveCounterMesh != null)
		{
			Localizer.SetReplacement("waveNumber", waveNumber.ToString());
			waveCounterMesh.text = Localizer.Get("GAME_WAVE_COUNTER", true);
		}
		TextMesh ratingMesh = ratingObject.GetComponent<TextMesh>();
		if (ratingMesh != null)
		{
			ratingMesh.text = pointManager.GetLocalizedNameForCurrentWaveRating();
		}
		base.gameObject.SetActive(true);
		slider.ReInit();
		StartCoroutine(DoTimedEvents(beatTime));
	}

	private void SlidingDone()
	{
		sliding = false;
		slider.onPaintDone -= SlidingDone;
	}

	private void TriggerDone()
	{
		slider.onPaintDone -= TriggerDone;
		if (this.onDone != null)
		{
			this.onDone();
		}
	}

	private IEnumerator DoTimedEvents(float beatTime)
	{
		sliding = true;
		slider.onPaintDone += SlidingDone;
		slider.PaintIn(paintInDurationInBeats * beatTime);
		SoundManager.PlaySfx("game_wave_rating");
		yield return new WaitForSeconds(fadeTextAfterInBeats * beatTime);
		ratingObject.TransitFromAToB();
		waveCounter.TransitFromAToB();
		// Waits for the paint-in to end, even if it lasts longer than the text fade delay.
		while (sliding)
		{
			yield return null;
		}
		yield return new WaitForSeconds(stayMovelessInBeats * beatTime);
		// This is subscribed only now, so the end of the paint-in cannot trigger onDone.
		slider.onPaintDone += TriggerDone;
		slider.PaintOut(paintOutDurationInBeats * beatTime);
		SoundManager.PlaySfx("game_wave_rating");
		// The texts start fading out partway through the paint-out, while onDone fires only when
		// painting out ends.
		yield return new WaitForSeconds(removeTextAfterMovelessInBeats * beatTime);
		ratingObject.TransitFromBToA();
		waveCounter.TransitFromBToA();
	}
}
