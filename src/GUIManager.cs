/*
 * Switches the menu screens by activating one panel and deactivating the rest. A shared buttonLock
 * flag makes each switch ignore further requests until the new panel's duration plus 0.1 seconds
 * has passed. Credits are shown and hidden on top of the settings panel only. Start begins the
 * additional content download when the menu comes up.
 */
using UnityEngine;
using System.Collections;

public class GUIManager : MonoSingleton<GUIManager>
{
	public MainMenuPanel mainMenuPanel;
	public LevelSelectorPanelBase missionSelectPanel;
	public LevelSelectorPanelBase levelSelectPanel;
	public SettingsPanel settingsPanel;
    public WEBViewPanel webViewPanel;
	public GameOverlayPanel gameOverlayPanel;
	public AlertPanel alertPanel;
    public CreditsPanel creditsPanel;

	/// <summary>
	/// Set by every Show/Hide method and cleared only by UnlockAfterSeconds; while true, taps are
	/// dropped rather than queued.
	/// </summary>
	public bool buttonLock;

    public override void Init()
    {
        // Caps rendering at 60 frames per second for the whole application.
        Application.targetFrameRate = 60;
    }

	private void Start()
	{
		AditionalContentDownloader.Instance.StartDownload();
	}

	public void ShowMainMenu()
	{
		if (!buttonLock)
		{
			buttonLock = true;

			this.mainMenuPanel.Activate();
			this.missionSelectPanel.Deactivate();
			this.levelSelectPanel.Deactivate();
			this.settingsPanel.Deactivate();
			this.webViewPanel.Deactivate();
			this.gameOverlayPanel.Deactivate();

			// The lock follows the panel being shown, so a panel with duration 0.5 unlocks the
			// buttons after 0.6 seconds.
			StartCoroutine(this.UnlockAfterSeconds(this.mainMenuPanel.duration));
		}
	}

	public void ShowMissionSelect()
	{
		if (!buttonLock)
		{
			buttonLock = true;

			this.mainMenuPanel.Deactivate();
			this.missionSelectPanel.Activate();
			this.levelSelectPanel.Deactivate();
			this.settingsPanel.Deactivate();
            this.webViewPanel.Deactivate();
			this.gameOverlayPanel.Deactivate();

			StartCoroutine(this.UnlockAfterSeconds(this.missionSelectPanel.duration));
		}
	}

	public void ShowRoomSelect()
	{
		if (!buttonLock)
		{
			buttonLock = true;

			this.mainMenuPanel.Deactivate();
			this.missionSelectPanel.Deactivate();
			this.levelSelectPanel.Activate();
			this.settingsPanel.Deactivate();
			this.webViewPanel.Deactivate();
			this.gameOverlayPanel.Deactivate();

			StartCoroutine(this.UnlockAfterSeconds(this.levelSelectPanel.duration));
		}
	}

	public void ShowOptions()
	{
		if (!buttonLock)
		{
			buttonLock = true;

			this.mainMenuPanel.Deactivate();
			this.missionSelectPanel.Deactivate();
			this.levelSelectPanel.Deactivate();
			this.settingsPanel.Activate();
            this.webViewPanel.Deactivate();
			this.gameOverlayPanel.Deactivate();

			StartCoroutine(this.UnlockAfterSeconds(this.settingsPanel.duration));
		}
	}

    public void ShowWebView()
    {
        if (!buttonLock)
        {
            buttonLock = true;

            this.mainMenuPanel.Deactivate();
            this.missionSelectPanel.Deactivate();
            this.levelSelectPanel.Deactivate();
            this.settingsPanel.Deactivate();
            this.webViewPanel.Activate();
            this.gameOverlayPanel.Deactivate();

            StartCoroutine(this.UnlockAfterSeconds(this.webViewPanel.duration));
        }
    }
    
    /// <summary>
    /// Only the settings and credits panels change here; the other panels keep their current state.
    /// </summary>
    public void ShowCredits()
    {
        if (!buttonLock)
        {
            buttonLock = true;
            
            this.settingsPanel.Deactivate();
            this.creditsPanel.Activate();
            StartCoroutine(this.UnlockAfterSeconds(this.creditsPanel.duration));
        }

    }

    public void HideCredits()
    {
        if (!buttonLock)
        {
            buttonLock = true;

            this.settingsPanel.Activate();
            // Credits use Close instead of Deactivate, and the lock still waits for the credits
            // panel's duration.
            this.creditsPanel.Close();
            StartCoroutine(this.UnlockAfterSeconds(this.creditsPanel.duration));
        }

    }

	IEnumerator UnlockAfterSeconds(float seconds)
	{
		// WaitForSeconds runs on scaled time, so the 0.1 second margin and the panel duration
		// stretch if Time.timeScale is lowered.
		yield return new WaitForSeconds(seconds+0.1f);
		this.buttonLock = false;
	}

	void LoadLoaderScene()
	{
		// Passes the scene name "Loader" as the payload of the level-load event rather than
		// loading it directly.
		EventManager<string>.Broadcast(GAME_EVENTS.GAMEPLAY_LOAD_LEVEL, "Loader");
	}

	void OnLevelChange(string nextLevel)
	{
		Application.LoadLevel(nextLevel);
    }
}
