/*
 * Sets off a one-shot blast whenever the detonate flag is set, pushing every collider tagged Enemy
 * within radius.
 */
using UnityEngine;

public class Explosive : MonoBehaviour
{

	public float radius;
	public float force;
    public float upwardsForce;
	public float maxDamage;
	public float minDamage;
	public bool detonate;
	
	
	// Update is called once per frame
	void Update ()
	{
		if(detonate)
		{
			// Cleared first so each setting of the flag gives one blast.
			detonate = false;
			Detonate();
		}
	}
	
	void Detonate()
    {
        Debug.Log("Detonated");
		Collider[] colliders = Physics.OverlapSphere (transform.position, radius);
        foreach (Collider col in colliders) 
		{
	        if (col.gameObject.CompareTag("Enemy")) 
			{
                Debug.Log("FoundEnemy");
                // Measured from two units below the explosive, so pushes point outward and upward.
                Vector3 dir = col.transform.position - (transform.position - Vector3.up*2);
                col.GetComponent<CharacterBase>().AddImpact(dir, force);
	        }
        }
	}
}
