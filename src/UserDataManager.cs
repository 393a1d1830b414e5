using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's progress, kept across scenes and saved in PlayerPrefs as "stars:score" per level.
/// A level is open when it has an entry; a new player has level 0 open.
/// </summary>
public class UserDataManager : MonoSingleton<UserDataManager>
{
	const string PROGRESS_KEY = "GameProgress";

	public int totalAvailableLevels = 15;
	public GameProgress gameProgress;

	public override void Init()
	{
		DontDestroyOnLoad(gameObject);
		Load();
	}

	void Load()
	{
		gameProgress = new GameProgress();
		foreach(string entry in PlayerPrefs.GetString(PROGRESS_KEY, "").Split(';'))
		{
			string[] values = entry.Split(':');
			if(values.Length == 2)
			{
				LevelProgress progress = new LevelProgress();
				int.TryParse(values[0], out progress.starsCollected);
				int.TryParse(values[1], out progress.highScore);
				gameProgress.levelProgress.Add(progress);
			}
		}
		if(gameProgress.levelProgress.Count == 0)
		{
			gameProgress.levelProgress.Add(new LevelProgress());
		}
	}

	void Save()
	{
		List<string> entries = new List<string>();
		foreach(LevelProgress progress in gameProgress.levelProgress)
		{
			entries.Add(progress.starsCollected + ":" + progress.highScore);
		}
		PlayerPrefs.SetString(PROGRESS_KEY, string.Join(";", entries.ToArray()));
		PlayerPrefs.Save();
	}

	public int GetLevelCount()
	{
		return gameProgress.levelProgress.Count;
	}

	/// <summary>
	/// Adds entries up to the level and keeps the best stars and the best score.
	/// </summary>
	public void SetLevelProgress(int level, int stars, float time, int score)
	{
		while(gameProgress.levelProgress.Count <= level)
		{
			gameProgress.levelProgress.Add(new LevelProgress());
		}
		LevelProgress progress = gameProgress.levelProgress[level];
		progress.starsCollected = Mathf.Max(progress.starsCollected, stars);
		progress.highScore = Mathf.Max(progress.highScore, score);
		Save();
	}

	/// <summary>
	/// Sums over the levels from (inclusive) to (exclusive): index 0 the high scores, index 1 the stars.
	/// </summary>
	public List<int> GetScoreValues(int from, int to)
	{
		List<int> values = new List<int> { 0, 0 };
		for(int level = from; level < to && level < gameProgress.levelProgress.Count; level++)
		{
			values[0] += gameProgress.levelProgress[level].highScore;
			values[1] += gameProgress.levelProgress[level].starsCollected;
		}
		return values;
	}

	public void Clear()
	{
		PlayerPrefs.DeleteKey(PROGRESS_KEY);
		Load();
		Save();
	}
}
