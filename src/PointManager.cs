using System;
using UnityEngine;

/// <summary>
/// The round's score: points for each finished item by its rating, a multiplier that grows with
/// successes in a row, the longest such run, and the rating of the current wave.
/// </summary>
public class PointManager : MonoBehaviour {

	/// <summary>
	/// From worst to best; an item's rating is the share of its lifetime left when it was done.
	/// </summary>
	public enum Rating {
		Slow,
		Okay,
		Good,
		Great,
		Perfect
	}

	public static event Action<int, int, Rating> onPointsChange;
	public static event Action<int, int> onMultiplierChanged;

	public int pointsPerSegment = 10;
	// HUDMultiplierUpdater shows five step markers.
	public int stepsPerMultiplier = 5;

	private int points;
	private int multiplier = 1;
	private int multiplierSteps;
	private int comboChain;
	private int highComboChain;
	private int waveRatingSum;
	private int waveRatedItems;

	public static PointManager Get () {
		return SbManagerProvider.Get<PointManager>();
	}

	public void ResetLevel () {
		points = 0;
		highComboChain = 0;
		ResetMultiplier(false);
	}

	public void ResetWave () {
		waveRatingSum = 0;
		waveRatedItems = 0;
	}

	/// <summary>
	/// Back to multiplier 1 with no steps; unless keepComboChain, the run of successes ends too.
	/// </summary>
	public void ResetMultiplier (bool keepComboChain) {
		multiplier = 1;
		multiplierSteps = 0;
		if (!keepComboChain) {
			comboChain = 0;
		}
		if (onMultiplierChanged != null) {
			onMultiplierChanged(multiplier, multiplierSteps);
		}
	}

	/// <summary>
	/// Counts one more success in a row; every stepsPerMultiplier steps raise the multiplier by one
	/// and start the steps again.
	/// </summary>
	public void AddMultiplierStep () {
		comboChain++;
		highComboChain = Mathf.Max(highComboChain, comboChain);
		multiplierSteps++;
		if (multiplierSteps >= stepsPerMultiplier) {
			multiplier++;
			multiplierSteps = 0;
		}
		if (onMultiplierChanged != null) {
			onMultiplierChanged(multiplier, multiplierSteps);
		}
	}

	/// <summary>
	/// Rates the item by the share of its lifetime used (under a fifth is Perfect, all of it or
	/// more is Slow), adds pointsPerSegment per segment times (rating + 1) times the multiplier,
	/// and returns the points added.
	/// </summary>
	public int GetAndAddPointsForMovelet (float lifetime, float timeTaken, int segments) {
		int ratingCount = (int)Rating.Perfect + 1;
		Rating rating = (Rating)Mathf.Clamp(Mathf.FloorToInt((1f - timeTaken / lifetime) * ratingCount), 0, ratingCount - 1);
		int change = pointsPerSegment * segments * ((int)rating + 1) * multiplier;
		points += change;
		waveRatingSum += (int)rating;
		waveRatedItems++;
		if (onPointsChange != null) {
			onPointsChange(points, change, rating);
		}
		return change;
	}

	public int GetPoints () {
		return points;
	}

	public int GetHighComboChain () {
		return highComboChain;
	}

	/// <summary>
	/// The rounded average rating of the wave's items (Slow before any), from the strings file;
	/// read once a wave has ended, it starts the next wave's tally.
	/// </summary>
	public string GetLocalizedNameForCurrentWaveRating () {
		Rating rating = Rating.Slow;
		if (waveRatedItems > 0) {
			rating = (Rating)Mathf.RoundToInt((float)waveRatingSum / waveRatedItems);
		}
		ResetWave();
		return Localizer.Get("WAVE_RATING_" + rating.ToString().ToUpper(), true);
	}
}
