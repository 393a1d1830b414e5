using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pools of reusable instances, one per poolName. A pool hands out an idle instance of the asked prefab,
/// or a new one, and skips instances destroyed by a scene load.
/// </summary>
public class PoolManager
{
	public static Dictionary<string, Pool> Pools = new Dictionary<string, Pool>();

	public static void InitializePoolAndIntancesForPrefab(PoolManaged prefab)
	{
		if(!Pools.ContainsKey(prefab.poolName))
		{
			Pools.Add(prefab.poolName, new Pool());
		}
	}

	public class Pool
	{
		private List<PoolManaged> idle = new List<PoolManaged>();

		public PoolManaged Spawn(GameObject prefab)
		{
			// Instances destroyed with their scene compare equal to null and are dropped here.
			idle.RemoveAll(instance => instance == null);
			PoolManaged pooled = idle.Find(instance => instance.prefab == prefab);

			if(pooled != null)
			{
				idle.Remove(pooled);
				pooled.gameObject.SetActive(true);
			}
			else
			{
				pooled = ((GameObject)Object.Instantiate(prefab)).GetComponent<PoolManaged>();
				pooled.prefab = prefab;
				pooled.pool = this;
			}

			pooled.spawned = true;
			if(pooled.spawnDelegate != null)
			{
				pooled.spawnDelegate();
			}
			return pooled;
		}

		public void Return(PoolManaged pooled)
		{
			idle.Add(pooled);
		}
	}
}
