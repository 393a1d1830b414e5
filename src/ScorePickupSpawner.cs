/*
 * Inspector trigger: setting spawn makes the next Update clear it and scatter value-1 pickups
 * within a unit of this object, each pushed outward by an explosion impulse.
 */
using UnityEngine;

public class ScorePickupSpawner : MonoBehaviour
{
	public GameObject scorePickupPrefab;
	public bool spawn;
	
	void Update() 
	{
		if(this.spawn)
		{
			this.spawn = false;
			// Integer Range excludes 10, so 1 to 9 pickups.
			this.SpawnPickups(Random.Range(1,10));
		}
	}
	
	private void SpawnPickups(int score)
	{
		
		for(; score > 0; score--)
		{
			GameObject itemPickupGo = Instantiate(this.scorePickupPrefab, this.transform.position, Quaternion.identity) as GameObject;
			itemPickupGo.transform.position +=  Random.insideUnitSphere * 1;
			itemPickupGo.GetComponent<ScorePickup>().value = 1;
			itemPickupGo.rigidbody.AddExplosionForce(7f, this.transform.position, 1.5f, 0.5f, ForceMode.Impulse);
		}
		
	}	
}
