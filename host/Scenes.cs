// Scene builders for the menus: "Story", "Loader", "Main Menu" and "TwitterSNSTest" — the objects, their
// inspector values and the buttons' wiring. The game scenes are in GameScene.cs.
using System.Collections.Generic;
using UnityEngine;
using static Host.Build;

namespace Host
{
	/// <summary>
	/// Registers the menu scenes and hands off to GameScene for the game scenes and their prefabs;
	/// each builder runs only when its scene is loaded.
	/// </summary>
	public static class Scenes
	{
		/// <summary>Registers every scene and the prefabs the game loads by path.</summary>
		public static void Register()
		{
			Engine.AddScene("Story", Story);
			Engine.AddScene("Loader", Loader);
			Engine.AddScene("Main Menu", MainMenu);
			Engine.AddScene("TwitterSNSTest", () => Node("Twitter Test").AddComponent<TwitterSNSTest>());
			GameScene.Register();
		}

		static void Story()
		{
			// The story panel is the scene's root and starts active.
			StoryPanel story = Panel<StoryPanel>(null, "Story Panel", true);
			story.panelList = new List<StoryPlatePanel>();
			for (int i = 1; i <= 3; i++)
			{
				StoryPlatePanel plate = Fill(Child<StoryPlatePanel>(story.transform, "Plate " + i));
				// Each plate gets its own UIPanel at alpha 0, so it starts invisible.
				plate.gameObject.AddComponent<UIPanel>().alpha = 0;
				// Each plate moves from local x = 1 to x = -1 over four seconds while scaling from
				// 1 to 1.2.
				plate.startPostiion.localPosition = new Vector3(1, 0, 0);
				plate.endPosition.localPosition = new Vector3(-1, 0, 0);
				plate.movementSeconds = plate.scaleSeconds = 4;
				plate.alphaSeconds = 1;
				plate.startingScale = Vector3.one;
				plate.endScale = Vector3.one * 1.2f;
				story.panelList.Add(plate);
			}
			// The explosion goes on the third plate, index 2, and starts invisible.
			UITexture explosion = Child<UITexture>(story.panelList[2].transform, "Explosion");
			explosion.alpha = 0;
			StoryPanelExplosionEffect effect = explosion.gameObject.AddComponent<StoryPanelExplosionEffect>();
			effect.delaySeconds = 1;
			effect.shakeAmount = 0.1f;
			Button(story.transform, "Skip", story, "Skip");
		}

		static void Loader()
		{
			AdColonyLoader loader = Node("Loader").AddComponent<AdColonyLoader>();
			loader.timeout = 5;
			loader.chanceForAd = 30;
		}

		static void MainMenu()
		{
			GameObject camera = Node("Main Camera");
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			camera.AddComponent<BaseCamera>();

			Transform ui = Node("UI Root").transform;
			GUIManager gui = Node("GUI Manager").AddComponent<GUIManager>();

			// The main menu panel starts active; every other panel built below starts hidden.
			MainMenuPanel menu = gui.mainMenuPanel = Panel<MainMenuPanel>(ui, "Main Menu Panel", true);
			Button(menu.transform, "Play", menu, "Play", "MAIN_MENU_PLAY");
			Button(menu.transform, "Options", menu, "Options", "MAIN_MENU_OPTIONS");
			Button(menu.transform, "More", menu, "More", "MAIN_MENU_MORE");
			// Button returns the new object, so the connect component sits on the same object as
			// the button.
			FacebookConnectButton facebook = Button(menu.transform, "Facebook", menu, "ShareFacebook").AddComponent<FacebookConnectButton>();
			facebook.buttonBackground = Child<UISprite>(facebook.transform, "Background");
			menu.faceBookIcon = Child<UISprite>(facebook.transform, "Icon");
			Button(menu.transform, "SMS", menu, "ShareSMS");
			Button(menu.transform, "Twitter", menu, "ShareTwitter");
			Button(menu.transform, "GameCenter", menu, "GameCenterConnect");
			menu.gameCenterIcon = Child<UISprite>(Node("Game Center Badge", menu.transform).transform, "Icon");

			MissionSelectPanel missions = Panel<MissionSelectPanel>(ui, "Mission Select Panel");
			// Selector sets the scroll view and prefabs before Fill runs below, so Fill keeps
			// them; missions get three buttons, levels five.
			gui.missionSelectPanel = Selector(missions, MissionButtonPrefab(), 3);
			missions.textureList = new List<Texture> { new Texture(), new Texture(), new Texture() };
			Fill(missions);
			Button(missions.transform, "Missions Back", gui, "ShowMainMenu");

			LevelSelectPanel levels = Panel<LevelSelectPanel>(ui, "Level Select Panel");
			gui.levelSelectPanel = Selector(levels, LevelButtonPrefab(), 5);
			Fill(levels);
			Button(levels.transform, "Levels Back", gui, "ShowMissionSelect");

			SettingsPanel settings = gui.settingsPanel = Fill(Panel<SettingsPanel>(ui, "Settings Panel"));
			// The slider and toggle fields were made by Fill above; their changes go to the
			// settings panel's handlers.
			settings.musicVolume.onChange.Add(new EventDelegate(settings, "SetMusicVolume"));
			settings.sfxMolume.onChange.Add(new EventDelegate(settings, "SetSFXVolume"));
			settings.godModeToggle.onChange.Add(new EventDelegate(settings, "SetGodMode"));
			settings.overrideLocksToggle.onChange.Add(new EventDelegate(settings, "SetOverrideLocksMode"));
			// The label is made first; Wire then adds a button and collider only if the object has
			// no UIButton yet.
			Child<UILabel>(settings.languageButton.transform, "Label");
			Wire(settings.languageButton.transform, settings, "SwitchLangage");
			// The reset panel's component is added to the object Fill made for the settings field,
			// then its own fields are filled.
			ResetConfirmationPanel reset = Fill(settings.resetConfirmationPanel.gameObject.AddComponent<ResetConfirmationPanel>());
			GameObject yes = Button(reset.resetConfirmationPanel.transform, "Reset Yes", settings, "ResetProgress");
			// The yes button gets a second handler, so a tap resets progress and then shows the
			// resetting dialogue.
			Wire(yes.transform, reset, "ShowResettingDialogue");
			Button(reset.resetConfirmationPanel.transform, "Reset No", settings, "HideConfirmationDialogue");
			Button(reset.resetDialogue.transform, "Reset OK", settings, "HideConfirmationDialogue");
			// Hidden only after all its buttons exist, since the lines above build them inside it.
			settings.resetConfirmationPanel.gameObject.SetActive(false);
			Button(settings.transform, "Reset", settings, "ShowConfirmationDialogue", "SETTINGS_RESET");
			Button(settings.transform, "Clean Cache", settings, "CleanDownloadCache");
			Button(settings.transform, "Credits", gui, "ShowCredits", "SETTINGS_CREDITS");
			Button(settings.transform, "Settings Back", gui, "ShowMainMenu");

			WEBViewPanel web = gui.webViewPanel = Panel<WEBViewPanel>(ui, "Web View Panel");
			web.uniWebView = Node("UniWebView");
			web.uniWebView.AddComponent<UniWebView>().url = "https://more.example/games";
			web.screenPercentageTop = web.screenPercentageBottom = 0.1f;
			Button(web.transform, "Close", web, "Close");

			gui.gameOverlayPanel = Panel<GameOverlayPanel>(ui, "Game Overlay Panel");
			AlertPanel alert = gui.alertPanel = Panel<AlertPanel>(ui, "Alert Panel");
			// The label is a child of the OK button made in the same line.
			alert.buttonLabel = Child<UILabel>(Button(alert.transform, "Alert OK", alert, "Close").transform, "Label");
			Fill(alert);
			CreditsPanel credits = gui.creditsPanel = Panel<CreditsPanel>(ui, "Credits Panel");
			Button(credits.transform, "Credits Close", gui, "HideCredits");
		}

		/// <summary>
		/// Shared by the mission and level panels: a centring scroll view, a button prefab, and a
		/// new page-dot prefab per call whose toggles share group 1, so one dot at a time is on.
		/// </summary>
		static T Selector<T>(T panel, GameObject buttonPrefab, int buttons) where T : LevelSelectorPanelBase
		{
			panel.scrollViewPanel = Child<UIPanel>(panel.transform, "Scroll View");
			panel.scrollViewPanel.gameObject.AddComponent<UICenterOnChild>();
			panel.levelButtonPrefab = buttonPrefab;
			panel.pageDotPrefab = Prefab(null, () => Node("Page Dot").AddComponent<UIToggle>().gameObject);
			panel.pageDotPrefab.GetComponent<UIToggle>().group = 1;
			// The page size and the line size are both set to the same count.
			panel.maxButtons = panel.maxButtonsPerLine = buttons;
			return panel;
		}

		static GameObject MissionButtonPrefab()
		{
			return Prefab(null, () => Fill(Node("Mission Button").AddComponent<MissionButton>()).gameObject);
		}

		static GameObject LevelButtonPrefab()
		{
			return Prefab(null, () => Fill(Node("Level Button").AddComponent<LevelButton>()).gameObject);
		}
	}
}
