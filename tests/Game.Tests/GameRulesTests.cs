using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GameRulesTests : EngineTest {

	static void SetPossibilities (AbstractPossibilityBalanceManager manager, params int[] values) {
		manager.possibilities.Clear();
		foreach (int value in values) {
			var possibility = new AbstractPossibilityBalanceManager.Possibility();
			possibility.values.Add(new AbstractPossibilityBalanceManager.WeightedValue { value = value });
			manager.possibilities.Add(possibility);
		}
	}

	Camera hud;
	readonly List<PointManager.Rating> ratings = new List<PointManager.Rating>();

	void OnPoints (int points, int change, PointManager.Rating rating) {
		ratings.Add(rating);
	}

	// The HUD camera at the origin, as the game's items see it; PointManager listened to.
	void MakeHud () {
		hud = new GameObject("Hud Camera").AddComponent<Camera>();
		hud.orthographic = true;
		PointManager.Get().ResetLevel();
		PointManager.onPointsChange += OnPoints;
	}

	static T PrefabWith<T> (string name) where T : Component {
		return Engine.Prefab(name).AddComponent<T>();
	}

	// One frame with one finger at a point of the HUD's local space.
	void Touch (float x, float y, TouchPhase phase) {
		Engine.QueueTouches(new Touch { fingerId = 0, position = hud.WorldToScreenPoint(new Vector3(x, y, 5)), phase = phase });
		Engine.Step();
	}

	static Movelet MakeMoveletPrefab () {
		Movelet prefab = PrefabWith<Movelet>("Movelet");
		prefab.moverObjectPrefab = PrefabWith<TrailRenderer>("Mover");
		prefab.startPointObjectPrefab = PrefabWith<MeshRenderer>("Start").gameObject;
		prefab.lineRendererPrefab = PrefabWith<LineRenderer>("Line");
		ParticleSystem effect = PrefabWith<ParticleSystem>("Effect");
		prefab.effects.activate = prefab.effects.destroy = prefab.effects.breakOut = prefab.effects.activationStartPoint = effect;
		// Straight down, two units: a path from (0, 2) to (0, 0) that lives four beats.
		prefab.startRotations.Add(new Movelet.NextMoveRotation());
		prefab.consecutiveRotations.Add(new Movelet.NextMoveRotation());
		prefab.lineSize.min = prefab.lineSize.max = 2f;
		prefab.timeToLiveInBeatsPerSegment.Add(4);
		return prefab;
	}

	Movelet PlayMovelet (Movelet prefab, bool firstItem, List<bool> ends) {
		Movelet movelet = Movelet.FromPrefab(prefab);
		movelet.transform.parent = hud.transform;
		movelet.transform.localPosition = Vector3.zero;
		Assert.True(movelet.Init(new Vector3(0, 2, 5), new Rect(-5, 5, 10, 10), 1, 0.5f));
		movelet.onEnd += ends.Add;
		movelet.Unblock(firstItem);
		return movelet;
	}

	[Fact]
	public void MoveletSucceedsWhenTracedAndFailsByStrayingOrTimingOutUnlessFirst () {
		MakeHud();
		Movelet prefab = MakeMoveletPrefab();
		try {
			// Traced from start to end: points with a rating, and onEnd(true).
			var traced = new List<bool>();
			PlayMovelet(prefab, false, traced);
			Touch(0, 2, TouchPhase.Began);
			Touch(0, 1, TouchPhase.Moved);
			Touch(0, 0.2f, TouchPhase.Moved);
			Assert.Equal(new[] { true }, traced);
			Assert.Equal(new[] { PointManager.Rating.Perfect }, ratings);
			Assert.Equal(50, PointManager.Get().GetPoints());

			// Straying more than maxDistance from the path breaks it off.
			var strayed = new List<bool>();
			PlayMovelet(prefab, false, strayed);
			Touch(0, 2, TouchPhase.Began);
			Touch(2.5f, 1, TouchPhase.Moved);
			Assert.Equal(new[] { false }, strayed);
			Assert.Contains("too far away!", output.ToString());

			// Four beats of 0.5 s without a touch: it fails.
			var timedOut = new List<bool>();
			PlayMovelet(prefab, false, timedOut);
			Engine.Run(1.9f);
			Assert.Empty(timedOut);
			Engine.Run(0.2f);
			Assert.Equal(new[] { false }, timedOut);

			// The first item waits for its player.
			var first = new List<bool>();
			PlayMovelet(prefab, true, first);
			Engine.Run(12f);
			Assert.Empty(first);
			Touch(0, 2, TouchPhase.Began);
			Touch(0, 0.2f, TouchPhase.Moved);
			Assert.Equal(new[] { true }, first);
			Assert.Equal(2, ratings.Count);
			Assert.Empty(Engine.Exceptions);
		} finally {
			PointManager.onPointsChange -= OnPoints;
		}
	}

	[Fact]
	public void TouchletAnchorSucceedsWhenTappedAndFailsWhenTimedOutUnlessFirst () {
		MakeHud();
		TouchletAnchor prefab = PrefabWith<TouchletAnchor>("Anchor");
		prefab.gameObject.AddComponent<MeshRenderer>();
		prefab.timingCirclePrefab = PrefabWith<ParticleSystem>("Circle");
		prefab.timingCirclePrefab.duration = 2f;
		prefab.area = new Rect(1, -2, 0, 0);
		prefab.timeToLiveInBeats = 3;
		System.Func<bool, List<bool>, TouchletAnchor> play = (firstItem, ends) => {
			TouchletAnchor anchor = TouchletAnchor.FromPrefab(prefab);
			anchor.transform.parent = hud.transform;
			anchor.onEnd += ends.Add;
			anchor.Seed(0);
			anchor.Init(0.5f, true);
			Assert.Equal(prefab.colors.inactive, anchor.GetComponent<Renderer>().material.color);
			anchor.Play(firstItem);
			return anchor;
		};
		try {
			// A tap within maxDistance: points, the hit colour and sound, onEnd(true) once.
			var tapped = new List<bool>();
			TouchletAnchor anchor = play(false, tapped);
			Assert.Equal(new Vector3(1, -2, 5), anchor.transform.localPosition);
			ParticleSystem circle = anchor.GetComponentInChildren<ParticleSystem>();
			// One run of the circle lasts the three beats.
			Assert.Equal(2f / 1.5f, circle.playbackSpeed, 4);
			Assert.True(circle.isPlaying);
			Touch(3, -2, TouchPhase.Began);
			Assert.Empty(tapped);
			Touch(1.5f, -2, TouchPhase.Began);
			Touch(1, -2, TouchPhase.Began);
			Assert.Equal(new[] { true }, tapped);
			Assert.Equal(new[] { PointManager.Rating.Perfect }, ratings);
			Assert.Equal(prefab.colors.hit, anchor.GetComponent<Renderer>().material.color);
			Assert.Contains("Sound: game_touchlet_hit", output.ToString());

			// Hidden a beat later and reused by the pool; the left hand mirrors the place.
			Engine.Run(0.6f);
			Assert.False(anchor.gameObject.activeSelf);
			var timedOut = new List<bool>();
			TouchletAnchor reused = TouchletAnchor.FromPrefab(prefab);
			Assert.Same(anchor, reused);
			reused.onEnd += timedOut.Add;
			reused.Init(0.5f, false);
			Assert.Equal(new Vector3(-1, -2, 5), reused.transform.localPosition);
			reused.Play(false);
			Engine.Run(1.4f);
			Assert.Empty(timedOut);
			Engine.Run(0.2f);
			Assert.Equal(new[] { false }, timedOut);
			Assert.Equal(new[] { true }, tapped);
			Assert.Equal(prefab.colors.fail, reused.GetComponent<Renderer>().material.color);
			Assert.Contains("Sound: game_touchlet_death", output.ToString());

			// The first item never times out and shows no timing circle.
			var first = new List<bool>();
			TouchletAnchor firstAnchor = play(true, first);
			Engine.Run(12f);
			Assert.Empty(first);
			Assert.False(firstAnchor.GetComponentsInChildren<ParticleSystem>(true)[0].gameObject.activeSelf);
			Touch(1, -2, TouchPhase.Began);
			Assert.Equal(new[] { true }, first);

			// DeInit hides it and forgets its listeners.
			var dropped = new List<bool>();
			TouchletAnchor deInited = play(false, dropped);
			deInited.DeInit(0.5f);
			Engine.Run(3f);
			Assert.False(deInited.gameObject.activeSelf);
			Assert.Empty(dropped);
			Assert.Empty(Engine.Exceptions);
		} finally {
			PointManager.onPointsChange -= OnPoints;
		}
	}

	[Fact]
	public void MultiplierRisesEveryFiveStepsFallsBackOnDamageAndKeepsTheHighComboChain () {
		PointManager points = PointManager.Get();
		var changes = new List<string>();
		System.Action<int, int> onChange = (multiplier, steps) => changes.Add(multiplier + "/" + steps);
		PointManager.onMultiplierChanged += onChange;
		try {
			points.ResetLevel();
			for (int i = 0; i < 6; i++) {
				points.AddMultiplierStep();
			}
			Assert.Equal(new[] { "1/0", "1/1", "1/2", "1/3", "1/4", "2/0", "2/1" }, changes);
			// Multiplier 2: a perfect one-segment item scores twice its base.
			Assert.Equal(2 * points.pointsPerSegment * 5, points.GetAndAddPointsForMovelet(10f, 0f, 1));

			// Damage: back to 1 with no steps, and the run of successes starts again.
			points.ResetMultiplier(false);
			Assert.Equal("1/0", changes[changes.Count - 1]);
			points.AddMultiplierStep();
			points.AddMultiplierStep();
			Assert.Equal(6, points.GetHighComboChain());
			for (int i = 0; i < 5; i++) {
				points.AddMultiplierStep();
			}
			Assert.Equal(7, points.GetHighComboChain());
			Assert.Equal("2/2", changes[changes.Count - 1]);

			// A new round clears points, multiplier and chain.
			points.ResetLevel();
			Assert.Equal(0, points.GetPoints());
			Assert.Equal(0, points.GetHighComboChain());
			Assert.Equal("1/0", changes[changes.Count - 1]);
		} finally {
			PointManager.onMultiplierChanged -= onChange;
		}
	}

	[Fact]
	public void ItemsAreRatedByTheShareOfTheirLifetimeUsed () {
		PointManager points = PointManager.Get();
		PointManager.onPointsChange += OnPoints;
		try {
			// Quicker is better; using all of it (or more, for the first item) is Slow.
			Assert.Equal(10 * 3 * 5, points.GetAndAddPointsForMovelet(4f, 0.5f, 3));
			points.GetAndAddPointsForMovelet(4f, 1f, 1);
			points.GetAndAddPointsForMovelet(4f, 2f, 1);
			points.GetAndAddPointsForMovelet(4f, 3f, 1);
			Assert.Equal(10, points.GetAndAddPointsForMovelet(4f, 30f, 1));
			Assert.Equal(new[] { PointManager.Rating.Perfect, PointManager.Rating.Great, PointManager.Rating.Good, PointManager.Rating.Okay, PointManager.Rating.Slow }, ratings);
			Assert.Equal(150 + 40 + 30 + 20 + 10, points.GetPoints());
			// The wave's rating is the average of its items'; once read, the next wave is rated apart.
			Assert.Equal("Good", points.GetLocalizedNameForCurrentWaveRating());
			points.GetAndAddPointsForMovelet(4f, 0.5f, 1);
			Assert.Equal("Perfect", points.GetLocalizedNameForCurrentWaveRating());
			Assert.Equal("Too slow", points.GetLocalizedNameForCurrentWaveRating());
		} finally {
			PointManager.onPointsChange -= OnPoints;
		}
	}

	[Fact]
	public void BalanceManagersMoveOnEveryEnemiesPerIncrementKills () {
		TouchItemAmountManager segments = TouchItemAmountManager.Get();
		// Unset, it gives the least every user accepts.
		Assert.Equal(1, segments.GetNextValue());
		SetPossibilities(segments, 1, 2, 3);
		segments.enemiesPerIncrement = 2;
		segments.StartLevel();
		var seen = new List<int>();
		for (int kill = 0; kill < 6; kill++) {
			seen.Add(segments.GetNextValue());
			segments.OnEnemyDeath();
		}
		// Kills 2 and 4 move on; the last possibility holds.
		Assert.Equal(new[] { 1, 1, 2, 2, 3, 3 }, seen);
		segments.StartLevel();
		Assert.Equal(1, segments.GetNextValue());

		// The moves per enemy follow the same rule; zero kills per step counts as one.
		EnemyHitpointManager hitpoints = EnemyHitpointManager.Get();
		SetPossibilities(hitpoints, 2, 4);
		hitpoints.enemiesPerIncrement = 0;
		hitpoints.StartLevel();
		Assert.Equal(2, hitpoints.GetNextValue());
		hitpoints.OnEnemyDeath();
		Assert.Equal(4, hitpoints.GetNextValue());

		// A weighted choice never draws a value of weight 0.
		var possibility = new AbstractPossibilityBalanceManager.Possibility();
		possibility.values.Add(new AbstractPossibilityBalanceManager.WeightedValue { value = 5, weight = 0f });
		possibility.values.Add(new AbstractPossibilityBalanceManager.WeightedValue { value = 7, weight = 1f });
		hitpoints.possibilities = new List<AbstractPossibilityBalanceManager.Possibility> { possibility };
		hitpoints.StartLevel();
		for (int i = 0; i < 20; i++) {
			Assert.Equal(7, hitpoints.GetNextValue());
		}
	}

	[Fact]
	public void BaseBeatShrinksWithKillsAndWaveEndClampsItsRemovals () {
		var beat = new GameSceneController.BaseBeat { time = 1f, timeMinimum = 0.2f, decreasePerBDT = 0.01f };
		Assert.Equal(1.2f, beat.GetCurrentBeatTime(), 4);
		beat.EnemyKilled();
		// 0.2 + 1 / ((1 + 0.01) / 0.01)
		Assert.Equal(0.2f + 1f / 101f, beat.GetCurrentBeatTime(), 4);
		beat.EnemyKilled();
		Assert.True(beat.GetCurrentBeatTime() < 0.2f + 1f / 101f);
		Assert.True(beat.GetCurrentBeatTime() > 0.2f);

		// Two kills allow two waves' removals; the third is more than the kills and is clamped.
		beat.WaveEnded();
		beat.WaveEnded();
		Assert.DoesNotContain("Wrong configuration", output.ToString());
		beat.WaveEnded();
		Assert.Contains("Wrong configuration", output.ToString());
		// Clamped to the kills, so after one more kill the next wave fits again.
		beat.EnemyKilled();
		string before = output.ToString();
		beat.WaveEnded();
		Assert.Equal(before, output.ToString());
	}
}
