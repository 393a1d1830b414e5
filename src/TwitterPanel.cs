/*
 * On activation, fills the tweet input with a localized message carrying the score and the
 * one-based level. ShowTwitterProcessing opens the processing panel, sends whatever text is then
 * in the input, and hides this panel.
 */
using UnityEngine;

public class TwitterPanel : GUIPanelBase {
    public GUIPanelBase twitterProcessingPanel;
    public UIInput tweetInput;

    protected override void OnActivate() {
        tweetInput.defaultText = string.Format(Language.Get("SHARE_TWITTER_MESSAGE"), GameManager.player.score, GameManager.currentLevelNumber + 1);
        tweetInput.value       = tweetInput.defaultText;
        tweetInput.label.text  = tweetInput.defaultText;
    }

    public void ShowTwitterProcessing() {
        twitterProcessingPanel.Activate(0.0f);
        // The text is read at send time, so any edits the user made are posted.
        twitterProcessingPanel.GetComponent<TwitterProcessingPanel>().SendToTwitter( tweetInput.value );
        Hide();
    }

    public void Hide() {
        Deactivate(0.0f);
    }
}
