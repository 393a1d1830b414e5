using UnityEngine;

/// <summary>
/// HUD widget for the weapon in hand: bullets left in the clip, and whether it is reloading.
/// </summary>
public class BulletCounter : MonoBehaviour
{
	public UILabel bulletsLabel;
	public GameObject reloadingIndicator;

	public void UpdateBullets(Weapon weapon)
	{
		bulletsLabel.text = weapon.totalBullets < 0 ? weapon.bulletsInClip.ToString() : weapon.bulletsInClip + "/" + weapon.totalBullets;
		reloadingIndicator.SetActive(weapon.reloading);
	}
}
