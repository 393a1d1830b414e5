using UnityEngine;

/// <summary>
/// Receives bullet hits, and hands each trigger it touches to its method named after the trigger's tag,
/// e.g. a collider tagged "HealthPack" reaches HealthPackTrigger(Collider).
/// </summary>
public class CollisionHandlerBase : OptimizedGameObject
{
	public virtual void BulletHit(Bullet bullet)
	{
	}

	void OnTriggerEnter(Collider other)
	{
		SendMessage(other.tag + "Trigger", other, SendMessageOptions.DontRequireReceiver);
	}
}
