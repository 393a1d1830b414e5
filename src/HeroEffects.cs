using UnityEngine;

/// <summary>
/// Shows the hero's pickup effects: a short flash for health, and the speed and double damage effects
/// for as long as those power-ups last.
/// </summary>
public class HeroEffects : MonoBehaviour
{
	public GameObject healthEffect;
	public GameObject speedPowerupEffect;
	public GameObject doubleDamageEffect;
	public float healthEffectSeconds = 1f;

	public void ActivateHealthEffects()
	{
		healthEffect.SetActive(true);
		CancelInvoke("DeactivateHealthEffects");
		Invoke("DeactivateHealthEffects", healthEffectSeconds);
	}

	public void DeactivateHealthEffects()
	{
		healthEffect.SetActive(false);
	}

	public void ActivateSpeedPowerupEffects()
	{
		speedPowerupEffect.SetActive(true);
	}

	public void DeactivateSpeedPowerupEffects()
	{
		speedPowerupEffect.SetActive(false);
	}

	public void ActivateDoubleDamageEffects()
	{
		doubleDamageEffect.SetActive(true);
	}

	public void DeactivateDoubleDamageEffects()
	{
		doubleDamageEffect.SetActive(false);
	}
}
