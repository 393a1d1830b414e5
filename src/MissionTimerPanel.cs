/*
 * Splits a remaining time in seconds into minute, second and hundredths labels, with the last two
 * padded to two digits.
 */
using UnityEngine;

public class MissionTimerPanel : MonoBehaviour 
{
	public UILabel minutesLabel;
	public UILabel secondsLabel;
	public UILabel millisecondsLabel;

	public void UpdateTimer (float remainingSecons)
	{
		// Example: 125.5 gives minutes 2, seconds 5 (shown as "05") and fraction 50 (shown as
		// "50").
		int minutes = (int)remainingSecons / 60;
		int seconds = (int)remainingSecons - (60 * minutes);
		int milliseconds = (int)((remainingSecons - (int)remainingSecons) * 100f);

		minutesLabel.text = minutes.ToString ();
		secondsLabel.text = seconds.ToString ("D2");
		millisecondsLabel.text = milliseconds.ToString ("D2");
	}
}
