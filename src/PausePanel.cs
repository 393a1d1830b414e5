/*
 * Fills the pause panel's labels with the player's score, the stored high score and the remaining
 * continues, written with an x prefix.
 */
using UnityEngine;

public class PausePanel : GUIPanelBase { 
    public UILabel currentScoreLabel;
    public UILabel highestScoreLabel;
    public UILabel timeLeftLabel;

    protected override void UpdatePanelInfo() {
        currentScoreLabel.text = GameManager.player.score.ToString();
        highestScoreLabel.text = GameManager.highScore.ToString();
        timeLeftLabel.text = "x" + GameManager.player.continues.ToString();
    }
}
