/*
 * Fills the room buttons for the mission stored in PlayerPrefs under "Mission", at five levels per
 * mission, and totals the stars and high scores of reached levels.
 */
using UnityEngine;


public class LevelSelectPanel : LevelSelectorPanelBase
{
	public int unlockedLevels;

	//Directly referenced object
	public UILabel missionScoreLabel;
	public UILabel missionStarLabel;

	protected override void UpdatePanelInfo ()
	{
		int levelsReached = UserDataManager.Instance.gameProgress.levelProgress.Count;


		int totalStars = 0;
		int totalHighScore = 0;


		int mission = PlayerPrefs.GetInt("Mission", 0);
		for (int i = 0; i < buttons.Count; ++i) {
			// A button maps to level mission*5+i; for example, mission 2, button 3 is level 13.
			// The level is reached if its index is below the count of saved progress entries.
			// Otherwise, the OverrideLocks key unlocks it with zero stars if the level exists; if
			// not, the button is locked.
			if(i + mission * 5 < levelsReached){
				LevelProgress progress = UserDataManager.Instance.gameProgress.levelProgress[mission * 5 + i];
				buttons[i].GetComponent<LevelButton>().SetInfo(mission * 5 + i, progress.starsCollected, true); 
				
				totalStars += progress.starsCollected;
				totalHighScore += progress.highScore;
				
			}else if(PlayerPrefs.HasKey("OverrideLocks") && mission * 5 + i < UserDataManager.Instance.totalAvailableLevels){
				buttons[i].GetComponent<LevelButton>().SetInfo(mission * 5 + i, 0, true); 
			}else{
				buttons[i].GetComponent<LevelButton>().SetInfo(mission * 5 + i, 0, false); 
			}
		}
		
		missionScoreLabel.text = totalHighScore.ToString();
		// The maximum is three stars per button.
		missionStarLabel.text = string.Format("{0}/{1}", totalStars, 3*maxButtons);
	}
}
