using System.Collections.Generic;
using UnityEngine;
using static Scenes;

/// <summary>
/// A round (Zen: the same scene with isZenMode). The HUD camera, still at the origin, shows the
/// HUD and the paths and targets; the main camera turns to one enemy position after another.
/// </summary>
public static class GameScene {

	static readonly Color Red = new Color(0.82f, 0.2f, 0.27f, 1f);
	static readonly Color Green = new Color(0.2f, 0.82f, 0.34f, 1f);
	const int TouchAware = 1 << (int)Layers.TouchAware;

	public static void Build (bool zen) {
		// The HUD comes first: the controller's Start expects its listeners to have started.
		Camera hudCamera = MakeCamera("Hud Camera", true);
		hudCamera.cullingMask = TouchAware;
		hudCamera.depth = 1f;
		// Paths and targets lie 5 in front of the HUD camera, as the HUD does.
		Transform hud = Make("HUD", hudCamera.transform, 0f, 0f, 5f).transform;
		Hud(hud);
		HUDMultiplier(hud);
		MainButton pause = Button<MainButton>("PauseButton", hud, 8.2f, -4.3f, "pause", 1f);
		GameObject quitMenu = QuitMenu(hud);
		// Item scores go where their item was, in the HUD camera's space.
		GameObject hudCenter = Make("HudCenter", hudCamera.transform, 0f, 0f);
		GameObject bloodScreen = Quad("BloodScreen", hud, 0f, 0f, 18f, 10f, Red, 3f);
		bloodScreen.SetActive(false);
		WrongHit wrongHit = Make("WrongHit", hudCamera.transform, 0f, 0f, 12f).AddComponent<WrongHit>();
		wrongHit.transform.localScale = new Vector3(20f, 12f, 1f);
		wrongHit.gameObject.layer = (int)Layers.TouchAware;
		wrongHit.gameObject.AddComponent<BoxCollider>();
		wrongHit.indicator = Particles("MissIndicator");

		Camera main = MainCamera(false);
		main.cullingMask = ~TouchAware;
		main.gameObject.AddComponent<CameraShake>();

		GameSceneController game = new GameObject("GameSceneController").AddComponent<GameSceneController>();
		game.isZenMode = zen;
		game.hud = hudCamera;
		game.introTime = 3f;
		game.baseBeat.time = 0.8f;
		game.baseBeat.timeMinimum = 0.4f;
		game.baseBeat.decreasePerBDT = 1f;
		game.enemiesPerWave = 5;
		game.lives = 3;
		game.padding = new GameSceneController.Padding { top = 1.5f, bottom = 1.2f, left = 1f, right = 1f };
		game.minDistanceBetweenMovelets = 3f;
		game.touchletSelector = Selector(game.gameObject);
		game.wrongCollider = wrongHit;
		game.normalIntroPrefab = RoundIntro("RoundIntro");
		game.zenIntroPrefab = RoundIntro("ZenRoundIntro");
		game.tutorialControllerPrefab = Tutorial();
		game.quitMenu = quitMenu;
		game.pauseGameButton = pause;
		// The pool takes an inactive one: enough that some are free while the killed ones fall.
		for (int i = 0; i < 4; i++) {
			game.enemies.Add(Enemy("Enemy" + i, i % 2 == 0 ? GenderManager.Gender.Male : GenderManager.Gender.Female));
		}
		for (int i = 0; i < 4; i++) {
			// One position per quarter turn of the main camera, facing it.
			float angle = 90f * i;
			GameObject position = Make("EnemyPosition" + i, null, 8f * Mathf.Sin(angle * Mathf.Deg2Rad), -1f, 8f * Mathf.Cos(angle * Mathf.Deg2Rad));
			position.transform.localRotation = Quaternion.Euler(0f, angle + 180f, 0f);
			game.enemyPositions.Add(position);
		}
		game.bloodScreen = bloodScreen;
		game.dangerSymbolPrefab = Quad(Engine.Prefab("DangerSymbol"), 1.5f, 1.5f, Red).AddComponent<HUDDangerBlink>();
		game.savedSymbolPrefab = Alert("SavedSymbol", "SAVED", Green).GetComponent<HUDAlertController>();
		game.waveRating = WaveRating(hud);
		game.hudCenter = hudCenter;
		game.itemScorePrefab = ItemScore();
		game.scoreHighscore = Text("ScoreHighscore", hud, 0f, 3.7f, "", Color.gray);
		game.killHighscore = Text("KillHighscore", hud, 7f, 3.7f, "", Color.gray);
		game.enemyHurtEffect = Particles("EnemyHurtEffect");
		game.levels.Add(Level("Level"));
		game.levelsRetina.Add(Level("LevelRetina"));
		game.androidInterstitialAdId = "example-interstitial-unit";

		AndroidBackButton();
	}

	/// <summary>
	/// Lives with a heart that beats while vulnerable, points, time and kills along the top.
	/// </summary>
	static void Hud (Transform hud) {
		Transform top = Make("HUDTop", hud, 0f, 4.3f).transform;
		HUDUpdater updater = hud.gameObject.AddComponent<HUDUpdater>();
		updater.heartBeat = Quad("Heart", top, -8f, 0f, 0.7f, 0.7f, Red);
		updater.heartBeatBroken = Quad("HeartBroken", top, -8f, 0f, 0.7f, 0.7f, Color.gray);
		updater.heartBeatBroken.SetActive(false);
		updater.heartCount = Text("Lives", top, -7.2f, 0f, "", Color.white);
		updater.timerMesh = Text("Timer", top, -4.5f, 0f, "0:00", Color.white);
		updater.pointsCount = Text("Points", top, 0f, 0f, "0", Color.white);
		updater.enemyHealthMesh = Text("Kills", top, 7f, 0f, "", Color.white);
		updater.enemyDamageFX = Particles("KillsFX", updater.enemyHealthMesh.transform);
	}

	/// <summary>
	/// The multiplier with its five step markers, and the pop-up that flies to it when it rises.
	/// </summary>
	static void HUDMultiplier (Transform hud) {
		Transform top = hud.Find("HUDTop");
		HUDMultiplierUpdater multiplier = top.gameObject.AddComponent<HUDMultiplierUpdater>();
		multiplier.multiplierX = Text("MultiplierX", top, 3.6f, 0f, "", Red);
		multiplier.multiplier = Text("Multiplier", top, 4.1f, 0f, "", Red);
		multiplier.comboUpSfx = Particles("ComboUpFX", multiplier.multiplier.transform);
		multiplier.comboDownSfx = Particles("ComboDownFX", multiplier.multiplier.transform);
		for (int i = 0; i < 5; i++) {
			HUDSequenceItem step = Quad("MultiplierStep" + (i + 1), top, 3.2f + 0.4f * i, -0.6f, 0.3f, 0.3f, Color.gray).AddComponent<HUDSequenceItem>();
			step.activeMaterial = Paint(Color.white);
			step.inactiveMaterial = Paint(Color.gray);
			multiplier.multiplierCountUps.Add(step);
		}

		GameObject popup = Make("MultiplierPopup", hud, 0f, 1f);
		popup.AddComponent<ScaleInOut>();
		HUDMultiplierChanged changed = popup.AddComponent<HUDMultiplierChanged>();
		changed.multiplierMesh = FadingText("MultiplierPopupText", popup.transform, 0f, 0f, "", Red);
		changed.target = multiplier.multiplier.gameObject;
		changed.movementEasing = Easing.Type.IN_QUAD;
		changed.driftEasing = Easing.Type.LINEAR;
	}

	// Pausing shows it; its background keeps taps from the miss layer behind.
	static GameObject QuitMenu (Transform hud) {
		GameObject quitMenu = Make("QuitMenu", hud, 0f, 0f, -1f);
		Text("PausedText", quitMenu.transform, 0f, 1.5f, "PAUSED", Color.white);
		Button("ResumeButton", quitMenu.transform, 0f, 0f, "resume");
		Button("QuitButton", quitMenu.transform, 0f, -1.2f, "quit");
		GameObject background = Quad("PauseBackground", quitMenu.transform, 0f, 0f, 18f, 10f, new Color(0f, 0f, 0f, 0.7f), 0.5f);
		background.layer = (int)Layers.TouchAware;
		background.AddComponent<BoxCollider>();
		background.AddComponent<BlockClickLayer>();
		quitMenu.SetActive(false);
		return quitMenu;
	}

	// A phone's record up to 7 inches, a tablet's from there, each with its own items.
	static TouchletSelector Selector (GameObject owner) {
		TouchletSelector selector = owner.AddComponent<TouchletSelector>();
		selector.possibleSelections = new List<TouchletSelector.TouchletSelectorRecord> {
			Record(0f, 7f, true, MoveletPrefab("Movelet", 2f, 3.5f), AnchorPrefab("TouchletAnchor", new Rect(3f, -3.5f, 4f, 2.5f))),
			// The larger screen: longer paths, and targets over more of the thumb's corner.
			Record(7f, 100f, false, MoveletPrefab("TabletMovelet", 3f, 4.5f), AnchorPrefab("TabletTouchletAnchor", new Rect(1.5f, -4f, 4.5f, 3f)))
		};
		return selector;
	}

	static TouchletSelector.TouchletSelectorRecord Record (float minInches, float maxInches, bool defaultSetting, Movelet movelet, TouchletAnchor anchor) {
		return new TouchletSelector.TouchletSelectorRecord {
			generationsForIos = new List<UnityEngine.iOS.DeviceGeneration>(),
			minInchesForAndroid = minInches,
			maxInchesForAndroid = maxInches,
			defaultSetting = defaultSetting,
			movelets = new List<Movelet> { movelet },
			touchletAnchors = new List<TouchletAnchor> { anchor }
		};
	}

	static Movelet MoveletPrefab (string name, float minLineSize, float maxLineSize) {
		Movelet movelet = Engine.Prefab(name).AddComponent<Movelet>();
		movelet.moverObjectPrefab = Engine.Prefab("Mover").AddComponent<TrailRenderer>();
		movelet.moverObjectPrefab.sharedMaterial = Paint(Color.white);
		movelet.moverObjectPrefab.time = 0.3f;
		// Shown once the finger is on the path.
		movelet.moverObjectPrefab.gameObject.SetActive(false);
		movelet.startPointObjectPrefab = Quad(Engine.Prefab("StartPoint"), 0.8f, 0.8f, Color.white);
		movelet.lineRendererPrefab = Engine.Prefab("Line").AddComponent<LineRenderer>();
		movelet.lineRendererPrefab.sharedMaterial = Paint(Color.white);
		movelet.lineSize = new Movelet.LineSize { min = minLineSize, max = maxLineSize };
		movelet.startRotations.Add(new Movelet.NextMoveRotation { minRotation = -150f, maxRotation = 150f });
		movelet.consecutiveRotations.Add(new Movelet.NextMoveRotation { minRotation = 45f, maxRotation = 135f });
		movelet.consecutiveRotations.Add(new Movelet.NextMoveRotation { minRotation = -135f, maxRotation = -45f });
		movelet.timeToLiveInBeatsPerSegment = new List<int> { 4, 6, 8 };
		movelet.effects.activate = Particles("MoveletActivate");
		movelet.effects.destroy = Particles("MoveletDestroy");
		movelet.effects.breakOut = Particles("MoveletBreakOut");
		movelet.effects.success = Particles("MoveletSuccess");
		movelet.effects.activationStartPoint = Particles("MoveletStartPointFX");
		return movelet;
	}

	// The right thumb's corner of the screen; left-handed players get it mirrored.
	static TouchletAnchor AnchorPrefab (string name, Rect area) {
		TouchletAnchor anchor = Quad(Engine.Prefab(name), 1f, 1f, Color.white).AddComponent<TouchletAnchor>();
		anchor.area = area;
		anchor.timingCirclePrefab = Particles("TimingCircle");
		return anchor;
	}

	/// <summary>
	/// The round's opening: the master and the pupil, two lines each.
	/// </summary>
	static IntroController RoundIntro (string name) {
		GameObject root = Engine.Prefab(name);
		root.transform.localPosition = new Vector3(0f, 0f, 3f);
		IntroController intro = root.AddComponent<IntroController>();
		intro.masterImage = Quad("Master", root.transform, -4f, 1f, 2f, 2f, Color.white).GetComponent<MeshRenderer>();
		intro.pupilImage = Quad("Pupil", root.transform, 4f, 1f, 2f, 2f, Color.white).GetComponent<MeshRenderer>();
		intro.masterTextLine1 = Text("MasterLine1", root.transform, -4f, -0.8f, "", Color.white);
		intro.masterTextLine2 = Text("MasterLine2", root.transform, -4f, -1.4f, "", Color.white);
		intro.pupilTextLine1 = Text("PupilLine1", root.transform, 4f, -0.8f, "", Color.white);
		intro.pupilTextLine2 = Text("PupilLine2", root.transform, 4f, -1.4f, "", Color.white);
		return intro;
	}

	static TutorialController Tutorial () {
		GameObject root = Engine.Prefab("Tutorial");
		TutorialController tutorial = root.AddComponent<TutorialController>();
		tutorial.tutorialPages = new[] {
			Page("TutorialPage1", "Trace each path from its start to its end before its beats run out."),
			Page("TutorialPage2", "Tap each target before its timing circle closes."),
			Page("TutorialPage3", "Miss one and your heart races; miss the next too and you lose a life.")
		};
		tutorial.background = Quad("TutorialBackground", root.transform, 0f, 0f, 1f, 1f, new Color(0f, 0f, 0f, 0.85f), 3f);
		// Between the pages and the background.
		Transform controls = Make("TutorialControls", root.transform, 0f, 0f, 2f).transform;
		tutorial.buttonPrevious = Button("TutorialPrevious", controls, -7f, -4.3f, "left");
		tutorial.buttonNext = Button("TutorialNext", controls, 7f, -4.3f, "right");
		tutorial.tutLeft = Button("LeftHandedButton", controls, -2f, -2.5f, "lefthanded").gameObject;
		tutorial.tutRight = Button("RightHandedButton", controls, 2f, -2.5f, "righthanded").gameObject;
		tutorial.hudHintPrefab = Text(Engine.Prefab("HudHint"), "Your lives, points and time are up here", Color.white).gameObject.AddComponent<ColorTransition>();
		return tutorial;
	}

	static GameObject Page (string name, string text) {
		return Text(Engine.Prefab(name), text, Color.white).gameObject;
	}

	/// <summary>
	/// A gendered enemy: its body (EnemyMesh, with the heart that bursts when it falls) and two
	/// heads, of which EnemyHeadManager shows one.
	/// </summary>
	static GameObject Enemy (string name, GenderManager.Gender gender) {
		GameObject enemy = Engine.Prefab(name);
		enemy.AddComponent<GameGender>().gender = gender;
		enemy.AddComponent<EnemyHeadManager>().headCount = 2;
		enemy.AddComponent<EnemyRandomMirror>();
		// First child: the controller tints the first MeshRenderer it finds.
		GameObject body = Quad("EnemyMesh", enemy.transform, 0f, 0f, 2f, 3f, Color.white);
		body.AddComponent<EnemyMove>();
		GameObject heart = Make("HeartDamage", body.transform, 0f, 0.2f, -0.1f);
		Quad("BloodLarge", heart.transform, 0f, 0f, 0.3f, 0.2f, Red);
		Quad("head1", enemy.transform, 0f, 2f, 1f, 1f, Color.white);
		Quad("head2", enemy.transform, 0f, 2f, 1.2f, 1f, Color.white);
		return enemy;
	}

	static HUDWaveRatingController WaveRating (Transform hud) {
		GameObject root = Make("WaveRating", hud, 0f, 1.5f);
		HUDWaveRatingController rating = root.AddComponent<HUDWaveRatingController>();
		rating.slider = Quad("WaveBanner", root.transform, 0f, 0f, 10f, 1.6f, Red, 0.5f).AddComponent<SlideWithUvStatic>();
		rating.waveCounter = FadingText("WaveCounter", root.transform, 0f, 0.3f, "", Color.white).GetComponent<ColorTransition>();
		rating.ratingObject = FadingText("WaveRatingText", root.transform, 0f, -0.3f, "", Color.white).GetComponent<ColorTransition>();
		root.SetActive(false);
		return rating;
	}

	/// <summary>
	/// A label that scales and fades in, stays a beat and goes (HUDAlertController).
	/// </summary>
	static GameObject Alert (string name, string text, Color color) {
		GameObject alert = Text(Engine.Prefab(name), text, Color.white).gameObject;
		alert.AddComponent<ScaleInOut>();
		alert.AddComponent<ColorTransition>().colorB = color;
		alert.AddComponent<HUDAlertController>();
		return alert;
	}

	// The points of a finished item, coloured by its rating.
	static HUDItemScore ItemScore () {
		HUDItemScore score = Alert("ItemScore", "", Color.white).AddComponent<HUDItemScore>();
		Color[] colors = { Color.gray, Color.white, new Color(0.4f, 0.7f, 1f, 1f), Green, new Color(1f, 0.8f, 0.2f, 1f) };
		for (int i = 0; i < colors.Length; i++) {
			score.ratingMap.Add(new HUDItemScore.RatingMap { rating = (PointManager.Rating)i, color = colors[i] });
		}
		return score;
	}

	/// <summary>
	/// The scenery: render settings and an animated sky.
	/// </summary>
	static GameObject Level (string name) {
		GameObject level = Engine.Prefab(name);
		SetRenderSettings settings = level.AddComponent<SetRenderSettings>();
		settings.fog = true;
		settings.fogColor = new Color(0.1f, 0.02f, 0.04f, 1f);
		AnimateUV sky = Quad("Sky", level.transform, 0f, 10f, 60f, 20f, new Color(0.2f, 0.05f, 0.08f, 1f)).AddComponent<AnimateUV>();
		sky._uvTilesX = 4;
		sky._fps = 2;
		return level;
	}
}
