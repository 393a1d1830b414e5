/*
 * Test screen with a grid of IMGUI buttons, each calling one TwitterSNS action: post text, post
 * text with a link, post a screenshot, post an image, follow, log in, log out, and check login
 * state. The image button first downloads bytes in a coroutine. Escape quits.
 */
using UnityEngine;
using System.Collections;

public class TwitterSNSTest : MonoBehaviour {
    /// <summary>
    /// Three buttons per row with 10 pixel gaps: on a 640 high screen each is (640-40)/3 = 200
    /// wide. Set in Awake, since a field initializer may not read the screen.
    /// </summary>
    private float _buttonWidth;
    private float _buttonHeight = 60;

    void Awake() {
        // The smaller screen side keeps the three buttons within the width in both portrait and
        // landscape.
        _buttonWidth = (Mathf.Min(Screen.height, Screen.width) - 40)/3;
    }

    void OnGUI() {
        // Columns sit at x 10, 20+w and 30+2w. Rows are 70 apart (60 height plus a 10 gap).
        if (GUI.Button(new Rect(10, 10, _buttonWidth, _buttonHeight), "Post Message\n(Without Link)")) {
            // Appending Random.value makes each test post differ in text.
            TwitterSNS.Instance().PostMessage("This is a test message. (TEST MSGID: " + Random.value + ")");
        }
        if (GUI.Button(new Rect(20 + _buttonWidth, 10, _buttonWidth, _buttonHeight), "Post Message\n(With Link)")) {
            TwitterSNS.Instance().PostMessage("Cool unity3d plugins here. (TEST MSGID: " + Random.value + ")", "http://www.plugin-vendor.example");
        }
        if (GUI.Button(new Rect(30 + _buttonWidth*2, 10, _buttonWidth, _buttonHeight), "Post ScreenShot")) {
			TwitterSNS.Instance().PostScreenShot ("ScreenShot Description");
        }

        if (GUI.Button(new Rect(10, 80, _buttonWidth, _buttonHeight), "Post Image")) {
            StartCoroutine(LoadImageFromWeb("http://www.plugin-vendor.example/img/app-icon.png"));
        }
        if (GUI.Button(new Rect(20 + _buttonWidth, 80, _buttonWidth, _buttonHeight), "Follow User")) {
			TwitterSNS.Instance().FollowUser ("plugin_vendor");
        }
        if (GUI.Button(new Rect(30 + _buttonWidth * 2, 80, _buttonWidth, _buttonHeight), "Login")) {
            TwitterSNS.Instance().Login();
        }

        if (GUI.Button(new Rect(10, 150, _buttonWidth, _buttonHeight), "Logout")) {
            TwitterSNS.Instance().Logout();
        }
		if(GUI.Button(new Rect(20 + _buttonWidth, 150, _buttonWidth, _buttonHeight), "Is User Logged In?")) {
			// The login state is only written to the log.
			Debug.Log("TwitterSNS.Instance().IsUserLoggedIn(): " + TwitterSNS.Instance().IsUserLoggedIn());
		}
    }
    
    void Update() {
        // Escape is also what the Android back button reports.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            Application.Quit();
        }
    }
    
    IEnumerator LoadImageFromWeb(string url) {
        WWW www = new WWW(url);
        // Execution resumes only after the download finishes, and its raw bytes go straight to
        // PostImage.
        yield return www;
        byte[] imgBytes = www.bytes;
		TwitterSNS.Instance().PostImage(imgBytes, "Image description");
    }
}
