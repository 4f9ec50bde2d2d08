/*
 * Fills the end-of-game stats panel each time it is enabled: it reads the run's kills, time, score
 * and best combo, records new personal bests, unlocks and increments achievements, submits
 * leaderboard scores and writes the texts. A coroutine then reveals the values step by step, and
 * SkipAnimation or the coroutine's end calls EndAnimation to set everything to its final look.
 * While the reveal runs the close button's id is skipGameStatsAnim; EndAnimation restores
 * closeGameStats, so MenuGameController first skips, then closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StatController : MonoBehaviour {
	public TextMesh subtitle;
	public TextMesh killDisplay;
	public TextMesh scoreDisplay;
	public TextMesh streakDisplay;
	public TextMesh timeDisplay;
	public SlideWithUvStatic slider;

	public MainButton buttonCloseStats;

	public TextMesh killKey;
	public TextMesh scoreKey;
	public TextMesh streakKey;
	public TextMesh timeKey;

	public GameObject killNewRecord;
	public GameObject scoreNewRecord;
	public GameObject streakNewRecord;
	public GameObject timeNewRecord;

	public ParticleSystem killNewRecordFX;
	public ParticleSystem scoreNewRecordFX;
	public ParticleSystem streakNewRecordFX;
	public ParticleSystem timeNewRecordFX;

	private PlayerStateManager playerStateManager;

	/// <summary>
	/// Runs on every enable, so each showing records and submits the results again.
	/// </summary>
	private void OnEnable () {
		slider.ReInit();

		if(playerStateManager == null) {
			playerStateManager = PlayerStateManager.Get();
		}

		AchievementManager achievementManager = AchievementManager.Get();
		LeaderboardManager leaderboardManager = LeaderboardManager.Get();

		int enemiesKilled = DataTransfer.GetInt("enemiesKilled");
		float time = DataTransfer.GetFloat("levelTime");
		PointManager pointManager = PointManager.Get();
		int score = pointManager.GetPoints();
		int highComboChain = pointManager.GetHighComboChain();


		// New high score
		killNewRecord.SetActive(playerStateManager.SetMaxEnemies(enemiesKilled) == 1);
		scoreNewRecord.SetActive(playerStateManager.SetMaxScore(score) == 1);
		streakNewRecord.SetActive(playerStateManager.SetMaxStreak(highComboChain) == 1);
		// Time is truncated to whole seconds for the record, so 83.9 becomes 83.
		timeNewRecord.SetActive(playerStateManager.SetMaxTime((int)time) == 1);

		// Achievements
		achievementManager.Unlock("firstgame");

		achievementManager.Increment("10games",1);
		achievementManager.Increment("100games",1);

		// Each kill counts toward all three lives achievements at once.
		achievementManager.Increment("50lives",enemiesKilled);
		achievementManager.Increment("500lives",enemiesKilled);
		achievementManager.Increment("5000lives",enemiesKilled);

		// Leaderboards
		leaderboardManager.SubmitScore("kills",enemiesKilled);
		leaderboardManager.SubmitScore("points",score);
		leaderboardManager.SubmitScore("streak",highComboChain);

		killDisplay.text = enemiesKilled.ToString("N0");
        // Only exactly one kill switches to the singular label; other counts keep the label set in
        // the scene.
        if(enemiesKilled == 1) {
            killKey.text = Localizer.Get("MENU_STATS_LIVES_SINGULAR",true);
        }
		scoreDisplay.text = score.ToString("N0");
		streakDisplay.text = highComboChain.ToString("N0");

		// Minutes and two-digit seconds; 125.7 seconds gives 2:05.
		string timeString =  Mathf.FloorToInt(time / 60f).ToString() + ":" + Mathf.FloorToInt(time % 60f).ToString("00");
		timeDisplay.text = timeString;

		StartAnimation();
	}

	public void StartAnimation(){
		buttonCloseStats.buttonId = "skipGameStatsAnim";

		// Stopping first keeps a new enable from running two reveals at once.
		StopAllCoroutines();
		StartCoroutine(DoAnimation());
	}

	public void SkipAnimation(){
		StopAllCoroutines();
		EndAnimation();
	}

	/// <summary>
	/// Takes 2.5 s before the markers, 0.25 s after each kill, score or streak marker shown, then
	/// 0.5 s before EndAnimation; with no records that is 3 s.
	/// </summary>
	private IEnumerator DoAnimation(){
		yield return new WaitForSeconds(0.5f);
		subtitle.GetComponent<ColorTransition>().TransitFromAToB();

		yield return new WaitForSeconds(0.5f);
		slider.PaintIn(1f);
		SoundManager.PlaySfx("game_wave_rating");

		yield return new WaitForSeconds(0.5f);
		killKey.GetComponent<ColorTransition>().TransitFromAToB();
		killDisplay.GetComponent<ColorTransition>().TransitFromAToB();

		yield return new WaitForSeconds(0.25f);
		scoreKey.GetComponent<ColorTransition>().TransitFromAToB();
		scoreDisplay.GetComponent<ColorTransition>().TransitFromAToB();

		yield return new WaitForSeconds(0.25f);
		streakKey.GetComponent<ColorTransition>().TransitFromAToB();
		streakDisplay.GetComponent<ColorTransition>().TransitFromAToB();

		yield return new WaitForSeconds(0.25f);
		timeKey.GetComponent<ColorTransition>().TransitFromAToB();
		timeDisplay.GetComponent<ColorTransition>().TransitFromAToB();

		yield return new WaitForSeconds(0.25f);
		if (killNewRecord.activeSelf){
			killNewRecord.GetComponent<ColorTransition>().TransitFromAToB();
			killNewRecordFX.Play();
			SoundManager.PlaySfx("game_touchlet_hit");
			yield return new WaitForSeconds(0.25f);
		}

		if (scoreNewRecord.activeSelf){
			scoreNewRecord.GetComponent<ColorTransition>().TransitFromAToB();
			scoreNewRecordFX.Play();
			SoundManager.PlaySfx("game_touchlet_hit");
			yield return new WaitForSeconds(0.25f);
		}

		if (streakNewRecord.activeSelf){
			streakNewRecord.GetComponent<ColorTransition>().TransitFromAToB();
			streakNewRecordFX.Play();
			SoundManager.PlaySfx("game_touchlet_hit");
			yield return new WaitForSeconds(0.25f);
		}

		if (timeNewRecord.activeSelf){
			timeNewRecord.GetComponent<ColorTransition>().TransitFromAToB();
			timeNewRecordFX.Play();
			SoundManager.PlaySfx("game_touchlet_hit");
		}

		yield return new WaitForSeconds(0.5f);
		EndAnimation();
	}

	/// <summary>
	/// Sets each element to its final state, so the result is the same after a full reveal or
	/// mid-way; inactive markers are left alone.
	/// </summary>
	private void EndAnimation(){
		slider.SetIn();
		subtitle.GetComponent<ColorTransition>().SetToB();

		//Kills
		killKey.GetComponent<ColorTransition>().SetToB();
		killDisplay.GetComponent<ColorTransition>().SetToB();

		//Score
		scoreKey.GetComponent<ColorTransition>().SetToB();
		scoreDisplay.GetComponent<ColorTransition>().SetToB();

		//Streak
		streakKey.GetComponent<ColorTransition>().SetToB();
		streakDisplay.GetComponent<ColorTransition>().SetToB();

		//Time
		timeKey.GetComponent<ColorTransition>().SetToB();
		timeDisplay.GetComponent<ColorTransition>().SetToB();

		if (killNewRecord.activeSelf){
			killNewRecord.GetComponent<ColorTransition>().SetToB();
		}

		if (scoreNewRecord.activeSelf){
			scoreNewRecord.GetComponent<ColorTransition>().SetToB();
		}

		if (streakNewRecord.activeSelf){
			streakNewRecord.GetComponent<ColorTransition>().SetToB();
		}

		if (timeNewRecord.activeSelf){
			timeNewRecord.GetComponent<ColorTransition>().SetToB();
		}

		buttonCloseStats.buttonId = "closeGameStats";
	}
}
