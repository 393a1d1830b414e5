/*
 * Exercises level content downloads, the FB login and feed, the SMS and Twitter URLs, the tweet
 * panel and the loader's ad video. It drives scenes with Play's commands and counts matching lines
 * in Engine.log. Progress reads a level's download fraction, which is stored in PlayerPrefs under
 * that level's download URL. Until polls a condition between 0.05 s steps for at most 400 steps
 * (20 seconds of game time) and asserts nothing itself. GameOver plays Game 01 to a round with
 * score 1234 and opens the share panel.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ServiceTests : Play
{
	// A fresh player is signed out: the Facebook stand-in keeps its session for the whole process.
	public ServiceTests()
	{
		// The property is static, so null is passed as the target.
		typeof(FB).GetProperty("IsLoggedIn").SetValue(null, false);
	}

	static float Progress(int level)
	{
		return PlayerPrefs.GetFloat(AditionalContentDownloader.GetLevelDownloadURL(level));
	}

	static int Logged(string start)
	{
		// Counts every log line that starts with the prefix, so repeated messages add up.
		return Engine.log.Count(l => l.StartsWith(start));
	}

	static void Until(Func<bool> done)
	{
		for (int i = 0; i < 400 && !done(); i++)
		{
			Do("run 0.05");
		}
	}

	static void GameOver()
	{
		Engine.LoadScene("Game 01");
		// The hero's score is set before key E, so the later share texts contain 1234.
		Do("run 4", "set \"Hero(Clone)\" Hero.score 1234", "key E", "run 4", "click Share", "run 0.5");
	}

	[Fact]
	public void MenuDownloadsLevelsAndADownloadedLevelLoads()
	{
		Engine.LoadScene("Main Menu");
		Do("run 0.5");
		// Half a second after the menu opens, levels 5 to 14 (Range(5, 10)) all report fully
		// downloaded.
		Assert.All(Enumerable.Range(5, 10), l => Assert.Equal(1f, Progress(l)));

		Do("click Options", "run 1", "click overrideLocksToggle", "click \"Settings Back\"", "run 1", "click Play", "run 1", "click 01", "run 1");
		Assert.Equal(1f, Get<UIProgressBar>("05/downloadProgressBar").value);
		Do("click 05", "run 7");
		Assert.Contains("Loaded scene Loader", Engine.log);
		Assert.Equal("Game 05", Application.loadedLevelName);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void DownloadsSkipDoneLevelsRedoPartOnesCleanAndFailWithoutACrash()
	{
		string cache = Environment.GetEnvironmentVariable("CACHE_PATH");
		// Level 5 is marked done and level 6 partial. Nine cache files then mean level 5 was
		// skipped while 6 to 14 were fetched, with 6 redone to 1.
		PlayerPrefs.SetFloat(AditionalContentDownloader.GetLevelDownloadURL(5), 1);
		PlayerPrefs.SetFloat(AditionalContentDownloader.GetLevelDownloadURL(6), 0.4f);
		Engine.LoadScene("Main Menu");
		Do("run 0.1");
		Assert.Equal(9, Directory.GetFiles(cache).Length);
		Assert.Equal(1f, Progress(6));

		// Cleaning the cache downloads again: ten files, and a second "Level 6 downloaded".
		Do("click Options", "run 1", "click \"Clean Cache\"");
		Assert.Equal(10, Directory.GetFiles(cache).Length);
		Assert.Equal(1, Logged("Caching.CleanCache"));
		Assert.Equal(2, Logged("Level 6 downloaded"));

		// An unreachable host makes all ten downloads fail and resets every level's progress to 0,
		// with no errors logged.
		Environment.SetEnvironmentVariable("CONTENT_URL", "http://content.invalid/levels");
		Engine.LoadScene("Main Menu");
		Until(() => Logged("Download of level 14 failed") > 0);
		Assert.Equal(10, Logged("Download of level"));
		Assert.All(Enumerable.Range(5, 10), l => Assert.Equal(0f, Progress(l)));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void MainMenuSharesAfterLoggingInAndOpensTheOtherServices()
	{
		Engine.LoadScene("Main Menu");
		Do("run 0.1", "click Facebook", "run 0.1");
		int login = Engine.log.FindIndex(l => l.StartsWith("FB.Login"));
		int feed = Engine.log.FindIndex(l => l.StartsWith("FB.Feed to"));
		// Login must come before the first feed post; a missing login (index -1) fails the range.
		Assert.InRange(login, 0, feed - 1);
		Assert.Contains(Language.Get("MAIN_MENU_SHARE_FACEBOOK_NAME"), Engine.log[feed]);
		Assert.Equal(new Color(0, 0.4f, 1), Get<UISprite>("Facebook/Background").color);

		Do("click SMS", "click Twitter", "click GameCenter");
		Assert.Contains("OpenURL: sms:?body=" + Language.Get("MAIN_MENU_SHARE_SMS"), Engine.log);
		Assert.Contains("OpenURL: twitter://post?message=" + Language.Get("MAIN_MENU_SHARE_TWITTER"), Engine.log);
		Assert.Contains("Connecting to GameCenter", Engine.log);
	}

	[Fact]
	public void FacebookLogsInOnceThenEachShareOnlyPosts()
	{
		Engine.LoadScene("Main Menu");
		// Three shares across a scene reload give one login and three posts, so the session
		// survives the reload.
		Do("run 0.1", "click Facebook", "click Facebook");
		Engine.LoadScene("Main Menu");
		Do("run 0.1");
		Assert.Equal(new Color(0, 0.4f, 1), Get<UISprite>("Facebook/Background").color);
		Do("click Facebook");
		Assert.Equal(1, Logged("FB.Login"));
		Assert.Equal(3, Logged("FB.Feed to"));
	}

	[Fact]
	public void GameOverSharesTheScoreOnFacebookAndTwitter()
	{
		GameOver();
		Do("click \"Share SMS\"");
		// The SMS body is URL-encoded, and Game 01 is reported as level 2.
		Assert.Contains(Engine.log, l => l.StartsWith("OpenURL: sms:?body=I%20scored%201234%20points%20on%20level%202%20"));
		Do("click \"Share Facebook\"");
		Assert.Equal(1, Logged("FB.Login"));
		Assert.Contains(Engine.log, l => l.StartsWith("FB.Feed description") && l.Contains("1234 points on level 2"));

		Do("click \"Share Twitter\"", "run 0.1");
		Assert.Contains("1234 points on level 2", Get<UIInput>("tweetInput").value);
		Do("click \"Tweet Send\"");
		Assert.False(Active("Twitter Panel"));
		Assert.True(Active("Twitter Processing Panel/loaderSprite"));
		Do("run 1");
		Assert.False(Active("Twitter Processing Panel/loaderSprite"));
		Assert.Equal(Language.Get("SHARE_TWITTER_PROCESSED_SUCCESS"), Text("Twitter Processing Panel/resultLabel"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ATweetOverTheLimitShowsTheFailureText()
	{
		GameOver();
		// A 141-character tweet makes the service report failure.
		Do("click \"Share Twitter\"", "run 0.1", "set \"Twitter Panel/tweetInput\" UIInput.value \"" + new string('x', 141) + "\"", "click \"Tweet Send\"", "run 1");
		Assert.Equal(Language.Get("SHARE_TWITTER_PROCESSED_FAIL"), Text("Twitter Processing Panel/resultLabel"));
		Assert.Equal(1, Logged("TwitterSNS result: failed, text is 141 characters"));
	}

	[Fact]
	public void LoaderWaitsForTheAdVideoOrItsTimeoutThenLoadsTheLevel()
	{
		PlayerPrefs.SetFloat("AdChance", 100);
		PlayerPrefs.SetString("LevelToLoad", "Main Menu");
		Engine.LoadScene("Loader");
		// AdChance 100 forces an ad, and the timeout is cut to 1 second, so at 1.1 seconds the
		// loader gives up and loads the level.
		Do("set Loader AdColonyLoader.timeout 1", "run 1.1");
		Assert.Contains("Timedout", Engine.log);
		Assert.Equal("Main Menu", Application.loadedLevelName);

		PlayerPrefs.SetString("LevelToLoad", "Game 02");
		Engine.LoadScene("Loader");
		// With the default timeout the video plays, and the loader waits until it finishes before
		// loading Game 02.
		Do("run 2");
		Assert.Equal(1, Logged("AdColony.ShowVideoAd: a video plays"));
		Assert.Equal("Loader", Application.loadedLevelName);
		Do("run 3");
		Assert.Contains("Video Result: VIDEO_FINISHED", Engine.log);
		Assert.Equal("Game 02", Application.loadedLevelName);
	}

	[Fact]
	public void TwitterTestScreenButtonsReachTheService()
	{
		Engine.LoadScene("TwitterSNSTest");
		// Posting before Login fails once, and the three later posts succeed.
		Do("click \"Post Message (Without Link)\"", "click Login", "click \"Is User Logged In?\"", "click \"Post Message (With Link)\"",
			"click \"Post ScreenShot\"", "click \"Follow User\"", "run 1");
		Assert.Equal(1, Logged("TwitterSNS result: failed, not logged in"));
		Assert.Equal(3, Logged("TwitterSNS result: done"));
		Assert.Contains("TwitterSNS.Instance().IsUserLoggedIn(): True", Engine.log);

		Do("click \"Post Image\"");
		// Posting the image fails only after some time passes, so the test polls for the result.
		Until(() => Logged("TwitterSNS result: failed, no image data") > 0);
		Assert.Equal(1, Logged("TwitterSNS.PostImage (0 bytes)"));
		Do("click Logout", "click \"Is User Logged In?\"");
		Assert.Contains("TwitterSNS.Instance().IsUserLoggedIn(): False", Engine.log);
		Assert.Empty(Engine.errors);
	}
}
