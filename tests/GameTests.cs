/*
 * Drives whole game scenes through the Play harness: loads a level, feeds touch, click and key
 * commands through Do, steps frames and checks hero, wave, enemy and HUD state, ending most tests
 * with an empty Engine.errors. Begin, Stick, Fight, WalkTo and Bump are shared helpers. Stick
 * turns a world bearing into screen touches relative to the camera's angle. Fight and Bump call
 * Stick, step the engine frame by frame and read Waves and Hero through the GameManager statics.
 * Some tests also add objects, listeners or wave data themselves to reach states that normal play
 * does not reliably produce.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class GameTests : Play
{
	static Hero Hero => GameManager.player;
	static WaveManager Waves => GameManager.waveManager;

	/// <summary>
	/// GodMode is written to PlayerPrefs before the scene loads, and it stays set until a test
	/// deletes the key. The 3.7 seconds match the time the Game 00 intro needs to finish in the
	/// first test below.
	/// </summary>
	static void Begin(string scene, bool god = true)
	{
		if (god)
		{
			PlayerPrefs.SetInt("GodMode", 1);
		}
		Engine.LoadScene(scene);
		Do("run 3.7");
	}

	static float Bearing(Component c) => DorveroTools.GetAngleXZ(Hero.transform.position, c.transform.position);

	/// <summary>Pushes a stick toward a world bearing: finger 0 the left (move) stick, 1 the right (aim and fire).</summary>
	static void Stick(int finger, float bearing, float push = 80)
	{
		// The bearing is made relative to the camera so that a push maps to a world direction. For
		// example, a bearing of 90 with a camera angle of 45 gives 45 degrees, and a push of 80
		// offsets the touch by about 56.6 on both axes.
		float a = (bearing - GameManager.gameCamera.angle) * Mathf.Deg2Rad;
		int x = finger == 0 ? 240 : 720;
		// A finger that is not yet down is first pressed at the stick's centre and held for 0.02
		// seconds, so the next touch is read as a drag from that centre.
		if (!Input.touches.Any(t => t.fingerId == finger))
		{
			Do($"touch {finger} {x} 320", "run 0.02");
		}
		// Invariant formatting keeps a decimal point in the coordinates, whatever the current
		// culture is.
		Do(FormattableString.Invariant($"touch {finger} {x + push * Mathf.Sin(a)} {320 + push * Mathf.Cos(a)}"));
	}

	static EnemyBase Nearest() => Waves.GetAliveEnemies().OrderBy(e => Vector3.Distance(e.transform.position, Hero.transform.position)).FirstOrDefault();

	/// <summary>Shoots at the nearest enemy frame by frame until the level ends; look sees every frame.</summary>
	static void Fight(Action look)
	{
		// The loop is capped at 6000 frames so that a stuck level cannot hang the test. The aim is
		// refreshed only every 15 frames, and the right stick stays held in between.
		for (int frame = 0; frame < 6000 && !GameManager.Instance.gameOver; frame++)
		{
			if (frame % 15 == 0 && Nearest() != null)
			{
				Stick(1, Bearing(Nearest()));
			}
			Engine.Step();
			look?.Invoke();
		}
		Do("untouch 1", "run 0.1");
	}

	[Fact]
	public void LevelIntroFliesOverCountsTheWavesAndTheTutorialStartsGame00()
	{
		Engine.LoadScene("Game 00");
		Do("run 0.1");
		Assert.True(Active("Level Intro Panel"));
		Assert.Equal("First Contact", Text("levelNameLabel"));
		// Before the intro animates, the counter shows 0 waves. After 1.3 more seconds it shows 1
		// wave, and after 1.5 more it shows 2. By 3.7 seconds in total the panel has closed.
		Assert.Equal(" 0 Waves", Text("waveCountLabel"));
		Vector3 cameraStart = Find("Main Camera").transform.position;
		Do("run 1.3");
		Assert.Equal("1 Wave", Text("waveCountLabel"));
		Do("run 1.5");
		Assert.Equal("2 Waves", Text("waveCountLabel"));
		Do("run 0.8");
		Assert.False(Active("Level Intro Panel"));
		Assert.Equal(-0.5f, Find("bottomBanner").transform.localPosition.y, 3);
		// The camera starts more than 25 units from the hero and flies in to within 7.1 units.
		Assert.True(Vector3.Distance(cameraStart, Hero.transform.position) > 25 && Vector3.Distance(Find("Main Camera").transform.position, Hero.transform.position) < 7.1f);

		Assert.True(Active("Tutorial Panel"));
		Assert.True(GameManager.Instance.blockControls);
		Assert.Equal("Next", Text("buttonLabel"));
		Do("click \"Tutorial Next\"");
		// After the first Next, only the second of the three tutorial screens is visible.
		Assert.Equal(new[] { 0f, 1f, 0f }, new[] { 1, 2, 3 }.Select(i => Get<UISprite>("Tutorial Screen " + i).alpha));
		Do("click \"Tutorial Next\"");
		Assert.Equal("Play", Text("buttonLabel"));
		// No enemies spawn while the tutorial blocks the controls. The two enemies of wave 1
		// appear only after the last click.
		Assert.Empty(Waves.currentWaveEnemies);
		Do("click \"Tutorial Next\"", "run 0.1");
		Assert.False(Active("Tutorial Panel"));
		Assert.False(GameManager.Instance.blockControls);
		Assert.Equal(2, Waves.currentWaveEnemies.Count);

		Language.SwitchLanguage("ES");
		// The level is reloaded after switching to Spanish, so the intro labels are rebuilt in the
		// new language.
		Do("load \"Game 00\"", "run 3.7");
		Assert.Equal("Primer contacto", Text("levelNameLabel"));
		Assert.Equal("2 Oleadas", Text("waveCountLabel"));
		Do("click \"Tutorial Skip\"", "run 0.1");
		Assert.False(Active("Tutorial Panel"));
		Assert.Equal(2, Waves.currentWaveEnemies.Count);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void WavesSpawnOffScreenIntroduceThemselvesAndTheLevelIsWonAfterTheLast()
	{
		Begin("Game 03");
		Assert.Equal(2, Waves.currentWaveEnemies.Count);
		// Each wave must spawn its enemies outside the camera view.
		Assert.All(Waves.currentWaveEnemies, e => Assert.True(e.IsOffScreen()));
		Assert.Equal("Wave 1", Text("Wave Intro Panel/levelName"));
		Assert.Equal("1/2", Text("waveCounterLabel"));
		Assert.False(Active("Wave Message Panel"));
		Do("run 6");
		Assert.True(Active("Wave Message Panel"));
		Assert.Equal("Wave 1/2", Text("waveMessageCounter"));

		int wave = 1;
		List<string> intros = new List<string>();
		// The look callback records a new wave only when the wave index rises. It captures that
		// wave's intro label, counter label and enemy count, and the list must end up holding only
		// wave 2 with four enemies.
		Fight(() =>
		{
			if (Waves.GetCurrentWave() > wave)
			{
				wave = Waves.GetCurrentWave();
				Assert.All(Waves.currentWaveEnemies, e => Assert.True(e.IsOffScreen()));
				intros.Add(Text("Wave Intro Panel/levelName") + " " + Text("waveCounterLabel") + " " + Waves.currentWaveEnemies.Count);
			}
		});
		Assert.Equal(new[] { "Wave 2 2/2 4" }, intros);
		Assert.True(GameManager.Instance.gameOver && Active("Game Over Panel") && Active("missionAccomplishedGroup"));
		Do("run 6");
		Assert.Equal("Wave 2/2", Text("waveMessageCounter"));
		Assert.Empty(Engine.errors);
	}

	/// <summary>Walks with the left stick toward the object until within distance (or it is gone).</summary>
	static void WalkTo(Func<Component> to, float distance, float push = 80)
	{
		// The loop stops after 100 steps (ten seconds), or when the target is close enough, or
		// when to returns null. Because to is read again on every step, a target that disappears
		// ends the walk.
		for (int i = 0; i < 100 && to() != null && Vector3.Distance(Hero.transform.position, to().transform.position) > distance; i++)
		{
			Stick(0, Bearing(to()), push);
			Do("run 0.1");
		}
		Do("untouch 0", "run 0.02");
	}

	/// <summary>Walks into the nearest enemy until its touch knocks the hero away; gives the energy lost in that frame.</summary>
	static int Bump()
	{
		int before, frame = 0;
		do
		{
			// The hero is steered toward the nearest enemy every sixth frame. Energy is sampled
			// just before each step, so the returned loss covers only the frame in which the hit
			// began.
			if (frame++ % 6 == 0)
			{
				Stick(0, Bearing(Nearest()));
			}
			before = Hero.energy;
			Engine.Step();
		}
		while (frame < 3000 && !(Hero.cachedFSM.currentState?.name == "Hit" && Hero.cachedFSM.currentState.time == 0 && Hero.impactForce.magnitude > 13));
		// The impact force must point away from the enemy, so the hero is pushed back rather than
		// pulled in.
		Assert.True(Vector3.Dot(Hero.impactForce, Hero.transform.position - Nearest().transform.position) > 0);
		int lost = before - Hero.energy;
		Do("untouch 0", "run 0.5");
		return lost;
	}

	[Fact]
	public void HeroMovesAimsWithSnappingSwapsWeaponsAndIsKnockedBack()
	{
		Begin("Game 03");
		WeaponCrate crate = Waves.currentWaveWeaponCrates[0];
		// A gentle push of 20 is made at 25 and then 12 degrees off the crate. Snapping may leave
		// the target empty only past 18 degrees. Otherwise the snapped bearing stays within 18.2
		// degrees of the stick, and facing follows within half a degree.
		foreach (float offset in new[] { 25f, 12f })
		{
			Stick(0, Bearing(crate) + offset, 20);
			Do("run 0.1");
			float aim = Bearing(crate) + offset, snapped = Hero.target != null ? Bearing(Hero.target) : aim;
			Assert.True(Hero.target == null ? offset > 18 : Mathf.Abs(Mathf.DeltaAngle(aim, snapped)) < 18.2f);
			Assert.InRange(Mathf.DeltaAngle(snapped, Hero.facingDirectionAngle.targetValue), -0.5f, 0.5f);
			Do("untouch 0", "run 0.02");
		}
		Vector3 start = Hero.transform.position;
		// An upward drag of 80 pixels on the left stick must move the hero along both +x and +z,
		// at a movement angle of 45. After the stick is released, the extra 0.3 seconds checks
		// that the hero does not drift.
		Do("touch 0 240 320", "run 0.02", "touch 0 240 400", "run 0.5", "untouch 0", "run 0.1");
		Vector3 moved = Hero.transform.position;
		Assert.True(moved.x - start.x > 0.5f && moved.z - start.z > 0.5f);
		Assert.Equal(45f, Hero.directionAngle.value, 0);
		Do("run 0.3");
		Assert.Equal(moved, Hero.transform.position);
		Hero.SetControlDirection(0, 350 - GameManager.gameCamera.angle, 1);
		// Moving toward 350 while aiming toward 10 at half strength must leave the facing within
		// the snap window around 0.
		Hero.SetControlDirection(1, 10 - GameManager.gameCamera.angle, 0.5f);
		Assert.InRange(Mathf.DeltaAngle(0, Hero.facingDirectionAngle.targetValue), -18.2f, 18.2f);
		Hero.SetControlEnabled(0, false);

		WalkTo(() => crate, 7);
		for (int i = 0; i < 20 && !crate.IsBroken(); i++)
		{
			Stick(1, Bearing(crate));
			Do("run 0.25");
		}
		Do("untouch 1", "run 1.2");
		Assert.Empty(Waves.currentWaveWeaponCrates);
		// Breaking the crate must queue a graph update that makes a 1.5-unit cube walkable again
		// where the crate stood.
		Pathfinding.GraphUpdateObject opened = AstarPath.active.updates.Last(u => u.modifyWalkability);
		Assert.True(opened.setWalkability && opened.bounds.size == Vector3.one * 1.5f);
		string crateWeapon = crate.weapon.name;
		WeaponPickup pickup = Object.FindObjectOfType<WeaponPickup>();
		// The pickup lambda returns null once the pickup is disabled, so the walk at distance 0
		// ends exactly when it has been collected.
		WalkTo(() => pickup.isActiveAndEnabled ? pickup : null, 0, 30);
		Assert.False(pickup.gameObject.activeSelf);
		Assert.Equal(crateWeapon, Hero.currentWeapon.name);
		Assert.Equal("Pistol(Clone)", Hero.secondaryWeapon.name);
		Assert.True(Active("weaponSwapButton"));
		Assert.Equal("Weapon_Pistol", Get<UISprite>("weaponSprite2").spriteName);
		Do("click weaponSwapButton");
		Assert.Equal("Pistol(Clone)", Hero.currentWeapon.name);
		Assert.Equal(Hero.currentWeapon.bulletsInClip.ToString(), Text("bulletsLabel"));
		Do("key P");
		Assert.Equal(crateWeapon, Hero.currentWeapon.name);

		// GodMode absorbs all of the damage. Deleting the key makes the next bump cost at least 5
		// energy.
		Assert.Equal(0, Bump());
		PlayerPrefs.DeleteKey("GodMode");
		Assert.True(Bump() >= 5);

		// The broken crate is spawned again from its own pool. The same pooled instance must come
		// back with its collider re-enabled.
		PoolManaged again = PoolManager.Pools[crate.cachedPoolManaged.poolName].Spawn(crate.cachedPoolManaged.prefab);
		Object.FindObjectOfType<SpawnerBase>().Spawn(again);
		Assert.True(again == crate.cachedPoolManaged && crate.GetComponent<Collider>().enabled);
		// A radius-3 explosion is placed 6 units and then 2 units from the crate. Only the closer
		// one may break it.
		foreach (float away in new[] { 6f, 2f })
		{
			Explosion blast = new GameObject("Blast").AddComponent<Explosion>();
			blast.characterOwner = Hero;
			blast.radius = 3;
			blast.transform.position = crate.transform.position + Vector3.right * away;
			Do("run 0.02");
			Assert.Equal(away < 3, crate.IsBroken());
		}
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void EnemiesGoThroughEveryStateShowBarsAndIndicatorsAndDropFromTheBag()
	{
		int drops = 0;
		Action<int> dropped = n => drops += n;
		// The listener is added before the scene loads so it counts every score drop during the
		// fight. It is removed after the fight.
		EventManager<int>.AddListener(GAME_EVENTS.GAMEPLAY_SCORE_DROPPED, dropped);
		Begin("Game 03");
		// offScreenIndicator is private, so it is read through reflection.
		FieldInfo indicatorField = typeof(EnemyBase).GetField("offScreenIndicator", BindingFlags.NonPublic | BindingFlags.Instance);
		HashSet<EnemyBase> enemies = new HashSet<EnemyBase>();
		HashSet<string> states = new HashSet<string>();
		Dictionary<EnemyBase, float> hitAt = new Dictionary<EnemyBase, float>();
		Fight(() =>
		{
			enemies.UnionWith(Waves.currentWaveEnemies);
			foreach (EnemyBase e in enemies.Where(e => e.gameObject.activeSelf && e.cachedFSM.currentState != null))
			{
				FiniteStateMachine.State state = e.cachedFSM.currentState;
				states.Add(state.name);
				HealthBar bar = e.healthBar;
				Assert.Equal((float)e.energy / e.maxEnergy, bar.value);
				// The bar colour follows its fill. For example, 30 of 100 energy gives 0.3, which
				// is yellow; below 0.25 it is red, and from 0.5 up it is green.
				Color c = bar.GetComponent<UIProgressBar>().foregroundWidget.color, expected = bar.value < 0.25f ? Color.red : bar.value < 0.5f ? Color.yellow : Color.green;
				Assert.Equal((expected.r, expected.g, expected.b), (c.r, c.g, c.b));
				// On the first frame of a Hit, the bar's alpha must be near 2. More than 2.05
				// seconds after the last hit, it must have faded to 0.
				if (state.name == "Hit" && state.time <= Time.deltaTime)
				{
					Assert.True(bar.alpha > 1.95f);
					hitAt[e] = Time.time;
				}
				if (hitAt.ContainsKey(e) && Time.time - hitAt[e] > 2.05f)
				{
					Assert.True(bar.alpha <= 0);
				}
				if (state.name == "Die")
				{
					Assert.Null(e.currentWeapon);
					Assert.False(e.characterController.enabled);
				}
				Vector3 view = GameManager.gameCamera.cachedCamera.WorldToViewportPoint(e.transform.position);
				// The edge is the larger distance of the viewport point from the screen centre.
				// For example, a viewport point of (0.9, 0.5) gives 0.4, which counts as on
				// screen.
				float edge = Mathf.Max(Mathf.Abs(view.x - 0.5f), Mathf.Abs(view.y - 0.5f));
				float shown = ((OffScreenIndicator)indicatorField.GetValue(e)).GetComponent<UISprite>().alpha;
				if (!e.IsDead() && edge < 0.45f && view.z > 0)
				{
					Vector3 head = GameManager.gameCamera.cachedCamera.WorldToScreenPoint(e.headTopEnd.position) - DorveroTools.halfScreen;
					// For a live enemy on screen, the bar's local position plus 50 on x must lie
					// within 40 pixels of the enemy's head in screen space, measured from the
					// screen centre.
					Assert.True(Vector3.Distance(head, bar.transform.localPosition + new Vector3(50, 0, 0)) < 40);
				}
				// The band between 0.45 and 0.55 and each state's first frame are not checked.
				// Outside them, the indicator is hidden for dead or on-screen enemies and shows at
				// 0.5 alpha beyond 0.55.
				if (state.time > 0 && (e.IsDead() || edge < 0.45f || edge > 0.55f))
				{
					Assert.Equal(e.IsDead() || edge < 0.45f ? 0f : 0.5f, shown);
				}
			}
		});
		EventManager<int>.RemoveListener(GAME_EVENTS.GAMEPLAY_SCORE_DROPPED, dropped);
		Assert.Equal(new[] { "Die", "Hit", "Idle", "Patrol", "Pursue", "Shoot", "Strafe" }, states.OrderBy(s => s));
		// An extra indicator is activated for a point with negative z and must end up in the
		// positive quadrant of the HUD.
		OffScreenIndicator behind = NGUITools.AddChild(HUDManager.Instance.gameObject, HUDManager.Instance.offScreenIndicatorPrefab).GetComponent<OffScreenIndicator>();
		Do("run 0.02");
		behind.Activate(new Vector3(400, 300, -5));
		Do("run 0.02");
		Assert.True(behind.transform.localPosition.x > 0 && behind.transform.localPosition.y > 0);
		Assert.Equal(3, drops);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TheDropBagHoldsItsShareOfDropsAndIsRefilledWhole()
	{
		ScorePickupManager bag = ScorePickupManager.Instance;
		// For example, 10 draws with a share of 0.3 yield exactly 3 drops and 5 draws with 0.5
		// yield 2. One more draw after the bag is used up returns false.
		foreach ((int count, float share, int drops) in new[] { (10, 0.3f, 3), (5, 0.5f, 2) })
		{
			bag.GenerateDropChanceList(count, share);
			Assert.Equal(drops, Enumerable.Range(0, count).Count(_ => bag.GetDropChance()));
			Assert.False(bag.GetDropChance());
		}
		// The bag is refilled with 3 all-drop entries and only one is drawn. The following refill
		// with a share of 0 must replace the two leftovers rather than add to them.
		bag.GenerateDropChanceList(3, 1);
		bag.GetDropChance();
		bag.GenerateDropChanceList(2, 0);
		Assert.False(bag.GetDropChance() || bag.GetDropChance() || bag.GetDropChance());
	}

	[Fact]
	public void WeaponSlotsKeepThePistolAndTheFireStateFollowsTheWeaponInHand()
	{
		Begin("Game 03");
		List<GameObject> crateWeapons = Object.FindObjectOfType<SpawnerBase>().crateWeapons;
		Weapon Take(GameObject prefab)
		{
			Weapon weapon = ((GameObject)Object.Instantiate(prefab)).GetComponent<Weapon>();
			Hero.SetWeapon(weapon);
			Do("run 0.02");
			return weapon;
		}
		Weapon pistol = Hero.currentWeapon;
		// Switching with no second weapon keeps the pistol in hand.
		Hero.SwitchWeapons();
		Assert.Same(pistol, Hero.currentWeapon);
		Do("touch 1 720 320", "run 2.9");
		// After 2.9 seconds of firing, the pistol is reloading yet still reports fire as enabled
		// while it is held.
		Assert.True(pistol.reloading && pistol.IsFireEnabled());

		Weapon rifle = Take(crateWeapons[0]);
		Assert.Equal((rifle, pistol), (Hero.currentWeapon, Hero.secondaryWeapon));
		Assert.True(rifle.IsFireEnabled());
		// A crate weapon takes the hand, and the pistol moves to the secondary slot, inactive and
		// unable to fire.
		Assert.False(pistol.IsFireEnabled() || pistol.gameObject.activeSelf);
		Weapon shotgun = Take(crateWeapons[1]);
		Assert.Equal((shotgun, pistol), (Hero.currentWeapon, Hero.secondaryWeapon));
		// The Unity null check shows that the rifle was destroyed when the shotgun replaced it,
		// while the pistol kept the secondary slot.
		Assert.True(rifle == null);
		Do("click weaponSwapButton");
		Assert.True(pistol.IsFireEnabled());
		Do("click weaponSwapButton");
		Assert.True(shotgun.IsFireEnabled());
		Do("untouch 1", "run 2", "click weaponSwapButton");
		Assert.Same(pistol, Hero.currentWeapon);
		// Swapping to the pistol leaves it reloading with fire disabled. The reload ends one
		// second later and the label shows 12.
		Assert.False(pistol.IsFireEnabled());
		Assert.True(pistol.reloading);
		Do("run 1");
		Assert.False(pistol.reloading);
		Assert.Equal("12", Text("bulletsLabel"));

		rifle = Take(crateWeapons[0]);
		Assert.Equal((rifle, pistol), (Hero.currentWeapon, Hero.secondaryWeapon));
		Assert.True(shotgun == null);
		// Taking the pistol again changes neither slot.
		Take(pistol.gameObject);
		Assert.Equal((rifle, pistol), (Hero.currentWeapon, Hero.secondaryWeapon));
		// With only 2 bullets, the rifle runs dry under fire and is destroyed. The pistol then
		// becomes the only weapon, and the swap button is hidden.
		rifle.totalBullets = 2;
		Do("touch 1 720 320", "run 1");
		Assert.True(rifle == null);
		Assert.Same(pistol, Hero.currentWeapon);
		Assert.Null(Hero.secondaryWeapon);
		Assert.True(pistol.IsFireEnabled());
		Assert.False(Active("weaponSwapButton"));
		Do("untouch 1", "run 0.1");
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AWaveEndsWithItsLastEnemyAndTheLevelHalfASecondAfterTheLastWave()
	{
		Begin("Game 03");
		PoolManaged stray = new GameObject("Stray").AddComponent<PoolManaged>();
		// A prefab with no matching spawner is put first in wave 2. It accounts for the two errors
		// expected at the end.
		Waves.levelSpawnData.waveSpawnData[1].waveElements.Insert(0, new LevelSpawnData.WaveElement { prefab = stray, count = 1 });
		GameObject shot = new GameObject("Shot");
		shot.SetActive(false);
		Bullet bullet = shot.AddComponent<Bullet>();
		bullet.characterOwner = Hero;
		bullet.damage = 100;
		// The bullet deals 100 damage, and its travelled distance is reset before each hit,
		// presumably so that a maxDistance of 1 does not cut the hit short.
		bullet.maxDistance = 1;
		void Kill(EnemyBase enemy)
		{
			bullet.distanceTravelled = 0;
			enemy.GetComponent<EnemyCollisionHandler>().BulletHit(bullet);
		}
		List<EnemyBase> first = Waves.currentWaveEnemies.ToList();
		Kill(first[0]);
		// Hitting the same dead enemy twice must not count twice: wave 1 still has one enemy
		// alive.
		Kill(first[0]);
		Do("run 0.1");
		Assert.Equal((1, 1), (Waves.GetCurrentWave(), Waves.GetAliveEnemies().Length));
		Kill(first[1]);
		Do("run 0.01");
		Kill(Waves.currentWaveEnemies[0]);
		Do("run 0.01");
		Assert.Equal((2, 4), (Waves.GetCurrentWave(), Waves.GetAliveEnemies().Length));
		Assert.Equal("2/2", Text("waveCounterLabel"));
		foreach (EnemyBase enemy in Waves.currentWaveEnemies.ToList())
		{
			Assert.False(GameManager.Instance.gameOver);
			Kill(enemy);
		}
		// The level is not over after 0.4 seconds but is over after 0.6. This places the end at
		// half a second after the last kill of the last wave.
		Do("run 0.4");
		Assert.False(GameManager.Instance.gameOver);
		Do("run 0.2");
		Assert.True(GameManager.Instance.gameOver && Active("missionAccomplishedGroup"));
		Assert.Equal(2, Waves.GetCurrentWave());
		Assert.Equal(new[] { "WaveManager: Available spawner not found, failsafe spawner not found. Can't spawn object", "No suitable spawner found for: Stray on wave :2" }, Engine.errors);
	}

	[Fact]
	public void AnEnemyWhosePathFailsAsksForANewOneOnceTheWayIsOpen()
	{
		Begin("Game 03");
		// The bounds cover the whole level. With setWalkability left at its default, this first
		// update blocks the paths while one enemy pursues and one patrols.
		Pathfinding.GraphUpdateObject level = new Pathfinding.GraphUpdateObject(new Bounds(Vector3.zero, Vector3.one * 1000)) { modifyWalkability = true };
		AstarPath.active.UpdateGraphs(level);
		EnemyBase[] enemies = Waves.GetAliveEnemies();
		enemies[0].cachedFSM.SetState("Pursue", false);
		enemies[1].cachedFSM.SetState("Patrol", false);
		Do("run 1");
		Vector3[] stood = enemies.Select(e => e.transform.position).ToArray();
		level.setWalkability = true;
		AstarPath.active.UpdateGraphs(level);
		Do("run 2");
		// After the area is opened again, each enemy must move more than one unit from where it
		// stood while blocked.
		Assert.All(enemies, e => Assert.True(Vector3.Distance(e.transform.position, stood[Array.IndexOf(enemies, e)]) > 1));
	}
}
