/*
 * Connects the UniRate prompt to the game. Start sets its texts from the localized strings. The
 * registered delegate lets the prompt appear only when the last level earned at least one star,
 * and GameManager logs an event and checks for the prompt after a mission is accomplished.
 */
using UnityEngine;

public class ReviewAppManager : MonoSingleton<ReviewAppManager>
{
	public UniRate uniRateObject;

    void Start() {
		this.uniRateObject.message = Language.Get("RATE_PROMPT_MESSAGE");
		this.uniRateObject.messageTitle = Language.Get("RATE_PROMPT_TITLE");
		this.uniRateObject.cancelButtonLabel = Language.Get("RATE_PROMPT_CANCEL_BUTTON");
		this.uniRateObject.rateButtonLabel = Language.Get("RATE_PROMPT_RATE_BUTTON");
		this.uniRateObject.remindButtonLabel = Language.Get("RATE_PROMPT_REMIND_BUTTON");
    }

    void OnEnable() {
        uniRateObject.ShouldUniRatePromptForRating += ShouldUniRatePromptForRatingDelegate;
    }

    void OnDisable() {
        uniRateObject.ShouldUniRatePromptForRating -= ShouldUniRatePromptForRatingDelegate;
    }

    public void CheckForAppRatePrompt() {
        if (uniRateObject.ShouldPromptForRating()) {
            uniRateObject.PromptIfNetworkAvailable();
        }
    }

    bool ShouldUniRatePromptForRatingDelegate() {
        
		// Reads the star count that EndGame set for the level just finished.
		if (GameManager.starsObtained > 0)
		{
        	return true;
		}
		
		return false;
    }
    
    public void LogUniRateEvent() {
        uniRateObject.LogEvent(false);
    }
}
