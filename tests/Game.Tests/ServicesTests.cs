/*
 * Exercises the game's service singletons directly, without built scenes: the four top-five lists
 * and saved settings in PlayerStateManager, the Localizer's placeholder filling, the switchable
 * sound and music managers, and two menu panels fed from saved records. Panels are assembled by
 * hand: Link creates a child for each public object field the way a scene would wire it, and Tap
 * delivers a touch split over two frames. Persistence is checked by resetting the engine while
 * keeping the PlayerPrefs file, then reading the same managers again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ServicesTests : EngineTest {

	/// <summary>
	/// Reduces a list to its values, best first, for comparison with plain arrays.
	/// </summary>
	private static int[] Values(List<HighScoreEntry> entries) {
		return entries.Select(entry => entry.value).ToArray();
	}

	[Fact]
	public void EachTopListPlacesValuesBestFirstAndKeepsFive() {
		PlayerStateManager state = PlayerStateManager.Get();
		// Each setter returns the 1-based place the value took, or 0 when it stayed out; setters
		// and getters pair up by index.
		Func<int, int>[] sets = { state.SetMaxEnemies, state.SetMaxScore, state.SetMaxStreak, state.SetMaxTime };
		Func<List<HighScoreEntry>>[] lists = { state.GetEnemyHighscore, state.GetScoreHighscore, state.GetStreakHighscore, state.GetTimeHighscore };
		Assert.Equal(0, state.maxScore);
		for (int i = 0; i < sets.Length; i++) {
			Assert.Empty(lists[i]());
			// Zero never gets in, not even into an empty list.
			Assert.Equal(0, sets[i](0));
			Assert.Equal(1, sets[i](50));
			Assert.Equal(2, sets[i](30));
			// A tie goes below the older entry, so equalling the record is no new record.
			Assert.Equal(2, sets[i](50));
			Assert.Equal(1, sets[i](80));
			// The list so far is 80, 50, 50, 30, so 10 goes last as the fifth entry.
			Assert.Equal(5, sets[i](10));
			// Full: a value that beats none of the five stays out.
			Assert.Equal(0, sets[i](10));
			// 40 beats 30, takes fourth place and pushes the 10 out.
			Assert.Equal(4, sets[i](40));
			Assert.Equal(new[] { 80, 50, 50, 40, 30 }, Values(lists[i]()));
		}
		// The score and enemy lists also update their max fields.
		Assert.Equal(80, state.maxScore);
		Assert.Equal(80, state.maxEnemies);
	}

	[Fact]
	public void SettingsAndRecordsSurviveARestart() {
		PlayerStateManager state = PlayerStateManager.Get();
		Assert.True(state.settingsSound && state.settingsMusic && state.rightHanded && state.firstPlay);
		Assert.Equal(PlayerState.GameMode.Normal, state.gameMode);
		state.settingsSound = false;
		state.settingsMusic = false;
		state.rightHanded = false;
		state.firstPlay = false;
		state.gameMode = PlayerState.GameMode.Zen;
		state.SetMaxScore(1200);
		state.SetMaxScore(900);

		string prefsFile = Engine.PlayerPrefsFile;
		Engine.Reset();
		// The prefs file path is carried over the reset so the new state reads what was saved.
		Engine.PlayerPrefsFile = prefsFile;
		state = PlayerStateManager.Get();
		Assert.False(state.settingsSound || state.settingsMusic || state.rightHanded || state.firstPlay);
		Assert.Equal(PlayerState.GameMode.Zen, state.gameMode);
		Assert.Equal(new[] { 1200, 900 }, Values(state.GetScoreHighscore()));
		// 1000 falls between 1200 and 900, so it takes second place.
		Assert.Equal(2, state.SetMaxScore(1000));
		// The sound managers start switched as saved.
		Engine.Output = output;
		// PlaySfx returns -1 because sound was saved as switched off.
		Assert.Equal(-1, SoundManager.PlaySfx("game_touchlet_hit"));
		MusicManager.PlayMusic("music_menu_loop");
		Assert.DoesNotContain("Sound:", output.ToString());
	}

	[Fact]
	public void LocalizerFillsReplacementsAndReturnsAMissingKey() {
		Localizer.SetReplacement("waveNumber", "3");
		// Passing true fills placeholders from the replacements; passing false returns the text
		// with {waveNumber} left in.
		Assert.Equal("Wave 3", Localizer.Get("GAME_WAVE_COUNTER", true));
		Assert.Equal("Wave {waveNumber}", Localizer.Get("GAME_WAVE_COUNTER", false));
		// A missing key comes back unchanged and logs a warning.
		Assert.Equal("NO_SUCH_KEY", Localizer.Get("NO_SUCH_KEY", true));
		Assert.Contains("Warning: Localizer: no text for NO_SUCH_KEY", output.ToString());

		// Every key IntroController builds has a text, with all its placeholders filled.
		Localizer.SetReplacement("pupil-text", "Sister");
		Localizer.SetReplacement("pupil-title", "Sister");
		Localizer.SetReplacement("master-title", "Mother");
		IntroController intro = new GameObject("intro").AddComponent<IntroController>();
		var variants = new[] {
			Tuple.Create("INTRO_PUPIL_TITLE_VAR{0}M", intro.numOfTitleVariants),
			Tuple.Create("INTRO_PUPIL_TITLE_VAR{0}F", intro.numOfTitleVariants),
			Tuple.Create("INTRO_MASTER_TITLE_VAR{0}M", intro.numOfTitleVariants),
			Tuple.Create("INTRO_MASTER_TITLE_VAR{0}F", intro.numOfTitleVariants),
			Tuple.Create("INTRO_MASTER_GAME_LINE1_VAR{0}", intro.numOfMasterTextLine1Variants),
			Tuple.Create("INTRO_MASTER_GAME_LINE2_VAR{0}", intro.numOfMasterTextLine2Variants),
			Tuple.Create("INTRO_PUPIL_GAME_LINE1_VAR{0}", intro.numOfPupilTextLine1Variants),
			Tuple.Create("INTRO_PUPIL_GAME_LINE2_VAR{0}", intro.numOfPupilTextLine2Variants)
		};
		foreach (var variant in variants) {
			// Variant numbers run from 1 to the count inclusive; a text equal to its key means it
			// is missing, and a leftover { means a placeholder was not replaced.
			for (int i = 1; i <= variant.Item2; i++) {
				string key = string.Format(variant.Item1, i);
				Assert.NotEqual(key, Localizer.Get(key, true));
				Assert.DoesNotContain("{", Localizer.Get(key, true));
			}
		}
	}

	[Fact]
	public void SwitchedOffSoundAndMusicPlayNothing() {
		// PlaySfx returns an id, kept here to compare with a later one.
		int slide = SoundManager.PlaySfx("game_touchlet_slide");
		MusicManager.PlayMusic("music_menu_loop");
		Assert.Contains("Sound: game_touchlet_slide", output.ToString());

		SoundManager.Get().Switch(false);
		MusicManager.Get().Switch(false);
		// Switching music off stops the tune that is already playing.
		Assert.Contains("Sound stopped: music_menu_loop", output.ToString());
		// -1 marks a sound that was not played.
		Assert.Equal(-1, SoundManager.PlaySfx("game_touchlet_hit"));
		MusicManager.PlayMusic("music_main_loop");
		Assert.DoesNotContain("game_touchlet_hit", output.ToString());

		// Back on, sounds play again; the tune waits for the next PlayMusic.
		SoundManager.Get().Switch(true);
		MusicManager.Get().Switch(true);
		// Ids keep growing, so the new sound's id is larger than the earlier slide's.
		Assert.True(SoundManager.PlaySfx("game_touchlet_hit") > slide);
		Assert.Contains("Sound: game_touchlet_hit", output.ToString());
		// music_main_loop, requested while music was off, is never printed, not even after
		// switching back on.
		Assert.DoesNotContain("music_main_loop", output.ToString());
	}

	// Links every public object field of the panel to a new child with a renderer, as the scene's
	// inspector does; texts and plain objects also fade (ColorTransition).
	private static void Link(MonoBehaviour panel) {
		// GetFields without flags returns only public fields.
		foreach (FieldInfo field in panel.GetType().GetFields()) {
			if (field.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(field.FieldType)) {
				GameObject go = new GameObject(field.Name);
				go.transform.SetParent(panel.transform);
				go.AddComponent<MeshRenderer>();
				// A GameObject field gets the child itself; a component field gets a new component
				// of the field's type on that child.
				Component part = field.FieldType == typeof(GameObject) ? null : go.AddComponent(field.FieldType);
				if (part == null || part is TextMesh) {
					go.AddComponent<ColorTransition>();
				}
				// The ?? stores the child object when no component was added.
				field.SetValue(panel, part ?? (object)go);
			}
		}
	}

	// A tap as the input manager hands it over: begun in one frame, ended in the next.
	private static void Tap(MainButton button) {
		button.OnTouch(TouchPhase.Began, Vector2.zero, new RaycastHit());
		// Stepping one frame puts the begin and the end in separate frames.
		Engine.Step();
		button.OnTouch(TouchPhase.Ended, Vector2.zero, new RaycastHit());
	}

	[Fact]
	public void HighscoreTabsShowTheSavedLists() {
		PlayerStateManager state = PlayerStateManager.Get();
		state.SetMaxScore(300);
		state.SetMaxScore(100);
		state.SetMaxEnemies(7);
		state.SetMaxTime(125);
		MenuHighscoreScreen screen = null;
		Engine.RegisterScene("Highscores", () => {
			screen = new GameObject("highscores").AddComponent<MenuHighscoreScreen>();
			Link(screen);
			// Link leaves the button ids empty, so the tab buttons get theirs here.
			screen.btnKills.buttonId = "showHighscoreKills";
			screen.btnTime.buttonId = "showHighscoreTime";
			screen.btnStreak.buttonId = "showHighscoreStreak";
		});
		Engine.LoadScene("Highscores");
		Assert.Equal("Highest score", screen.currentHighscoreHeader.text);
		// The score tab is shown first, one value per line, best first.
		Assert.Equal("300\n100\n", screen.currentHighscoreText.text);

		Tap(screen.btnKills);
		Assert.Equal("Most lives taken", screen.currentHighscoreHeader.text);
		Assert.Equal("7\n", screen.currentHighscoreText.text);
		Tap(screen.btnTime);
		Assert.Equal("125\n", screen.currentHighscoreText.text);
		Tap(screen.btnStreak);
		Assert.Equal("Longest streak", screen.currentHighscoreHeader.text);
		// No streak was recorded, so the list text is empty.
		Assert.Equal("", screen.currentHighscoreText.text);
	}

	[Fact]
	public void StatControllerRecordsTheRoundWithBadgesOnlyForNewRecords() {
		PlayerStateManager state = PlayerStateManager.Get();
		state.SetMaxEnemies(5);
		PointManager points = PointManager.Get();
		points.GetAndAddPointsForMovelet(1f, 0f, 2);
		points.AddMultiplierStep();
		points.AddMultiplierStep();
		StatController stats = null;
		// The menu scene is built anew after each round, so each round's badges start shown.
		Engine.RegisterScene("Stats", () => {
			stats = new GameObject("stats").AddComponent<StatController>();
			Link(stats);
		});
		// The round's kills and time are handed over through DataTransfer, as a finished round
		// would hand them over.
		DataTransfer.Set("enemiesKilled", 3);
		DataTransfer.Set("levelTime", 95.8f);
		Engine.LoadScene("Stats");
		Engine.Run(4f);
		// 3 kills stay below the saved 5, so only the kill badge is hidden; the score, streak and
		// time lists were empty, so each of those values is a record.
		Assert.Equal(new[] { false, true, true, true }, new[] { stats.killNewRecord.activeSelf, stats.scoreNewRecord.activeSelf, stats.streakNewRecord.activeSelf, stats.timeNewRecord.activeSelf });
		// One badge sound for each shown badge.
		Assert.Equal(3, output.ToString().Split('\n').Count(line => line.StartsWith("Sound: game_touchlet_hit")));
		Assert.Equal("3", stats.killDisplay.text);
		// 95.8 s is shown as whole seconds: 95 s is 1:35.
		Assert.Equal("1:35", stats.timeDisplay.text);

		// Equalling the records earns no badge; the round still enters the lists.
		DataTransfer.Set("enemiesKilled", 1);
		// The loader runs again, so stats now points to a new controller.
		Engine.LoadScene("Stats");
		Assert.False(stats.killNewRecord.activeSelf || stats.scoreNewRecord.activeSelf || stats.streakNewRecord.activeSelf || stats.timeNewRecord.activeSelf);
		// With one kill, the label takes its singular form.
		Assert.Equal("Life taken", stats.killKey.text);
		Assert.Equal(new[] { 5, 3, 1 }, Values(state.GetEnemyHighscore()));
		Assert.Equal(new[] { 100, 100 }, Values(state.GetScoreHighscore()));
		Assert.Equal(new[] { 2, 2 }, Values(state.GetStreakHighscore()));
		// The time list keeps whole seconds, 95 from 95.8, and the repeated round adds an equal
		// entry after the first.
		Assert.Equal(new[] { 95, 95 }, Values(state.GetTimeHighscore()));
	}
}
