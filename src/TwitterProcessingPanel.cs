/*
 * Shows a loader while a tweet is posted through TwitterService. It then replaces the loader with
 * a localized success or failure label. Results reach it when ShareScorePanel's Twitter result
 * handler calls MessagePosted or FailedToPostMessage.
 */
using UnityEngine;

public class TwitterProcessingPanel : GUIPanelBase {
    public UISprite loaderSprite;
    public UILabel resultLabel;
    public UIButton okButton;
    public float timeoutSeconds;


    private bool resultReceived;
    private bool timedOut;

    public void SendToTwitter( string message ) {
        // The post is started before the view is reset to show only the loader.
        TwitterService.Instance.PostToTwitter(message);

        //reset view
        loaderSprite.gameObject.SetActive(true);
        resultLabel.gameObject.SetActive(false);
    }

    public void MessagePosted() {
        resultLabel.gameObject.SetActive(true);
        resultLabel.text = Language.Get("SHARE_TWITTER_PROCESSED_SUCCESS");
        loaderSprite.gameObject.SetActive(false);
    }

    public void FailedToPostMessage( string err ) {
        resultLabel.gameObject.SetActive(true);
        resultLabel.text = Language.Get("SHARE_TWITTER_PROCESSED_FAIL");
        loaderSprite.gameObject.SetActive(false);
        Debug.Log(err);
    }

    public void Hide() {
        Deactivate(0.0f);
    }
}
