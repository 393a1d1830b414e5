using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The best result of one level.
/// </summary>
[System.Serializable]
public class LevelProgress
{
	public int starsCollected;
	public int highScore;
}

/// <summary>
/// One entry per level the player has reached, in level order.
/// </summary>
[System.Serializable]
public class GameProgress
{
	public List<LevelProgress> levelProgress = new List<LevelProgress>();
}
