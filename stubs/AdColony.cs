// Stand-in for the AdColony video-ad SDK: no ads are fetched or shown. After Configure, a video "arrives" in
// each configured zone 2 s (real time) later; playing one takes 3 s, then OnVideoFinished(true) is called and
// the next video arrives 2 s after that. The environment variable ADCOLONY_VIDEOS=0 means no videos ever.
using System;
using System.Collections;
using UnityEngine;

public static class AdColony
{
	const float FetchSeconds = 2f;
	const float VideoSeconds = 3f;
	static string[] zones = new string[0];
	static float availableAt = float.MaxValue;
	static bool playing;
	static Player player;

	public static Action<bool> OnVideoFinished;

	/// <summary>The hidden object whose coroutine plays the video.</summary>
	class Player : MonoBehaviour
	{
	}

	public static void Configure(string appVersion, string appId, params string[] zoneIds)
	{
		zones = zoneIds ?? new string[0];
		playing = false;
		Fetch();
		Debug.Log("AdColony.Configure: app " + appId + " " + appVersion + ", zones " + string.Join(", ", zones));
	}

	public static bool IsVideoAvailable(string zoneId)
	{
		return !playing && Array.IndexOf(zones, zoneId) >= 0 && Time.realtimeSinceStartup >= availableAt;
	}

	public static bool ShowVideoAd(string zoneId)
	{
		if (!IsVideoAvailable(zoneId))
		{
			Debug.Log("AdColony.ShowVideoAd: no video available in zone " + zoneId);
			return false;
		}
		if (player == null)
		{
			GameObject go = new GameObject("AdColony");
			UnityEngine.Object.DontDestroyOnLoad(go);
			player = go.AddComponent<Player>();
		}
		playing = true;
		Debug.Log("AdColony.ShowVideoAd: a video plays in zone " + zoneId + " for " + VideoSeconds + " s");
		player.StartCoroutine(Play());
		return true;
	}

	static void Fetch()
	{
		bool none = Environment.GetEnvironmentVariable("ADCOLONY_VIDEOS") == "0";
		availableAt = none ? float.MaxValue : Time.realtimeSinceStartup + FetchSeconds;
	}

	static IEnumerator Play()
	{
		float end = Time.realtimeSinceStartup + VideoSeconds;
		while (Time.realtimeSinceStartup < end)
		{
			yield return null;
		}
		playing = false;
		Fetch();
		Debug.Log("AdColony: the video finished");
		if (OnVideoFinished != null)
		{
			OnVideoFinished(true);
		}
	}
}
