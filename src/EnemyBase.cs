using UnityEngine;

/// <summary>
/// An enemy of a wave: pooled, driven by its state machine (Idle, Patrol, Pursue, Shoot, Strafe, Hit, Die),
/// with a health bar over its head and an indicator at the screen edge while it is off screen.
/// </summary>
public class EnemyBase : CharacterBase
{
	public EnemySkillData skills;
	public int scoreValue = 10;

	[System.NonSerialized]
	public HealthBar healthBar;
	[System.NonSerialized]
	public float blobShadowIntensity = 1;

	private OffScreenIndicator offScreenIndicator;
	private StateEnemyHit stateEnemyHit;
	private bool statesPending;

	void Awake()
	{
		cachedPoolManaged.spawnDelegate += SpawnDelegate;
		cachedPoolManaged.despawnDelegate += DespawnDelegate;
	}

	/// <summary>
	/// A spawned enemy is whole again: full energy, its collider on, its weapon in hand, a full health
	/// bar. Its states are made on the next update, once the spawner has placed it.
	/// </summary>
	void SpawnDelegate()
	{
		maxEnergy = skills.maxEnergy;
		energy = maxEnergy;
		blobShadowIntensity = 1;
		characterController.enabled = true;

		if(currentWeapon == null)
		{
			SetDefaultWeapon();
		}
		currentWeapon.SetFireEnabled(false);

		if(healthBar == null)
		{
			healthBar = NGUITools.AddChild(HUDManager.Instance.gameObject, HUDManager.Instance.healthBarPrefab).GetComponent<HealthBar>();
			healthBar.SetCharacter(this);
			offScreenIndicator = NGUITools.AddChild(HUDManager.Instance.gameObject, HUDManager.Instance.offScreenIndicatorPrefab).GetComponent<OffScreenIndicator>();
		}
		healthBar.gameObject.SetActive(true);
		healthBar.value = 1;
		healthBar.alpha = 0;
		offScreenIndicator.gameObject.SetActive(true);
		offScreenIndicator.Deactivate();

		statesPending = true;
	}

	void DespawnDelegate()
	{
		healthBar.gameObject.SetActive(false);
		offScreenIndicator.gameObject.SetActive(false);
	}

	void SetupStates()
	{
		cachedFSM.currentState = null;

		StateEnemyIdle stateEnemyIdle = new StateEnemyIdle(this);
		cachedFSM.AddState(new FiniteStateMachine.State("Idle", stateEnemyIdle.OnEnter, stateEnemyIdle.OnUpdate, stateEnemyIdle.OnExit));

		StateEnemyPatrol stateEnemyPatrol = new StateEnemyPatrol(this);
		cachedFSM.AddState(new FiniteStateMachine.State("Patrol", stateEnemyPatrol.OnEnter, stateEnemyPatrol.OnUpdate, stateEnemyPatrol.OnExit));

		StateEnemyPursue stateEnemyPursue = new StateEnemyPursue(this);
		cachedFSM.AddState(new FiniteStateMachine.State("Pursue", stateEnemyPursue.StatePursueOnEnter, stateEnemyPursue.StatePursueOnUpdate, stateEnemyPursue.StatePursueOnExit));

		StateEnemyShoot stateEnemyShoot = new StateEnemyShoot(this);
		cachedFSM.AddState(new FiniteStateMachine.State("Shoot", stateEnemyShoot.OnEnter, stateEnemyShoot.OnUpdate, stateEnemyShoot.OnExit));

		StateEnemyStrafe stateEnemyStrafe = new StateEnemyStrafe(this);
		cachedFSM.AddState(new FiniteStateMachine.State("Strafe", stateEnemyStrafe.OnEnter, stateEnemyStrafe.OnUpdate, stateEnemyStrafe.OnExit));

		stateEnemyHit = new StateEnemyHit(this);
		cachedFSM.AddState(new FiniteStateMachine.State("Hit", stateEnemyHit.OnEnter, stateEnemyHit.OnUpdate, stateEnemyHit.OnExit));
		cachedFSM.States["Hit"].AssignAnimationState(cachedAnimation["HitReaction"], 2.0f, 0.1f, false);

		StateEnemyDie stateEnemyDie = new StateEnemyDie(this);
		cachedFSM.AddState(new FiniteStateMachine.State("Die", stateEnemyDie.OnEnter, stateEnemyDie.OnUpdate, stateEnemyDie.OnExit));

		cachedFSM.SetState("Idle");
	}

	protected override void Update()
	{
		if(statesPending)
		{
			statesPending = false;
			SetupStates();
		}

		base.Update();

		directionAngle.Update();
		facingDirectionAngle.Update();
		modelTransform.eulerAngles = new Vector3(0, facingDirectionAngle.value, 0);

		if(!IsDead() && IsOffScreen())
		{
			offScreenIndicator.Activate(GameManager.gameCamera.cachedCamera.WorldToScreenPoint(cachedTransform.position));
		}
		else
		{
			offScreenIndicator.Deactivate();
		}
	}

	/// <summary>
	/// A hit in the frame it spawned, before its states are made, is taken without damage.
	/// </summary>
	public override void ApplyDamage(Bullet bullet)
	{
		if(IsDead() || statesPending)
		{
			return;
		}
		base.ApplyDamage(bullet);
		healthBar.value = (float)energy / maxEnergy;

		if(IsDead())
		{
			cachedFSM.SetState("Die");
		}
		else
		{
			AddImpact(bullet.transform.forward, bullet.impactKnockback);
		}
	}

	/// <summary>
	/// A push knocks the enemy back through its Hit state.
	/// </summary>
	public override void AddImpact(Vector3 direction, float force)
	{
		if(IsDead() || stateEnemyHit == null)
		{
			return;
		}
		stateEnemyHit.AddImpact(direction, force);
		cachedFSM.SetState("Hit", true);
	}

	public int GetScoreValue()
	{
		return scoreValue;
	}

	public void ShowScoreValue()
	{
		HUDManager.CreatePointsLabel(headTopEnd.position, GameManager.player.GetScoreWithMultipliers(GetScoreValue()), Color.white);
	}
}
