using UnityEngine;
using System.Collections;

/// <summary>
/// A gun in a character's hand: while fire is enabled it shoots pooled bullets along the holder's
/// facing at its rate of fire, reloading when the clip is empty. A weapon with limited bullets is
/// dropped from the hand when the last one is gone.
/// </summary>
public class Weapon : OptimizedGameObject
{
	public enum HandlingType
	{
		Pistol,
		Rifle,
		Shotgun
	}

	public HandlingType handlingType;
	public string aliasKey;
	public PoolManaged bulletPrefab;
	public float range = 10f;
	public float damage = 10f;
	public float bulletSpeed = 20f;
	public float impactKnockback = 10f;
	public float shotsPerSecond = 4f;
	public int clipSize = 12;
	public float reloadSeconds = 1f;
	// Negative for a weapon that never runs out.
	public int totalBullets = -1;

	[System.NonSerialized]
	public CharacterBase owner;
	[System.NonSerialized]
	public System.Action fireDelegate;
	[System.NonSerialized]
	public int bulletsInClip;
	[System.NonSerialized]
	public bool reloading;

	private bool fireEnabled;
	private float nextShotTime;

	public string GetWeaponIconName()
	{
		return "Weapon_" + aliasKey;
	}

	public void SetFireEnabled(bool isEnabled)
	{
		fireEnabled = isEnabled;
	}

	public bool IsFireEnabled()
	{
		return fireEnabled;
	}

	void Awake()
	{
		bulletsInClip = clipSize;
	}

	/// <summary>
	/// A weapon put away mid-reload (its coroutine stopped with it) reloads again when back in hand.
	/// </summary>
	void OnEnable()
	{
		if(reloading)
		{
			StartCoroutine(Reload());
		}
	}

	/// <summary>
	/// A weapon put away stops firing; the holder hands the fire state on to the weapon it takes in hand.
	/// </summary>
	void OnDisable()
	{
		fireEnabled = false;
	}

	void Update()
	{
		if(!fireEnabled || reloading || owner == null || Time.time < nextShotTime)
		{
			return;
		}
		nextShotTime = Time.time + 1f / (shotsPerSecond * owner.rateOfFireMultiplier);
		Fire();
	}

	void Fire()
	{
		PoolManager.InitializePoolAndIntancesForPrefab(bulletPrefab);
		Bullet bullet = PoolManager.Pools[bulletPrefab.poolName].Spawn(bulletPrefab.gameObject).GetComponent<Bullet>();
		bullet.cachedTransform.position = cachedTransform.position;
		bullet.cachedTransform.rotation = Quaternion.Euler(0, owner.modelTransform.eulerAngles.y, 0);
		bullet.characterOwner = owner;
		bullet.damage = damage * owner.weaponDamageMultiplier;
		bullet.speed = bulletSpeed * owner.bulletSpeedMultiplier;
		bullet.maxDistance = range;
		bullet.distanceTravelled = 0;
		bullet.impactKnockback = impactKnockback;

		bulletsInClip--;
		if(totalBullets > 0)
		{
			totalBullets--;
		}
		BroadcastForOwner(GAME_EVENTS.INTERFACE_BULLETS_UPDATED);

		if(fireDelegate != null)
		{
			fireDelegate();
		}

		if(totalBullets == 0)
		{
			owner.RemoveCurrentWeapon();
		}
		else if(bulletsInClip <= 0 && gameObject.activeInHierarchy)
		{
			StartCoroutine(Reload());
		}
	}

	IEnumerator Reload()
	{
		reloading = true;
		BroadcastForOwner(GAME_EVENTS.INTERFACE_RELOADING_UPDATED);
		yield return new WaitForSeconds(reloadSeconds);
		bulletsInClip = clipSize;
		reloading = false;
		BroadcastForOwner(GAME_EVENTS.INTERFACE_RELOADING_UPDATED);
		BroadcastForOwner(GAME_EVENTS.INTERFACE_BULLETS_UPDATED);
	}

	/// <summary>
	/// Only the hero's weapon in hand drives the HUD.
	/// </summary>
	void BroadcastForOwner(GAME_EVENTS gameEvent)
	{
		if(owner is Hero && owner.currentWeapon == this)
		{
			EventManager.Broadcast(gameEvent);
		}
	}
}
