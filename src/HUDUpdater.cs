/*
 * Drives the main game HUD from PointManager and GameSceneController events. It counts the point
 * total up, shows lives and breaks the heart at zero, and shows the enemy count with a particle
 * burst. It also pulses the heart on each beat while the player is vulnerable. Update runs a level
 * timer that unlocks time achievements, and the elapsed time goes to DataTransfer when the object
 * is destroyed. Both coroutines are started by name, so the count-up and the heart pulse can each
 * be restarted without stopping the other.
 */
using System.Collections;
using UnityEngine;

public class HUDUpdater : MonoBehaviour
{
	private class PointCountObject
	{
		public int startPoints;

		public int endPoints;

		public PointCountObject(int startPoints, int endPoints)
		{
			this.startPoints = startPoints;
			this.endPoints = endPoints;
		}
	}

	public GameObject heartBeat;

	public GameObject heartBeatBroken;

	public TextMesh heartCount;

	public TextMesh pointsCount;

	public Color heartBeatColor = new Color32(208, 52, 70, 255);

	/// <summary>
	/// Holds one flag per time achievement (5, 10 and 20 minutes), so each unlocks once per run.
	/// </summary>
	private bool[] timeAchievementSent = new bool[3];

	public TextMesh enemyHealthMesh;

	public ParticleSystem enemyDamageFX;

	public TextMesh timerMesh;

	public bool timerRunning;

	private float timer;

	private bool heartbeatActive;

	private Color heartStartColor;

	private PlayerStateManager playerStateManager;

	private void Start()
	{
		// Shows zero before any event arrives; this also plays the damage particles once.
		OnEnemyDeath(0);
		// The pulse tints from and back to this color, even when a beat cuts the last pulse short.
		heartStartColor = heartBeat.GetComponent<Renderer>().material.color;
		PointManager.onPointsChange += OnPointsChanged;
		GameSceneController.onLivesChanged += OnLivesChanged;
		GameSceneController.onBeat += OnBeat;
		GameSceneController.onVulnerableStateChanged += OnVulnerableStateChanged;
		GameSceneController.onEnemiesKilledChanged += OnEnemyDeath;
	}

	private void OnDestroy()
	{
		GameSceneController.onLivesChanged -= OnLivesChanged;
		PointManager.onPointsChange -= OnPointsChanged;
		GameSceneController.onBeat -= OnBeat;
		GameSceneController.onVulnerableStateChanged -= OnVulnerableStateChanged;
		GameSceneController.onEnemiesKilledChanged -= OnEnemyDeath;
		DataTransfer.Set("levelTime", timer);
	}

	private void Update()
	{
		if (timerRunning)
		{
			timer += Time.deltaTime;
			int minutes = Mathf.FloorToInt(timer / 60f);
			// For example, 125.7 s gives minutes 2 and seconds 5, shown as 2:05.
			int seconds = Mathf.FloorToInt(timer % 60f);
			string secondsText = seconds.ToString("00");
			timerMesh.text = minutes + ":" + secondsText;
			if (minutes >= 5 && !timeAchievementSent[0])
			{
				AchievementManager.Get().Unlock("5mins");
				timeAchievementSent[0] = true;
			}
			if (minutes >= 10 && !timeAchievementSent[1])
			{
				AchievementManager.Get().Unlock("10mins");
				timeAchievementSent[1] = true;
			}
			if (minutes >= 20 && !timeAchievementSent[2])
			{
				AchievementManager.Get().Unlock("20mins");
				timeAchievementSent[2] = true;
			}
		}
	}

	private void OnPointsChanged(int newPoints, int change, PointManager.Rating rating)
	{
		// A new change cuts the running count short and starts again from newPoints - change, so
		// the shown number can jump.
		StopCoroutine("CountPointsUp");
		StartCoroutine("CountPointsUp", new PointCountObject(newPoints - change, newPoints));
	}

	private IEnumerator CountPointsUp(PointCountObject pco)
	{
		int startPoints = pco.startPoints;
		int endPoints = pco.endPoints;
		float duration = 1f;
		float time = 0f;
		while (time < duration)
		{
			yield return null;
			time += Time.deltaTime;
			// Mathf.Lerp clamps its fraction, so a long last frame cannot pass endPoints.
			int points = Mathf.FloorToInt(Mathf.Lerp(startPoints, endPoints, time / duration));
			pointsCount.text = points.ToString("N0");
		}
		pointsCount.text = endPoints.ToString("N0");
	}

	private void OnLivesChanged(int newLives)
	{
		heartCount.text = newLives.ToString();
		if (newLives == 0)
		{
			// The broken heart takes over the current pulse scale.
			heartBeatBroken.transform.localScale = heartBeat.transform.localScale;
			heartBeat.SetActive(false);
			heartBeatBroken.SetActive(true);
		}
	}

	private void OnEnemyDeath(int amount)
	{
		enemyHealthMesh.text = amount.ToString("N0");
		if (enemyDamageFX != null)
		{
			enemyDamageFX.gameObject.SetActive(true);
			enemyDamageFX.Play();
		}
	}

	public void OnVulnerableStateChanged(bool isVulnerable)
	{
		heartbeatActive = isVulnerable;
	}

	private void OnBeat(int beatCount, float beatDuration)
	{
		if (heartbeatActive)
		{
			// Stops only the pulse still running; a point count-up in progress goes on.
			StopCoroutine("BeatHeart");
			StartCoroutine("BeatHeart", beatDuration);
			SoundManager.PlaySfx("game_player_heartbeat");
		}
	}

	private IEnumerator BeatHeart(float beatDuration)
	{
		// Two sine periods fit into one beat: with beatDuration 0.5, xPerSecond is 8π and the
		// phase runs from π/2 to 9π/2.
		float xPerSecond = 4f * Mathf.PI / beatDuration;
		float time = 0f;
		float scale = 1f;
		Vector3 startScale = Vector3.one;
		Color startColor = heartStartColor;
		while (time < beatDuration)
		{
			float sinParam = time * xPerSecond + Mathf.PI / 2f;
			// The pulse starts at its peak, falls and dips below rest during the first period,
			// holds at rest through the second period (2π to 4π), and swells again in the last
			// quarter period.
			if (sinParam > Mathf.PI * 2f && sinParam < Mathf.PI * 4f)
			{
				scale = 1f;
			}
			else
			{
				float sinResult = Mathf.Sin(sinParam);
				// Positive lobes grow the heart by up to 25% and negative lobes shrink it by up to
				// 12.5%, so the scale stays within 0.875 to 1.25.
				sinResult = sinResult >= 0f ? sinResult * 0.25f : sinResult * 0.125f;
				scale = 1f + sinResult;
			}
			heartBeat.transform.localScale = startScale * scale;
			// Maps scale 1 to 1.25 onto 0 to 1; shrinking gives a negative value, which Color.Lerp
			// clamps to the start color.
			float colorLerpValue = (scale - 1f) / 0.25f;
			heartBeat.GetComponent<Renderer>().material.color = Color.Lerp(startColor, heartBeatColor, colorLerpValue);
			yield return null;
			time += Time.deltaTime;
		}
		heartBeat.GetComponent<Renderer>().material.color = startColor;
		heartBeat.transform.localScale = startScale;
	}
}
