/*
 * Offers sharing the score through Facebook, Twitter or SMS. Facebook posts straight away when
 * already logged in. Otherwise it broadcasts a login request and posts when a successful login
 * result event arrives. Twitter opens a compose panel, and the later post result is forwarded to
 * the processing panel. SMS opens an sms: URL with a localized body. Both result listeners are
 * registered only while the panel is enabled.
 */
using UnityEngine;

public class ShareScorePanel : GUIPanelBase { 
    public GUIPanelBase twitterPanel;
    public TwitterProcessingPanel twitterProcessingPanel;
    
    void OnEnable() {
        EventManager<SERVICE_RESULTS, string>.AddListener(GAME_EVENTS.SERVICES_FB_LOGIN_RESULT, OnFacebookLogin );
        EventManager<SERVICE_RESULTS, string>.AddListener(GAME_EVENTS.SERVICES_TWITTER_RESULT, OnTwitterResult );
    }

    void OnDisable() {
        EventManager<SERVICE_RESULTS, string>.RemoveListener(GAME_EVENTS.SERVICES_FB_LOGIN_RESULT, OnFacebookLogin );
        EventManager<SERVICE_RESULTS, string>.RemoveListener(GAME_EVENTS.SERVICES_TWITTER_RESULT, OnTwitterResult );
    }
    
    public void ShareFacebook() {
        Debug.Log("Sharing to Facebook");

        if (FB.IsLoggedIn) {
            PostToFBWall();
        }
        else {
            // The outcome of this login comes back through the SERVICES_FB_LOGIN_RESULT event
            // handled by OnFacebookLogin.
            EventManager.Broadcast(GAME_EVENTS.SERVICES_PARSE_LOGIN);
        }
    }

    public void Cancel() {
        Deactivate(0.0f);
    }

    public void ShareTwitter() {
        twitterPanel.Activate(0.0f);
    }

    public void ShareSMS() {
        // The recipient is empty and the body carries the score and currentLevelNumber + 1, so a
        // stored level 0 is shown as 1.
        Application.OpenURL(string.Format("sms:{0}?body={1}", string.Empty, string.Format(Language.Get("SHARE_SMS_MESSAGE"), GameManager.player.score, GameManager.currentLevelNumber + 1)));

    }

    void PostToFBWall() {
        string name 					= Language.Get("FACEBOOK_SHARE_LINK_NAME");
        string caption 					= Language.Get("FACEBOOK_SHARE_LINK_CAPTION");
        // The same score and one-based level appear in the feed description.
        string message 					= string.Format(Language.Get("FACEBOOK_SHARE_LINK_DESCRIPTION"), GameManager.player.score, GameManager.currentLevelNumber + 1);

        string fanPageUrl				= "https://fanpage.example/pages/game";

        string appIconUrl				= "https://assets.example/ApplicationAssets/game-icon.png";

        // Arguments are positional; only the link, its name and caption, the description and the
        // image are filled, and with no callback the post's outcome is not observed here.
        FB.Feed(
            string.Empty, 				// target id
            fanPageUrl, 				// linkUrl
            name, 						// link name
            caption, 					// link caption
            message, 					// description
            appIconUrl,					// image
            string.Empty, 				// media source
            string.Empty, 				// action name
            string.Empty,				// action link
            string.Empty, 				// reference
            null, 						// properties
            null						// callback
        );
    }

    void OnFacebookLogin(SERVICE_RESULTS result, string error) {
        switch (result) {
        case SERVICE_RESULTS.SUCCESSFUL:
            // Posting waits for a successful login; cancelled and failed logins are only logged.
            PostToFBWall();
			Debug.Log("login successful");
            break;
        case SERVICE_RESULTS.CANCELLED:
			Debug.Log("login cancelled");
            break;
        case SERVICE_RESULTS.FAILED:
			Debug.Log("login failed: " + error);
            break;
        }
    }

    void OnTwitterResult(SERVICE_RESULTS result, string error) {
        // Only success and failure are passed to the processing panel.
        switch (result) {
        case SERVICE_RESULTS.SUCCESSFUL:
            twitterProcessingPanel.MessagePosted();
            Debug.Log("login successful");
            break;
        case SERVICE_RESULTS.FAILED:
            twitterProcessingPanel.FailedToPostMessage(error);
            Debug.Log("login failed: " + error);
            break;
        }
    }
}
