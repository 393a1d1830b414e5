using UnityEngine;

/// <summary>
/// Destroys its object once its particle system has no live particles left.
/// </summary>
public class AutoDestroyParticles : MonoBehaviour
{
	void Update()
	{
		if(!particleSystem.IsAlive())
		{
			Destroy(gameObject);
		}
	}
}
