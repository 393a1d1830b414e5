using UnityEngine;

/// <summary>
/// A pooled bullet flying straight ahead; whatever it passes gets CollisionHandlerBase.BulletHit. A
/// handler that takes the hit spends the bullet by setting distanceTravelled to maxDistance.
/// </summary>
public class Bullet : OptimizedGameObject
{
	const float STEP = 0.25f;

	public float radius = 0.3f;

	[System.NonSerialized]
	public CharacterBase characterOwner;
	[System.NonSerialized]
	public float damage;
	[System.NonSerialized]
	public float speed;
	[System.NonSerialized]
	public float distanceTravelled;
	[System.NonSerialized]
	public float maxDistance;
	[System.NonSerialized]
	public float impactKnockback;

	void Update()
	{
		float distance = speed * Time.deltaTime;

		// Moves in short steps so a fast bullet cannot pass through a character in one frame.
		for(float moved = 0; moved < distance && distanceTravelled < maxDistance; moved += STEP)
		{
			float step = Mathf.Min(STEP, distance - moved);
			cachedTransform.position += cachedTransform.forward * step;
			distanceTravelled += step;

			foreach(Collider other in Physics.OverlapSphere(cachedTransform.position, radius))
			{
				CollisionHandlerBase handler = other.GetComponent<CollisionHandlerBase>();
				if(handler != null && characterOwner != null && other.gameObject != characterOwner.gameObject && distanceTravelled < maxDistance)
				{
					handler.BulletHit(this);
				}
			}
		}

		if(distanceTravelled >= maxDistance)
		{
			cachedPoolManaged.Despawn();
		}
	}
}
