/*
 * Drives one level-select entry. SetInfo sets its index and its locked or unlocked look. Update
 * mirrors that level's download progress, stored in PlayerPrefs under the level's download URL. A
 * click fades the camera and, after 0.5 s, records the level and loads the Loader scene. Levels
 * above index 4 start only once their stored progress equals 1.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour {
	const float MAX_STARS = 3f;

	public UISprite mainSprite;
	public UISprite lockSprite;

	public UIProgressBar progressBar;
    public UIProgressBar downloadProgressBar;

	public UILabel levelNumberLabel;
	
	int levelIndex;

	bool unlocked;

    bool loadingLevel;

    void OnEnable()
    {
        loadingLevel = false;
    }

    void Update()
    {
        // Reads 0 when no progress has been stored for this level yet.
        downloadProgressBar.value = PlayerPrefs.GetFloat(AditionalContentDownloader.GetLevelDownloadURL(levelIndex), 0);
    }

    public void SetInfo(int levelIndex, int stars, bool unlocked)
    {
        mainSprite.color = unlocked ? Color.white : new Color(0.5f, 0.5f, 0.5f, 1f);

        this.levelIndex = levelIndex;
        this.unlocked = unlocked;

        //Set Stars to Progress Bar
        progressBar.value = stars / MAX_STARS;
        // Shows a one-based number, so index 0 is titled as level 1; locked levels get no text.
        levelNumberLabel.text = unlocked ? string.Format(Language.Get("LEVEL_BUTTON_TITLE"), levelIndex + 1) : string.Empty;
        // Names the object with two digits, for example index 7 becomes "07".
        name = string.Format("{0:00}", levelIndex);
        lockSprite.gameObject.SetActive(!unlocked);
    }

    public void ClearDownloadProgress()
    {
        PlayerPrefs.SetFloat(AditionalContentDownloader.GetLevelDownloadURL(levelIndex), 0);

        Debug.Log("Download progress Cleared on button " + name);
    }

    void OnClick()
    {
        // When the OverrideLocks key exists, a level above index 4 with its download complete
        // counts as unlocked, whatever SetInfo passed.
        if (PlayerPrefs.HasKey("OverrideLocks") && levelIndex > 4)
        {
            if (PlayerPrefs.GetFloat(AditionalContentDownloader.GetLevelDownloadURL(levelIndex), 0) == 1)
            {
                Debug.Log("Overriden");
                unlocked = true;
            }
        }
		
        // loadingLevel blocks repeated clicks during the fade; it is reset only in OnEnable.
        if (unlocked && !loadingLevel)
        {
            if (levelIndex > 4)
            {
                if (PlayerPrefs.GetFloat(AditionalContentDownloader.GetLevelDownloadURL(levelIndex), 0) == 1)
                {
                    loadingLevel = true;

                    Camera.main.gameObject.SendMessage("FadeOut", 0.5f);
                    Invoke("LoadLevel", 0.5f);
                }
				else
				{
					// For a level above index 4 that is not downloaded, an alert is shown instead
					// of loading.
					GUIManager.Instance.alertPanel.SetStringKeys("ALERT_LEVEL_DOWNLOAD_TITLE", "ALERT_LEVEL_DOWNLOAD_MESSAGE", "ALERT_OK_BUTTON");
					GUIManager.Instance.alertPanel.Activate(0f);
				}
            }
            else
            {
                loadingLevel = true;

                Camera.main.gameObject.SendMessage("FadeOut", 0.5f);
                Invoke("LoadLevel", 0.5f);
            }
        }
    }

    void LoadLevel()
    {
        // Stores the scene name and the raw index before switching scenes; for example index 3
        // gives "Game 03".
        PlayerPrefs.SetString("LevelToLoad", string.Format("Game {0:00}", levelIndex));
        Debug.Log(string.Format("Game {0:00}", levelIndex));

        PlayerPrefs.SetInt("LevelIndex", levelIndex);
        Application.LoadLevel("Loader");
    }
}
