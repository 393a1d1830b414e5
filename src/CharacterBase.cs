using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// What the hero and the enemies share: energy, a weapon in hand, timed buffs on four stats, and a
/// heading and a facing angle that turn smoothly the short way round.
/// </summary>
public class CharacterBase : OptimizedGameObject
{
	public enum BuffableStats
	{
		WEAPON_DAMAGE,
		RATE_OF_FIRE,
		MOVEMENT_SPEED,
		BULLET_SPEED
	}

	public int energy;
	public int maxEnergy = 100;
	public float baseSpeed = 4f;
	public float mass = 1f;
	public GameObject defaultWeapon;
	public Transform modelTransform;
	public Transform headTopEnd;

	public float weaponDamageMultiplier = 1f;
	public float rateOfFireMultiplier = 1f;
	public float movementSpeedMultiplier = 1f;
	public float bulletSpeedMultiplier = 1f;

	[System.NonSerialized]
	public Weapon currentWeapon;
	[System.NonSerialized]
	public Transform target;
	[System.NonSerialized]
	public Vector3 impactForce;

	public FloatSDInterpolator directionAngle = new FloatSDInterpolator(0.1f);
	public FloatSDInterpolator facingDirectionAngle = new FloatSDInterpolator(0.1f);

	protected Dictionary<string, Buff> buffDict = new Dictionary<string, Buff>();

	/// <summary>
	/// Runs out the buffs and keeps both angle targets within half a turn of their values.
	/// </summary>
	protected virtual void Update()
	{
		foreach(string buffKey in new List<string>(buffDict.Keys))
		{
			buffDict[buffKey].UpdateTime();
			if(buffDict[buffKey].remainingDuration <= 0)
			{
				RemoveBuff(buffKey);
			}
		}

		directionAngle.targetValue = directionAngle.value + Mathf.DeltaAngle(directionAngle.value, directionAngle.targetValue);
		facingDirectionAngle.targetValue = facingDirectionAngle.value + Mathf.DeltaAngle(facingDirectionAngle.value, facingDirectionAngle.targetValue);
	}

	#region Energy
	public bool IsDead()
	{
		return energy <= 0;
	}

	public int GetCurrentHealth()
	{
		return energy;
	}

	public virtual void ApplyDamage(Bullet bullet)
	{
		ApplyDamageAmount(Mathf.RoundToInt(bullet.damage));
	}

	public virtual void ApplyDamage(int damage)
	{
		ApplyDamageAmount(damage);
	}

	void ApplyDamageAmount(int damage)
	{
		energy = Mathf.Max(0, energy - damage);
	}

	public virtual void Heal(int healAmount)
	{
		energy = Mathf.Min(maxEnergy, energy + healAmount);
	}

	/// <summary>
	/// Heals a share of the maximum energy, e.g. 0.25 of 100 heals 25.
	/// </summary>
	public virtual void Heal(float percentage)
	{
		Heal(Mathf.RoundToInt(maxEnergy * percentage));
	}

	public virtual void HealCompletely()
	{
		energy = maxEnergy;
	}

	public virtual void AddImpact(Vector3 direction, float force)
	{
		direction.y = 0;
		impactForce += direction.normalized * force / mass;
	}
	#endregion

	#region Weapons
	public void SetDefaultWeapon()
	{
		GameObject weaponObject = (GameObject)Instantiate(defaultWeapon);
		SetWeapon(weaponObject.GetComponent<Weapon>());
	}

	/// <summary>
	/// Puts the weapon in hand; a weapon already in hand is destroyed.
	/// </summary>
	public virtual void SetWeapon(Weapon weapon)
	{
		if(currentWeapon != null && currentWeapon != weapon)
		{
			Destroy(currentWeapon.gameObject);
		}
		ParentWeapon(weapon);
	}

	public void ParentWeapon(Weapon weapon)
	{
		weapon.owner = this;
		weapon.cachedTransform.parent = modelTransform;
		weapon.cachedTransform.localPosition = new Vector3(0, 1, 0.5f);
		weapon.cachedTransform.localRotation = Quaternion.identity;
		weapon.gameObject.SetActive(true);
		currentWeapon = weapon;
	}

	public virtual void RemoveCurrentWeapon()
	{
		if(currentWeapon != null)
		{
			currentWeapon.SetFireEnabled(false);
			Destroy(currentWeapon.gameObject);
			currentWeapon = null;
		}
	}
	#endregion

	#region Buffs
	public virtual void ApplyBuff(Buff newBuff)
	{
		if(buffDict.ContainsKey(newBuff.nameStr))
		{
			buffDict[newBuff.nameStr].ResetDuration();
			return;
		}
		foreach(KeyValuePair<BuffableStats, float> pair in newBuff.statsToBuffDict)
		{
			ModifyCharaterStat(pair.Key, pair.Value);
		}
		buffDict.Add(newBuff.nameStr, newBuff);
	}

	/// <summary>
	/// Adds the amount to the stat's multiplier; a buff of 1 doubles a multiplier of 1.
	/// </summary>
	public void ModifyCharaterStat(BuffableStats stat, float amount)
	{
		switch(stat)
		{
			case BuffableStats.WEAPON_DAMAGE:
				weaponDamageMultiplier += amount;
				break;
			case BuffableStats.RATE_OF_FIRE:
				rateOfFireMultiplier += amount;
				break;
			case BuffableStats.MOVEMENT_SPEED:
				movementSpeedMultiplier += amount;
				break;
			case BuffableStats.BULLET_SPEED:
				bulletSpeedMultiplier += amount;
				break;
		}
	}

	/// <summary>
	/// Undoes what the buff added.
	/// </summary>
	protected virtual void RemoveBuff(string buffKey)
	{
		foreach(KeyValuePair<BuffableStats, float> pair in buffDict[buffKey].statsToBuffDict)
		{
			ModifyCharaterStat(pair.Key, -pair.Value);
		}
		buffDict.Remove(buffKey);
	}
	#endregion

	#region Movement and sight
	/// <summary>
	/// Heads and faces along the direction; a zero direction keeps the current angles.
	/// </summary>
	public void SetTargetDir(Vector3 direction)
	{
		if(direction.x != 0 || direction.z != 0)
		{
			directionAngle.targetValue = facingDirectionAngle.targetValue = DorveroTools.GetAngleXZ(Vector3.zero, direction);
		}
	}

	/// <summary>
	/// True when no solid collider other than a character's stands between the two heads.
	/// </summary>
	public bool IsVisionClearTo(Transform other)
	{
		return !Physics.Linecast(cachedTransform.position + Vector3.up, other.position + Vector3.up);
	}

	public bool IsOffScreen()
	{
		return !GameManager.gameCamera.IsVisible(cachedTransform.position);
	}

	/// <summary>
	/// Plays prefix + Idle, Walk or Run by the speed ratio, with "Shoot" added while shooting.
	/// </summary>
	public void SwitchIdleWalkRunAnimation(float speedRatio, string clipPrefix, bool shooting)
	{
		string clip = clipPrefix + (speedRatio < 0.1f ? "Idle" : speedRatio < 0.6f ? "Walk" : "Run") + (shooting ? "Shoot" : "");
		if(cachedAnimation != null && !cachedAnimation.IsPlaying(clip))
		{
			cachedAnimation.CrossFade(clip, 0.2f);
		}
	}
	#endregion
}
