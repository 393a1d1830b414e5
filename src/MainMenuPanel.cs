/*
 * Main menu actions: navigation to mission select, options and the web view, plus sharing through
 * a Facebook feed post, an SMS URI and a Twitter URI. Facebook sharing posts directly when already
 * logged in. Otherwise it broadcasts a Parse login request, and the post happens in
 * FacebookLoginResult once a success result arrives. Login result listeners are registered only
 * while the panel is enabled. The Game Center entry is hidden in Init, and GameCenterConnect only
 * logs.
 */
using UnityEngine;

using Parse;

public class MainMenuPanel : GUIPanelBase 
{
	public UIWidget gameCenterIcon;
	public UIWidget faceBookIcon;

	void OnEnable ()
	{
		// Pairs with the removal in OnDisable, so login results are handled only while the menu is
		// enabled and no listener outlives it.
		EventManager<SERVICE_RESULTS, string>.AddListener (GAME_EVENTS.SERVICES_GC_LOGIN_RESULT, GameCenterLoginResult);
		EventManager<SERVICE_RESULTS, string>.AddListener (GAME_EVENTS.SERVICES_FB_LOGIN_RESULT, FacebookLoginResult);
	}
	
	void OnDisable ()
	{
		EventManager<SERVICE_RESULTS, string>.RemoveListener (GAME_EVENTS.SERVICES_GC_LOGIN_RESULT, GameCenterLoginResult);
		EventManager<SERVICE_RESULTS, string>.RemoveListener (GAME_EVENTS.SERVICES_FB_LOGIN_RESULT, FacebookLoginResult);
	}

	public override void Init ()
	{
		base.Init ();

		// Hides the parent of the icon, which removes the whole Game Center entry from view.
		gameCenterIcon.transform.parent.gameObject.SetActive (false);
	}
	
	public void GameCenterConnect ()
	{
		DebugConsole.Log ("Connecting to GameCenter");
	}
	
	public void ShareFacebook ()
	{
		Debug.Log ("Sharing to Facebook");
		
		if (FB.IsLoggedIn)
		{
			ShareInWall ();
		}
		else
		{
			// Sharing resumes in FacebookLoginResult once the login reports success.
			EventManager.Broadcast(GAME_EVENTS.SERVICES_PARSE_LOGIN);
		}
	}

	void ShareInWall ()
	{
		// Posts a feed story with the localized name, caption and description; the remaining
		// arguments are left empty or null.
		FB.Feed(
			string.Empty,
			"https://social.example/pages/game-page", 
			Language.Get("MAIN_MENU_SHARE_FACEBOOK_NAME"),
			Language.Get("FACEBOOK_SHARE_LINK_CAPTION"),
			Language.Get("MAIN_MENU_SHARE_FACEBOOK_DESCRIPTION"),
			"https://assets.example/ApplicationAssets/app-icon.png",
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			null,
			null);
	}
	
	public void ShareSMS ()
	{
		// Opens an SMS compose URI with no recipient and the localized share text as the body.
		Application.OpenURL (string.Format("sms:{0}?body={1}", string.Empty, Language.Get("MAIN_MENU_SHARE_SMS")));
	}

	public void ShareTwitter ()
	{
		Application.OpenURL ("twitter://post?message=" + Language.Get ("MAIN_MENU_SHARE_TWITTER"));
	}
	
	public void More ()
	{
		GUIManager.Instance.ShowWebView ();
	}
	
	public void Play ()
	{
		GUIManager.Instance.ShowMissionSelect ();
	}
	
	public void Options ()
	{
		GUIManager.Instance.ShowOptions ();
	}
	
	public void LoadChartboostScene ()
	{
		Application.LoadLevel ("ChartboostTest");
	}

	/// <summary>
	/// Only logs the outcome; no action follows a Game Center login.
	/// </summary>
	void GameCenterLoginResult (SERVICE_RESULTS result, string error)
	{
		switch (result)
		{
			case SERVICE_RESULTS.SUCCESSFUL:
				Debug.Log ("login successful");
				break;
				
			case SERVICE_RESULTS.CANCELLED:
				Debug.Log ("login cancelled");
				break;
				
			case SERVICE_RESULTS.FAILED:
				Debug.Log ("login failed: " + error);
				break;
		}
	}

	/// <summary>
	/// Only a successful login leads to posting; cancellation and failure are just logged.
	/// </summary>
	void FacebookLoginResult (SERVICE_RESULTS result, string error)
	{
		switch (result)
		{
        
			case SERVICE_RESULTS.SUCCESSFUL:
				ShareInWall ();
				Debug.Log ("login successful");
				break;
				
			case SERVICE_RESULTS.CANCELLED:
				Debug.Log ("login cancelled");
				break;
				
			case SERVICE_RESULTS.FAILED:
				Debug.Log ("login failed: " + error);
				break;
		}
	}
}
