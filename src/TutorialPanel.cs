/*
 * Steps through tutorial screens one at a time by setting their alpha. Init shows only the first
 * screen. ContinueTutorial hides the current screen and shows the next, and on the last screen it
 * starts the game and closes the panel. SkipTutorial does the same from any screen. Each of the
 * two paths guards itself with its own flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialPanel : GUIPanelBase {

	public UILabel buttonLabel;

	public List<UIWidget> screenList; 

	private int currentScreen;

	private bool tutorialSkipped = false;
	private bool gameStarted = false;

	protected override void OnActivate() {
		Debug.Log("Activated");
	}

	public override void Init() {
		Debug.Log("Starting tutorial");
		foreach (UIWidget widget in screenList) {
			widget.alpha = 0.0f;
		}
		currentScreen = 0;
		// Needs at least one screen in the list.
		screenList[currentScreen].alpha = 1.0f;
	}

	public void ContinueTutorial() {
		Debug.Log("Continue tutorial");
		// With 3 screens, continuing from index 2 gives 3 >= 3, so the game starts instead of
		// advancing.
		if (currentScreen + 1 >= screenList.Count) {
			if(!gameStarted){
				GameManager.Instance.StartGame();
				Deactivate(0.0f);
				gameStarted = true;
			}
		}
		else {
			screenList[currentScreen].alpha = 0.0f;
			currentScreen++;
			screenList[currentScreen].alpha = 1.0f;
		}
		SetButtonText();
	}

	public void SkipTutorial() {
		if(!tutorialSkipped){
			GameManager.Instance.StartGame();
			Deactivate(0.0f);
			tutorialSkipped = true;
		}
	}

	private void SetButtonText() {
		// The label reads as play on the last screen and as next elsewhere.
		if (currentScreen >= screenList.Count - 1) {
			buttonLabel.text = Language.Get("TUTORIAL_PLAY");
		}
		else {
			buttonLabel.text = Language.Get("TUTORIAL_NEXT");
		}
	}
}
