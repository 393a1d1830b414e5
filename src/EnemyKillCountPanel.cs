using UnityEngine;

/// <summary>
/// HUD widget of the kill objective: how many kills are still needed.
/// </summary>
public class EnemyKillCountPanel : MonoBehaviour
{
	public UILabel killCountLabel;

	public void UpdateKillCount(int remainingKills)
	{
		killCountLabel.text = remainingKills.ToString();
	}
}
