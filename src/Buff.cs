/*
 * Timed stat buff: Initialize sets both durations, UpdateTime subtracts one frame's delta, and
 * ResetDuration refills remainingDuration, which is never clamped and goes negative once expired.
 */
using UnityEngine;
using System.Collections.Generic;

public class Buff : ScriptableObject
{
    public string nameStr;
    public float maxDuration;
    public float remainingDuration;

    public Dictionary<CharacterBase.BuffableStats, float> statsToBuffDict = new Dictionary<CharacterBase.BuffableStats, float>();

    public void Initialize(float duration)
    {
        maxDuration = duration;
        remainingDuration = duration;
    }

    public void UpdateTime()
    {
        remainingDuration -= Time.deltaTime;
    }

    /// <summary>
    /// Fraction left, e.g. 1.5 of 3 seconds gives 0.5.
    /// </summary>
    public float GetRemainingDurationPercentage()
    {
        return remainingDuration / maxDuration;
    }

    public void ResetDuration()
    {
        remainingDuration = maxDuration;
    }
}
