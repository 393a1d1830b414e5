/*
 * Keeps the HUD in step with gameplay through listeners added in OnEnable and removed in OnDisable
 * with the same event and handler pairs, so every listener added is taken off again when the HUD
 * is disabled. Update reads the touches each frame. A touch that begins picks a stick by screen
 * half, then feeds the player's controller an angle and a 0 to 1 strength and moves that stick's
 * widgets. Lifting the finger, or losing control, frees the stick. The stickFinger and stickOrigin
 * arrays, indexed by stick 0 or 1, are the state that Update, ReleaseStick and MoveStickWidgets
 * share.
 */
using UnityEngine;

/// <summary>
/// The game scene's HUD: keeps the overlay widgets up to date from the interface events, opens the
/// intro, tutorial, wave intro, pause and game over panels, and turns touches into the twin analog
/// sticks: the left half of the screen moves the hero (controller 0), the right half aims and fires
/// (controller 1).
/// </summary>
public class HUDManager : MonoSingleton<HUDManager>
{
	public GameOverlayPanel overlayPanel;
	public GameOverPanel gameOverPanel;
	public GUIPanelBase backgroundTransparencyPanel;
	public PausePanel pausePanel;
	public LevelIntroPanel levelIntroPanel;
	public WaveIntroPanel waveIntroPanel;
	public PoolManaged pointsLabelPrefab;
	public GameObject healthBarPrefab;
	public GameObject offScreenIndicatorPrefab;
	// Screen pixels from a stick's centre to full speed.
	public float stickRadius = 80f;

	/// <summary>
	/// The fingerId holding each stick, with -1 meaning free. Update finds a touch's stick with
	/// Array.IndexOf over this array, so one finger owns at most one stick.
	/// </summary>
	private int[] stickFinger = { -1, -1 };
	/// <summary>
	/// Where each stick's finger first touched, in screen pixels: the centre used both for the
	/// direction and for placing the base widget.
	/// </summary>
	private Vector2[] stickOrigin = new Vector2[2];

	void OnEnable()
	{
		EventManager<int>.AddListener(GAME_EVENTS.INTERFACE_SCORE_UPDATED, OnScoreUpdated);
		EventManager<float>.AddListener(GAME_EVENTS.INTERFACE_PLAYER_LIFE_UPDATED, OnLifeUpdated);
		EventManager<float>.AddListener(GAME_EVENTS.INTERFACE_SUBSTANCE_UPDATED, OnSubstanceUpdated);
		EventManager<float>.AddListener(GAME_EVENTS.INTERFACE_COMBO_UPDATED, OnComboUpdated);
		EventManager<float, bool>.AddListener(GAME_EVENTS.INTERFACE_MULTIPLIER_UPDATED, OnMultiplierUpdated);
		EventManager.AddListener(GAME_EVENTS.INTERFACE_BULLETS_UPDATED, OnBulletsUpdated);
		EventManager.AddListener(GAME_EVENTS.INTERFACE_RELOADING_UPDATED, OnBulletsUpdated);
		EventManager.AddListener(GAME_EVENTS.INTERFACE_WEAPONS_UPDATED, OnWeaponsUpdated);
		EventManager.AddListener(GAME_EVENTS.INTERFACE_LEVEL_FLYOUT, OnLevelFlyout);
		EventManager.AddListener(GAME_EVENTS.INTERFACE_SHOW_TUTORIAL, OnShowTutorial);
		EventManager<ObjectiveBase.EObjectiveType>.AddListener(GAME_EVENTS.INTERFACE_ACTIVATE_OBJECTIVE_HUD, OnActivateObjectiveHUD);
		EventManager<float>.AddListener(GAME_EVENTS.INTERFACE_MISSION_TIMER_UPDATED, OnMissionTimerUpdated);
		EventManager<int>.AddListener(GAME_EVENTS.INTERFACE_ENEMY_KILLED_COUNT_UPDATED, OnEnemyKilledCountUpdated);
		EventManager<int>.AddListener(GAME_EVENTS.GAMEPLAY_WAVE_STARTED, OnWaveStarted);
	}

	void OnDisable()
	{
		EventManager<int>.RemoveListener(GAME_EVENTS.INTERFACE_SCORE_UPDATED, OnScoreUpdated);
		EventManager<float>.RemoveListener(GAME_EVENTS.INTERFACE_PLAYER_LIFE_UPDATED, OnLifeUpdated);
		EventManager<float>.RemoveListener(GAME_EVENTS.INTERFACE_SUBSTANCE_UPDATED, OnSubstanceUpdated);
		EventManager<float>.RemoveListener(GAME_EVENTS.INTERFACE_COMBO_UPDATED, OnComboUpdated);
		EventManager<float, bool>.RemoveListener(GAME_EVENTS.INTERFACE_MULTIPLIER_UPDATED, OnMultiplierUpdated);
		EventManager.RemoveListener(GAME_EVENTS.INTERFACE_BULLETS_UPDATED, OnBulletsUpdated);
		EventManager.RemoveListener(GAME_EVENTS.INTERFACE_RELOADING_UPDATED, OnBulletsUpdated);
		EventManager.RemoveListener(GAME_EVENTS.INTERFACE_WEAPONS_UPDATED, OnWeaponsUpdated);
		EventManager.RemoveListener(GAME_EVENTS.INTERFACE_LEVEL_FLYOUT, OnLevelFlyout);
		EventManager.RemoveListener(GAME_EVENTS.INTERFACE_SHOW_TUTORIAL, OnShowTutorial);
		EventManager<ObjectiveBase.EObjectiveType>.RemoveListener(GAME_EVENTS.INTERFACE_ACTIVATE_OBJECTIVE_HUD, OnActivateObjectiveHUD);
		EventManager<float>.RemoveListener(GAME_EVENTS.INTERFACE_MISSION_TIMER_UPDATED, OnMissionTimerUpdated);
		EventManager<int>.RemoveListener(GAME_EVENTS.INTERFACE_ENEMY_KILLED_COUNT_UPDATED, OnEnemyKilledCountUpdated);
		EventManager<int>.RemoveListener(GAME_EVENTS.GAMEPLAY_WAVE_STARTED, OnWaveStarted);
	}

	/// <summary>
	/// Shows a pooled points label rising from a world position.
	/// </summary>
	public static void CreatePointsLabel(Vector3 worldPosition, int value, Color color)
	{
		// Creates the pool for the prefab's poolName on first use, so the Pools lookup on the next
		// line cannot miss.
		PoolManager.InitializePoolAndIntancesForPrefab(Instance.pointsLabelPrefab);
		PoolManaged label = PoolManager.Pools[Instance.pointsLabelPrefab.poolName].Spawn(Instance.pointsLabelPrefab.gameObject);
		// Reparented under the HUD with unit scale on every spawn, since the pool may hand back a
		// label used before.
		label.cachedTransform.parent = Instance.transform;
		label.cachedTransform.localScale = Vector3.one;
		label.GetComponent<PointsLabel>().SetInfo(worldPosition, value);
		label.GetComponent<UILabel>().color = color;
	}

	public void ForceScoreUpdate()
	{
		overlayPanel.scoreLabel.text = GameManager.player.score.ToString();
	}

	#region Buttons
	public void PauseGame()
	{
		// A second press while paused, or any press after the level has ended, does nothing.
		if(!GameManager.gamePaused && !GameManager.Instance.gameOver)
		{
			EventManager<bool>.Broadcast(GAME_EVENTS.GAMEPLAY_GAME_PAUSED, true);
			pausePanel.Activate();
		}
	}

	public void ResumeGame()
	{
		if(GameManager.gamePaused)
		{
			EventManager<bool>.Broadcast(GAME_EVENTS.GAMEPLAY_GAME_PAUSED, false);
			pausePanel.Deactivate();
		}
	}

	public void SwapWeapons()
	{
		// Without a secondary weapon there is nothing to swap to, so neither the event nor the
		// button's swap runs.
		if(GameManager.player.HasSecondaryWeapon())
		{
			EventManager.Broadcast(GAME_EVENTS.GAMEPLAY_SWAP_WEAPONS);
			overlayPanel.weaponSwapButton.GetComponent<SwapWeaponButton>().Swap();
		}
	}
	#endregion

	#region Analog sticks
	void Update()
	{
		// Touches are still read when controls are off so that held sticks can be released; only
		// new presses are refused.
		bool controlsEnabled = !GameManager.Instance.blockControls && !GameManager.Instance.gameOver && !GameManager.gamePaused;

		foreach(Touch touch in Input.touches)
		{
			// -1 when this finger holds no stick; a Began touch gets its stick picked again below.
			int stick = System.Array.IndexOf(stickFinger, touch.fingerId);
			if(touch.phase == TouchPhase.Began && controlsEnabled)
			{
				// On a 1024-pixel-wide screen, a touch at x 300 takes stick 0 and one at x 700
				// takes stick 1. If that half is already held by another finger, the new touch
				// gets no stick.
				stick = touch.position.x < Screen.width * 0.5f ? 0 : 1;
				if(stickFinger[stick] < 0)
				{
					stickFinger[stick] = touch.fingerId;
					stickOrigin[stick] = touch.position;
					GameManager.player.SetControlEnabled(stick, true);
				}
			}
			else if(stick >= 0 && (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled))
			{
				// Once freed, stickFinger is -1, so the check below fails and the lifted finger's
				// last position is not applied.
				ReleaseStick(stick);
			}

			// Also skips a Began touch whose half was already taken: stick is set, but the finger
			// does not match.
			if(stick >= 0 && stickFinger[stick] == touch.fingerId)
			{
				// Angle 0 is screen up, 90 screen right; the distance from the centre sets the speed.
				Vector2 delta = touch.position - stickOrigin[stick];
				// Origin (100,100) and touch (140,130) give delta (40,30), an angle of
				// atan2(40,30), about 53 degrees, and a length of 50, so the speed is 50/80 =
				// 0.625. Past 80 pixels the speed stays at 1.
				GameManager.player.SetControlDirection(stick, Mathf.Atan2(delta.x, delta.y) * Mathf.Rad2Deg, Mathf.Clamp01(delta.magnitude / stickRadius));
				MoveStickWidgets(stick, delta);
			}
		}

		// Blocked controls, game over or pause release any held stick even without a touch event,
		// so its controller is switched off and its knob recentred.
		for(int stick = 0; stick < 2; stick++)
		{
			if(stickFinger[stick] >= 0 && !controlsEnabled)
			{
				ReleaseStick(stick);
			}
		}
	}

	/// <summary>
	/// stickOrigin is kept, so the base widget stays where the last touch began and only the knob
	/// returns to it.
	/// </summary>
	void ReleaseStick(int stick)
	{
		stickFinger[stick] = -1;
		GameManager.player.SetControlEnabled(stick, false);
		MoveStickWidgets(stick, Vector2.zero);
	}

	void MoveStickWidgets(int stick, Vector2 delta)
	{
		UIWidget stickBase = stick == 0 ? overlayPanel.leftAnalogStickBase : overlayPanel.rightAnalogStickBase;
		UIWidget stickKnob = stick == 0 ? overlayPanel.leftAnalogStick : overlayPanel.rightAnalogStick;
		stickBase.cachedTransform.localPosition = (Vector3)stickOrigin[stick] - DorveroTools.halfScreen;
		// The knob is held within stickRadius of the base, the same distance that gives full speed
		// in Update: a 200-pixel drag draws the knob 80 pixels out.
		stickKnob.cachedTransform.localPosition = stickBase.cachedTransform.localPosition + Vector3.ClampMagnitude(delta, stickRadius);
	}
	#endregion

	#region EventCallbacks
	void OnScoreUpdated(int score)
	{
		overlayPanel.scoreLabel.text = score.ToString();
	}

	void OnLifeUpdated(float lifeFraction)
	{
		overlayPanel.lifeProgressBar.value = lifeFraction;
	}

	void OnSubstanceUpdated(float substanceFraction)
	{
		overlayPanel.substanceProgressBar.value = substanceFraction;
	}

	void OnComboUpdated(float remainingFraction)
	{
		overlayPanel.comboProgress.value = remainingFraction;
	}

	void OnMultiplierUpdated(float multiplier, bool increased)
	{
		// The format 0.## drops trailing zeros, so 2 shows x2, 1.5 shows x1.5 and 1.257 shows
		// x1.26.
		overlayPanel.comboNumber.text = "x" + multiplier.ToString("0.##");
	}

	void OnBulletsUpdated()
	{
		// The bullet counter is left as it is while the player holds no weapon.
		if(GameManager.player.currentWeapon != null)
		{
			overlayPanel.bulletCounter.UpdateBullets(GameManager.player.currentWeapon);
		}
	}

	void OnWeaponsUpdated()
	{
		// The swap button is shown only when a secondary weapon exists, and its icons are
		// refreshed only in that case.
		overlayPanel.weaponSwapButton.gameObject.SetActive(GameManager.player.HasSecondaryWeapon());
		if(GameManager.player.HasSecondaryWeapon())
		{
			overlayPanel.weaponSwapButton.GetComponent<SwapWeaponButton>().SetWeaponIcons();
		}
	}

	void OnLevelFlyout()
	{
		levelIntroPanel.Activate(0f);
	}

	void OnShowTutorial()
	{
		overlayPanel.tutorialPanel.Activate();
	}

	void OnActivateObjectiveHUD(ObjectiveBase.EObjectiveType objectiveType)
	{
		// Only the widget for the active objective type is shown; any other type hides both.
		overlayPanel.missionTimer.gameObject.SetActive(objectiveType == ObjectiveBase.EObjectiveType.TIMER);
		overlayPanel.enemyKillCount.gameObject.SetActive(objectiveType == ObjectiveBase.EObjectiveType.ENEMY_KILLS);
	}

	void OnMissionTimerUpdated(float remainingSeconds)
	{
		// Clamped so that an overrun timer shows 0 rather than a negative time.
		overlayPanel.missionTimer.UpdateTimer(Mathf.Max(0f, remainingSeconds));
	}

	void OnEnemyKilledCountUpdated(int remainingKills)
	{
		// A count that goes past the target, for example -2, shows 0.
		overlayPanel.enemyKillCount.UpdateKillCount(Mathf.Max(0, remainingKills));
	}

	void OnWaveStarted(int wave)
	{
		waveIntroPanel.AnimateWaveCounter(wave);
		// The wave index is zero-based, so wave 0 of a five-wave level shows 1/5.
		overlayPanel.waveCounterLabel.text = (wave + 1) + "/" + GameManager.waveManager.GetTotalWaveNumber();
	}
	#endregion
}
