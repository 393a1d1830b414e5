/*
 * One mission tile. SetInfo shows its image, numbered title, medals out of 15, high score, lock
 * and dimming. Clicking an unlocked tile stores its index in PlayerPrefs under "Mission" and opens
 * room select; showingRooms blocks repeat clicks until the object is enabled again.
 */
using UnityEngine;

public class MissionButton : MonoBehaviour 
{
    public const int MAX_MEDALS_PER_MISSION = 15;
    
    public UISprite mainSprite;
    public UILabel levelNumberLabel;
    public UISprite lockSprite;
    public UILabel medalsLabel;
    public UILabel highScoreLabel;
	public UISprite dimmerSprite;
	public UITexture missionImageTexture;
	
	private int index;
    private bool unlocked;

	private bool showingRooms;

	void OnEnable ()
	{
		showingRooms = false;
	}

	public void SetInfo (Texture missionTexture, int index, int medals, int highScore, bool unlocked)
	{
        this.index = index;
        this.unlocked = unlocked;

        missionImageTexture.mainTexture = missionTexture;
        
        // The index is zero-based, so the title shows index+1; mission 0 is titled as mission 1.
        levelNumberLabel.text = string.Format(Language.Get("MISSION_BUTTON_TITLE"), index + 1);

        // Names the object with a two-digit index; for example, index 3 becomes "03".
        name = string.Format("{0:00}", index);
        lockSprite.gameObject.SetActive(!unlocked);

        medalsLabel.text = medals.ToString() + "/" + MAX_MEDALS_PER_MISSION.ToString();
        highScoreLabel.text = highScore.ToString();

		// Locked tiles get a half-transparent black overlay; unlocked tiles get a fully clear one.
		dimmerSprite.color = this.unlocked ? Color.clear : new Color(0f, 0f, 0f, 0.5f);
	}

	void OnClick ()
	{
        if (unlocked == true && !showingRooms)
		{
			PlayerPrefs.SetInt("Mission", index);
			GUIManager.Instance.ShowRoomSelect ();
			showingRooms = true;
		}
	}
}
