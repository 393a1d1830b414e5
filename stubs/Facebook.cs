// Stand-in for the Facebook SDK (FB, FBResult) and for the Parse SDK's Facebook sign-in (namespace Parse).
// Sign-in is not rebuilt: FB.Login always succeeds as one local user. Feed prints what would be posted.
using System;
using System.Collections.Generic;
using UnityEngine;

public class FBResult
{
	public string Error;
	public string Text;

	public FBResult(string text, string error)
	{
		this.Text = text;
		this.Error = error;
	}
}

public static class FB
{
	const string LocalUserId = "100000000000001";
	static int posts;

	public static bool IsLoggedIn { get; private set; }
	public static string UserId { get; private set; }

	public static void Login(string scope, Action<FBResult> callback)
	{
		IsLoggedIn = true;
		UserId = LocalUserId;
		Debug.Log("FB.Login: user " + UserId + " granted " + scope);
		if (callback != null)
		{
			callback(new FBResult("{\"is_logged_in\":true,\"user_id\":\"" + UserId + "\"}", null));
		}
	}

	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture,
		string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties, Action<FBResult> callback)
	{
		if (!IsLoggedIn)
		{
			Debug.Log("FB.Feed failed: not logged in");
			if (callback != null)
			{
				callback(new FBResult(null, "not logged in"));
			}
			return;
		}
		posts++;
		Debug.Log("FB.Feed to " + (string.IsNullOrEmpty(toId) ? UserId : toId) + ": link " + link + ", name \"" + linkName + "\", caption \"" + linkCaption + "\"");
		Debug.Log("FB.Feed description \"" + linkDescription + "\", picture " + picture);
		if (callback != null)
		{
			callback(new FBResult("{\"id\":\"" + UserId + "_" + posts + "\"}", null));
		}
	}
}

namespace Parse
{
	public class ParseUser
	{
		public string FacebookId;

		public static ParseUser CurrentUser { get; internal set; }
	}

	public static class ParseFacebookUtils
	{
		/// <summary>Signs in (or up) the Parse user tied to this Facebook user; null when there is no user id.</summary>
		public static ParseUser LogIn(string facebookUserId)
		{
			if (string.IsNullOrEmpty(facebookUserId))
			{
				Debug.Log("Parse: no Facebook user to log in");
				return null;
			}
			ParseUser.CurrentUser = new ParseUser { FacebookId = facebookUserId };
			Debug.Log("Parse: logged in Facebook user " + facebookUserId);
			return ParseUser.CurrentUser;
		}
	}
}
