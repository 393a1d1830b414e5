using UnityEngine;

/// <summary>
/// Marks an object as pooled: Despawn hides it and gives it back to its pool instead of destroying it.
/// </summary>
public class PoolManaged : OptimizedGameObject
{
	public string poolName;

	[System.NonSerialized]
	public SpawnerBase spawner;
	[System.NonSerialized]
	public System.Action spawnDelegate;
	[System.NonSerialized]
	public System.Action despawnDelegate;
	[System.NonSerialized]
	public GameObject prefab;
	[System.NonSerialized]
	public PoolManager.Pool pool;
	[System.NonSerialized]
	public bool spawned;

	/// <summary>
	/// An instance made outside a pool (placed in the scene or instantiated) is out from the start, so
	/// its Despawn hides it too.
	/// </summary>
	void Awake()
	{
		spawned = true;
	}

	/// <summary>
	/// An instance made outside a pool gets its spawn setup once, as a pool spawn gives it.
	/// </summary>
	void Start()
	{
		if(pool == null && spawnDelegate != null)
		{
			spawnDelegate();
		}
	}

	/// <summary>
	/// A second call before the next spawn does nothing.
	/// </summary>
	public void Despawn()
	{
		if(!spawned)
		{
			return;
		}
		spawned = false;

		if(despawnDelegate != null)
		{
			despawnDelegate();
		}
		gameObject.SetActive(false);

		if(pool != null)
		{
			pool.Return(this);
		}
	}
}
