using UnityEngine;
using Parse;

/// <summary>
/// Signs the player in to Facebook, then to Parse with that Facebook account, whenever someone broadcasts
/// SERVICES_PARSE_LOGIN; the outcome goes out as SERVICES_FB_LOGIN_RESULT. Kept across scenes.
/// </summary>
public class FacebookService : MonoSingleton<FacebookService>
{
	const string PERMISSIONS = "email,publish_actions";

	public override void Init()
	{
		DontDestroyOnLoad(this.gameObject);
	}

	void OnEnable()
	{
		EventManager.AddListener(GAME_EVENTS.SERVICES_PARSE_LOGIN, OnParseLogin);
	}

	void OnDisable()
	{
		EventManager.RemoveListener(GAME_EVENTS.SERVICES_PARSE_LOGIN, OnParseLogin);
	}

	public bool IsLoggedIn()
	{
		return FB.IsLoggedIn;
	}

	void OnParseLogin()
	{
		FB.Login(PERMISSIONS, OnFacebookLogin);
	}

	/// <summary>
	/// An error fails the login; a result whose text says cancelled was cancelled by the player.
	/// </summary>
	void OnFacebookLogin(FBResult result)
	{
		if (result.Error != null)
		{
			this.SendResult(SERVICE_RESULTS.FAILED, result.Error);
		}
		else if (result.Text != null && result.Text.ToLowerInvariant().Contains("cancelled"))
		{
			this.SendResult(SERVICE_RESULTS.CANCELLED, null);
		}
		else if (!FB.IsLoggedIn)
		{
			this.SendResult(SERVICE_RESULTS.FAILED, "Facebook login did not complete");
		}
		else if (ParseFacebookUtils.LogIn(FB.UserId) == null)
		{
			this.SendResult(SERVICE_RESULTS.FAILED, "Parse login failed");
		}
		else
		{
			this.SendResult(SERVICE_RESULTS.SUCCESSFUL, null);
		}
	}

	void SendResult(SERVICE_RESULTS result, string error)
	{
		EventManager<SERVICE_RESULTS, string>.Broadcast(GAME_EVENTS.SERVICES_FB_LOGIN_RESULT, result, error);
	}
}
