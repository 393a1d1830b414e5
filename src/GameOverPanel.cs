/*
 * Fills the end-of-level panel from GameManager's score, high score, stars and continues, and
 * routes its button clicks to GameManager or the share panel. The missionAccomplished flag picks
 * whether the accomplished or the failed group is shown and filled. UpdatePanelInfo reads that
 * flag, so SetMissionAccomplished has to be called before the panel refreshes.
 */
using UnityEngine;

public class GameOverPanel : GUIPanelBase {
    public UILabel scoreValueAccomplishedLabel;
    public UILabel highScoreAccomplishedValueLabel;
    public UILabel scoreValueFailedLabel;
    public UILabel highScoreFailedValueLabel;

    public UILabel continueLabel;
    public UILabel continueSubstanceCountLabel;

    public UIButton continueButton;
    public UISprite continueDisabledImage;

    public UIProgressBar starProgressBar;

	public GUIPanelBase shareScorePanel;

    public GameObject missionAccomplishedGroup;
    public GameObject missionFailedGroup;

    /// <summary>
    /// Defaults to false, so the failed layout is used unless SetMissionAccomplished(true) was
    /// called.
    /// </summary>
    bool missionAccomplished;

	protected override void UpdatePanelInfo() {
        if (missionAccomplished)
        {
            missionAccomplishedGroup.SetActive(true);
            missionFailedGroup.SetActive(false);

            // Stars map onto the bar in thirds, with a tiny extra offset added on top; for example
            // 2 stars gives 0.6667 + 0.0001 = 0.6668.
            starProgressBar.value = GameManager.starsObtained / 3f + 0.0001f;
            scoreValueAccomplishedLabel.text = GameManager.player.score.ToString();
            highScoreAccomplishedValueLabel.text = GameManager.highScore.ToString();


            AudioManager.FadeOutMusic(2f);
            AudioManager.PlaySFX("SFX_RDMRS_Player Win V7", gameObject);
        }
        else
        {
            missionAccomplishedGroup.SetActive(false);
            missionFailedGroup.SetActive(true);

            scoreValueFailedLabel.text = GameManager.player.score.ToString();
            highScoreFailedValueLabel.text = GameManager.highScore.ToString();
            // Shows the remaining continues with a leading x, for example "x3" for three.
            continueSubstanceCountLabel.text = "x" + GameManager.player.continues;
            continueLabel.text = Language.Get("GAME_OVER_PANEL_CONTINUE");

            AudioManager.FadeOutMusic(2f);
            AudioManager.PlaySFX("SFX_RDMRS_Player Win V5", gameObject);

            // With no continues left, both the button script and its collider are turned off, so
            // clicks no longer reach it, and an overlay image is shown over it.
            if (GameManager.player.continues <= 0)
            {
                continueButton.enabled = false;
                continueButton.gameObject.collider.enabled = false;

                continueDisabledImage.gameObject.SetActive(true);
            }
        }
	}

    public void Next()
    {
        GameManager.Instance.NextLevel();
    }

    public void Replay()
    {
        GameManager.Instance.Replay();
    }

    public void Continue()
    {
        GameManager.Instance.Continue();
    }

    public void Menu()
    {
        GameManager.Instance.Exit();
    }
	
	public void Share()
	{
		shareScorePanel.Activate(0f);
	}

    public void SetMissionAccomplished(bool missionAccomplished)
    {
        this.missionAccomplished = missionAccomplished;    
    }
}
