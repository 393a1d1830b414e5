/*
 * Drives the menu, story, loader and settings scenes through Play's text commands, then checks
 * which panels are active, what labels read and what progress was saved. Each test loads a scene,
 * sends clicks and "run" time steps through Do, and finds objects by name. Progress writes level
 * results into the shared UserDataManager singleton. Restart saves and reloads PlayerPrefs and
 * re-registers the scenes to test what persists, and Until steps the engine until a named scene is
 * loaded. Dispose restores the static audio volumes that the settings test changes, because
 * statics outlive each test instance.
 */
using System;
using Host;
using UnityEngine;
using Xunit;

public class MenuTests : Play, IDisposable
{
	[Fact]
	public void MainMenuButtonsOpenTheirPanelsAndIgnoreTapsDuringATransition()
	{
		Engine.LoadScene("Main Menu");
		// The "Missions Back" click comes right after Play, while the panel transition is still
		// running. The assertions show it is ignored, so Mission Select stays open.
		Do("run 0.1", "click Play", "click \"Missions Back\"", "run 1");
		Assert.True(Active("Mission Select Panel"));
		Assert.False(Active("Main Menu Panel"));

		// Credits is opened from the settings panel, and closing it returns to settings rather
		// than to the main menu.
		Do("click \"Missions Back\"", "run 1", "click Options", "run 1", "click Credits", "run 1");
		Assert.True(Active("Credits Panel"));
		Assert.False(Active("Settings Panel"));
		Do("click \"Credits Close\"", "run 1");
		Assert.True(Active("Settings Panel"));
		Assert.False(Active("Credits Panel"));

		Do("click \"Settings Back\"", "run 1", "click More", "run 1");
		Assert.True(Active("Web View Panel"));
		Assert.True(Get<UniWebView>("UniWebView").shown);
		Assert.Empty(Engine.errors);
	}

	/// <summary>
	/// xUnit calls Dispose after each test. AudioManager's volumes are static, so without this a
	/// settings test would carry its slider values into later tests.
	/// </summary>
	public void Dispose()
	{
		AudioManager.musicVolume = 0.75f;
		AudioManager.sfxVolume = 1f;
	}

	/// <summary>
	/// Steps the engine one frame at a time until the scene is loaded or 20 seconds of game time
	/// pass; the Assert then fails on a timeout. It returns the elapsed game time, so callers can
	/// time a transition: the skip check expects the loader about 2 seconds after Skip.
	/// </summary>
	static float Until(string scene)
	{
		float start = Time.time;
		while (Application.loadedLevelName != scene && Time.time - start < 20)
		{
			Engine.Step();
		}
		Assert.Equal(scene, Application.loadedLevelName);
		return Time.time - start;
	}

	/// <summary>
	/// Simulates quitting and relaunching. Prefs are saved to disk and read back, then the engine
	/// and scene registry are reset, so only persisted state survives.
	/// </summary>
	static void Restart()
	{
		PlayerPrefs.Save();
		PlayerPrefs.Reload();
		Engine.Reset();
		Scenes.Register();
		Engine.LoadScene("Main Menu");
	}

	/// <summary>
	/// Reads flat triples of level, stars, score. For example (0, 3, 1200, 4, 2, 800) records level
	/// 0 with 3 stars and 1200 points, and level 4 with 2 stars and 800. The third SetLevelProgress
	/// argument is always 0 here.
	/// </summary>
	static UserDataManager Progress(params int[] levelStarsScore)
	{
		for (int i = 0; i < levelStarsScore.Length; i += 3)
		{
			UserDataManager.Instance.SetLevelProgress(levelStarsScore[i], levelStarsScore[i + 1], 0, levelStarsScore[i + 2]);
		}
		return UserDataManager.Instance;
	}

	[Fact]
	public void StoryPlaysPlatesInTurnThenTheLoaderOpensTheMainMenuAndSkipGoesAtOnce()
	{
		Engine.LoadScene("Story");
		// After 2 seconds the first plate is centred, scaled slightly above 1 and fully shown,
		// with the second hidden. By 6 seconds they have swapped.
		Do("run 2");
		Transform picture = Find("Plate 1/plate").transform;
		Assert.InRange(picture.position.x, -0.1f, 0.1f);
		Assert.InRange(picture.localScale.x, 1.05f, 1.15f);
		Assert.Equal(1f, Get<UIPanel>("Plate 1").alpha);
		Assert.Equal(0f, Get<UIPanel>("Plate 2").alpha);
		Do("run 4");
		Assert.Equal(0f, Get<UIPanel>("Plate 1").alpha);
		Assert.Equal(1f, Get<UIPanel>("Plate 2").alpha);
		Do("run 7");
		Assert.InRange(AudioListener.volume, 0.3f, 0.45f);
		Until("Loader");
		Until("Main Menu");
		Assert.True(Active("Main Menu Panel"));

		Engine.LoadScene("Story");
		Do("run 0.5", "click Skip");
		Assert.InRange(Until("Loader"), 1.9f, 2.1f);
		Assert.InRange(AudioListener.volume, 0f, 0.02f);
		Until("Main Menu");
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void LoaderOpensTheSceneToLoadOrTheMainMenu()
	{
		// The loader reads LevelToLoad from PlayerPrefs; once the key is deleted it falls back to
		// Main Menu.
		PlayerPrefs.SetString("LevelToLoad", "Game 02");
		Engine.LoadScene("Loader");
		Until("Game 02");
		PlayerPrefs.DeleteKey("LevelToLoad");
		Engine.LoadScene("Loader");
		Until("Main Menu");
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void MissionSelectShowsSavedProgressAndOpensLevelSelectForAnUnlockedMission()
	{
		Engine.LoadScene("Main Menu");
		// Mission 00 shows 5/15 and 2000 (levels 0 and 4), and mission 01 shows 1/15 (level 5). So
		// each mission is five levels of three stars, and the 6/45 total means three missions.
		Progress(0, 3, 1200, 4, 2, 800, 5, 1, 300);
		Do("run 0.1", "click Play", "run 1");
		Assert.Equal("5/15", Text("00/medalsLabel"));
		Assert.Equal("2000", Text("00/highScoreLabel"));
		Assert.Equal("1/15", Text("01/medalsLabel"));
		Assert.False(Active("01/lockSprite"));
		Assert.True(Active("02/lockSprite"));
		Assert.Equal("2300", Text("totalScoreLabel"));
		Assert.Equal("6/45", Text("totalStarsLabel"));
		// The locked mission 02 ignores the click. Mission 01 opens, and its item 05 reads "6", a
		// one-based number for level index 5.
		Do("click 02", "run 1");
		Assert.True(Active("Mission Select Panel"));
		Do("click 01", "run 1");
		Assert.True(Active("Level Select Panel"));
		Assert.Equal("6", Text("05/levelNumberLabel"));
		Assert.Equal("300", Text("missionScoreLabel"));
	}

	[Fact]
	public void LevelSelectLoadsBuiltInLevelsAndAlertsOnUndownloadedOnes()
	{
		// Pointing content at a missing folder keeps the levels past the built-in ones
		// undownloaded.
		Environment.SetEnvironmentVariable("CONTENT_URL", "file:///nonexistent/");
		Engine.LoadScene("Main Menu");
		Progress(0, 3, 1200, 1, 2, 800, 5, 0, 0);
		Do("run 0.1", "click Play", "run 1", "click 01", "run 1");
		Assert.True(Active("06/lockSprite"));
		// The locked level 06 ignores its click. Level 05 is unlocked by its saved progress but
		// not downloaded, so it raises the alert.
		Do("click 06", "click 05");
		Assert.True(Active("Alert Panel"));
		Assert.Equal("Level not ready", Text("titleLabel"));
		Assert.Equal("OK", Text("Alert OK/Label"));
		Do("click \"Alert OK\"", "click \"Levels Back\"", "run 1", "click 00", "run 1");
		Assert.False(Active("Alert Panel"));
		Assert.Equal("2000", Text("missionScoreLabel"));
		Assert.Equal("5/15", Text("missionStarLabel"));
		// Level 1 holds 2 of 3 stars, so its bar reads 2/3.
		Assert.Equal(2f / 3, Get<UIProgressBar>("01/progressBar").value, 3);
		Assert.False(Active("04/lockSprite"));
		Do("click 01", "run 0.25");
		// A quarter second after the click the camera fade is partway, before the loader takes
		// over.
		Assert.InRange(Get<BaseCamera>("Main Camera").fadeAlpha, 0.3f, 0.7f);
		Until("Loader");
		Until("Game 01");
	}

	[Fact]
	public void SettingsSwitchEveryLabelsLanguageAndKeepVolumesAndTogglesAcrossARestart()
	{
		Engine.LoadScene("Main Menu");
		// The slider values are set directly with the "set" command, and both toggles are switched
		// on.
		Do("run 0.1", "click Options", "run 1", "click languageButton", "set musicVolume UISlider.value 0.3",
			"set sfxMolume UISlider.value 0.6", "click godModeToggle", "click overrideLocksToggle");
		Assert.Equal("Idioma: Español", Text("languageButton/Label"));
		Assert.Equal("Borrar progreso", Text("Reset/Label"));
		Assert.Equal(0.6f, AudioManager.sfxVolume);
		Do("click \"Settings Back\"", "run 1");
		Assert.Equal("Jugar", Text("Play/Label"));
		// A second language click returns English, so the button alternates between two languages.
		Do("click Options", "run 1", "click languageButton");
		Assert.Equal("Credits", Text("Credits/Label"));

		Restart();
		Do("run 0.1", "click Options", "run 1");
		Assert.Equal(0.3f, Get<UISlider>("musicVolume").value);
		Assert.Equal(0.6f, Get<UISlider>("sfxMolume").value);
		Assert.True(Get<UIToggle>("godModeToggle").value);
		Assert.True(Get<UIToggle>("overrideLocksToggle").value);
		Do("click godModeToggle");
		// Turning the toggle off removes the GodMode key instead of storing false.
		Assert.False(PlayerPrefs.HasKey("GodMode"));
	}

	[Fact]
	public void MoreShowsTheWebViewWithItsInsetsAndCloseHidesIt()
	{
		Engine.LoadScene("Main Menu");
		Do("run 0.1", "click More", "run 1");
		UniWebView web = Get<UniWebView>("UniWebView");
		Assert.True(web.shown);
		Assert.Equal(64, web.insets.top);
		Assert.Equal(64, web.insets.bottom);
		Do("click Close", "run 1");
		Assert.False(web.shown);
		Assert.False(Active("Web View Panel"));
		Assert.True(Active("Main Menu Panel"));
	}

	[Fact]
	public void ProgressKeepsTheBestResultsAcrossARestartAndSumsRanges()
	{
		// A fresh player already has a level count of 1.
		Assert.Equal(1, UserDataManager.Instance.GetLevelCount());
		// Level 2 is recorded three times: (2, 500), (1, 700), (1, 600). The best of each is kept,
		// giving 2 stars and 700. Level count 3 is the highest level plus one. GetScoreValues(0,
		// 5) gives {100+700, 3+2} = {800, 5}. (0, 2) covers only level 0, and (2, 3) only level 2,
		// so the end is exclusive.
		Progress(2, 2, 500, 2, 1, 700, 2, 1, 600, 0, 3, 100);
		Restart();
		UserDataManager data = UserDataManager.Instance;
		Assert.Equal(3, data.GetLevelCount());
		Assert.Equal(new[] { 800, 5 }, data.GetScoreValues(0, 5));
		Assert.Equal(new[] { 100, 3 }, data.GetScoreValues(0, 2));
		Assert.Equal(new[] { 700, 2 }, data.GetScoreValues(2, 3));
		Assert.Equal(new[] { 0, 0 }, data.GetScoreValues(5, 10));
	}

	[Fact]
	public void LocksFollowProgressAndOverrideLocksOpensEveryMission()
	{
		Engine.LoadScene("Main Menu");
		// With only level 0 done, level 01 stays locked, and clicking it starts no fade.
		Progress(0, 3, 1200);
		Do("run 0.1", "click Play", "run 1", "click 00", "run 1");
		Assert.True(Active("01/lockSprite"));
		Do("click 01", "run 1");
		Assert.Equal(0f, Get<BaseCamera>("Main Camera").fadeAlpha);

		// Override locks unlocks mission 02 and its level 14 even though the total score is still
		// 0.
		Do("click \"Levels Back\"", "run 1", "click \"Missions Back\"", "run 1", "click Options", "run 1",
			"click overrideLocksToggle", "click \"Settings Back\"", "run 1", "click Play", "run 1");
		Assert.False(Active("02/lockSprite"));
		Assert.Equal("0", Text("totalScoreLabel"));
		Do("click 02", "run 1");
		Assert.False(Active("14/lockSprite"));
		Do("click 14", "run 0.5");
		Until("Loader");
		Until("Game 14");
	}

	[Fact]
	public void ResetAsksFirstThenLeavesOnlyTheFirstLevelOpen()
	{
		Engine.LoadScene("Main Menu");
		// Progress on level 6 makes the count 7. Reset asks first: No keeps the data, and Yes
		// brings the count back to 1.
		UserDataManager data = Progress(6, 3, 900);
		Do("run 0.1", "click Options", "run 1", "click Reset");
		Assert.True(Active("Reset Yes"));
		Do("click \"Reset No\"");
		Assert.False(Active("Reset Yes"));
		Assert.Equal(7, data.GetLevelCount());
		Do("click Reset", "click \"Reset Yes\"");
		Assert.True(Active("Reset OK"));
		Assert.Equal(1, data.GetLevelCount());
		Do("click \"Reset OK\"", "click \"Settings Back\"", "run 1", "click Play", "run 1");
		Assert.True(Active("01/lockSprite"));
		Do("click 00", "run 1");
		Assert.False(Active("00/lockSprite"));
		Assert.True(Active("01/lockSprite"));
	}
}
