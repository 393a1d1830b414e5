using UnityEngine;

/// <summary>
/// The scene's one T: found in the scene, or made on a new GameObject when there is none. Init runs
/// once, when the instance is first reached.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
	static T instance;
	bool initialized;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<T>();
				if (instance == null)
				{
					instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}
			if (!instance.initialized)
			{
				instance.initialized = true;
				instance.Init();
			}
			return instance;
		}
	}

	public virtual void Init()
	{
	}
}
