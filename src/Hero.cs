/*
 * Player character steered by two virtual controllers: controller 0 sets movement heading and
 * speed, controller 1 turns the model and toggles firing, both offset by the camera angle and
 * snapped toward targets close to the aim line. Each frame Update eases the body angle, facing
 * angle and speed, moves the character controller and picks the locomotion animation, but does
 * nothing once energy is zero. The hero holds a current and a secondary weapon, swapping them on a
 * key press or a swap event while carrying the fire-enabled flag across, and rebroadcasts weapon,
 * ammo and reload state to the interface. Damage, healing, substance, score and buffs update
 * fields and push HUD events; each enemy kill pays score scaled by the ComboMultiplier on the same
 * object and then levels that combo up.
 */
using UnityEngine;
using System.Collections.Generic;

public class Hero : CharacterBase
{
	public Transform sphere; //FUSE POINT
	public int substancePacksCollected;
	public int score;
	public int continues;
	public Weapon secondaryWeapon;
	public StateHeroHit stateHeroHit;
	public HeroEffects heroEffects;
	public int maxSubstancePack = 100;
	public float substanceMultiplier = 2.0f;
	private int substanceSuperchargeActivations = 0;

    public bool animate;
	[System.NonSerialized]
	public bool[] controllerEnabled = new bool[2];
	/// <summary>
	/// Current movement speed, eased toward the targets that SetControlDirection and
	/// SetControlEnabled set.
	/// </summary>
	FloatSDInterpolator speed = new FloatSDInterpolator(0.25f);
	
	void Start ()
	{
		// Must run before SetupStates, which reads currentWeapon.handlingType.
		SetDefaultWeapon();
		SetupStates();
        energy = maxEnergy;
        SendLifeUpdateMessage();
	}

    void OnEnable()
    {
        EventManager<EnemyBase>.AddListener(GAME_EVENTS.GAMEPLAY_ENEMY_KILLED, OnEnemyKilled);

        EventManager.AddListener(GAME_EVENTS.GAMEPLAY_SWAP_WEAPONS, OnSwapWeapons);
    }

    void OnDisable()
    {
        EventManager<EnemyBase>.RemoveListener(GAME_EVENTS.GAMEPLAY_ENEMY_KILLED, OnEnemyKilled);

        EventManager.RemoveListener(GAME_EVENTS.GAMEPLAY_SWAP_WEAPONS, OnSwapWeapons);
    }
	
	protected override void Update ()
	{
        // A dead hero skips base.Update, movement, animation and the swap key entirely.
        if (energy <= 0)
        {
            return;
        }

		base.Update();
		
		directionAngle.Update();
		cachedTransform.eulerAngles = new Vector3(0, directionAngle.value, 0);
		
		facingDirectionAngle.Update();
		modelTransform.eulerAngles = new Vector3(0, facingDirectionAngle.value, 0);
		speed.Update();
		
		// Knockback in impactForce is added on top of the controller-driven movement.
		characterController.SimpleMove(cachedTransform.forward * speed.value + impactForce);
		
		// Speed is passed as a ratio of baseSpeed, e.g. 3 out of 6 gives 0.5.
		SwitchIdleWalkRunAnimation(speed.value / baseSpeed, currentWeapon.handlingType.ToString(), controllerEnabled[1]);
				
        if (Input.GetKeyDown(KeyCode.P))
        {
            SwitchWeapons();
        }
		if(animate)
		{
			animate = false;
            this.GetComponent<GlowWithParticles>().Emit(10);
		}
		
		// impactForce is cleared every frame outside the Hit state, so knockback only lasts while
		// Hit runs.
		if(cachedFSM.currentState == null || cachedFSM.currentState.name != "Hit" )
		{
			impactForce = Vector3.zero;
		}
		
	}

    public override void ApplyBuff(Buff newBuff)
    {
        // A buff with a name already held only gets its timer refreshed and its stats are not
        // applied again, so the same power-up never stacks; the HUD still gets an event for every
        // stat.
        if (this.buffDict.ContainsKey(newBuff.nameStr))
        {
            this.buffDict[newBuff.nameStr].ResetDuration();

			foreach(KeyValuePair<BuffableStats, float> pair in newBuff.statsToBuffDict)
	        {
				EventManager<BuffableStats, float>.Broadcast(GAME_EVENTS.INTERFACE_BUFF_ADDED, pair.Key, newBuff.maxDuration);
	        }
			
        }else
        {
            foreach (KeyValuePair<BuffableStats,float> pair in newBuff.statsToBuffDict)
	        {
				EventManager<BuffableStats, float>.Broadcast(GAME_EVENTS.INTERFACE_BUFF_ADDED, pair.Key, newBuff.maxDuration);
	            ModifyCharaterStat(pair.Key, pair.Value);
	        }
            this.buffDict.Add(newBuff.nameStr,newBuff);
        }
    }

    protected override void RemoveBuff(string buffKey)
    {
        base.RemoveBuff(buffKey);

        // These keys match the power-up names in HeroCollisionHandler.PowerUpTrigger, which turns
        // the same effects on.
        if (buffKey == "MovementSpeed")
        {
            this.heroEffects.DeactivateSpeedPowerupEffects();
        }else if(buffKey == "WeaponDamage")
        {
            this.heroEffects.DeactivateDoubleDamageEffects();
        }
    }

    /// <summary>
    /// The first weapon is equipped directly. Later, picking up the default weapon changes no slot;
    /// a new weapon with an empty secondary slot moves the current one to secondary; if the default
    /// is current it is swapped to secondary and the new weapon replaces it; otherwise the new
    /// weapon replaces the current one.
    /// </summary>
    public override void SetWeapon(Weapon weapon)
    {
		AudioManager.PlaySFX("SFX_RDMRS_Switching weapons V1", gameObject);
        weapon.cachedTransform.localScale = Vector3.one;
        if (this.currentWeapon == null)
        {
            base.SetWeapon(weapon);
			EventManager.Broadcast(GAME_EVENTS.INTERFACE_BULLETS_UPDATED);
            return;
        }

        // Read from the outgoing weapon so a held fire controller keeps firing after the change.
        bool isFireEnabled = currentWeapon.IsFireEnabled();

        if (weapon.aliasKey != defaultWeapon.GetComponent<Weapon>().aliasKey )
        {
            if (this.secondaryWeapon == null)
            {
                HideCurrentWeapon();

                this.secondaryWeapon = this.currentWeapon;
                ParentWeapon(weapon);

            }else if (this.currentWeapon.aliasKey == defaultWeapon.GetComponent<Weapon>().aliasKey)
            {
                SwitchWeapons();
                base.SetWeapon(weapon);
            }else
            {
                base.SetWeapon(weapon);
            }

        }

        weapon.SetFireEnabled(isFireEnabled);
		EventManager.Broadcast(GAME_EVENTS.INTERFACE_WEAPONS_UPDATED);
		EventManager.Broadcast(GAME_EVENTS.INTERFACE_BULLETS_UPDATED);
		EventManager.Broadcast(GAME_EVENTS.INTERFACE_RELOADING_UPDATED);
    }

    /// <summary>
    /// After the base removal the secondary weapon is swapped in, and it inherits the fire-enabled
    /// flag read beforehand.
    /// </summary>
    public override void RemoveCurrentWeapon()
    {
		bool isFireEnabled = currentWeapon.IsFireEnabled();
		base.RemoveCurrentWeapon();
		
        SwitchWeapons();
		currentWeapon.SetFireEnabled(isFireEnabled);
		EventManager.Broadcast(GAME_EVENTS.INTERFACE_WEAPONS_UPDATED);
		EventManager.Broadcast(GAME_EVENTS.INTERFACE_BULLETS_UPDATED);
		EventManager.Broadcast(GAME_EVENTS.INTERFACE_RELOADING_UPDATED);
    }

    public void SwitchWeapons()
    {
        if (this.secondaryWeapon != null)
        {
            // Captured before hiding, which turns the fire off, so a held fire button keeps firing.
            bool isFireEnabled = this.currentWeapon != null && this.currentWeapon.IsFireEnabled();
            this.HideCurrentWeapon();

            // The old weapon is hidden before the swap and the new one shown after, so only the
            // weapon in hand is active.
            Weapon temp = this.currentWeapon;
            this.currentWeapon = this.secondaryWeapon;
            this.secondaryWeapon = temp;

            this.ShowCurrentWeapon();
            this.currentWeapon.SetFireEnabled(isFireEnabled);

			EventManager.Broadcast(GAME_EVENTS.INTERFACE_BULLETS_UPDATED);
			EventManager.Broadcast(GAME_EVENTS.INTERFACE_RELOADING_UPDATED);
        }
    }

    public void HideCurrentWeapon()
    {
        if (this.currentWeapon != null)
        {
            this.currentWeapon.gameObject.SetActive(false);
        }
    }

    public void ShowCurrentWeapon()
    {
        if (this.currentWeapon != null)
        {
            this.currentWeapon.gameObject.SetActive(true);
        }
    }
	
	public void SetControlDirection(int controllerID, float controllerAngle, float controllerSpeed)
	{
        if (IsDead())
        {
            return;
        }

		// Eases controller magnitude, e.g. 0.25 becomes about 0.156 while 0.5 stays 0.5.
		controllerSpeed = Mathf.SmoothStep(0, 1, controllerSpeed);
		// Adding the camera angle makes controller directions relative to the screen.
		controllerAngle += GameManager.gameCamera.angle;
		if(controllerID == 0)
		{
			// With the controller released, speed 0 keeps the last heading and only the speed
			// target drops.
			if(controllerSpeed > 0)
			{
				directionAngle.targetValue = controllerAngle;
				facingDirectionAngle.targetValue = ApplyTargetSnapping(controllerAngle);
			}
			
			speed.SetTargetValue(baseSpeed * controllerSpeed * movementSpeedMultiplier, 0.25f);
		}
		if(controllerID == 1)
		{
			if(controllerSpeed > 0)
			{
				// Blends from the movement heading toward the controller angle by its magnitude,
				// e.g. heading 0, controller 90 and magnitude 0.5 give 45 before snapping.
				facingDirectionAngle.targetValue = ApplyTargetSnapping(Mathf.LerpAngle( directionAngle.targetValue, controllerAngle, controllerSpeed) );
			}
		}
		
	}
	
	public void SetControlEnabled(int controllerID, bool isEnabled)
	{
        if (IsDead())
        {
            return;
        }

		// controllerID must be 0 or 1, the only valid indexes of the array.
		controllerEnabled[controllerID] = isEnabled;
		if(controllerID == 0 && isEnabled == false)
		{
			// Releasing the movement controller sets the speed target to zero.
			speed.SetTargetValue(0, 0);
		}
		
		if(controllerID == 1)
		{
			// Enabling the aim controller also turns the weapon's firing on.
			currentWeapon.SetFireEnabled(isEnabled);
		}
	}
	
	/// <summary>
	/// Keeps the candidate whose direction has the highest dot product with the aim above 0.95,
	/// roughly within 18 degrees, and returns the angle toward it; with none the input angle is
	/// returned and target is left null.
	/// </summary>
	float ApplyTargetSnapping(float direction)
	{
        Transform[] availableTargets = GameManager.waveManager.AvailableTargets();
		
		Vector3 directionVector = Quaternion.Euler(0,direction,0)*Vector3.forward;

		float currentBestDot = .95f;
		target = null;
		
		foreach(Transform candidate in availableTargets)
		{
			Vector3 candidateDirection = candidate.position - cachedTransform.position;

			float directionDot = Vector3.Dot(directionVector.normalized, candidateDirection.normalized);
			
			if(directionDot > currentBestDot)
			{
				currentBestDot = directionDot; 
				target = candidate;
			}
		}
		
		if(target != null)
		{
			direction = DorveroTools.GetAngleXZ(cachedTransform.position, target.position);
		}
		
		
		return direction;
	}
	
	public override void ApplyDamage (Bullet bullet)
	{
		// When PlayerPrefs holds a GodMode key the energy loss is skipped, but the HUD update and
		// the Hit or Die state still run.
		if(! PlayerPrefs.HasKey("GodMode"))
		{
			base.ApplyDamage(bullet);
		}
		
		SendLifeUpdateMessage();
		
		if(energy <= 0)
		{
            cachedFSM.SetState("Die");
		}else
		{
			// Knockback follows the bullet's forward direction with the bullet's own knockback
			// strength.
			stateHeroHit.AddImpact(bullet.transform.forward, bullet.impactKnockback);
            cachedFSM.SetState("Hit", true);
		}
	}
	
	public override void ApplyDamage (int damage)
	{
		if(! PlayerPrefs.HasKey("GodMode"))
		{
			base.ApplyDamage(damage);
		}
		
		SendLifeUpdateMessage();
		
		if(energy <= 0)
		{
        	cachedFSM.SetState("Die");
		}else
		{
            cachedFSM.SetState("Hit");
		}
	}
	
	public override void Heal (int healAmount)
	{
		base.Heal (healAmount);
		
		SendLifeUpdateMessage();
	}
	
	public override void Heal (float percentage)
	{
		base.Heal (percentage);
		
		SendLifeUpdateMessage();
	}
	
	public override void HealCompletely ()
	{
		base.HealCompletely ();
		
		SendLifeUpdateMessage();
	}
	
	void SendLifeUpdateMessage()
	{
		// The float cast avoids integer division, e.g. 30 of 100 gives 0.3 rather than 0.
		EventManager<float>.Broadcast(GAME_EVENTS.INTERFACE_PLAYER_LIFE_UPDATED, (float)energy/maxEnergy);
	}
	
	public void CollectSubstance(int quantity)
	{
		substancePacksCollected += quantity;
        // Broadcast before the rollover, so going from 9 to 10 packs shows 0; then 10 packs are
        // traded for one continue and a supercharge event.
        EventManager<float>.Broadcast(GAME_EVENTS.INTERFACE_SUBSTANCE_UPDATED, GameManager.player.substancePacksCollected%10 / 10.0f);
		if(this.substancePacksCollected >= 10)
		{
			substancePacksCollected -= 10;
			continues++;
            EventManager.Broadcast(GAME_EVENTS.GAMEPLAY_SUBSTANCE_SUPERCHARGE_ACTIVATED);
            this.substanceSuperchargeActivations ++;
		}
	}

    public void CollectScore(int quantity)
    {
        AddScore(quantity);
		EventManager<int>.Broadcast(GAME_EVENTS.INTERFACE_SCORE_UPDATED, score);
    }

    void OnEnemyKilled(EnemyBase enemyKilled)
    {
        // Scored at the current multiplier before LevelUp, so the kill that raises the combo is
        // paid at the old rate.
        AddScore(GetScoreWithMultipliers(enemyKilled.GetScoreValue()));

        EventManager<int>.Broadcast(GAME_EVENTS.INTERFACE_SCORE_UPDATED, score);
        GetComponent<ComboMultiplier>().LevelUp();
    }

    public int GetScoreWithMultipliers(int value)
    {
        // The cast truncates, e.g. 15 times 1.5 gives 22.
        return (int)(value * GetComponent<ComboMultiplier>().GetCurrentMultiplier());
    }

    void OnSwapWeapons()
    {
        this.SwitchWeapons();
    }

	public void AddScore(int scoreToAdd)
	{
		this.score += scoreToAdd;
	}
	
	public void SubstractScore(int scoreToSubstract)
	{
		this.score -= scoreToSubstract;
	}
	
	public void SubstituteScore(int scoreToSubstitute)
	{
		this.score = scoreToSubstitute;
	}

    public bool HasSecondaryWeapon()
    {
        return this.secondaryWeapon != null;
    }
	
	public void Revive()
	{
		// A revive restores full energy and uses up one continue.
		HealCompletely();
		continues--;
        EventManager.Broadcast(GAME_EVENTS.GAMEPLAY_PLAYER_REVIVED);
	}
	
	/// <summary>
	/// Registers the Idle, Hit and Die states by the names that SetState calls use; Hit and Die
	/// also bind their animation clips.
	/// </summary>
	void SetupStates()
	{
		StateHeroIdle stateHeroIdle = new StateHeroIdle(this);
        cachedFSM.AddState(new FiniteStateMachine.State("Idle", stateHeroIdle.OnEnter));
		
		stateHeroHit = new StateHeroHit(this);
        cachedFSM.AddState(new FiniteStateMachine.State("Hit", stateHeroHit.OnEnter, stateHeroHit.OnUpdate, stateHeroHit.OnExit));
        cachedFSM.States["Hit"].AssignAnimationState(cachedAnimation["PistolHitReaction"], 2.0f, 0.3f);
		
		StateHeroDie stateHeroDie = new StateHeroDie(this);
        cachedFSM.AddState(new FiniteStateMachine.State("Die", stateHeroDie.OnEnter, stateHeroDie.OnUpdate, stateHeroDie.OnExit));
        cachedFSM.States["Die"].AssignAnimationState(cachedAnimation["Dying"], 1, 0.3f);
		
		SwitchIdleWalkRunAnimation(0, currentWeapon.handlingType.ToString(), false);
	}

    void OnDrawGizmos()
    {
        if (currentWeapon == null)
        {
            return;
        }
        Gizmos.color = Color.blue;
        // Editor gizmo: a five-unit ray from the weapon along the hero's forward.
        Vector3 direction = ((transform.TransformDirection(Vector3.forward)) * 5);
		Gizmos.DrawRay(currentWeapon.transform.position, direction);
    }
}
