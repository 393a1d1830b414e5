/*
 * Turns a button background blue once Facebook login is known. It turns blue at start if the
 * service already reports a session, or later when the login-result message arrives with OK.
 */
using UnityEngine;

public class FacebookConnectButton : MonoBehaviour {
	public UISprite buttonBackground;
	
	void OnEnable() {
		// Adding here and removing in OnDisable keeps OnLogin registered only while the button is
		// active.
		Messenger<SERVICE_RESULTS, string>.AddListener(EventManager.GetStringFromEnum(GAME_EVENTS.SERVICES_FB_LOGIN_RESULT), OnLogin);
	}
	void OnDisable() {
		Messenger<SERVICE_RESULTS, string>.RemoveListener(EventManager.GetStringFromEnum(GAME_EVENTS.SERVICES_FB_LOGIN_RESULT), OnLogin);
	}
	void Start() {
		if (FacebookService.Instance.IsLoggedIn())
			ChangeColorToBlue();
	}
	void OnLogin(SERVICE_RESULTS result, string error) {
		if (result == SERVICE_RESULTS.OK)
			ChangeColorToBlue();
	}
	void ChangeColorToBlue() {
		buttonBackground.color = new Color(0, 0.4f, 1);
	}
}
