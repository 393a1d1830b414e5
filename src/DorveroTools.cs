using UnityEngine;

public static class DorveroTools
{
	/// <summary>
	/// Half the screen size, for turning screen points into positions relative to the centre.
	/// </summary>
	public static Vector3 halfScreen
	{
		get
		{
			return new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);
		}
	}

	/// <summary>
	/// Bearing from one point to another on the XZ plane, as the Y euler angle that faces it.
	/// </summary>
	public static float GetAngleXZ(Vector3 from, Vector3 to)
	{
		return Mathf.Atan2(to.x - from.x, to.z - from.z) * Mathf.Rad2Deg;
	}
}
