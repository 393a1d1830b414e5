/*
 * Settings screen whose values live in PlayerPrefs. It covers language cycling, music and sound
 * volume, god-mode and lock-override toggles, clearing progress, and clearing downloaded content.
 * Init matches the current language to an index and turns on each toggle whose key is present.
 * UpdatePanelInfo refreshes the language label and slider positions from stored values. The two
 * toggles are stored as the presence or absence of a key rather than as a value.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SettingsPanel : GUIPanelBase {
	public UISlider	musicVolume;
	public UISlider	sfxMolume;
	public GameObject	languageButton;
	public UIPanel	resetConfirmationPanel;
    public UIToggle godModeToggle;
    public UIToggle overrideLocksToggle;

	private int		languageIndex;
	/// <summary>
	/// Parallel arrays: the display key at an index belongs to the language code at the same index.
	/// </summary>
	private string[]	languages = { "SETTINGS_LANGUAGE_ENGLISH", "SETTINGS_LANGUAGE_SPANISH" };
	private string[]	languageCodes = { "EN", "ES" };
    public	bool		buttonLock;
	
	public override void Init() {
		// Init Language
		for (int i = 0; i < languageCodes.Length; ++i) {
			// If no code matches, languageIndex keeps its previous value, which starts at 0.
			if (Language.CurrentLanguage().ToString() == languageCodes[i]) {
				languageIndex = i;
			}
		}

        //check for godmode toggle
        if (PlayerPrefs.HasKey("GodMode")) {
            // Only the key's presence is checked; a missing key leaves the toggle as it already
            // was.
            godModeToggle.value = true;
        }

        //check for lock override toggle
        if (PlayerPrefs.HasKey("OverrideLocks")) {
            overrideLocksToggle.value = true;
        }
	}
	
	protected override void UpdatePanelInfo() {
		languageButton.GetComponentInChildren<UILabel>().text = string.Format(Language.Get("SETTINGS_LANGUAGE"), Language.Get(languages[languageIndex]));
		// The defaults 0.75 and 1.0 apply when nothing is stored yet and match those used by the
		// setters below.
		musicVolume.value = PlayerPrefs.GetFloat("MusicVolume", 0.75f);
		sfxMolume.value = PlayerPrefs.GetFloat("SfxVolume", 1.0f);
	}
	
	// Button Events
	public void SwitchLangage() {
		// Cycles through the codes; with two languages the index goes 0, 1, 0.
		languageIndex = (languageIndex + 1) % languageCodes.Length;
		Language.SwitchLanguage(languageCodes[languageIndex]);
		// Sends a Localize message through the UI roots so listening labels refresh in the new
		// language before this button's own text is rebuilt.
		UIRoot.Broadcast("Localize");
		languageButton.GetComponentInChildren<UILabel>().text = string.Format(Language.Get("SETTINGS_LANGUAGE"), Language.Get(languages[languageIndex]));
	}
	
	// Sliders
	public void SetMusicVolume(float volume) {
		PlayerPrefs.SetFloat("MusicVolume", volume);
        // The audio volume is read back from the stored preference just written.
        AudioManager.musicVolume = PlayerPrefs.GetFloat("MusicVolume", 0.75f);
    }
	
	public void SetSFXVolume(float volume) {
		PlayerPrefs.SetFloat("SfxVolume", volume);
        AudioManager.sfxVolume = PlayerPrefs.GetFloat("SfxVolume", 1.0f);
    }
	
	public void ResetProgress() {
		UserDataManager.Instance.Clear();
	}

    public void CleanDownloadCache() {
        // The download is stopped before the cache is cleared and restarted only after every
        // level's entry is reset.
        AditionalContentDownloader.Instance.StopDownload();
        Caching.CleanCache();
        for (int i = AditionalContentDownloader.FIRST_LEVEL; i <= AditionalContentDownloader.LAST_LEVEL; i++) {
            // Each level from FIRST_LEVEL to LAST_LEVEL inclusive has a float keyed by its
            // download URL, and each is set back to 0.
            PlayerPrefs.SetFloat(AditionalContentDownloader.GetLevelDownloadURL(i), 0f);
        }
        AditionalContentDownloader.Instance.StartDownload();
    }

	public void ShowConfirmationDialogue() {
		resetConfirmationPanel.gameObject.SetActive(true);
		resetConfirmationPanel.GetComponent<ResetConfirmationPanel>().ShowConfirmationDialogue();
	}

	public void HideConfirmationDialogue() {
		resetConfirmationPanel.gameObject.SetActive(false);
	}

    public void SetGodMode() {
        if (godModeToggle.value) {
            PlayerPrefs.SetInt("GodMode", 1);
        }
        else {
            if (PlayerPrefs.HasKey("GodMode")) {
                // The key is deleted rather than set to 0 because Init tests only HasKey.
                PlayerPrefs.DeleteKey("GodMode");
            }
        }
        // Save writes the changed preferences to storage immediately.
        PlayerPrefs.Save();
    }

    public void SetOverrideLocksMode() {
        if (overrideLocksToggle.value) {
            PlayerPrefs.SetInt("OverrideLocks", 1);
        }
        else {
            if (PlayerPrefs.HasKey("OverrideLocks")) {
                PlayerPrefs.DeleteKey("OverrideLocks");
            }
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Clears buttonLock once the given number of seconds has passed.
    /// </summary>
    IEnumerator UnlockAfterSeconds(float seconds) {
        yield return new WaitForSeconds(seconds);
        this.buttonLock = false;
    }
}
