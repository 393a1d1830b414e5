using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A level's waves: each wave lists prefabs and how many of each to spawn.
/// </summary>
public class LevelSpawnData : ScriptableObject
{
	[System.Serializable]
	public class WaveElement
	{
		public PoolManaged prefab;
		public int count;
	}

	[System.Serializable]
	public class WaveSpawnData
	{
		public List<WaveElement> waveElements = new List<WaveElement>();
	}

	public string levelNameKey;
	public List<WaveSpawnData> waveSpawnData = new List<WaveSpawnData>();

	[System.NonSerialized]
	public int baseLevelScore;

	public int GetTotalWaveNumber()
	{
		return waveSpawnData.Count;
	}

	public int GetTotalEnemyCount()
	{
		int total = 0;
		foreach(WaveSpawnData wave in waveSpawnData)
		{
			foreach(WaveElement element in wave.waveElements)
			{
				if(element.prefab != null && element.prefab.GetComponent<EnemyBase>() != null)
				{
					total += element.count;
				}
			}
		}
		return total;
	}

	/// <summary>
	/// Adds up the score of every enemy of the level into baseLevelScore, one wave a frame.
	/// </summary>
	public IEnumerator GetBaseLevelScore()
	{
		baseLevelScore = 0;
		foreach(WaveSpawnData wave in waveSpawnData)
		{
			foreach(WaveElement element in wave.waveElements)
			{
				EnemyBase enemy = element.prefab != null ? element.prefab.GetComponent<EnemyBase>() : null;
				if(enemy != null)
				{
					baseLevelScore += enemy.GetScoreValue() * element.count;
				}
			}
			yield return null;
		}
	}
}
