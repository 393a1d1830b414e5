/*
 * Pooled breakable crate that carries a weapon. A bullet from the player, or a player explosion
 * within its radius, breaks it. Breaking marks its area walkable for pathfinding, turns the
 * collider off, spawns a weapon pickup holding the weapon, and scatters and shrinks the child
 * pieces over one second. Then it broadcasts the broken event, which WaveManager handles by
 * despawning it. Child layout and spin are cached once in Awake and restored by the spawn delegate
 * on every reuse.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Pathfinding;

public class WeaponCrate:CollisionHandlerBase {
	[System.NonSerialized]
	public Weapon weapon;
	private bool isBroken;
	
	private Transform[] children;
	private Vector3[] childPositions;
	private Vector3[] endRotations;
	
	/// <summary>
	/// Arc for the pieces: 0 at start, peak 1 at the middle, 0 at the end. Scaled by 2 below,
	/// pieces lift 2 units halfway through.
	/// </summary>
	private static AnimationCurve parabola=new AnimationCurve(new Keyframe(0,0,4,4),new Keyframe(0.5f,1),new Keyframe(1,0,-4,-4));
	
	private GraphUpdateObject guo;
	
	#region Monobehaviour
	private void Awake(){
		this.children=new Transform[cachedTransform.childCount];
		this.childPositions=new Vector3[cachedTransform.childCount];
		this.endRotations=new Vector3[cachedTransform.childCount];
		
		// The rigidbody is put to sleep so the crate stays still until something acts on it.
		rigidbody.Sleep();
		
		for(int i=0; i<this.children.Length; i++){
			this.children[i]=cachedTransform.GetChild(i);
			
			this.childPositions[i]=this.children[i].localPosition;
			
			// Random spins of up to two full turns either way on x and z, drawn once per instance,
			// so a reused crate breaks with the same spins.
			this.endRotations[i]=new Vector3(Random.Range(-2*360, 2*360), 0, Random.Range(-2*360, 2*360));
		}
		
		cachedPoolManaged.spawnDelegate=SpawnDelegate;
		cachedPoolManaged.despawnDelegate=DespawnDelegate;
		
		this.guo=new GraphUpdateObject();
		// modifyWalkability makes the graph update apply the setWalkability value chosen later.
		this.guo.modifyWalkability=true;
	}
	
	private void OnEnable(){
		EventManager<Explosion>.AddListener(GAME_EVENTS.GAMEPLAY_EXPLOSION, OnExplosion);
	}
	
	private void OnDisable(){
		EventManager<Explosion>.RemoveListener(GAME_EVENTS.GAMEPLAY_EXPLOSION, OnExplosion);
	}
	
	/// <summary>
	/// Pooled crates are reused, so pieces are put back whole and unbroken, the collider on and the
	/// debris off, before each spawn.
	/// </summary>
	private void SpawnDelegate(){
		for(int i=0; i<this.children.Length; i++){
			this.children[i].localScale=Vector3.one;
			this.children[i].localPosition=this.childPositions[i];
			this.children[i].localRotation=Quaternion.identity;
		}
		
		this.isBroken=false;
		this.collider.enabled=true;
		GetComponentInChildren<ParticleSystem>().enableEmission=false;
	}
	
	private void DespawnDelegate(){
		AstarPath.active.UpdateGraphs(gameObject.collider.bounds);
	}
	
	public override void BulletHit(Bullet bullet){
		// isBroken stops a second hit or explosion from starting another break while the animation
		// runs.
		if(bullet.characterOwner==GameManager.player && !this.isBroken){
			this.isBroken=true;
			// The grid update reads the collider's bounds, so it comes before the collider is
			// disabled to stop further hits.
			UpdatePathfindingGrid(true);
			this.collider.enabled=false;
			StartCoroutine(BreakCoroutine(1));
		}
	}
	
	private void OnExplosion(Explosion explosion){
		if(explosion.characterOwner==GameManager.player && !this.isBroken
		   && Vector3.Distance(explosion.transform.position, cachedTransform.position)<=explosion.radius){
			this.isBroken=true;
			UpdatePathfindingGrid(true);
			this.collider.enabled=false;
			StartCoroutine(BreakCoroutine(1));
		}
	}
	#endregion
	
	/// <summary>
	/// WaveManager reads this to drop broken crates from camera targets.
	/// </summary>
	public bool IsBroken(){
		return this.isBroken;
	}
	
	#region Pathfinding
	/// <summary>
	/// Bounds are taken from the collider at call time, so it must still be enabled.
	/// </summary>
	public void UpdatePathfindingGrid(bool walkable){
		this.guo.bounds=collider.bounds;
		if(walkable){
			SetPathfindingWalkable();
		}else{
			SetPathfindingUnwalkable();
		}
	}
	
	public void SetPathfindingUnwalkable(){
		this.guo.setWalkability=false;
		AstarPath.active.UpdateGraphs(this.guo);
	}
	
	public void SetPathfindingWalkable(){
		this.guo.setWalkability=true;
		AstarPath.active.UpdateGraphs(this.guo);
	}
	#endregion
	
	private IEnumerator BreakCoroutine(float duration){
		PoolManaged weaponPickupPrefab=Resources.Load<PoolManaged>("Prefabs/Weapons/Weapon Pickup");
		// The pickup pool is made ready before spawning, so the first break also works.
		PoolManager.InitializePoolAndIntancesForPrefab(weaponPickupPrefab);
		PoolManaged weaponPickup=PoolManager.Pools[weaponPickupPrefab.poolName].Spawn(weaponPickupPrefab.gameObject);
		weaponPickup.cachedTransform.position=cachedTransform.position;
		weaponPickup.GetComponent<WeaponPickup>().SetWeapon(this.weapon);
		// Debris particles run from the break until the next spawn turns them off.
		GetComponentInChildren<ParticleSystem>().enableEmission=true;
		
		AudioManager.PlaySFX("SFX_RDMRS_Destroying a Powerup Box V1", this.gameObject);
		
		// t starts at 0 and steps by frame time, so the last frame lands just short of td = 1.
		for(float t=0; t<duration; t+=Time.deltaTime){
			float td=t/duration;
			
			for(int i=0; i<this.children.Length; i++){
				// The third argument spaces the pieces evenly by index: four pieces get 0, 90, 180
				// and 270.
				Vector3 endPosition=new SphereVector(3, 0, (1.0f*i)/this.childPositions.Length*360);
				
				this.children[i].localPosition=Vector3.Lerp(this.childPositions[i], endPosition, td)+new Vector3(0, parabola.Evaluate(td)*2, 0);
				
				this.children[i].localEulerAngles=Vector3.Lerp(Vector3.zero, this.endRotations[i], td);
				
				// Pieces shrink linearly to nothing. The spawn delegate restores scale, position
				// and rotation.
				this.children[i].localScale=Vector3.one*(1-td);
			}
			
			yield return null;
		}
		
		// The event is raised only after the animation, so the crate stays visible until its
		// pieces have scattered.
		EventManager<WeaponCrate>.Broadcast(GAME_EVENTS.GAMEPLAY_WEAPON_CRATE_BROKEN, this);
	}
}
