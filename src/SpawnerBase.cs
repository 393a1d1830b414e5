using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A spawn point for the waves it is active in and the prefabs it holds. A weapon crate spawned here
/// gets one of the spawner's weapons to give away.
/// </summary>
public class SpawnerBase : MonoBehaviour
{
	// Empty means every wave.
	public List<int> activeWaves = new List<int>();
	public List<PoolManaged> prefabs = new List<PoolManaged>();
	public List<GameObject> crateWeapons = new List<GameObject>();
	public float radius = 1f;

	public bool ActiveForWave(int wave)
	{
		return activeWaves.Count == 0 || activeWaves.Contains(wave);
	}

	public bool IsVisible()
	{
		return GameManager.gameCamera.IsVisible(transform.position);
	}

	public bool Contains(string prefabName)
	{
		return prefabs.Exists(prefab => prefab.name == prefabName);
	}

	/// <summary>
	/// Places the object within radius of the spawner and records itself as the object's spawner.
	/// </summary>
	public void Spawn(PoolManaged pooledObject)
	{
		Vector2 offset = Random.insideUnitCircle * radius;
		pooledObject.cachedTransform.position = transform.position + new Vector3(offset.x, 0, offset.y);
		pooledObject.spawner = this;

		WeaponCrate weaponCrate = pooledObject.GetComponent<WeaponCrate>();
		if(weaponCrate != null)
		{
			GameObject weaponObject = (GameObject)Instantiate(crateWeapons[Random.Range(0, crateWeapons.Count)]);
			weaponObject.SetActive(false);
			weaponCrate.weapon = weaponObject.GetComponent<Weapon>();
			GameManager.waveManager.currentWaveWeaponCrates.Add(weaponCrate);
		}
	}
}
