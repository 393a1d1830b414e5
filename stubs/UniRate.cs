// Stand-in for the UniRate plug-in (asks the player to rate the app). It counts logged events in PlayerPrefs;
// the prompt is due once eventsUntilPrompt events were logged and every ShouldUniRatePromptForRating
// subscriber agrees. The prompt is printed, not shown.
using UnityEngine;

public class UniRate : MonoBehaviour
{
	const string EventCountKey = "UniRateEventCount";

	public string message;
	public string messageTitle;
	public string cancelButtonLabel;
	public string rateButtonLabel;
	public string remindButtonLabel;
	public int eventsUntilPrompt = 3;

	public delegate bool ShouldUniRatePromptForRatingDelegate();
	public event ShouldUniRatePromptForRatingDelegate ShouldUniRatePromptForRating;

	public bool ShouldPromptForRating()
	{
		if (PlayerPrefs.GetInt(EventCountKey, 0) < this.eventsUntilPrompt)
		{
			return false;
		}
		if (this.ShouldUniRatePromptForRating != null)
		{
			foreach (ShouldUniRatePromptForRatingDelegate agrees in this.ShouldUniRatePromptForRating.GetInvocationList())
			{
				if (!agrees())
				{
					return false;
				}
			}
		}
		return true;
	}

	public void PromptIfNetworkAvailable()
	{
		Debug.Log("UniRate prompt: \"" + this.messageTitle + "\" " + this.message + " [" + this.cancelButtonLabel + "] [" + this.rateButtonLabel + "] [" + this.remindButtonLabel + "]");
	}

	public void LogEvent(bool canPromptForRating)
	{
		PlayerPrefs.SetInt(EventCountKey, PlayerPrefs.GetInt(EventCountKey, 0) + 1);
		PlayerPrefs.Save();
		if (canPromptForRating && this.ShouldPromptForRating())
		{
			this.PromptIfNetworkAvailable();
		}
	}
}
