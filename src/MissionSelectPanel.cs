/*
 * Fills each mission button from the score totals of its five levels and shows the summed score
 * and medals across all missions.
 */
using UnityEngine;
using System.Collections.Generic;


public class MissionSelectPanel:LevelSelectorPanelBase
{
	public UILabel totalScoreLabel;
	public UILabel totalStarsLabel;
    public List<Texture> textureList;
	
	protected override void UpdatePanelInfo ()
	{
		float totalScore = 0;
		float totalStars = 0;
		for(int i =0 ; i < buttons.Count; i++){
            // Covers levels i*5 up to i*5+5; entry 0 is used as the score and entry 1 as the medal
            // count.
            List<int> scores = UserDataManager.Instance.GetScoreValues(i * 5, i * 5 + 5);

            // With OverrideLocks set, a mission is unlocked if its first level exists, shows zeros
            // and adds nothing to the totals. Otherwise, mission 1 (levels 5 to 9) unlocks once
            // GetLevelCount exceeds 5.
            if (PlayerPrefs.HasKey("OverrideLocks"))
            {
                buttons[i].GetComponent<MissionButton>().SetInfo(textureList[i], i, 0, 0, (i * 5 < UserDataManager.Instance.totalAvailableLevels));
            }
            else
            {
                buttons[i].GetComponent<MissionButton>().SetInfo(textureList[i], i, scores[1], scores[0], (i * 5 < UserDataManager.Instance.GetLevelCount()));

                totalScore += scores[0];
                totalStars += scores[1];
            }
		}
		
		totalScoreLabel.text = totalScore.ToString ();
		// The maximum is 15 medals per button; textureList must hold at least as many entries as
		// there are buttons.
		totalStarsLabel.text = string.Format("{0}/{1}",totalStars.ToString(), (MissionButton.MAX_MEDALS_PER_MISSION * buttons.Count).ToString());
	}
}
