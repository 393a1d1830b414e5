using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WaveManager: MonoSingleton<WaveManager>{
	public string levelSpawnDataName;
	[System.NonSerialized]
	public LevelSpawnData levelSpawnData;
	
	private SpawnerBase[] spawners;
	private int waveNumber;
	
	private List<PoolManaged> currentWave=new List<PoolManaged>();
	public List<EnemyBase> currentWaveEnemies=new List<EnemyBase>();
	[System.NonSerialized]
	public List<WeaponCrate> currentWaveWeaponCrates=new List<WeaponCrate>();
	
	#region GameFlow
	private void Awake(){
		this.levelSpawnData=Resources.Load("Prefabs/Level Data/LevelWaves/"+this.levelSpawnDataName) as LevelSpawnData;
		
		if(this.levelSpawnData==null){
			Debug.Log("is Null");
		}
		
		this.spawners=FindObjectsOfType<SpawnerBase>();
		
		this.waveNumber=0;
	}
		
	private void Start(){
		InitializePreabInstances();
	}

	private void OnEnable(){
		EventManager<EnemyBase>.AddListener(GAME_EVENTS.GAMEPLAY_ENEMY_KILLED, OnEnemyKilled);
		EventManager<WeaponCrate>.AddListener(GAME_EVENTS.GAMEPLAY_WEAPON_CRATE_BROKEN, OnWeaponCrateBroken);
	}
	
	private void OnDisable(){
		EventManager<EnemyBase>.RemoveListener(GAME_EVENTS.GAMEPLAY_ENEMY_KILLED, OnEnemyKilled);
		EventManager<WeaponCrate>.RemoveListener(GAME_EVENTS.GAMEPLAY_WEAPON_CRATE_BROKEN, OnWeaponCrateBroken);
	}
	
	#endregion
	
	#region Pool & Spawner Management
	/// <summary>
	/// Prewarms a pool for every prefab in every wave so SpawnWave can index PoolManager.Pools by
	/// poolName without a missing key.
	/// </summary>
	private void InitializePreabInstances(){
		for(int nWave=0; nWave<this.levelSpawnData.waveSpawnData.Count; nWave++){
			for(int nElement=0; nElement<this.levelSpawnData.waveSpawnData[nWave].waveElements.Count; nElement++){
				PoolManager.InitializePoolAndIntancesForPrefab(this.levelSpawnData.waveSpawnData[nWave].waveElements[nElement].prefab);
			}
		}
	}
	
	private SpawnerBase GetNextSpawnerForObject(PoolManaged prefabToSpawn, int currentWave){
		List<SpawnerBase> availableSpawners=GetAvailableSpawnersForObject(prefabToSpawn, currentWave);
		
		if(availableSpawners!=null && availableSpawners.Count>0){
			return availableSpawners[Random.Range(0, availableSpawners.Count)];
		}
		
		return null;
	} 
	
	/// <summary>
	/// Prefers spawners off screen; if none, falls back to the first active spawner that holds the
	/// prefab even if visible, and returns null when none exists.
	/// </summary>
	private List<SpawnerBase> GetAvailableSpawnersForObject(PoolManaged prefabToSpawn, int currentWave){
		List<SpawnerBase> availableSpawners=new List<SpawnerBase>();
			
		foreach(SpawnerBase spawner in this.spawners){
			if(spawner.ActiveForWave(currentWave) && !spawner.IsVisible() && spawner.Contains(prefabToSpawn.name)){
				availableSpawners.Add(spawner);
			}
		}
		
		if(availableSpawners.Count>0){
			return availableSpawners;
		}else{
			Debug.LogWarning("Available spawner not found, looking for a failsafe spawner");
			
			foreach(SpawnerBase spawner in this.spawners){
				if(spawner.ActiveForWave(currentWave) && spawner.Contains(prefabToSpawn.name)){
					Debug.LogWarning("Failsafe spawner found");
					return new List<SpawnerBase>{spawner};
				}
			}
			
			Debug.LogError("WaveManager: Available spawner not found, failsafe spawner not found. Can't spawn object");
		}
		
		return null;
	}
	
	#endregion
	
	#region Wave Management
	/// <summary>
	/// waveNumber is only advanced inside the SpawnWave coroutine, so it still equals the index of
	/// the wave being started here.
	/// </summary>
	public void SpawnNextWave(){
		//if the wave isn't last one
		if(this.waveNumber<this.levelSpawnData.waveSpawnData.Count){
			
			StartCoroutine(SpawnWave());
			EventManager<int>.Broadcast(GAME_EVENTS.GAMEPLAY_WAVE_STARTED, this.waveNumber);
		//if it's the last wave
		}else{
			// Runs once the wave index reaches the wave count, i.e. after the last wave's enemies
			// are all killed.
			StartCoroutine(GameManager.Instance.EndGame(true, 0.5f));
		}
	}
	
	private IEnumerator SpawnWave(){
		//this is a mega hack
		//the problem: when a wave is beat, the next wave is immediately spawned.
		//spawned prefabs might have been just despawned, meaning the script detecting their death is still executing, which makes the Level thinkg there are no enemies left, so it spawns the next wave.
		//could be fixed reordering scripts, making sure the one that must spawn the next wave is the last one to be executed, but my patient just ran out. screw this!
		yield return new WaitForEndOfFrame();
		
		this.currentWaveEnemies.Clear();
		this.currentWaveWeaponCrates.Clear();
		
		LevelSpawnData.WaveSpawnData currentWaveData=levelSpawnData.waveSpawnData[this.waveNumber];
		
		foreach(LevelSpawnData.WaveElement waveElement in currentWaveData.waveElements){
			if(waveElement.prefab!=null){
				PoolManaged prefab=waveElement.prefab;
				
				// With no spawner at all, a single null entry sends each copy to the error below.
				List<SpawnerBase> availableSpawners=GetAvailableSpawnersForObject(prefab, this.waveNumber) ?? new List<SpawnerBase>{null};
				
				UniqueRandomSequence uniqueSequence=new UniqueRandomSequence(availableSpawners.Count);
				
				for(int nToSpawn=0; nToSpawn<waveElement.count; nToSpawn++){
					// Picks spawners without repeats so several copies of one element don't share
					// a spawn point, as far as the sequence allows for the count.
					int nSpawner=uniqueSequence.nextValue;
					SpawnerBase spawner=availableSpawners[nSpawner];
					
					if(spawner!=null){
						PoolManaged pooledObject=PoolManager.Pools[prefab.poolName].Spawn(prefab.gameObject);
						spawner.Spawn(pooledObject);
						this.currentWave.Add(pooledObject);
						
						EnemyBase enemy=pooledObject.GetComponent<EnemyBase>();
						
						if(enemy!=null){
							this.currentWaveEnemies.Add(enemy);
						}
					}else{
						Debug.LogError("No suitable spawner found for: "+prefab.name+" on wave :"+(this.waveNumber+1));
					}
				}
			}
		}
		
		// Incremented after spawning so the index used above and in the error message refers to
		// the wave just spawned.
		this.waveNumber++;
	}
	
	public EnemyBase[] GetAliveEnemies(){
		List<EnemyBase> aliveEnemies=new List<EnemyBase>();
		
		foreach(EnemyBase enemy in this.currentWaveEnemies){
			if(!enemy.IsDead()){
				aliveEnemies.Add(enemy);
			}
		}
		
		return aliveEnemies.ToArray();
	}
	
	/// <summary>
	/// Returns all the Transforms of the Gameobject that the GameCamera should be looking at, like weapon crates and enemies.
	/// </summary>
	/// <returns>
	/// Array o Transforms
	/// </returns>
	public Transform[] AvailableTargets(){
		List<Transform> availableTargets=new List<Transform>();
		
		foreach(EnemyBase enemy in this.currentWaveEnemies){
			if(!enemy.IsDead()){
				availableTargets.Add(enemy.cachedTransform);
			}
		}
		
		foreach(WeaponCrate weaponCrate in this.currentWaveWeaponCrates){
			if(!weaponCrate.IsBroken()){
				availableTargets.Add(weaponCrate.cachedTransform);
			}
		}
		
		return availableTargets.ToArray();
	}
	#endregion
	
	#region EventCallbacks
	/// <summary>
	/// Removing the enemy first means it no longer counts as alive, so killing the last one
	/// triggers the next wave or the level end.
	/// </summary>
	public void OnEnemyKilled(EnemyBase enemy){
		this.currentWaveEnemies.Remove(enemy);
		this.currentWave.Remove(enemy.cachedPoolManaged);
		if(GetAliveEnemies().Length==0){
			SpawnNextWave();
		}
	}
	
	/// <summary>
	/// The crate despawns itself here only after BreakCoroutine has finished and broadcast.
	/// </summary>
	public void OnWeaponCrateBroken(WeaponCrate weaponCrate){
		this.currentWaveWeaponCrates.Remove(weaponCrate);
		this.currentWave.Remove(weaponCrate.cachedPoolManaged);
		
		weaponCrate.cachedPoolManaged.Despawn();
	}
	#endregion
	
	#region Public Interface
	public int GetCurrentWave(){
		return this.waveNumber;
	}
	
	public int GetTotalWaveNumber(){
		return this.levelSpawnData.GetTotalWaveNumber();
	}
	#endregion
}
