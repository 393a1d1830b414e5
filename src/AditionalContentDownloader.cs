using UnityEngine;
using System.Collections;
using System.IO;

/// <summary>
/// Downloads the bundles of levels 5 to 14 one after another. Each level's progress (0 to 1, 1 = done) is
/// kept in PlayerPrefs under its download URL, which LevelButton and SettingsPanel read. Kept across scenes.
/// </summary>
public class AditionalContentDownloader : MonoSingleton<AditionalContentDownloader>
{
	public const int FIRST_LEVEL = 5;
	public const int LAST_LEVEL = 14;
	const int BUNDLE_VERSION = 1;
	const string URL_SETTING = "CONTENT_URL";
	const string FILE_NAME = "level{0:00}.unity3d";

	private Coroutine download;

	public override void Init()
	{
		DontDestroyOnLoad(this.gameObject);
	}

	/// <summary>
	/// The base URL comes from the CONTENT_URL setting; unset, it is the folder "content" next to the
	/// program. Example: level 7 gives .../level07.unity3d.
	/// </summary>
	public static string GetLevelDownloadURL(int level)
	{
		string baseUrl = System.Environment.GetEnvironmentVariable(URL_SETTING);
		if (string.IsNullOrEmpty(baseUrl))
		{
			baseUrl = new System.Uri(Path.Combine(System.AppContext.BaseDirectory, "content")).AbsoluteUri;
		}
		if (!baseUrl.EndsWith("/"))
		{
			baseUrl += "/";
		}
		return baseUrl + string.Format(FILE_NAME, level);
	}

	public void StartDownload()
	{
		this.StopDownload();
		this.download = StartCoroutine(this.DownloadLevels());
	}

	public void StopDownload()
	{
		if (this.download != null)
		{
			StopCoroutine(this.download);
			this.download = null;
		}
	}

	/// <summary>
	/// Levels already at 1 are skipped. A failed level is logged, left at 0, and the next one goes on.
	/// </summary>
	private IEnumerator DownloadLevels()
	{
		for (int level = FIRST_LEVEL; level <= LAST_LEVEL; level++)
		{
			string url = GetLevelDownloadURL(level);
			if (PlayerPrefs.GetFloat(url, 0f) >= 1f)
			{
				continue;
			}

			WWW www = WWW.LoadFromCacheOrDownload(url, BUNDLE_VERSION);
			while (!www.isDone)
			{
				PlayerPrefs.SetFloat(url, www.progress);
				yield return null;
			}

			if (www.error != null)
			{
				Debug.Log("Download of level " + level + " failed (" + url + "): " + www.error);
				PlayerPrefs.SetFloat(url, 0f);
			}
			else
			{
				PlayerPrefs.SetFloat(url, 1f);
				Debug.Log("Level " + level + " downloaded");
				AssetBundle bundle = www.assetBundle;
				if (bundle != null)
				{
					bundle.Unload(false);
				}
			}
			PlayerPrefs.Save();
			www.Dispose();
		}
	}
}
