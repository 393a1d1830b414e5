using UnityEngine;

/// <summary>
/// A point radius units behind and height units above the origin, turned angle degrees about Y.
/// </summary>
public struct SphereVector
{
	public float radius;
	public float height;
	public float angle;

	public SphereVector(float radius, float height, float angle)
	{
		this.radius = radius;
		this.height = height;
		this.angle = angle;
	}

	public static implicit operator Vector3(SphereVector sphereVector)
	{
		return Quaternion.Euler(0, sphereVector.angle, 0) * new Vector3(0, sphereVector.height, -sphereVector.radius);
	}
}
