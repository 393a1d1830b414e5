/*
 * Holds inspector-assigned references to the gameplay HUD widgets, grouped as stick visuals, score
 * and progress bars, combo display, buttons, counters and timer, so code holding this panel can
 * reach them; it declares no methods of its own.
 */
using UnityEngine;

public class GameOverlayPanel : GUIPanelBase 
{
	public UIWidget leftAnalogStickBase;
	public UIWidget leftAnalogStick;
	public UIWidget rightAnalogStickBase;
	public UIWidget rightAnalogStick;
	public UILabel	scoreLabel;
	public UIProgressBar lifeProgressBar;
	public UIProgressBar substanceProgressBar;
	public UIProgressBar comboProgress;
	public UILabel comboNumber;
	public UIButton weaponSwapButton;
	public BulletCounter bulletCounter;
	public MissionTimerPanel missionTimer;
	public EnemyKillCountPanel enemyKillCount;
	public GUIPanelBase tutorialPanel;
	public UIButton pauseButton;
    public UILabel waveCounterLabel;
}
