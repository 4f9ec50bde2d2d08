/*
 * Tests of the social-service layer. Each test drives login state, achievement increments, score
 * submission or the HUD timer through the singletons, then reads the text the engine printed to
 * the output captured by EngineTest. Printed returns everything written so far, so a Contains
 * check also matches lines from earlier in the same test. Lines narrows that text to the lines
 * with a given prefix, so a test can count reports and not only find them. The base class gives
 * every test a new engine world and an empty PlayerPrefs file.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GameServicesTests : EngineTest {

	private string Printed() {
		return output.ToString();
	}

	[Fact]
	public void HudTimerUnlocksTheTimeAchievements() {
		GameServiceManager.Get().Login();
		HUDUpdater hud = new GameObject("HUD").AddComponent<HUDUpdater>();
		hud.enemyHealthMesh = new GameObject("health").AddComponent<TextMesh>();
		hud.timerMesh = new GameObject("timer").AddComponent<TextMesh>();
		hud.timerRunning = true;
		// One frame of 299 s leaves the timer under the 300 s that the five-minute achievement
		// needs.
		Engine.Step(299f);
		Assert.DoesNotContain("5mins", Printed());
		Engine.Step(2f);
		Engine.Step(1f);
		// Two frames past the 300 s mark still give exactly one report, so crossing the threshold
		// unlocks the achievement once and not on every frame after it.
		Assert.Single(Lines("Social: achievement 5mins 100%"));
		Assert.DoesNotContain("10mins", Printed());
	}

	[Fact]
	public void IncrementReportsTheStepsAsPercentOfTheTotalInTheName() {
		AchievementManager achievements = AchievementManager.Get();
		// Steps made while logged out are kept and count in the next report.
		achievements.Increment("10games", 1);
		// While logged out, an increment prints nothing at all.
		Assert.Equal("", Printed());
		GameServiceManager.Get().Login();
		achievements.Increment("10games", 1);
		achievements.Increment("5000lives", 7);
		achievements.Increment("50lives", 7);
		achievements.Increment("50lives", 60);
		// The step taken while logged out counts: 1 + 1 = 2 of the 10 in the name gives 20%.
		Assert.Contains("Social: achievement 10games 20%", Printed());
		// 7 steps of 5000 are 0.14%, so small fractions are reported without being rounded to
		// zero.
		Assert.Contains("Social: achievement 5000lives 0.14%", Printed());
		Assert.Contains("Social: achievement 50lives 14%", Printed());
		// Beyond the total it stays complete.
		Assert.Contains("Social: achievement 50lives 100%", Printed());
		// The running count is stored in PlayerPrefs under the achievement's id, and this is the
		// count the percentages are worked from.
		Assert.Equal(2, PlayerPrefs.GetInt("achievementSteps_10games"));
	}

	[Fact]
	public void ScoresAreSubmittedOnlyWhileLoggedIn() {
		GameServiceManager services = GameServiceManager.Get();
		LeaderboardManager leaderboards = LeaderboardManager.Get();
		leaderboards.SubmitScore("points", 100);
		services.Login();
		leaderboards.SubmitScore("points", 120);
		services.Logout();
		leaderboards.SubmitScore("kills", 3);
		// Only the 120 sent while logged in printed a score line; the 100 sent before login and
		// the 3 sent after logout printed none.
		Assert.Single(Lines("Social: score"));
		services.openHighscores();
		Assert.Contains("Social: leaderboards [points 120]", Printed());
	}

	[Fact]
	public void LoginChangeRaisesTheEventAndAchievementsOpenOnlyWhenLoggedIn() {
		GameServiceManager services = GameServiceManager.Get();
		List<bool> changes = new List<bool>();
		System.Action<bool> listener = changes.Add;
		GameServiceManager.onLoginChange += listener;
		try {
			// Before login, opening achievements fails and returns false.
			Assert.False(services.openAchievements());
			services.Login();
			Assert.True(services.loggedIn);
			Assert.Contains("Social: signed in as", Printed());
			Assert.DoesNotContain("Social: achievements", Printed());
			Assert.True(services.openAchievements());
			Assert.Contains("Social: achievements", Printed());
			services.Logout();
			Assert.False(services.loggedIn);
			Assert.False(services.openAchievements());
			// The event fired once for each change of state: true on login, false on logout.
			Assert.Equal(new[] { true, false }, changes);
		} finally {
			GameServiceManager.onLoginChange -= listener;
		}
	}

	/// <summary>
	/// Each line is trimmed before the prefix test, so leading spaces or a trailing carriage return
	/// do not stop a match; the line is yielded untrimmed.
	/// </summary>
	private IEnumerable<string> Lines(string start) {
		foreach (string line in Printed().Split('\n')) {
			if (line.Trim().StartsWith(start)) {
				yield return line;
			}
		}
	}
}
