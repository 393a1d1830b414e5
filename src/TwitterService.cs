using UnityEngine;

/// <summary>
/// Posts tweets through TwitterSNS, logging in first when needed, and broadcasts each post's outcome as
/// SERVICES_TWITTER_RESULT. Kept across scenes.
/// </summary>
public class TwitterService : MonoSingleton<TwitterService>
{
	private TwitterSNS twitter;

	public override void Init()
	{
		DontDestroyOnLoad(this.gameObject);
	}

	public void PostToTwitter(string message)
	{
		TwitterSNS sns = TwitterSNS.Instance();

		// Subscribes once per TwitterSNS object, so one post gives one result.
		if (this.twitter != sns)
		{
			this.Unsubscribe();
			this.twitter = sns;
			this.twitter.ResultReceived += this.OnResultReceived;
		}

		if (!sns.IsUserLoggedIn())
		{
			sns.Login();
		}
		sns.PostMessage(message);
	}

	void OnDestroy()
	{
		this.Unsubscribe();
	}

	void Unsubscribe()
	{
		if ((object)this.twitter != null)
		{
			this.twitter.ResultReceived -= this.OnResultReceived;
			this.twitter = null;
		}
	}

	void OnResultReceived(bool success, string error)
	{
		EventManager<SERVICE_RESULTS, string>.Broadcast(GAME_EVENTS.SERVICES_TWITTER_RESULT, success ? SERVICE_RESULTS.SUCCESSFUL : SERVICE_RESULTS.FAILED, error);
	}
}
