/*
 * Waypoint offering a random world point within radius on its local horizontal plane.
 */
using UnityEngine;

public class PatrolWaypoint : OptimizedGameObject
{
	public float radius = 1;
	
	public Vector3 randomPointWithinRadius
	{
		get
		{
			return this.cachedTransform.TransformPoint(Vector3.Scale(Random.onUnitSphere , new Vector3(radius, 0, radius)));
		}
	}
}
