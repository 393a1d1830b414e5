/*
 * Tracks a kill-combo score multiplier that rises one step per LevelUp call and falls one step
 * each time its countdown window runs out. While the combo is below its cap, each further LevelUp
 * also shortens the window by durationDecrease, clamped at minDuration, and counts steps past that
 * floor in durationOverflow so that stepping down repays them before the window lengthens again.
 * While active, Update ticks the countdown every frame and broadcasts the remaining fraction to
 * the interface. Every multiplier change is broadcast with a flag that is true for up and false
 * for down.
 */
using UnityEngine;

public class ComboMultiplier : MonoBehaviour {

    public float minMultiplier;
    public float multiplierIncrease;
    public float maxMultiplier;
    public float maxDuration;
    public float durationDecrease; //Seconds
    public float minDuration;

    float currentMultiplier;
    float remainingDuration;
    float currentDuration;
    /// <summary>
    /// Counts DurationDown calls that were clamped at minDuration; DurationUp spends one of these
    /// before it grows the window again.
    /// </summary>
    int durationOverflow;

    bool comboActive = false;

    void Awake()
    {
        currentDuration = maxDuration;
        currentMultiplier = minMultiplier;
        durationOverflow = 0;
    }

    void Update()
    {
        if (comboActive)
        {
            UpdateMultiplier();
        }
    }

    public float GetCurrentMultiplier()
    {
        return currentMultiplier;
    }

    public float GetCurrentDurationPercentage()
    {
        // Fraction of the window still left, e.g. 1.5 s left of a 3 s window gives 0.5; before the
        // first LevelUp remainingDuration is 0, so this gives 0.
        return remainingDuration/currentDuration;
    }

	/// <summary>
	/// First call only activates, raises and fills the window; later calls below maxMultiplier
	/// shorten, raise and refill; at the cap they only refill. With min 1, step 1 and max 3, kills
	/// give 2, then 3, then refills only.
	/// </summary>
	public void LevelUp()
    {
        if (!comboActive)
        {
            comboActive = true;
            MultiplierUp();
            ResetDuration();
        }else
        {
            if (currentMultiplier < maxMultiplier)
            {
                DurationDown();
                MultiplierUp();
                ResetDuration();
            }else
            {
                ResetDuration();
            }
        }
    }

    void LevelDown()
    {
        MultiplierDown();
        DurationUp();
        ResetDuration();
        // Each expiry drops a single step, so a multiplier of 3 with step 1 and min 1 needs two
        // expiries before the combo turns off.
        if (currentMultiplier <= minMultiplier)
        {
            comboActive = false;
        }
    }

    void UpdateMultiplier()
    {
        remainingDuration -= Time.deltaTime;
        // Compared with deltaTime rather than zero, so the level drops while less than one more
        // frame of the same length remains.
        if (remainingDuration <= Time.deltaTime)
        {
            LevelDown();
        }
        EventManager<float>.Broadcast(GAME_EVENTS.INTERFACE_COMBO_UPDATED, GetCurrentDurationPercentage());
    }

    void MultiplierDown()
    {
        currentMultiplier -= multiplierIncrease;
		EventManager<float, bool>.Broadcast(GAME_EVENTS.INTERFACE_MULTIPLIER_UPDATED, GetCurrentMultiplier(), false);
    }

    void MultiplierUp()
    {
        currentMultiplier += multiplierIncrease;
        EventManager<float,bool>.Broadcast(GAME_EVENTS.INTERFACE_MULTIPLIER_UPDATED, GetCurrentMultiplier(), true);
    }

    void DurationUp()
    {
        if (durationOverflow > 0)
        {
            durationOverflow--;
        }else
        {
            currentDuration += durationDecrease;
            if (currentDuration > maxDuration)
            {
                currentDuration = maxDuration;
            }
        }
    }

    void DurationDown()
    {
        currentDuration -= durationDecrease;
        if (currentDuration < minDuration)
        {
            durationOverflow ++;
            currentDuration = minDuration;
        }
    }

    void ResetDuration()
    {
        remainingDuration = currentDuration;
    }
}
