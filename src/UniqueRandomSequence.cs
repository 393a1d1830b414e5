using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hands out 0..count-1 in random order without repeats, and reshuffles once all were used.
/// </summary>
public class UniqueRandomSequence
{
	private int count;
	private List<int> remaining = new List<int>();

	public UniqueRandomSequence(int count)
	{
		this.count = count;
	}

	public int nextValue
	{
		get
		{
			if(remaining.Count == 0)
			{
				for(int i = 0; i < count; i++)
				{
					remaining.Add(i);
				}
			}
			int index = Random.Range(0, remaining.Count);
			int value = remaining[index];
			remaining.RemoveAt(index);
			return value;
		}
	}
}
