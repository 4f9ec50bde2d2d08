using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;

public class GameSceneController : MonoBehaviour
{		
	public static GameSceneController Instance {
		get { return instance; }
	}

	/// <summary>
	/// The interstitial ad unit IDs for your app
	/// </summary>
	public string androidInterstitialAdId;
	public string iosInterstitialAdId;

	private InterstitialAd loadedInterstitial;


		#region DATA
	private static GameSceneController instance;

	public float introTime = 1f;
	public List<GameObject> levels = new List<GameObject> ();
	public List<GameObject> levelsRetina = new List<GameObject>();

	public List<GameObject> LevelsToUse {
		get {
			if (Screen.width > 1600) {
				return levelsRetina;
			} else {
				return levels;
			}
		}
	}

	public static event System.Action<int> onLivesChanged;
	public static event System.Action<int> onNewSequence;
    public static event System.Action<int> onEnemiesKilledChanged;
    public static event System.Action onMoveSuccess;
    public static event System.Action<int, float> onBeat;

	public int pauseBetweenAnchorsInBeats = 1;

    private TouchItemAmountManager touchItemAmountManager;
    private EnemyHitpointManager enemyHitpointManager;
	private PointManager pointManager;
    private MasterPupilManager masterPupilManager;

    public List<TouchletAnchor> anchors = new List<TouchletAnchor>();
	public List<Movelet> movelets = new List<Movelet>();
	public TouchletSelector touchletSelector;
	public WrongHit wrongCollider;

	public IntroController normalIntroPrefab;
	public IntroController zenIntroPrefab;
	public TutorialController tutorialControllerPrefab;

	public GameObject quitMenu;
	public MainButton pauseGameButton;

	[System.Serializable]
	public class Padding {
		public float top;
		public float bottom;
		public float left;
		public float right;
	}
	public Padding padding = new Padding();
	public float minDistanceBetweenMovelets;

    public List<GameObject> enemies = new List<GameObject>();

	public GameObject bloodScreen;

	public HUDDangerBlink dangerSymbolPrefab;
	public HUDAlertController savedSymbolPrefab;
	private HUDDangerBlink dangerSymbol;
	private HUDAlertController savedSymbol;

	public HUDWaveRatingController waveRating;

	public GameObject hudCenter;

	private bool firstItem = true;

	public int enemiesPerWave = 10;
	public int lives = 3;

	public HUDItemScore itemScorePrefab;
	private HUDItemScore itemScore;

	public TextMesh scoreHighscore;
	public TextMesh killHighscore;
    
	private Easing easing;
	private CameraShake shake;
	public Camera hud;

	public GameObject currentEnemy;

	public ParticleSystem enemyHurtEffect;

	public List<GameObject> enemyPositions = new List<GameObject>();


	//required for stats
	private int _enemiesKilled;
    public int enemiesKilled {
        get { return _enemiesKilled; }
        private set {
            _enemiesKilled = value;
            if (onEnemiesKilledChanged != null) {
                onEnemiesKilledChanged(_enemiesKilled);
            }
        }
    }
	private int movesDone;
    private int beatCounter;
    private int enemyPositionIndex;

	[System.Serializable]
	public class BaseBeat
	{
		public float time = 1f;
		public float timeMinimum = 0.2f;
		public float decreasePerBDT = 0.01f;
		public int decreaseAfterEnemies = 1;
		public int removeEnemiesAfterWave = 1;

		private int enemiesKilled;
		private int removedEnemiesForTiming;

		public void EnemyKilled() {
			enemiesKilled++;
		}

		public void WaveEnded() {
			removedEnemiesForTiming += removeEnemiesAfterWave;

			if (removedEnemiesForTiming > enemiesKilled) {
				Debug.LogError("removedSequences are higher than sequences done. Wrong configuration!");
				removedEnemiesForTiming = enemiesKilled;
			}
		}

		public float GetCurrentBeatTime () {
			return (timeMinimum + (time / (((enemiesKilled) + decreasePerBDT) / (decreasePerBDT)))); 
			//Addition is so we cannot divide by zero and to feel a feature very early in the game
		}
	}

	public BaseBeat baseBeat = new BaseBeat();

	IEnumerator StartHeartBeat () {
		while (true) {
			yield return new WaitForSeconds(baseBeat.GetCurrentBeatTime());
            if (onBeat != null) {
                onBeat(beatCounter, baseBeat.GetCurrentBeatTime());
            }
		}
	}

    public bool isZenMode;

    private int moveAmountPerEnemy;
	private string playerGenderChar;
    private EnemyPool enemyPool;

	private bool dying;

	private bool _isVulnerable;
	private bool isVulnerable {
		get { return _isVulnerable; }
		set { 			
			_isVulnerable = value;
			if (onVulnerableStateChanged != null) {
				onVulnerableStateChanged(value);
			}
		}
	}
	public static event System.Action<bool> onVulnerableStateChanged;

	private GenderManager genderManager;
	private PlayerStateManager playerStateManager;
	
	/// <summary>
	/// Sequence to spawn as queue
	/// </summary>
	private Queue<int> enqueuedSeeds = new Queue<int>();

    private float abortGamePressedTime;
    #endregion

    void SetGameObjectToHUDCenter(GameObject go) {
        go.transform.parent = hudCenter.transform;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localPosition = Vector3.zero;
        go.SetActive(false);
    }
    
    void Awake ()
	{
		instance = this;
    }
    
    void OnApplicationPause(bool paused) {
        if (paused) {
            PauseGame();
        }
    }

    /// <summary>
	/// Start this instance and initialize variables
	/// </summary>
	void Start ()
    {
        RequestInterstitial();
        enemyPool = new EnemyPool(enemies);
		anchors = touchletSelector.GetTouchletAnchors ();
        movelets = touchletSelector.GetMovelets ();
        
        Movelet.ResetPool ();
        TouchletAnchor.ResetPool ();

        wrongCollider.Deactivate();

		genderManager = GenderManager.Get ();
		genderManager.ResetPlayerGender ();
		playerGenderChar = (genderManager.GetPlayerGender () == GenderManager.Gender.Male ? "m" : "f");

        itemScore = Instantiate(itemScorePrefab);
        SetGameObjectToHUDCenter(itemScore.gameObject);

		dangerSymbol = Instantiate(dangerSymbolPrefab);
        SetGameObjectToHUDCenter(dangerSymbol.gameObject);

		savedSymbol = Instantiate(savedSymbolPrefab);
        SetGameObjectToHUDCenter(savedSymbol.gameObject);

		pointManager = PointManager.Get ();
		pointManager.ResetLevel ();
		pointManager.ResetWave ();

		PointManager.onPointsChange += OnPointsChange;

		playerStateManager = PlayerStateManager.Get();

		scoreHighscore.text = playerStateManager.maxScore.ToString ("N0");
		killHighscore.text = playerStateManager.maxEnemies.ToString ("N0");

		touchItemAmountManager = TouchItemAmountManager.Get ();
        touchItemAmountManager.StartLevel();

		enemyHitpointManager = EnemyHitpointManager.Get ();
        enemyHitpointManager.StartLevel();

        masterPupilManager = MasterPupilManager.Get();
        masterPupilManager.AdvanceToNextColor();

		if (isZenMode) {
			Object.Instantiate (levels [0]);
            MusicManager.PlayMusic("music_zen_loop");
		} else {
            Object.Instantiate(LevelsToUse[Random.Range(0, LevelsToUse.Count)]);
			MusicManager.PlayMusic ("music_main_loop");
		}

		shake = Camera.main.GetComponent<CameraShake> ();
		easing = Easing.Get ();
		hud = GameObject.Find("Hud Camera").GetComponent<Camera>();
		//Start
		if (onNewSequence != null) {
			onNewSequence(moveAmountPerEnemy);
		}

		onBeat += CheckAnchor;
		ShowIntro ();
		onLivesChanged (lives);
		StartCoroutine(StartHeartBeat());

        AndroidButtonEvent.onBackButtonPressed += AbortGameByBackButton;
        MainButton.onActivate += OnBtnClick;
	}

    void OnDestroy() {
        onBeat -= CheckAnchor;
        PointManager.onPointsChange -= OnPointsChange;
        AndroidButtonEvent.onBackButtonPressed -= AbortGameByBackButton;
        MainButton.onActivate -= OnBtnClick;
    }

    void OnBtnClick(string buttonId) {
        switch (buttonId) {
            case "pause":
                PauseGame();
                break;
            case "resume":
                ResumeGame();
                break;
            case "quit":
                ResumeGame();
                AbortGame();
                break;
        }
	}
    
    void PauseGame() {
        DisablePauseButton();
        Time.timeScale = 0f;
        quitMenu.SetActive(true);
    }

    void ResumeGame() {
        EnablePauseButton();
        Time.timeScale = 1f;
        quitMenu.SetActive(false);
    }

	void OnPointsChange(int points, int change, PointManager.Rating rating) {
        itemScore.ShowScore(change, currentItemPosition, rating);
    }

	/// <summary>
	/// Shows the intro and calls StartAfterIntro after finish
	/// </summary>
	private void ShowIntro () {
		wrongCollider.Deactivate ();
		IntroController myIntroController = Instantiate (isZenMode ? zenIntroPrefab : normalIntroPrefab);
		Transform introTransform = myIntroController.gameObject.transform;
		Vector3 pos = introTransform.localPosition;

		introTransform.parent = GameObject.Find ("HUD").transform;
		introTransform.localPosition = pos;
		introTransform.localRotation = Quaternion.identity;
		
		StartCoroutine (StartAfterIntro (introTransform.gameObject));
	}

	/// <summary>
	/// Starts the game after intro.
	/// </summary>
	/// <param name="intro">Intro.</param>
	private IEnumerator StartAfterIntro(GameObject intro) {
		yield return new WaitForSeconds(introTime);
		Destroy (intro, 5);
		SpawnEnemy ();
        wrongCollider.Deactivate();
		StartCoroutine (TurnCamAndRestart (0, true));
	}

    void ShakeNow(float intensity, float decay) {
        if (shake != null) {
            shake.Shake(intensity, decay, true);
        }
    }

    	void ResetPlayerVulnerability() {
		if (isVulnerable) {
			isVulnerable = false;
			dangerSymbol.StopBlink();
			StartCoroutine ("HideVulnerable");
			savedSymbol.beatTime = baseBeat.GetCurrentBeatTime();
			savedSymbol.gameObject.SetActive(true);
		}
	}

	void DoPlayerDamage() {
		pointManager.ResetMultiplier (false);

		if (nextMovelet == null && nextTouchletAnchor == null) {
			Enqueue(0);
		}
		
		if (isVulnerable) {
			DeductPlayerLive();
			isVulnerable = false;
			dangerSymbol.StopBlink();
			StartCoroutine("ShowDamageAnimation");

			if (lives <= 0 && !dying) {
				StartCoroutine(HandlePlayerDeath (0));
			} else {
				string chosenGender = (currentEnemy.GetComponent<GameGender>().gender == GenderManager.Gender.Male ? "m" : "f");
				SoundManager.PlaySfx("game_enemy_damage_" + chosenGender);
			}
		} else {
			isVulnerable = true;
			dangerSymbol.Blink(baseBeat.GetCurrentBeatTime());
			StartCoroutine ("ShowVulnerable");
			
			SoundManager.PlaySfx("game_player_pain_" + playerGenderChar);
		}
	}	


	IEnumerator HideVulnerable () {
		float time = 0f;
		float duration = baseBeat.GetCurrentBeatTime() / 2f;

		SoundManager.PlaySfx("game_player_vulnerable_defended");

		Color startColor = new Color (0.29f, 0.01f, 0.04f, 0.9f);
		Color endColor = new Color (0.29f, 0.01f, 0.04f, 0f);

		bloodScreen.GetComponent<Renderer> ().material.color = startColor;

		while (time <= duration) {
			time += Time.deltaTime;
			bloodScreen.GetComponent<Renderer>().material.color = Color.Lerp(startColor, endColor, time / duration);
			yield return null;
		}

		bloodScreen.SetActive (false);
	}

	IEnumerator ShowVulnerable () {
		StopCoroutine("HideVulnerable");

		float time = 0f;
		float duration = baseBeat.GetCurrentBeatTime();

        ShakeNow(0.45f, 0.025f);

		Color startColor = new Color (0.29f, 0.01f, 0.04f, 0f);
		Color endColor = new Color (0.29f, 0.01f, 0.04f, 0.9f);


		bloodScreen.SetActive (true);
		bloodScreen.GetComponent<Renderer> ().material.color = startColor;

		while (time <= duration) {
			time += Time.deltaTime;

			if (time < duration / 2f) {
				bloodScreen.GetComponent<Renderer>().material.color = Color.Lerp(startColor, endColor, (2f * time) / duration);
			}
			yield return null;
		}

		activateNextAnchor = true;
		beatsToPause = pauseBetweenAnchorsInBeats;
	}

	IEnumerator ShowDamageAnimation () {
		float time = 0f;
		float duration = baseBeat.GetCurrentBeatTime() / 4f;

        ShakeNow(0.6f, 0.02f);

		Color startColor = new Color (0.29f, 0.01f, 0.04f, 0.9f);
		Color endColor = new Color (0.58f, 0.02f, 0.08f, 1f);
		Color finalColor = new Color (0.58f, 0.02f, 0.08f, 0f);

		bloodScreen.GetComponent<Renderer> ().material.color = startColor;

		//darker
		while (time <= duration) {
			time += Time.deltaTime;
			bloodScreen.GetComponent<Renderer>().material.color = Color.Lerp(startColor, endColor, time / duration);
			yield return null;
		}

		//brighter
		if (lives > 0) {
			duration = (baseBeat.GetCurrentBeatTime() * 3f) / 4f;
			time = 0;
			while (time <= duration) {
				time += Time.deltaTime;
				bloodScreen.GetComponent<Renderer>().material.color = Color.Lerp(endColor, finalColor, time / duration);
				yield return null;
			}

			bloodScreen.SetActive (false);

			activateNextAnchor = true;
			beatsToPause = pauseBetweenAnchorsInBeats;
		}
	}

	void DeductPlayerLive () {
		lives--;
		if (onLivesChanged != null) {
			onLivesChanged(lives);
		}
	}

	IEnumerator HandlePlayerDeath(int seed) {
		if (!dying) {
            DisablePauseButton();

			Vector3 startRot = Camera.main.transform.localRotation.eulerAngles;
			Vector3 change = Vector3.right * (lives <= 0 ? -90 : -70);

			float time = 0;
			float duration = 0.5f;

			if (lives <= 0) {
				dying = true;

				RemoveCurrentAnchors();
			}

            ShakeNow(0.8f, 0.01f);
			SoundManager.PlaySfx("game_player_death_" + playerGenderChar);

			Color startColor = new Color (1, 1, 1, 1);
			Color endColor = new Color (0.58f, 0.02f, 0.08f, 1f);

			bloodScreen.SetActive (true);

			bloodScreen.GetComponent<Renderer> ().material.color = startColor;

			while (time <= duration) {
				Camera.main.transform.localRotation  = Quaternion.Euler(easing.VectorTween(Easing.Type.OUT_QUAD, time, startRot, change, duration));
				time += Time.deltaTime;

				if (time < duration / 2f) {
					bloodScreen.GetComponent<Renderer>().material.color = Color.Lerp(startColor, endColor, (2f * time) / duration);
				}
				yield return null;
			}

			if (currentEnemy != null) {
				currentEnemy.SetActive(false);
			}

            if (lives > 0) {
                yield return new WaitForSeconds(1f);
                time = 0;
                duration = 1f;
                while (time <= duration)
                {
                    Camera.main.transform.localRotation = Quaternion.Euler(easing.VectorTween(Easing.Type.IN_QUAD, time, startRot + change, -change, duration));
                    time += Time.deltaTime;
                    yield return null;
                }

                ShakeNow(1f, 0.03f);

                time = 0;
                duration = 0.25f;
                while (time <= duration)
                {
                    bloodScreen.GetComponent<Renderer>().material.color = Color.Lerp(endColor, startColor, time / duration);
                    time += Time.deltaTime;
                    yield return null;
                }

                bloodScreen.SetActive(false);

                time = 0;
                duration = 1f;

                change = Vector3.up * 90f;

                SpawnEnemy();

                while (time <= duration)
                {
                    Camera.main.transform.localRotation = Quaternion.Euler(easing.VectorTween(Easing.Type.IN_QUAD, time, startRot, change, duration));
                    time += Time.deltaTime;
                    yield return null;
                }
                Enqueue(seed);
            } else {
                ShakeNow(2f, 0.02f);
				yield return new WaitForSeconds(2);
				DataTransfer.Set ("enemiesKilled", enemiesKilled);
				DataTransfer.Set ("showStats", true);
				QuitToMenu();
			}
		}
	}

    void AbortGameByBackButton() {
        if (lives <= 0) {
            return;
        }

        if ((Time.time - abortGamePressedTime) < 3f) {
            ResumeGame();
            AbortGame();
        } else {
            abortGamePressedTime = Time.time;
        }
    }

    void AbortGame() {
        if (lives <= 0) {
            return;
        }
        lives = 0;
        onLivesChanged(lives);
        StartCoroutine(HandlePlayerDeath(0));
    }
    
    void EnablePauseButton() {
        pauseGameButton.SetEnabled(true);
    }

    void DisablePauseButton() {
        pauseGameButton.SetEnabled(false);
    }

    void HandleDamage() {
        if (enemyHurtEffect == null) {
			Debug.LogWarning("No enemy Hurt Effect set!");
			return;
        }
        Instantiate(enemyHurtEffect, currentEnemy.transform.Find("EnemyMesh/HeartDamage/BloodLarge").position, Quaternion.identity);
        string chosenGender = (currentEnemy.GetComponent<GameGender>().gender == GenderManager.Gender.Male ? "m" : "f");
        SoundManager.PlaySfx("game_enemy_damage_" + chosenGender);
    }


    /// <summary>
	/// Handles the current enemy death and resets the level
	/// </summary>
	void HandleDeath (int seed) {
        
        KillCurrentEnemy();
        SpawnEnemy();
		RemoveCurrentAnchors();
		//when a wave ended
		if (enemiesKilled > 0 && (enemiesKilled % enemiesPerWave) == 0) {
            ShowWaveDisplay();
        } else {
			StartCoroutine (TurnCamAndRestart(seed));
		}
	}

	IEnumerator TurnCamAndRestart (int seed = 0, bool firstStart = false) {

		float currentBeatTime = baseBeat.GetCurrentBeatTime(); //the time of one beat
		yield return new WaitForSeconds(currentBeatTime / 2);

		SoundManager.PlaySfx("game_player_newenemy");

		float time = 0;
		float duration = (currentBeatTime * 1.5f); //create some additional time
		
		Vector3 startRot = Camera.main.transform.localRotation.eulerAngles;
		
		
		int changeY = 90;
		int changeX = 0;

		float firstDuration = duration * 0.5f;
		float lastDuration = duration - firstDuration;
		
		while (time <= firstDuration) {
			Vector3 newRot = new Vector3(
				startRot.x + easing.Ease(Easing.Type.OUT_SIN, time, 0f, changeX, firstDuration), 
				startRot.y + easing.Ease(Easing.Type.OUT_SIN, time, 0f, changeY, duration),
				startRot.z
				);
			
			Camera.main.transform.localRotation = Quaternion.Euler(newRot);
			time += Time.deltaTime;
			yield return null;
		}
		
		while (time <= firstDuration + lastDuration) {
			Vector3 newRot = new Vector3(
				startRot.x + easing.Ease(Easing.Type.IN_SIN, time - firstDuration, changeX, -changeX, lastDuration), 
				startRot.y + easing.Ease(Easing.Type.OUT_SIN, time, 0f, changeY, duration),
				startRot.z
				);
			
			Camera.main.transform.localRotation = Quaternion.Euler(newRot);
			time += Time.deltaTime;
			yield return null;
		}
		
		startRot = startRot + (Vector3.up * changeY);
		Camera.main.transform.localRotation = Quaternion.Euler(startRot);

		if (DataTransfer.GetBool ("showTutorial")) {
			StartCoroutine(ShowTutorial ());
		} else if (firstStart) {
			TriggerFirstSequence ();
		} else {
			TriggerNewSequence (0);	
		}
	}

	IEnumerator ShowTutorial () {
		yield return new WaitForSeconds(0.3f);
		TutorialController hint = Instantiate (tutorialControllerPrefab);
		hint.onDone += () => StartCoroutine (StartAfterTutorial ());
		hint.transform.parent = hud.transform;
		hint.ShowHudHint ();
	}
	IEnumerator StartAfterTutorial () {
		yield return new WaitForSeconds (0.5f);
		DataTransfer.UnsetBool ("showTutorial");

		TriggerFirstSequence ();
	}

	private void ShowWaveDisplay () {
		waveRating.onDone += EndWaveDisplay;
		waveRating.ShowWaveResults (enemiesKilled / enemiesPerWave, baseBeat.time);
	}

	private void EndWaveDisplay () {
		waveRating.onDone -= EndWaveDisplay;
		StartCoroutine (TurnCamAndRestart ());
	}

	private void QuitToMenu () {
		if (loadedInterstitial.IsLoaded()) {
			loadedInterstitial.OnAdClosed += (object sender, System.EventArgs e) => {
				loadedInterstitial.Destroy();  
			};
		    loadedInterstitial.Show();
		} else {
			loadedInterstitial.Destroy();
		}
		Application.LoadLevel ("MenuScene");
	}

	private void TriggerFirstSequence () {
        EnablePauseButton();
        StartCoroutine(CheckForPacifist());
        wrongCollider.Activate ();
		TriggerNewSequence (0);

	}

    IEnumerator CheckForPacifist() {
        yield return new WaitForSeconds(60);
        if (firstItem) {
            Debug.Log("Pacifist Achievement triggered");
            AchievementManager.Get().Unlock("pacifist");
        }
    }

	private void TriggerNewSequence (int seed = 0) {
		if (onNewSequence != null) {
			onNewSequence(moveAmountPerEnemy);
		}

		Enqueue(0);
		
		activateNextAnchor = true;
	}

	/// <summary>
	/// Stores a seed into a queue for the next ITEM TO BE SPAWNED!!
	/// </summary>
	/// <param name="seed">Seed.</param>
	private void Enqueue (int seed) {
		enqueuedSeeds.Enqueue(seed);
	}
	
	/// <summary>
	/// Checks if the next anchor should be set active
	/// </summary>
	/// <param name="currentBeat">Current beat.</param>
	/// <param name="beatTime">Beat time.</param>
	void CheckAnchor (int currentBeat, float beatTime) {
	
		if (beatsToPause > 0) {
			beatsToPause--;
			return;
		}

		if (activateNextAnchor && !dying) {
			ActivateNext();
		}

		if (enqueuedSeeds.Count > 0) {
			var rand = Random.value;
			if (rand > 0.5f) {
				SpawnMovelet(enqueuedSeeds.Dequeue()); //dequeue the seed for usage in the item spawner
			} else {
				SpawnTouchletAnchor(enqueuedSeeds.Dequeue());
			}
		}
	}

	/// <summary>
	/// Sets the current movelet/anchor to active/play and reqests new movelet/anchor to be spawned
	/// </summary>
	private void ActivateNext () {

		if (nextMovelet != null || nextTouchletAnchor != null) {
            if (nextMovelet != null) {
                currentMovelet = nextMovelet;
                currentItemPosition = currentMovelet.GetEndPoint();
                nextMovelet = null;
                currentMovelet.Unblock(firstItem);
            } else if (nextTouchletAnchor != null) {
                currentTouchletAnchor = nextTouchletAnchor;
                currentItemPosition = currentTouchletAnchor.gameObject.transform.localPosition;
                nextTouchletAnchor = null;
                currentTouchletAnchor.Play(firstItem);
            }
			activateNextAnchor = false;
			
			if (movesDone < moveAmountPerEnemy - 1) {
				Enqueue (0); //if this is not called, a new enemy is not spawned when the moves to kill them are done!!
			}

            SoundManager.PlaySfx("game_touchlet_activate");
		}
	}

	/// <summary>
	/// Gets the movelet rect.
	/// </summary>
	/// <returns>The movelet rect.</returns>

	private Rect _moveletRect;
	private Rect GetMoveletRect() {
		if (_moveletRect == default(Rect)) {
			Vector3 bottomLeft = hud.transform.InverseTransformPoint(hud.ViewportToWorldPoint(new Vector3(0, 0, hud.nearClipPlane)));
			Vector3 topRight = hud.transform.InverseTransformPoint(hud.ViewportToWorldPoint(new Vector3(1, 1, hud.nearClipPlane)));
			
			bottomLeft = bottomLeft + new Vector3(padding.left, padding.bottom, 0);
			topRight = topRight - new Vector3 (padding.right, padding.top, 0);
			
			_moveletRect = new Rect(bottomLeft.x, topRight.y, topRight.x - bottomLeft.x, topRight.y - bottomLeft.y);
		}
		return _moveletRect;
	}


	/// <summary>
	/// Spawns a movelet
	/// </summary>
	/// <param name="seed">Seed.</param>
	private void SpawnMovelet (int seed) {

		if (dying)
			return;

		Vector3 startPoint = GetNextMoveletStartPoint();
		Movelet prefab = movelets[Random.Range(0, movelets.Count)];


		nextMovelet = Movelet.FromPrefab(prefab);
		nextMovelet.transform.parent = hud.transform;
		nextMovelet.transform.localPosition = Vector3.zero;

        if (!nextMovelet.Init(startPoint, GetMoveletRect(), touchItemAmountManager.GetNextValue(), baseBeat.GetCurrentBeatTime())) {
			Debug.LogWarning("couldn't init movelet!");
			nextMovelet.DeInit(true);
			SpawnMovelet(0); //respawn
		} else {
			nextMovelet.onEnd += ItemEnd;
		}
	}

	/// <summary>
	/// Spawns a touchlet anchor
	/// </summary>
	/// <param name="seed">Seed.</param>
	private void SpawnTouchletAnchor (int seed) {	
		if (dying)
			return;
		
		nextTouchletAnchor = TouchletAnchor.FromPrefab(anchors[Random.Range(0, anchors.Count)]);
		nextTouchletAnchor.transform.parent = hud.transform;

		nextTouchletAnchor.onEnd += ItemEnd;
		nextTouchletAnchor.Seed (seed);
		nextTouchletAnchor.Init (baseBeat.GetCurrentBeatTime(), playerStateManager.rightHanded);
	}

	/// <summary>
	/// Handles the removal of the currently played touchItem
	/// </summary>
	/// <param name="success">If set to <c>true</c> success.</param>
	private void ItemEnd (bool success) {
		
		if (firstItem) {
			GameObject.Find("HUD").GetComponent<HUDUpdater>().timerRunning = true;
			firstItem = false;
		}
		
		if (!success) {
			DoPlayerDamage();
		} else {
			ResetPlayerVulnerability();
			pointManager.AddMultiplierStep();
			
			movesDone++;
			
			if (onMoveSuccess != null) {
				onMoveSuccess();
			}

			if (movesDone >= moveAmountPerEnemy) {
				HandleDeath (0);
				movesDone = 0;
                baseBeat.EnemyKilled();
			} else {
				HandleDamage ();
				beatsToPause = pauseBetweenAnchorsInBeats;
				activateNextAnchor = true;
			}
		}
	}

	/// <summary>
	/// Gets the next movelet start point.
	/// </summary>
	/// <returns>The next movelet start point.</returns>
	private Vector3 GetNextMoveletStartPoint () {
		Rect rect = GetMoveletRect ();
		while (true) {
			Vector3 testPoint = new Vector3(Random.Range (rect.x, rect.x + rect.width), Random.Range (rect.y, rect.y - rect.height), 5);
			
			if (currentMovelet == null) {
				return testPoint;
			} else {
				
				float distanceToEndPoint = Vector2.Distance(testPoint, currentMovelet.GetEndPoint());
                float distanceToStartPoint = Vector2.Distance(testPoint, currentMovelet.GetStartPoint());

				if (distanceToStartPoint > minDistanceBetweenMovelets && distanceToEndPoint > minDistanceBetweenMovelets) {
					return testPoint;
				}
			}
		}
	}

	/// <summary>
	/// Removes the last Movelet / TouchletAnchor that are supposed to be removed
	/// </summary>
	private void RemoveCurrentAnchors (bool immediately = false) {
		if (currentMovelet != null) {
			currentMovelet.DeInit(immediately);
		}
		if (currentTouchletAnchor != null) {
			currentTouchletAnchor.DeInit (immediately ? 0 : 0.5f);
		}

		if (nextMovelet != null) {
			nextMovelet.DeInit(immediately);
		}
		if (nextTouchletAnchor != null) {
			nextTouchletAnchor.DeInit (immediately ? 0 : 0.5f);
		}
	}

	/// <summary>
	/// Spawns the enemy at the start of the game or after killing a new enemy
	/// </summary>
	private void SpawnEnemy () {
		enemyPositionIndex++;
		if (enemyPositionIndex > enemyPositions.Count - 1) {
			enemyPositionIndex = 0;
		}

		GameObject currentEnemyPosition = enemyPositions[enemyPositionIndex];
		GameObject enemyObject = enemyPool.GetPooledEnemy(currentEnemyPosition.transform.position, currentEnemyPosition.transform.localRotation);
		Transform heartDamageObj = enemyObject.transform.Find("EnemyMesh/HeartDamage");
		if (heartDamageObj) {
			heartDamageObj.gameObject.SetActive(false);
		}
		currentEnemy = enemyObject;
		moveAmountPerEnemy = enemyHitpointManager.GetNextValue();

		enemyObject.GetComponentInChildren<MeshRenderer>().material.SetColor("_Color", MasterPupilManager.Get().GetEnemyColorVariation(moveAmountPerEnemy));
	}

	private void KillCurrentEnemy () {
		float shakeDecay = 0.06f * (0.55f / baseBeat.GetCurrentBeatTime());
        ShakeNow(0.7f, shakeDecay);

		string chosenGender = (currentEnemy.GetComponent<GameGender>().gender == GenderManager.Gender.Male ? "m" : "f");
		SoundManager.PlaySfx("game_player_death_" + chosenGender);
        SoundManager.PlaySfx("game_enemy_heart_explode");

		if (currentEnemy != null) {
			Transform heartDamageObj = currentEnemy.transform.Find("EnemyMesh/HeartDamage");
			if (heartDamageObj) {
				heartDamageObj.gameObject.SetActive(true);
			}
			StartCoroutine(EnemyFall(currentEnemy));
		}

		enemiesKilled++;
		touchItemAmountManager.OnEnemyDeath();
		enemyHitpointManager.OnEnemyDeath();
	}

	private IEnumerator EnemyFall(GameObject enemy) {
        EnemyMove moveComp = enemy.GetComponentInChildren<EnemyMove>();
        moveComp.enabled = false;

		Vector3 startRotation = enemy.transform.localRotation.eulerAngles;
		Vector3 startPosition = enemy.transform.localPosition;
		Vector3 change = Vector3.right * 90;
		float time = 0;
		float duration = 3f;

		while (time <= duration) {
			if (time <= (duration / 2f)) {
				enemy.transform.localRotation = Quaternion.Euler(easing.VectorTween(
					Easing.Type.OUT_SIN, 
					time, 
					startRotation, 
					change, 
					duration / 2));
				enemy.transform.localPosition = easing.VectorTween(
					Easing.Type.OUT_QUAD, 
					time, 
					startPosition, 
					Vector3.down * 4, 
					duration / 2);
			}
			
			time += Time.deltaTime;
			yield return null;
		}
		enemy.SetActive (false);
        moveComp.enabled = true;
	}

	// Requests and loads an interstitial ad.
	private void RequestInterstitial()
	{
		#if UNITY_ANDROID
			string adUnitId = androidInterstitialAdId;
		#elif UNITY_IPHONE
		string adUnitId = iosInterstitialAdId;
		#else
		string adUnitId = "unexpected_platform";
		#endif

		loadedInterstitial = new InterstitialAd(adUnitId);

		AdRequest request = new AdRequest.Builder().Build();

		loadedInterstitial.LoadAd(request);
	}
    
    private Vector3 currentItemPosition;
    private Movelet currentMovelet;
    private Movelet nextMovelet;
    private TouchletAnchor currentTouchletAnchor;
    private TouchletAnchor nextTouchletAnchor;
    private bool activateNextAnchor;
    private int beatsToPause;
    
    public class EnemyPool {
        private List<GameObject> pool = new List<GameObject> ();

        public EnemyPool(List<GameObject> enemies) {
            foreach (GameObject enemy in enemies) {
                GameObject createdEnemy = GameObject.Instantiate(enemy);
                createdEnemy.SetActive(false);
                pool.Add (createdEnemy);
            }
        }

        public GameObject GetPooledEnemy (Vector3 position, Quaternion rotation) {
            int index = Random.Range (0, pool.Count);
            while (pool [index].activeSelf) {
                index++;
                if (index >= pool.Count) {
                    index = 0;
                }
            }
            GameObject pooledEnemy = pool [index];
            pooledEnemy.transform.localPosition = position;
			pooledEnemy.transform.localRotation = rotation;
            pooledEnemy.SetActive (true);

            return pooledEnemy;
        }
    }
}
