/*
 * Runs one level from start to result. Start broadcasts the flyout, and BeginLevel either shows
 * the tutorial or calls StartGame. StartGame reads the level number from the scene name, loads the
 * high score, seeds pickup drops and spawns the first wave. EndGame turns the pickup percentage
 * into stars, saves progress and shows the game-over panels. Static accessors find or create the
 * camera, player, wave manager and HUD on first use and cache them. Pausing saves and restores
 * Time.timeScale, and the substance supercharge tweens time scale and player multipliers for 30
 * real seconds. Scene changes pass through the "Loader" scene, with the target name stored in
 * PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoSingleton<GameManager>
{
    //Static properties

	static GameCamera _gameCamera;
	/// <summary>
	/// Unity's overloaded null check treats a destroyed object as null, so after a scene change the
	/// static cache is refilled by a new search.
	/// </summary>
	public static GameCamera gameCamera
	{
		get
		{
			if (_gameCamera == null)
			{
				_gameCamera = FindObjectOfType<GameCamera>();
			}
			return _gameCamera;
		}
	}
    static Hero _player;
    /// <summary>
    /// Reading player for the first time creates the hero from the Resources prefab and places it
    /// at the "Hero Locator" object; later reads return that same instance.
    /// </summary>
    public static Hero player
    {
        get
        {
            if (_player == null)
            {
				_player = ((GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Player/Hero"))).GetComponent<Hero>();
				_player.cachedTransform.position = GameObject.Find("Hero Locator").transform.position;
            }
            return _player;
        }
    }
	static WaveManager _waveManager;
	public static WaveManager waveManager
	{
		get
		{
			if (_waveManager == null)
			{
				_waveManager = FindObjectOfType<WaveManager>();
			}
			return _waveManager;
		}
	}
	static HUDManager _hudManager;
	public static HUDManager HUDManager
	{
		get
		{
			if (_hudManager == null)
			{
				_hudManager = FindObjectOfType<HUDManager>();
			}
			return _hudManager;
		}
	}
	static int _highScore;
	public static int highScore
	{
		get
		{
			return _highScore;
		}
		set
		{
			_highScore = value;
		}
    }
	static int _currentLevelNumber;
	public static int currentLevelNumber
	{
		get
		{
			return _currentLevelNumber;
		}
		set
		{
			_currentLevelNumber = value;
		}
	}
	static int _currentMissionNumber;
	public static int currentMissionNumber
	{
		get
		{
			return _currentMissionNumber;
		}
		set
		{
			_currentMissionNumber = value;
		}
	}
	
	static int _starsObtained;
	public static int starsObtained
	{
		get
		{
			return _starsObtained;
		}
		set
		{
			_starsObtained = value;
		}
	}

    /// <summary>
    /// Read-only from outside; only PauseGame and UnPauseGame change it.
    /// </summary>
    static bool _gamePaused;
    public static bool gamePaused
    {
        get
        {
            return _gamePaused;
        }
    }

	private bool loadingScene = false;
    /*-------------------------------------------------------------------*/

	private Hashtable animationOptions = new Hashtable();
	private float baseLevelScore = 0f;
    public bool blockControls = true;  // Used while flyout is active (disable gameplay input)
    public bool gameOver = false;
	public bool paused = false;
	public bool substanceSupercharge = false;
	/// <summary>
	/// Time scale that UnPauseGame restores; the supercharge tween also writes here while the game
	/// is paused.
	/// </summary>
	private float savedTimeScale = 1f;

    void Start() {
		// Time.timeScale is global and survives scene loads, so it is reset in case the previous
		// scene ended paused or in slow motion.
		Time.timeScale = 1f;
		this.paused = false;
        StartFlyout();
    }

    void Update() {
        // Used for testing purposes
        if (Input.GetKeyDown(KeyCode.E)) {
            EndGame(true);
        }
        if (Input.GetKeyDown(KeyCode.F)) {
            EndGame(false);
        }
    }

	void OnEnable()
	{
        EventManager<bool>.AddListener(GAME_EVENTS.GAMEPLAY_GAME_PAUSED, OnGamePaused);
		EventManager.AddListener(GAME_EVENTS.GAMEPLAY_SUBSTANCE_SUPERCHARGE_ACTIVATED, OnSuperchargeActivation);
    }
	
	void OnDisable()
	{
        EventManager<bool>.RemoveListener(GAME_EVENTS.GAMEPLAY_GAME_PAUSED, OnGamePaused);
		EventManager.RemoveListener(GAME_EVENTS.GAMEPLAY_SUBSTANCE_SUPERCHARGE_ACTIVATED, OnSuperchargeActivation);
    }

    void OnGamePaused(bool gamePaused) {
        if (gamePaused) {
            PauseGame();
        } else {
            UnPauseGame();
        }
    }

	void OnSuperchargeActivation() {
		this.animationOptions.Clear();
		// The Vector3 carries two tweened values: x is the time scale and y is the player
		// multiplier. Here they go from their current values to half speed and a doubled
		// multiplier over 3 seconds. The tween ignores time scale because it changes the time
		// scale itself.
		this.animationOptions.Add("from", new Vector3(Time.timeScale, player.substanceMultiplier, 0f));
		this.animationOptions.Add("to", new Vector3(0.5f, 2f, 0f));
		this.animationOptions.Add("time", 3f);
		this.animationOptions.Add("onupdate", "OnValueChange");
		this.animationOptions.Add("onupdatetarget", this.gameObject);
		this.animationOptions.Add("easetype", iTween.EaseType.easeOutSine);
		this.animationOptions.Add("ignoretimescale", true);
		iTween.ValueTo(this.gameObject, this.animationOptions);
		gameCamera.SetSmoothTime(0.25f);
		this.substanceSupercharge = true;
		// The supercharge lasts 30 seconds, measured in real time by the coroutine.
		StartCoroutine(WaitForSuperchargeDuration(30f));
    }
	
	void OnSuperchargeDeactivation() {
		this.animationOptions.Clear();
		this.animationOptions.Add("from", new Vector3(Time.timeScale, player.substanceMultiplier, 0f));
		// Returns to normal speed and a multiplier of 1, easing in, over the same 3 seconds.
		this.animationOptions.Add("to", new Vector3(1f, 1f, 0f));
		this.animationOptions.Add("time", 3f);
		this.animationOptions.Add("onupdate", "OnValueChange");
		this.animationOptions.Add("onupdatetarget", this.gameObject);
		this.animationOptions.Add("easetype", iTween.EaseType.easeInSine);
		this.animationOptions.Add("ignoretimescale", true);
		iTween.ValueTo(this.gameObject, this.animationOptions);
		gameCamera.ResetSmoothTime();
		this.substanceSupercharge = false;
    }

	void OnValueChange(Vector3 valuesToChange) {
		// While paused the time scale stays 0; the value is kept for UnPauseGame to restore.
		if (gamePaused) {
			this.savedTimeScale = valuesToChange.x;
		} else {
			Time.timeScale = valuesToChange.x;
		}
		// The single y value drives four player multipliers alike, so they always move together.
		player.bulletSpeedMultiplier = valuesToChange.y;
		player.movementSpeedMultiplier = valuesToChange.y;
		player.rateOfFireMultiplier = valuesToChange.y;
		player.weaponDamageMultiplier = valuesToChange.y;
	}
	
	IEnumerator WaitForSuperchargeDuration(float durationSeconds)
	{
        // Real time keeps the countdown independent of the slowed time scale, and it keeps
        // counting while paused.
        float startTime = Time.realtimeSinceStartup;
        float elapsedTime = 0;

        while (elapsedTime < durationSeconds) {
            elapsedTime = Time.realtimeSinceStartup - startTime;
            // Broadcasts the remaining fraction, falling from 1 toward 0; for example, 12 of 30
            // seconds elapsed gives 0.6. On the last pass elapsed time can slightly exceed the
            // duration, so the value can dip just below 0.
            EventManager<float>.Broadcast(GAME_EVENTS.INTERFACE_SUBSTANCE_UPDATED, 1 - (elapsedTime / durationSeconds));
            yield return null;
        }

		EventManager.Broadcast(GAME_EVENTS.GAMEPLAY_SUBSTANCE_SUPERCHARGE_DEACTIVATED);
		this.OnSuperchargeDeactivation();
		Debug.Log("Substance Supercharge deactivated");
	}

    public void StartFlyout() {
        EventManager.Broadcast(GAME_EVENTS.INTERFACE_LEVEL_FLYOUT);
    }

    public void BeginLevel() {
        Debug.Log(Application.loadedLevelName);
        // Scene "Game 00" shows the tutorial instead, and StartGame is not called from here in
        // that case.
        if(Application.loadedLevelName == "Game 00") {
            ShowTutorial();
        } else {
            StartGame();
        }
    }

    public void StartGame() {
		Debug.Log("STARTING GAME");
        this.gameOver = false;
        this.blockControls = false;
		// Must run before the high-score lookup below, which indexes progress by
		// currentLevelNumber.
		SetMissionAndLevelNumber();
		// Started without waiting, so StartGame continues in the same frame.
		StartCoroutine(GetBaseLevelScore());

		// Level numbers at or beyond the stored level count have no progress entry, so they start
		// with a high score of 0.
		if (currentLevelNumber >= UserDataManager.Instance.GetLevelCount())
		{
			highScore = 0;
		}
		else
		{
			highScore = UserDataManager.Instance.gameProgress.levelProgress[currentLevelNumber].highScore;
		}

		ScorePickupManager.Instance.GenerateDropChanceList(waveManager.levelSpawnData.GetTotalEnemyCount(), 0.5f);
		WaveManager.Instance.SpawnNextWave();

		// The stored extra substance is applied once: it is collected and then its key is deleted
		// and saved.
		if (PlayerPrefs.HasKey("ExtraSubstance"))
		{
			player.CollectSubstance(PlayerPrefs.GetInt("ExtraSubstance"));
            PlayerPrefs.DeleteKey("ExtraSubstance");
            PlayerPrefs.Save();
		}
    }

	IEnumerator GetBaseLevelScore()
	{
		yield return StartCoroutine(WaveManager.Instance.levelSpawnData.GetBaseLevelScore());
	}
			
	/// <summary>
	/// Counts down in scaled time, so at a time scale of 0.5 a 2 second delay takes 4 real seconds,
	/// and at 0 it does not advance.
	/// </summary>
	public IEnumerator EndGame(bool missionAccomplished, float delay) {
		float timer = delay;
        while (timer > 0)
        {
            Debug.Log(timer);
            timer -= Time.deltaTime;
            yield return null;
        }
        HUDManager.Instance.ForceScoreUpdate();
		this.EndGame(missionAccomplished);
    }

    public void EndGame(bool missionAccomplished) {
		// Broadcast even when nothing listens, before any state changes.
		EventManager<bool>.Broadcast(GAME_EVENTS.GAMEPLAY_LEVEL_FINISHED, missionAccomplished, MessengerMode.DONT_REQUIRE_LISTENER);
		this.gameOver = true;
		// Forces normal speed for the result screen, whatever slow motion was active.
		Time.timeScale = 1;
		HUDManager.Instance.overlayPanel.pauseButton.GetComponent<Collider>().enabled = false;

		int score = player.score;
		// The high score only goes up; a lower score leaves it unchanged.
		if (score > highScore)
		{
			highScore = score;
		}

		if (missionAccomplished)
		{
			float percentageCollected = ScorePickupManager.Instance.GetPercentageCollected();

			// All thresholds are strict: 0.80 gives 2 stars, exactly 0.95 gives 2, and exactly
			// 0.50 gives 0.
			if (percentageCollected > 0.95f)
			{
				starsObtained = 3;
			}
			else if (percentageCollected > 0.75f)
			{
				starsObtained = 2;
			}
			else if (percentageCollected > 0.50f)
			{
				starsObtained = 1;
			}
			else
			{
				starsObtained = 0;
			}

			// Clears the player's state machine and stops the current weapon firing, so the player
			// stays idle during the result screen.
			player.cachedFSM.SetState(null);
			
			if(player.currentWeapon != null)
			{
				player.currentWeapon.SetFireEnabled(false);
			}

			Debug.Log("MissionAccomplished");
			Debug.Log(currentLevelNumber);
			Debug.Log(UserDataManager.Instance.GetLevelCount());
            ReviewAppManager.Instance.LogUniRateEvent();
            StartCoroutine(CheckForAppRatePromptWithDelay(2f));

			// On the last level in the count (index count − 1), a zero-star entry is written for
			// the next index.
			if (currentLevelNumber == UserDataManager.Instance.GetLevelCount() - 1)
			{
				UserDataManager.Instance.SetLevelProgress(currentLevelNumber+1, 0, 0f, 0);
			}
			
			// A successful mission stores an AdChance of 40, and a failed one stores 20.
			PlayerPrefs.SetFloat("AdChance", 40);
			PlayerPrefs.Save();
		}
		else
		{
			starsObtained = 0;

			PlayerPrefs.SetFloat("AdChance", 20);
            PlayerPrefs.Save();
		}
		// Runs for both outcomes; a failure saves 0 stars together with the player's score.
		UserDataManager.Instance.SetLevelProgress(currentLevelNumber, starsObtained, 0f, player.score);
		HUDManager.gameOverPanel.SetMissionAccomplished(missionAccomplished);
		HUDManager.gameOverPanel.Activate();
		HUDManager.backgroundTransparencyPanel.Activate();
	}

    IEnumerator CheckForAppRatePromptWithDelay(float seconds) {
        yield return new WaitForSeconds(seconds);
        ReviewAppManager.Instance.CheckForAppRatePrompt();
    }

	public void PauseGame()
	{
		// Captures the current scale, so pausing during a supercharge later restores 0.5 rather
		// than 1.
		this.savedTimeScale = Time.timeScale;
		_gamePaused = true;
		Time.timeScale = 0;
	}

	public void UnPauseGame()
	{
		_gamePaused = false;
		Time.timeScale = this.savedTimeScale;
	}

	public void RestartGame()
	{
		this.Replay();
	}

	public void Exit()
	{
		this.UnPauseGame();
		// Unpausing first matters because LoadScene relies on Invoke, which uses scaled time and
		// would never fire at a time scale of 0.
		this.LoadScene("Main Menu");
	}

	public void Replay()
	{
		this.UnPauseGame();
		this.LoadScene(Application.loadedLevelName);
	}

	/// <summary>
	/// Undoes EndGame's UI changes and revives the player, but leaves Time.timeScale at the 1 that
	/// EndGame set.
	/// </summary>
	public void Continue()
	{
		this.gameOver = false;
		HUDManager.Instance.overlayPanel.pauseButton.GetComponent<Collider>().enabled = true;

		player.Revive();
		HUDManager.gameOverPanel.Deactivate();
		HUDManager.backgroundTransparencyPanel.Deactivate();
	}

	public void NextLevel()
	{

        UnPauseGame();
		string levelName;
		if (Application.loadedLevelName == "Game 14")
		{
			levelName = "Main Menu";
		}
		else
		{
			// Builds a two-digit scene name, so level 3 leads to "Game 04"; "Game 14" goes back to
			// the main menu instead.
			levelName = "Game " + (GameManager.currentLevelNumber+1).ToString("D2");
		}
		Debug.Log("Loading next level: " + levelName);
		this.LoadScene(levelName);
	}

	void LoadScene(string sceneName)
	{
		// Repeated calls are ignored once a load has begun; the flag is not cleared in this code.
		if (!loadingScene)
		{
            loadingScene = true;
			PlayerPrefs.SetString("LevelToLoad", sceneName);
			// The 1 second fade matches the 1 second Invoke delay, and then the "Loader" scene is
			// loaded.
			gameCamera.FadeOut(1f);
			Invoke("LoadNextScene", 1f);
		}
    }

	void LoadNextScene()
	{
		Application.LoadLevel("Loader");
	}

	void SetMissionAndLevelNumber()
	{
		// "Game 07" splits into ["Game", "07"], giving level 7 and mission 0; "Game 14" gives
		// level 14 and mission 1. A name without a space, or with a non-numeric second part, gives
		// level 0.
		string[] splittedLevelName = Application.loadedLevelName.Split(' ');

		if (splittedLevelName.Length < 2)
		{
			currentLevelNumber = 0;
			currentMissionNumber = 0;
			return;
		}
		
		string levelNumberString = splittedLevelName[1];

		int levelNumber;
		if (!int.TryParse(levelNumberString, out levelNumber))
		{
			levelNumber = 0;
		}

		currentLevelNumber = levelNumber;
		currentMissionNumber = currentLevelNumber/10;
	}

	void ShowTutorial()
	{
		EventManager.Broadcast(GAME_EVENTS.INTERFACE_SHOW_TUTORIAL);
	}
}
