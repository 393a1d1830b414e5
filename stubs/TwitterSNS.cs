// Stand-in for the TwitterSNS plug-in (native Twitter sign-in and posting). Sign-in is not rebuilt: Login
// always succeeds. Each post is printed; its result comes back half a second (real time) later through
// ResultReceived, failing when logged out, over 140 characters, or (images) without image data.
using System;
using System.Collections;
using UnityEngine;

public class TwitterSNS : MonoBehaviour
{
	const int MaxLength = 140;
	const float ResultDelay = 0.5f;
	static TwitterSNS instance;
	[NonSerialized] bool loggedIn;

	public event Action<bool, string> ResultReceived;

	public static TwitterSNS Instance()
	{
		if (instance == null)
		{
			GameObject go = new GameObject("TwitterSNS");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<TwitterSNS>();
		}
		return instance;
	}

	public void Login()
	{
		this.loggedIn = true;
		Debug.Log("TwitterSNS.Login: logged in");
	}

	public void Logout()
	{
		this.loggedIn = false;
		Debug.Log("TwitterSNS.Logout: logged out");
	}

	public bool IsUserLoggedIn()
	{
		return this.loggedIn;
	}

	public void PostMessage(string text)
	{
		this.Post("PostMessage", text, null);
	}

	public void PostMessage(string text, string link)
	{
		this.Post("PostMessage", string.IsNullOrEmpty(link) ? text : text + " " + link, null);
	}

	public void PostScreenShot(string text)
	{
		this.Post("PostScreenShot (" + Screen.width + "x" + Screen.height + ")", text, null);
	}

	public void PostImage(byte[] bytes, string text)
	{
		this.Post("PostImage (" + (bytes == null ? 0 : bytes.Length) + " bytes)", text, bytes == null || bytes.Length == 0 ? "no image data" : null);
	}

	public void FollowUser(string name)
	{
		Debug.Log("TwitterSNS.FollowUser: @" + name);
		this.Report(!this.loggedIn ? "not logged in" : string.IsNullOrEmpty(name) ? "no user name" : null);
	}

	void Post(string what, string text, string error)
	{
		text = text ?? string.Empty;
		Debug.Log("TwitterSNS." + what + ": \"" + text + "\"");
		if (!this.loggedIn)
		{
			error = "not logged in";
		}
		else if (error == null && text.Length > MaxLength)
		{
			error = "text is " + text.Length + " characters, more than " + MaxLength;
		}
		this.Report(error);
	}

	void Report(string error)
	{
		StartCoroutine(this.ReportLater(error));
	}

	IEnumerator ReportLater(string error)
	{
		float due = Time.realtimeSinceStartup + ResultDelay;
		while (Time.realtimeSinceStartup < due)
		{
			yield return null;
		}
		Debug.Log(error == null ? "TwitterSNS result: done" : "TwitterSNS result: failed, " + error);
		if (this.ResultReceived != null)
		{
			this.ResultReceived(error == null, error);
		}
	}
}
