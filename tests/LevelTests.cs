/*
 * Plays whole levels and checks pickups, combos, objectives, pause, scene changes, star saving and
 * designer helpers. Level fixes the random seed, resets the stick state in down and loads the
 * scene. Stick turns a target into left or right stick touches and keeps down in step with them.
 * Fight uses Stick and Nearest every quarter second, choosing what to shoot and where to walk,
 * until a condition holds or the game ends. Drop and Scored add pickups and score events directly,
 * and Until waits for Loader-driven scene changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class LevelTests : Play
{
	/// <summary>
	/// Tags that Fight treats as pickups to walk over.
	/// </summary>
	static readonly string[] pickups = { "ScorePickup", "SubstancePack", "WeaponPickup" };
	/// <summary>
	/// down records which stick fingers (0 walks, 1 aims) are pressed. Level resets it, so Stick
	/// presses a finger once and only drags it after that.
	/// </summary>
	static bool[] down;
	static Hero hero { get { return GameManager.player; } }

	static void Level(string scene, bool god = true)
	{
		if (god)
		{
			PlayerPrefs.SetInt("GodMode", 1);
		}
		// A fixed seed keeps spawns and drops repeatable from run to run.
		UnityEngine.Random.seed = 3;
		down = new bool[2];
		Engine.LoadScene(scene);
		Do("run 4");
	}

	/// <summary>Plays on until the condition holds (a scene loaded through the Loader), then through the level's start.</summary>
	static void Until(Func<bool> done)
	{
		// The condition is checked once per second for up to 20 seconds. It must hold by then, and
		// 4 more seconds let the new level get through its start.
		for (int i = 0; i < 20 && !done(); i++)
		{
			Do("run 1");
		}
		Assert.True(done());
		Do("run 4");
	}

	/// <summary>A thumb on a stick (0 walks, 1 aims and fires) pushed toward something on the ground, or lifted.</summary>
	static void Stick(int finger, Component to)
	{
		int x = finger == 0 ? 240 : 720;
		// A null target lifts the finger. A new target on a finger that is not down first presses
		// it at the centre.
		if (to == null || !down[finger])
		{
			Do(to == null ? $"untouch {finger}" : $"touch {finger} {x} 320", "run 0.01");
			down[finger] = to != null;
		}
		if (to != null)
		{
			float a = (DorveroTools.GetAngleXZ(hero.transform.position, to.transform.position) - GameManager.gameCamera.angle) * Mathf.Deg2Rad;
			// The offset is rounded to whole pixels. For example, a relative angle of 0 gives a
			// touch 80 pixels above the centre.
			Do(FormattableString.Invariant($"touch {finger} {x + 80 * Mathf.Sin(a):0} {320 + 80 * Mathf.Cos(a):0}"));
		}
	}

	static T Nearest<T>(IEnumerable<T> all) where T : Component
	{
		return all.OrderBy(c => Vector3.Distance(c.transform.position, hero.transform.position)).FirstOrDefault();
	}

	/// <summary>Plays: fires at a near enemy, else a crate, else the nearest enemy; walks to the nearest pickup, or toward a far target.</summary>
	static void Fight(Func<bool> done, float seconds = 150)
	{
		for (float t = 0; t < seconds && !done() && !GameManager.Instance.gameOver; t += 0.25f)
		{
			EnemyBase[] alive = GameManager.waveManager.GetAliveEnemies();
			// The target is chosen in this order: an enemy within 8 units, otherwise an unbroken
			// crate, otherwise the nearest enemy anywhere.
			Component target = Nearest(alive.Where(e => Vector3.Distance(e.transform.position, hero.transform.position) < 8))
				?? Nearest(Object.FindObjectsOfType<WeaponCrate>().Where(c => !c.IsBroken())) ?? (Component)Nearest(alive);
			Component pickup = Nearest(Object.FindObjectsOfType<PoolManaged>().Where(p => pickups.Contains(p.tag)));
			Stick(1, target);
			// A pickup always draws the hero. Without one, the hero walks toward a target only
			// when it is farther than 7 units, otherwise the left stick is lifted.
			Stick(0, pickup ?? (target != null && Vector3.Distance(target.transform.position, hero.transform.position) > 7 ? target : null));
			Do("run 0.25");
		}
		// Both sticks are released so that later commands start from untouched sticks.
		Stick(0, null);
		Stick(1, null);
	}

	/// <summary>A pickup thrown out of its pool, as a dead enemy drops it.</summary>
	static PoolManaged Drop(string prefab, Vector3 at)
	{
		PoolManaged pooled = Resources.Load<PoolManaged>("Prefabs/Collectibles/" + prefab);
		// The pool is set up for the loaded prefab before spawning, so Pools can find it by name.
		PoolManager.InitializePoolAndIntancesForPrefab(pooled);
		PoolManaged drop = PoolManager.Pools[pooled.poolName].Spawn(pooled.gameObject);
		drop.transform.position = at;
		return drop;
	}

	static void Scored(int dropped, int collected)
	{
		EventManager<int>.Broadcast(GAME_EVENTS.GAMEPLAY_SCORE_DROPPED, dropped);
		EventManager<int>.Broadcast(GAME_EVENTS.GAMEPLAY_SCORE_COLLECTED, collected);
	}

	[Fact]
	public void PickupsOfAPlayedLevelAreCollectedByWalkingOverThem()
	{
		Level("Game 01");
		Fight(() => hero.secondaryWeapon != null && ScorePickupManager.Instance.GetPercentageCollected() > 0);
		Assert.NotEqual(Weapon.HandlingType.Pistol, hero.currentWeapon.handlingType);
		Assert.True(Active("weaponSwapButton"));
		Assert.Equal(hero.score.ToString(), Text("scoreLabel"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ScoreHealthAndPowerUpPickupsFollowTheirRules()
	{
		Level("Game 01");
		// The pickup lies at full alpha for 9.8 seconds, fades by 10.5, and is gone by 11.1.
		PoolManaged lying = Drop("ScorePickup", new Vector3(20, 0, -20));
		lying.GetComponent<ScorePickup>().value = 10;
		Do("run 9.8");
		Assert.Equal(1, lying.GetComponent<ShinnyEffect>().alpha);
		Do("run 0.7");
		Assert.True(lying.GetComponent<ShinnyEffect>().alpha < 1);
		Do("run 0.6");
		Assert.False(lying.gameObject.activeSelf);

		hero.transform.position = new Vector3(30, 0, 30);
		int score = hero.score;
		Drop("ScorePickup", hero.transform.position).GetComponent<ScorePickup>().value = 10;
		Do("run 0.05");
		// A pickup with a value of 10 adds 20 to the score, and the label shows 20.
		Assert.Equal(score + 20, hero.score);
		Assert.Equal("20", Text("Points Label(Clone)"));

		hero.transform.position = new Vector3(5, 0, 5);
		Do("run 0.05");
		// At full energy, the health pack stays active. At 40 energy, the next visit uses it up
		// and gives 90.
		Assert.True(Active("Health Pack"));
		hero.transform.position = Vector3.zero;
		hero.energy = 40;
		Do("run 0.05");
		hero.transform.position = new Vector3(5, 0, 5);
		Do("run 0.05");
		Assert.Equal(90, hero.energy);
		Assert.False(Active("Health Pack"));

		hero.transform.position = new Vector3(-5, 0, 5);
		Do("run 5");
		Assert.Equal(0.5f, Get<UISprite>("movementSpeedPowerup/foreground").fillAmount, 1);
		hero.transform.position = new Vector3(-9, 0, 5);
		Do("run 9.8");
		Assert.Equal(1.5f, hero.movementSpeedMultiplier);
		Assert.True(Active("movementSpeedPowerup") && Active("speedPowerupEffect"));
		Do("run 0.3");
		Assert.Equal(1f, hero.movementSpeedMultiplier);
		Assert.False(Active("movementSpeedPowerup") || Active("speedPowerupEffect"));
		PlayerPrefs.DeleteKey("GodMode");
		hero.transform.position = new Vector3(-7, 0, -7);
		// Without GodMode, this spot costs the hero 25 energy, taking it from 90 to 65.
		Do("run 0.05");
		Assert.Equal(65, hero.energy);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TenSubstancePacksGiveAContinueAndASuperchargeThatPausingKeeps()
	{
		Level("Game 01");
		for (int i = 0; i < 9; i++)
		{
			Drop("SubstancePack", hero.transform.position - Vector3.up);
		}
		Do("run 0.05");
		// Each pack adds a tenth, so nine packs show 0.9.
		Assert.Equal(0.9f, Get<UIProgressBar>("substanceProgressBar").value, 3);
		Drop("SubstancePack", hero.transform.position - Vector3.up);
		// The pause is clicked while the supercharge runs. Time scale drops to 0 while paused and
		// returns to 0.5 on resume, so paused time does not count against it.
		Do("run 1", "click pauseButton", "run 2.1");
		Assert.Equal(0f, Time.timeScale);
		Do("click Resume", "run 0.1");
		Assert.Equal(1, hero.continues);
		Assert.Equal(0.5f, Time.timeScale);
		Assert.Equal(2f, hero.weaponDamageMultiplier);
		Assert.Equal(0.9f, Get<UIProgressBar>("substanceProgressBar").value, 1);
		Do("click pauseButton", "run 1");
		Assert.Equal(0f, Time.timeScale);
		Do("click Resume", "run 25");
		Assert.Equal(0.5f, Time.timeScale);
		Do("click pauseButton", "run 5.1");
		Assert.Equal(0f, Time.timeScale);
		Do("click Resume", "run 0.1");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(1f, hero.rateOfFireMultiplier);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void KillsRaiseTheComboOnTheHudAndItStepsDownWhenTheyStop()
	{
		Level("Game 01");
		ComboMultiplier combo = hero.GetComponent<ComboMultiplier>();
		// The first raised combo must read x1.5. Its progress bar drains, and after 6 seconds with
		// no kills it is back at x1.
		Fight(() => combo.GetCurrentMultiplier() > 1);
		Assert.Equal("x1.5", Text("comboNumber"));
		float left = Get<UIProgressBar>("comboProgress").value;
		Do("run 1");
		Assert.True(Get<UIProgressBar>("comboProgress").value < left);
		Do("run 5");
		Assert.Equal("x1", Text("comboNumber"));
		Assert.Equal(1f, combo.GetCurrentMultiplier());
	}

	[Fact]
	public void ComboWindowsShortenToTheMinimumAndStepsPaidBackOnTheWayDownDoNotLengthenThem()
	{
		Level("Game 01");
		ComboMultiplier combo = hero.GetComponent<ComboMultiplier>();
		// Five level-ups give x3. Each stepping down then removes 0.5 after windows of 3, 3, 4 and
		// 5 seconds. For example, x3 holds for 2.9 seconds and reads 2.5 at 3.0, then 2.5 falls to
		// 2 after 3 seconds.
		combo.minDuration = 3;
		for (int i = 0; i < 5; i++)
		{
			combo.LevelUp();
		}
		Assert.Equal(3f, combo.GetCurrentMultiplier());
		float[] windows = { 3, 3, 4, 5 };
		for (int i = 0; i < 4; i++)
		{
			Do(FormattableString.Invariant($"run {windows[i] - 0.1f}"));
			Assert.Equal(3f - i * 0.5f, combo.GetCurrentMultiplier());
			Do("run 0.1");
			Assert.Equal(2.5f - i * 0.5f, combo.GetCurrentMultiplier());
		}
		Assert.Equal("x1", Text("comboNumber"));
		Do("run 6");
		Assert.Equal(1f, combo.GetCurrentMultiplier());
	}

	[Fact]
	public void TheTimerEndsGame01LostAndTheKillCountWinsGame02()
	{
		Level("Game 01");
		Assert.Equal("3", Text("minutesLabel"));
		Assert.False(Active("Enemy Kill Count"));
		// After the 4 seconds of Level, 237 more seconds run out the three-minute timer and fail
		// the level, with every clock label at zero.
		Do("run 237");
		Assert.True(Active("missionFailedGroup"));
		Assert.Equal("0:00:00", Text("minutesLabel") + ":" + Text("secondsLabel") + ":" + Text("millisecondsLabel"));

		Level("Game 02");
		Assert.False(Active("Mission Timer"));
		Assert.Equal("5", Text("killCountLabel"));
		// Game 02 has no timer. It is won when the kill count falls from 5 to 0, and it ends in
		// wave 2.
		Fight(() => false);
		Assert.True(Active("missionAccomplishedGroup"));
		Assert.Equal("0", Text("killCountLabel"));
		Assert.Equal(2, GameManager.waveManager.GetCurrentWave());
	}

	[Fact]
	public void AWonLevelStaysWonThoughItsTimerRunsOutOrTheHeroDiesAndATimerMayEndItWon()
	{
		Level("Game 01", false);
		TimeObjective timer = Get<TimeObjective>("Game Manager");
		timer.missionTimerSeconds = 2;
		timer.ActivateObjective();
		// After key E, neither the hero's death nor the timer running out replaces the
		// accomplished result.
		Do("key E");
		hero.ApplyDamage(100);
		Do("run 3");
		Assert.True(Active("missionAccomplishedGroup"));

		Level("Game 01");
		// With the objective set to WIN_GAME, the game is not over at 1.9 seconds and is won by
		// 2.1.
		Do("set \"Game Manager\" TimeObjective.onObjectiveComplete WIN_GAME");
		timer = Get<TimeObjective>("Game Manager");
		timer.missionTimerSeconds = 2;
		timer.ActivateObjective();
		Do("run 1.9");
		Assert.False(GameManager.Instance.gameOver);
		Do("run 0.2");
		Assert.True(Active("missionAccomplishedGroup"));
	}

	[Fact]
	public void PauseStopsTimeUntilResumedAndRestartAndExitLeaveTheLevel()
	{
		Level("Game 01", false);
		Do("click pauseButton", "run 1");
		Assert.True(GameManager.gamePaused && Active("Pause Panel"));
		Assert.Equal(0f, Time.timeScale);
		string seconds = Text("secondsLabel");
		// A second click on the pause button and a stick drag while paused must leave both the
		// clock and the hero's position unchanged.
		Do("click pauseButton", "touch 0 240 320", "run 0.01", "touch 0 320 320", "run 2");
		Assert.Equal(seconds, Text("secondsLabel"));
		Assert.Equal(Vector3.zero, hero.transform.position);
		Assert.Equal(new[] { "0", "0", "x0" }, new[] { Text("currentScoreLabel"), Text("highestScoreLabel"), Text("timeLeftLabel") });
		Do("untouch 0", "click Resume", "run 1");
		Assert.False(Active("Pause Panel") || GameManager.gamePaused);
		Assert.NotEqual(seconds, Text("secondsLabel"));

		GameObject played = hero.gameObject;
		Do("click pauseButton", "click Restart");
		// Restart goes through the Loader scene and must destroy the old hero. Time scale is back
		// at 1 afterwards.
		Until(() => played == null && Application.loadedLevelName == "Game 01");
		Assert.Contains("Loaded scene Loader", Engine.log);
		Assert.Equal(1f, Time.timeScale);
		Do("click pauseButton", "click Exit");
		Until(() => Application.loadedLevelName == "Main Menu");
		Assert.False(GameManager.gamePaused);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AWonLevelSavesItsStarsOpensTheNextOneAndNextLoadsTwiceInARow()
	{
		// Level 1's saved progress is reset so the stars earned here can be checked.
		UserDataManager.Instance.SetLevelProgress(1, 0, 0, 0);
		Level("Game 01");
		Fight(() => false);
		int stars = GameManager.starsObtained;
		Assert.True(Active("missionAccomplishedGroup") && stars > 0);
		Assert.InRange(ScorePickupManager.Instance.GetPercentageCollected(), 0.5f, 1f);
		Assert.Equal(stars / 3f, Get<UIProgressBar>("starProgressBar").value, 3);
		Assert.Equal(hero.score.ToString(), Text("scoreValueAccomplishedLabel"));
		Do("click Next");
		Until(() => Application.loadedLevelName == "Game 02");
		Fight(() => GameManager.waveManager.GetCurrentWave() == 2);
		// Next is used once from each of two won levels in a row, and each use must reach the
		// following scene.
		Do("key E", "click Next");
		Until(() => Application.loadedLevelName == "Game 03");
		Do("click pauseButton", "click Exit");
		Until(() => Application.loadedLevelName == "Main Menu");
		Do("click Play", "run 1", "click \"Mission Select Panel/Scroll View/Button Grid 00/00\"", "run 1");
		string levels = "Level Select Panel/Scroll View/Button Grid 00/";
		// The menu's bar for level 01 shows the stars saved by the win. Level 03 is open and 04 is
		// still locked.
		Assert.Equal(stars / 3f, Get<UIProgressBar>(levels + "01/progressBar").value);
		Assert.False(Active(levels + "03/lockSprite"));
		Assert.True(Active(levels + "04/lockSprite"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void StarsFollowTheShareOfPickupsCollectedAndAStarredWinAsksForARating()
	{
		UserDataManager.Instance.SetLevelProgress(1, 0, 0, 0);
		Level("Game 01");
		Do("set \"Game Manager\" UniRate.eventsUntilPrompt 1");
		int[] dropped = { 57, 3, 16, 38 }, stars = { 3, 2, 1, 0 };
		for (int i = 0; i < 4; i++)
		{
			// The totals add up across rounds: 57 of 57 gives 3 stars, 57 of 60 gives 2, 57 of 76
			// gives 1, and 57 of 114 gives 0. The saved best stays at 3.
			Scored(dropped[i], i == 0 ? 57 : 0);
			Do("key E", "run 1.9");
			Assert.Equal(stars[i], GameManager.starsObtained);
			Assert.Equal(3, UserDataManager.Instance.gameProgress.levelProgress[1].starsCollected);
			Assert.DoesNotContain(Engine.log, l => l.StartsWith("UniRate prompt"));
			Do("run 0.2");
			// The rating prompt appears between 1.9 and 2.1 seconds, and only after a win with
			// stars. Removing it from the log keeps the next round's check clean.
			Assert.Equal(stars[i] > 0, Engine.log.Remove(Engine.log.FirstOrDefault(l => l.StartsWith("UniRate prompt")) ?? ""));
		}
		Assert.Equal(3, UserDataManager.Instance.GetLevelCount());
	}

	[Fact]
	public void ContinueRevivesTheHeroOncePerContinueAndReplayingTwiceLeavesNothingBehind()
	{
		Level("Game 01", false);
		hero.continues = 1;
		hero.ApplyDamage(100);
		Do("run 2.1");
		// On death with one continue, the label shows x1, and the star bar is hidden.
		Assert.Equal("x1", Text("continueSubstanceCountLabel"));
		Assert.False(Active("starProgressBar"));
		Do("click continueButton", "run 1");
		Assert.False(Active("Game Over Panel") || hero.IsDead());
		Assert.Equal(0, hero.continues);
		Assert.Equal("Idle", hero.cachedFSM.currentState.name);
		hero.ApplyDamage(100);
		Do("run 2.1", "click continueButton");
		// With no continues left, the click does nothing: the hero stays dead and the disabled
		// image shows.
		Assert.True(hero.IsDead() && Active("continueDisabledImage"));

		for (int i = 0; i < 2; i++)
		{
			GameObject played = hero.gameObject;
			Do("click Replay");
			Until(() => played == null && Application.loadedLevelName == "Game 01");
			// The first replay gets 0 continues and the second gets 1. The final continue must
			// revive the hero of the last replay to Idle.
			hero.continues = i;
			hero.ApplyDamage(100);
			Do("run 2.1");
		}
		Do("click continueButton", "run 0.1");
		Assert.Equal("Idle", hero.cachedFSM.currentState.name);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void DesignerHelpersPushEnemiesThrowPickupsEmitGlowEndLevelsAndRestoreShaders()
	{
		Level("Game 01");
		EnemyBase enemy = GameManager.waveManager.GetAliveEnemies()[0];
		enemy.transform.position = new Vector3(1, 0, 10);
		Do("set \"Explosive Barrel\" Explosive.detonate true", "run 0.1");
		Assert.Equal("Hit", enemy.cachedFSM.currentState.name);
		// The barrel blast must put the enemy at z = 10 into Hit and push it past 10.5.
		Assert.True(enemy.transform.position.z > 10.5f);

		hero.transform.position = new Vector3(20, 0, -20);
		Do("set \"Score Pickup Spawner\" ScorePickupSpawner.spawn true", "run 1");
		Assert.NotEmpty(Object.FindObjectsOfType<ScorePickup>());
		Assert.All(Object.FindObjectsOfType<ScorePickup>(), p => Assert.Equal(1, p.GetComponent<ShinnyEffect>().alpha));

		Do("set Hero(Clone) Hero.animate true", "run 0.1");
		// Animating the hero emits 10 glow particles. Key F fails the level.
		Assert.Equal(10, Get<ParticleSystem>("Hero(Clone)/Model/Glow").emitted);
		Do("key F", "run 0.1");
		Assert.True(Active("missionFailedGroup"));

		Engine.LoadScene("Game 05");
		Assert.Same(Shader.Find("Diffuse"), Get<MeshRenderer>("Ground").sharedMaterial.shader);
		// In Game 05, both the shared material and the instance material of the ground use the
		// Diffuse shader.
		Assert.Same(Shader.Find("Diffuse"), Get<MeshRenderer>("Ground").materials[0].shader);

		Engine.LoadScene("Story");
		Do("set Explosion StoryPanelExplosionEffect.animate true", "run 1.1");
		Assert.Equal(1f, Get<UITexture>("Explosion").alpha);
		Assert.NotNull(Find("Explosion").GetComponent<iTween>());
		Assert.Empty(Engine.errors);
	}
}
