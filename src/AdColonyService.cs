using UnityEngine;

/// <summary>
/// Plays AdColony videos by chance and broadcasts SERVICES_ADCOLONY_RESULT once a video ended or when none
/// was shown. Kept across scenes.
/// </summary>
public class AdColonyService : MonoSingleton<AdColonyService>
{
	public enum EAdColonyResult
	{
		VIDEO_FINISHED,
		VIDEO_NOT_SHOWN,
	}

	const string APP_VERSION = "1.0";
	const string APP_ID = "app-twinstick-0001";
	const string ZONE_ID = "zone-interstitial-01";

	public override void Init()
	{
		DontDestroyOnLoad(this.gameObject);
		AdColony.OnVideoFinished = this.OnVideoFinished;
		AdColony.Configure(APP_VERSION, APP_ID, ZONE_ID);
	}

	public bool AreVideosAvailable()
	{
		return AdColony.IsVideoAvailable(ZONE_ID);
	}

	/// <summary>
	/// A roll of 0..99 below percent plays a video; otherwise, or when no video could play, the result is
	/// broadcast at once.
	/// </summary>
	public void PlayVideoWithChance(float percent)
	{
		if (Random.Range(0, 100) < percent && AdColony.ShowVideoAd(ZONE_ID))
		{
			return;
		}
		this.SendResult(EAdColonyResult.VIDEO_NOT_SHOWN);
	}

	void OnVideoFinished(bool shown)
	{
		this.SendResult(shown ? EAdColonyResult.VIDEO_FINISHED : EAdColonyResult.VIDEO_NOT_SHOWN);
	}

	void SendResult(EAdColonyResult result)
	{
		EventManager<EAdColonyResult>.Broadcast(GAME_EVENTS.SERVICES_ADCOLONY_RESULT, result);
	}
}
