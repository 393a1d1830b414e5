// Scene builder for "Game 00" to "Game 14" and the prefabs and level data the game loads: the hero, two
// enemy kinds, weapons, bullets, pickups, crates, the HUD widgets. Numbers are plain values that play.
using System.Collections.Generic;
using UnityEngine;
using static Host.Build;

namespace Host
{
	/// <summary>
	/// Builds the game's prefabs and level data once, then builds one of fifteen game scenes on
	/// demand. The static fields hold prefabs made in Register that Build and Hud read later, so
	/// Register must run before any "Game NN" scene is built.
	/// </summary>
	public static class GameScene
	{
		/// <summary>
		/// Prefabs shared between Register and the scene builders; each is assigned once in
		/// Register and read when a game scene is built.
		/// </summary>
		static GameObject pistol, rifle, shotgun, enemyPistol, grabEffect, healthBar, offScreenIndicator, waveToggle, introWaveToggle;
		static PoolManaged grunt, gunner, crate, scorePickup, pointsLabel;

		public static void Register()
		{
			// The bullet is made first because every Gun call below takes it as the prefab its
			// weapon fires.
			PoolManaged bullet = Pooled("Bullet", "Bullets", null, 0);
			bullet.gameObject.AddComponent<Bullet>();
			// The pistol must exist before HeroPrefab runs, since the hero's Body takes it as the
			// default weapon.
			pistol = Gun("Pistol", Weapon.HandlingType.Pistol, bullet, 10, 10, 4, 12, -1);
			rifle = Gun("Rifle", Weapon.HandlingType.Rifle, bullet, 12, 15, 8, 30, 90);
			shotgun = Gun("Shotgun", Weapon.HandlingType.Shotgun, bullet, 7, 40, 1.5f, 6, 24);
			// The enemy pistol is assigned before the Enemy calls below, whose Body step takes it
			// as both enemies' default weapon.
			enemyPistol = Gun("Enemy Pistol", Weapon.HandlingType.Pistol, bullet, 9, 5, 2, 6, -1);
			grunt = Enemy("Grunt", Skills(30, 4f, 8f, 0.5f), 10);
			gunner = Enemy("Gunner", Skills(60, 3f, 10f, 0.8f), 25);
			HeroPrefab();

			crate = Pooled("Crate", "Crates", null, 0);
			crate.gameObject.AddComponent<BoxCollider>().size = Vector3.one * 1.5f;
			crate.gameObject.AddComponent<Rigidbody>().isKinematic = true;
			crate.gameObject.AddComponent<WeaponCrate>();
			// Four pieces on a two-by-two grid; i % 2 picks the x side and the integer division i
			// / 2 picks the z side, so i = 2 gives (-0.5, 0.5, 0.5) * 0.6 = (-0.3, 0.3, 0.3).
			for (int i = 0; i < 4; i++)
			{
				Node("Piece " + i, crate.transform).transform.localPosition = new Vector3(i % 2 - 0.5f, 0.5f, i / 2 - 0.5f) * 0.6f;
			}
			// The debris particle system starts with emission off, so the crate gives off nothing
			// while it stands.
			Child<ParticleSystem>(crate.transform, "Debris").enableEmission = false;

			// Unlike the bullets and crates, pickups pass a tag, so Pooled gives them a trigger
			// sphere of the given radius.
			scorePickup = Pooled("ScorePickup", "ScorePickups", "ScorePickup", 0.6f);
			ScorePickup score = scorePickup.gameObject.AddComponent<ScorePickup>();
			score.durationSeconds = 10;
			score.warningTimeSeconds = 3;
			scorePickup.gameObject.AddComponent<ShinnyEffect>();
			scorePickup.gameObject.AddComponent<Rigidbody>().drag = 4;
			// Registered under a path as well as kept in the field, so code that loads it by path
			// gets this same object.
			Engine.AddAsset("Prefabs/Collectibles/ScorePickup", scorePickup.gameObject);
			PoolManaged substancePack = Pooled("SubstancePack", "SubstancePacks", "SubstancePack", 0.6f);
			// A dead enemy drops it one unit under its pivot, which stands on the ground here: the pack's trigger sits a unit up.
			substancePack.GetComponent<SphereCollider>().center = Vector3.up;
			Engine.AddAsset("Prefabs/Collectibles/SubstancePack", substancePack.gameObject);
			PoolManaged weaponPickup = Pooled("Weapon Pickup", "WeaponPickups", "WeaponPickup", 0.8f);
			weaponPickup.gameObject.AddComponent<WeaponPickup>();
			Engine.AddAsset("Prefabs/Weapons/Weapon Pickup", weaponPickup.gameObject);

			// Kept for PowerUpAt, which hands it to every power-up placed in a game scene.
			grabEffect = Prefab(null, () => Node("Grab Effect").AddComponent<ParticleSystem>().gameObject);
			pointsLabel = Pooled("Points Label", "PointsLabels", null, 0);
			pointsLabel.gameObject.AddComponent<UILabel>();
			pointsLabel.gameObject.AddComponent<PointsLabel>();
			// Fill gives the bar its empty widget fields as children before HealthBar is added on
			// the same object.
			healthBar = Prefab(null, () => Fill(Node("Health Bar").AddComponent<UIProgressBar>()).gameObject.AddComponent<HealthBar>().gameObject);
			offScreenIndicator = Prefab(null, () => Node("Off Screen Indicator").AddComponent<UISprite>().gameObject.AddComponent<OffScreenIndicator>().gameObject);
			waveToggle = Prefab(null, () => Fill(Node("Wave Toggle").AddComponent<WaveCounterToggle>()).gameObject);
			introWaveToggle = Prefab(null, () => Fill(Node("Intro Wave Toggle").AddComponent<LevelIntroWaveCounterToggle>()).gameObject);

			// Fifteen levels, "00" to "14": each gets its wave data under a path and a scene
			// builder under its name.
			for (int level = 0; level < 15; level++)
			{
				// The lambda captures this copy rather than the loop variable; a C# for loop
				// shares one variable across iterations, so capturing level would make every scene
				// build level 15.
				int number = level;
				Engine.AddAsset("Prefabs/Level Data/LevelWaves/Level " + level.ToString("00"), Waves(level));
				Engine.AddScene("Game " + level.ToString("00"), () => Build(number));
			}
		}

		/// <summary>Two to four waves of grunts, gunners from the second wave on, one weapon crate in the first.</summary>
		static LevelSpawnData Waves(int level)
		{
			// Example, level 4: 4 % 3 = 1 gives three waves; wave 0 has 2 grunts, no gunners and 1
			// crate, and wave 2 has 4 grunts, 2 gunners and no crate.
			LevelSpawnData data = ScriptableObject.CreateInstance<LevelSpawnData>();
			data.levelNameKey = "LEVEL_NAME_" + level.ToString("00");
			// The wave count cycles 2, 3, 4 as the level number rises.
			for (int wave = 0; wave < 2 + level % 3; wave++)
			{
				LevelSpawnData.WaveSpawnData waveData = new LevelSpawnData.WaveSpawnData();
				waveData.waveElements.Add(new LevelSpawnData.WaveElement { prefab = grunt, count = 2 + wave });
				waveData.waveElements.Add(new LevelSpawnData.WaveElement { prefab = gunner, count = wave });
				// Each wave gets a crate element, but only the first has a count above zero.
				waveData.waveElements.Add(new LevelSpawnData.WaveElement { prefab = crate, count = wave == 0 ? 1 : 0 });
				data.waveSpawnData.Add(waveData);
			}
			return data;
		}

		/// <summary>
		/// Without a tag the object gets no collider and keeps its default tag; triggerRadius is
		/// then ignored.
		/// </summary>
		static PoolManaged Pooled(string name, string poolName, string triggerTag, float triggerRadius)
		{
			return Prefab(null, () =>
			{
				PoolManaged pooled = Node(name).AddComponent<PoolManaged>();
				pooled.poolName = poolName;
				if (triggerTag != null)
				{
					pooled.tag = triggerTag;
					SphereCollider trigger = pooled.gameObject.AddComponent<SphereCollider>();
					trigger.isTrigger = true;
					trigger.radius = triggerRadius;
				}
				return pooled;
			});
		}

		/// <summary>
		/// Every argument is copied into the Weapon unchanged; the alias key is the prefab's name.
		/// </summary>
		static GameObject Gun(string name, Weapon.HandlingType handling, PoolManaged bullet, float range, float damage, float shotsPerSecond, int clip, int total)
		{
			return Prefab(null, () =>
			{
				Weapon weapon = Node(name).AddComponent<Weapon>();
				weapon.aliasKey = name;
				weapon.handlingType = handling;
				weapon.bulletPrefab = bullet;
				weapon.range = range;
				weapon.damage = damage;
				weapon.shotsPerSecond = shotsPerSecond;
				weapon.clipSize = clip;
				weapon.totalBullets = total;
				return weapon.gameObject;
			});
		}

		/// <summary>
		/// The four arguments differ per enemy kind; patrol, burst and pause values are the same
		/// for both.
		/// </summary>
		static EnemySkillData Skills(int energy, float speed, float sightRange, float accuracy)
		{
			EnemySkillData skills = ScriptableObject.CreateInstance<EnemySkillData>();
			skills.maxEnergy = energy;
			skills.speed = speed;
			skills.sightRange = sightRange;
			skills.accuracy = accuracy;
			skills.minPatrolRounds = 1;
			skills.maxPatrolRounds = 2;
			skills.maxContinousShoots = 3;
			skills.shootingPause = 1;
			// The curve runs from 1 at key 0 down to 0.5 at key 5.
			skills.accuracyCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(5, 0.5f));
			return skills;
		}

		/// <summary>
		/// Shared by the hero and both enemy kinds: a controller centred one unit up, a Model child
		/// that carries the Animation, a Head marker two units up and a state machine.
		/// </summary>
		static void Body(CharacterBase character, GameObject weapon)
		{
			character.gameObject.AddComponent<CharacterController>().center = Vector3.up;
			character.defaultWeapon = weapon;
			character.modelTransform = Node("Model", character.transform).transform;
			character.modelTransform.gameObject.AddComponent<Animation>();
			character.headTopEnd = Node("Head", character.transform).transform;
			character.headTopEnd.localPosition = Vector3.up * 2;
			character.gameObject.AddComponent<FiniteStateMachine>();
		}

		/// <summary>
		/// The pool name is the enemy's own name, so grunts and gunners are pooled apart; the score
		/// passed in becomes the enemy's score value.
		/// </summary>
		static PoolManaged Enemy(string name, EnemySkillData skills, int score)
		{
			return Prefab(null, () =>
			{
				PoolManaged pooled = Node(name).AddComponent<PoolManaged>();
				pooled.poolName = name;
				pooled.tag = "Enemy";
				EnemyBase enemy = pooled.gameObject.AddComponent<EnemyBase>();
				enemy.skills = skills;
				enemy.scoreValue = score;
				Body(enemy, enemyPistol);
				pooled.gameObject.AddComponent<EnemyCollisionHandler>();
				pooled.gameObject.AddComponent<Pathfinding.Seeker>();
				return pooled;
			});
		}

		/// <summary>
		/// Registered under the hero's path; nothing keeps the returned object, so the game reaches
		/// the hero only through that path.
		/// </summary>
		static void HeroPrefab()
		{
			Prefab("Prefabs/Player/Hero", () =>
			{
				Hero hero = Node("Hero").AddComponent<Hero>();
				hero.tag = "Player";
				hero.maxEnergy = 100;
				hero.baseSpeed = 5;
				hero.mass = 4;
				Body(hero, pistol);
				// The glow particles go under the model rather than the root, so they follow the
				// Model child.
				Child<ParticleSystem>(hero.modelTransform, "Glow");
				hero.gameObject.AddComponent<HeroCollisionHandler>();
				hero.gameObject.AddComponent<GlowWithParticles>();
				ComboMultiplier combo = hero.gameObject.AddComponent<ComboMultiplier>();
				combo.minMultiplier = 1;
				combo.multiplierIncrease = 0.5f;
				combo.maxMultiplier = 3;
				combo.maxDuration = 5;
				combo.durationDecrease = 1;
				combo.minDuration = 2;
				// Fill makes a child for each empty effect field; the three SetActive calls below
				// rely on those children, so they must follow it.
				hero.heroEffects = Fill(hero.gameObject.AddComponent<HeroEffects>());
				hero.heroEffects.healthEffect.SetActive(false);
				hero.heroEffects.speedPowerupEffect.SetActive(false);
				hero.heroEffects.doubleDamageEffect.SetActive(false);
				return hero.gameObject;
			});
		}

		/// <summary>
		/// The object is placed at the scene root at a world position; with a tag it also gets a
		/// trigger sphere of default size.
		/// </summary>
		static T Place<T>(string name, Vector3 position, string triggerTag = null) where T : Component
		{
			T component = Node(name).AddComponent<T>();
			component.transform.position = position;
			if (triggerTag != null)
			{
				component.tag = triggerTag;
				component.gameObject.AddComponent<SphereCollider>().isTrigger = true;
			}
			return component;
		}

		/// <summary>
		/// Each call makes its own power-up object, with a buff list of exactly one stat and one
		/// amount, at matching indexes.
		/// </summary>
		static void PowerUpAt(string name, Vector3 position, CharacterBase.BuffableStats stat, float amount)
		{
			// The PowerUp tag and trigger come from Place; the PowerUp component then sits beside
			// the PoolManaged on the same object.
			PowerUp powerUp = Place<PoolManaged>(name, position, "PowerUp").gameObject.AddComponent<PowerUp>();
			powerUp.nameStr = name;
			powerUp.duration = 10;
			powerUp.statsToBuff = new List<CharacterBase.BuffableStats> { stat };
			powerUp.amountToBuffList = new List<float> { amount };
			powerUp.glowObject = Node("Glow", powerUp.transform);
			powerUp.particleEmitter = Child<ParticleSystem>(powerUp.transform, "Particles");
			powerUp.grabEffectObject = grabEffect;
		}

		/// <summary>
		/// Builds one game scene: camera, managers, spawners, pickups, hazards and objectives, then
		/// the HUD, which needs the GameManager made here.
		/// </summary>
		static void Build(int level)
		{
			Node("Hero Locator");
			GameObject camera = Node("Main Camera");
			camera.tag = "MainCamera";
			camera.transform.position = new Vector3(0, 20, -20);
			camera.AddComponent<Camera>();
			camera.AddComponent<GameCamera>().flyOverDuration = 3;

			GameObject managers = Node("Game Manager");
			GameManager gameManager = managers.AddComponent<GameManager>();
			// The name matches the path suffix the wave data was registered under in Register,
			// e.g. level 3 gives "Level 03".
			managers.AddComponent<WaveManager>().levelSpawnDataName = "Level " + level.ToString("00");
			managers.AddComponent<ScorePickupManager>();
			managers.AddComponent<ReviewAppManager>().uniRateObject = managers.AddComponent<UniRate>();
			managers.AddComponent<AstarPath>();
			// A service is created only when none is found, so a scene built while one already
			// exists gets no second copy.
			if (Object.FindObjectOfType<FacebookService>() == null)
			{
				Node("Facebook Service").AddComponent<FacebookService>();
			}

			for (int i = 0; i < 4; i++)
			{
				// One spawner per corner: i = 0 gives (-14, 0, -14), i = 1 gives (14, 0, -14), i =
				// 2 gives (-14, 0, 14) and i = 3 gives (14, 0, 14).
				SpawnerBase spawner = Place<SpawnerBase>("Spawner " + i, new Vector3(i % 2 == 0 ? -14 : 14, 0, i < 2 ? -14 : 14));
				// Every spawner gets the same three prefabs and the same two crate weapons, the
				// rifle and the shotgun.
				spawner.prefabs = new List<PoolManaged> { grunt, gunner, crate };
				spawner.crateWeapons = new List<GameObject> { rifle, shotgun };
				spawner.gameObject.AddComponent<PatrolZone>();
				for (int w = 0; w < 3; w++)
				{
					// Three waypoints around each spawner: w = 0, 1, 2 give local (-3, 0, 0), (0,
					// 0, 3) and (3, 0, 0).
					Child<PatrolWaypoint>(spawner.transform, "Waypoint " + w).transform.localPosition = new Vector3(w * 3 - 3, 0, w % 2 * 3);
				}
			}

			Place<PoolManaged>("Health Pack", new Vector3(5, 0, 5), "HealthPack").gameObject.AddComponent<HealthPack>().healthPercentageRecovered = 0.5f;
			PowerUpAt("MovementSpeed", new Vector3(-5, 0, 5), CharacterBase.BuffableStats.MOVEMENT_SPEED, 0.5f);
			PowerUpAt("MovementSpeed", new Vector3(-9, 0, 5), CharacterBase.BuffableStats.MOVEMENT_SPEED, 0.5f);
			PowerUpAt("WeaponDamage", new Vector3(5, 0, -5), CharacterBase.BuffableStats.WEAPON_DAMAGE, 1f);
			BoxCollider fire = Place<BoxCollider>("Fire", new Vector3(-7, 0, -7));
			fire.tag = "Fire";
			fire.isTrigger = true;
			Explosive explosive = Place<Explosive>("Explosive Barrel", new Vector3(0, 0, 8));
			explosive.radius = 6;
			explosive.force = 15;
			Place<ScorePickupSpawner>("Score Pickup Spawner", new Vector3(2, 0, 2)).scorePickupPrefab = scorePickup.gameObject;
			MeshRenderer ground = Child<MeshRenderer>(Node("Level Geometry").transform, "Ground");
			if (level >= 5)
			{
				// A downloaded level's bundle brings its own copy of each shader.
				ground.sharedMaterial.shader = ground.material.shader = new Shader { name = "Diffuse" };
			}
			// Added to the ground in every level, not only the levels from 5 on whose shader is
			// replaced above.
			ground.gameObject.AddComponent<RestoreAssetBundleShaders>();

			// Both objectives are added in every level; level % 5 turns on the timer in levels 1,
			// 6 and 11 and the kill goal in levels 2, 7 and 12, and neither elsewhere.
			TimeObjective timer = managers.AddComponent<TimeObjective>();
			timer.missionTimerSeconds = 240;
			// When the timer objective completes, its result is the lost game.
			timer.onObjectiveComplete = ObjectiveBase.EObjectiveCompletedResult.LOSE_GAME;
			timer.objectiveActive = level % 5 == 1;
			EnemiesKilledObjective kills = managers.AddComponent<EnemiesKilledObjective>();
			kills.targetKills = 5;
			kills.objectiveActive = level % 5 == 2;

			Hud(gameManager);
		}

		/// <summary>
		/// Builds the HUD under one UI root. Fill only fills fields that are still empty, so a
		/// field set by hand before a Fill call is kept, and a field passed as a skip name is left
		/// for the code after it to set.
		/// </summary>
		static void Hud(GameManager gameManager)
		{
			GameObject root = Node("UI Root");
			root.AddComponent<UIRoot>();
			root.AddComponent<Camera>();
			root.AddComponent<UICamera>();
			Transform ui = root.transform;
			HUDManager hud = root.AddComponent<HUDManager>();
			hud.pointsLabelPrefab = pointsLabel;
			hud.healthBarPrefab = healthBar;
			hud.offScreenIndicatorPrefab = offScreenIndicator;

			// The overlay is the only panel made active; every other panel here starts hidden.
			GameOverlayPanel overlay = hud.overlayPanel = Panel<GameOverlayPanel>(ui, "Game Overlay Panel", true);
			overlay.bulletCounter = Fill(Child<BulletCounter>(overlay.transform, "Bullet Counter"));
			// The indicator exists only after Fill made it, so hiding it must follow that call.
			overlay.bulletCounter.reloadingIndicator.SetActive(false);
			// Both objective panels start inactive.
			overlay.missionTimer = Fill(Child<MissionTimerPanel>(overlay.transform, "Mission Timer", false));
			overlay.enemyKillCount = Fill(Child<EnemyKillCountPanel>(overlay.transform, "Enemy Kill Count", false));
			TutorialPanel tutorial = Fill(Panel<TutorialPanel>(overlay.transform, "Tutorial Panel"));
			overlay.tutorialPanel = tutorial;
			tutorial.screenList = new List<UIWidget>();
			for (int i = 1; i <= 3; i++)
			{
				tutorial.screenList.Add(Child<UISprite>(tutorial.transform, "Tutorial Screen " + i));
			}
			// Button creates the "Tutorial Next" child that the Find on the next line looks up by
			// name, so this call must come first.
			Button(tutorial.transform, "Tutorial Next", tutorial, "ContinueTutorial");
			tutorial.buttonLabel.transform.SetParent(tutorial.transform.Find("Tutorial Next"), false);
			tutorial.buttonLabel.gameObject.AddComponent<UILocalize>().key = "TUTORIAL_NEXT";
			Button(tutorial.transform, "Tutorial Skip", tutorial, "SkipTutorial");
			// Runs after the bullet counter, timer, kill count and tutorial are set, so it only
			// makes the overlay's remaining fields, such as the pause and swap buttons used below.
			Fill(overlay);
			overlay.substanceProgressBar.value = overlay.comboProgress.value = 0;
			// Wire adds a UIButton and collider only when the object lacks a UIButton, so a button
			// Fill already made just gains the handler.
			Wire(overlay.pauseButton, hud, "PauseGame");
			Wire(overlay.weaponSwapButton, hud, "SwapWeapons");
			// The two skipped fields are not made as children of their own; the next lines point
			// them at the sprites Fill made.
			SwapWeaponButton swap = Fill(overlay.weaponSwapButton.gameObject.AddComponent<SwapWeaponButton>(), "selectedWeapon", "secondaryWeapon");
			swap.selectedWeapon = swap.weaponSprite1;
			swap.secondaryWeapon = swap.weaponSprite2;
			overlay.weaponSwapButton.gameObject.SetActive(false);
			PowerupSectionPanel powerups = Child<PowerupSectionPanel>(overlay.transform, "Powerup Section");
			// Each name must equal a public GameObject field of PowerupSectionPanel, because the
			// reflection call below sets that field by name.
			foreach (string name in new[] { "movementSpeedPowerup", "doubleDamagePowerup", "rateOfFirePowerup", "bulletSpeedPowerup" })
			{
				GameObject icon = Fill(Child<PowerUpHUD>(powerups.transform, name, false)).gameObject;
				typeof(PowerupSectionPanel).GetField(name).SetValue(powerups, icon);
			}
			// Runs after the four icons are set, so only the panel's other empty fields get
			// children.
			Fill(powerups);

			// The wave counter is skipped so it can be made as a LevelIntroWaveCounter with a
			// grid, wired to the label Fill made.
			LevelIntroPanel intro = hud.levelIntroPanel = Fill(Panel<LevelIntroPanel>(ui, "Level Intro Panel"), "waveCounter");
			intro.waveCounter = Child<LevelIntroWaveCounter>(intro.transform, "Intro Wave Counter");
			intro.waveCounter.gameObject.AddComponent<UIGrid>();
			intro.waveCounter.waveCounterLabel = intro.waveCountLabel;
			intro.waveCounter.levelIntroWaveCounterToggle = introWaveToggle;

			// Both skipped fields are built below; the message counter Fill made is then moved
			// into the new message panel.
			WaveIntroPanel waveIntro = hud.waveIntroPanel = Fill(Child<WaveIntroPanel>(ui, "Wave Intro Panel"), "waveCounter", "waveMessagePanel");
			waveIntro.waveCounter = Child<WaveCounter>(waveIntro.transform, "Wave Counter");
			waveIntro.waveCounter.gameObject.AddComponent<UIGrid>();
			waveIntro.waveCounter.waveCounterToggle = waveToggle;
			waveIntro.waveMessagePanel = Panel<GUIPanelBase>(waveIntro.transform, "Wave Message Panel");
			waveIntro.waveMessageCounter.transform.SetParent(waveIntro.waveMessagePanel.transform, false);

			PausePanel pause = hud.pausePanel = Fill(Panel<PausePanel>(ui, "Pause Panel"));
			Button(pause.transform, "Resume", hud, "ResumeGame");
			Button(pause.transform, "Restart", gameManager, "RestartGame");
			Button(pause.transform, "Exit", gameManager, "Exit");
			hud.backgroundTransparencyPanel = Panel<GUIPanelBase>(ui, "Background Transparency Panel");

			ShareScorePanel share = Panel<ShareScorePanel>(ui, "Share Score Panel");
			// The processing panel is set on the share panel and also on the Twitter panel below,
			// so both reach the same object.
			TwitterProcessingPanel processing = share.twitterProcessingPanel = Fill(Panel<TwitterProcessingPanel>(ui, "Twitter Processing Panel"));
			processing.timeoutSeconds = 10;
			// The OK button Fill made closes the processing panel.
			Wire(processing.okButton, processing, "Hide");
			TwitterPanel twitter = Fill(Panel<TwitterPanel>(ui, "Twitter Panel"));
			share.twitterPanel = twitter;
			twitter.twitterProcessingPanel = processing;
			Button(twitter.transform, "Tweet Send", twitter, "ShowTwitterProcessing");
			Button(twitter.transform, "Tweet Cancel", twitter, "Hide");
			Button(share.transform, "Share Facebook", share, "ShareFacebook");
			Button(share.transform, "Share Twitter", share, "ShareTwitter");
			Button(share.transform, "Share SMS", share, "ShareSMS");
			Button(share.transform, "Share Cancel", share, "Cancel");

			// The share panel is assigned before Fill, so Fill keeps it and makes only the other
			// fields.
			GameOverPanel gameOver = Panel<GameOverPanel>(ui, "Game Over Panel");
			gameOver.shareScorePanel = share;
			hud.gameOverPanel = Fill(gameOver);
			gameOver.continueDisabledImage.gameObject.SetActive(false);
			// The panel shows one group at a time, so each result's widgets stand in its own group.
			foreach (Component won in new Component[] { gameOver.scoreValueAccomplishedLabel, gameOver.highScoreAccomplishedValueLabel, gameOver.starProgressBar })
			{
				won.transform.SetParent(gameOver.missionAccomplishedGroup.transform, false);
			}
			foreach (Component lost in new Component[] { gameOver.scoreValueFailedLabel, gameOver.highScoreFailedValueLabel, gameOver.continueLabel, gameOver.continueSubstanceCountLabel, gameOver.continueButton, gameOver.continueDisabledImage })
			{
				lost.transform.SetParent(gameOver.missionFailedGroup.transform, false);
			}
			// Wire works on the button wherever it now sits, so moving it into the failed group
			// first does no harm.
			Wire(gameOver.continueButton, gameOver, "Continue");
			// The Next button lives in the accomplished group, so it is shown only when that group
			// is.
			Button(gameOver.missionAccomplishedGroup.transform, "Next", gameOver, "Next");
			Button(gameOver.transform, "Replay", gameOver, "Replay");
			Button(gameOver.transform, "Menu", gameOver, "Menu");
			Button(gameOver.transform, "Share", gameOver, "Share");
		}
	}
}
