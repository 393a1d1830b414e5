/*
 * Shows a HUD icon for each buff-added event received while this component is enabled. The buffed
 * stat picks one of four icon objects. An icon that is already active only has its countdown reset
 * to the new duration. An inactive icon is switched on and added to the grid with that duration.
 */
using UnityEngine;

public class PowerupSectionPanel : MonoBehaviour {
    public UIGrid grid;
    public GameObject movementSpeedPowerup;
    public GameObject doubleDamagePowerup;
    public GameObject rateOfFirePowerup;
    public GameObject bulletSpeedPowerup;
    public bool addPowerup = false;
    
    void OnEnable() {
        // Paired with the removal in OnDisable, so events arrive only while this panel is enabled.
        EventManager<CharacterBase.BuffableStats, float>.AddListener(GAME_EVENTS.INTERFACE_BUFF_ADDED, OnBuffActivated);
    }

    void OnDisable() {
        EventManager<CharacterBase.BuffableStats, float>.RemoveListener(GAME_EVENTS.INTERFACE_BUFF_ADDED, OnBuffActivated);
    }

    void OnBuffActivated(CharacterBase.BuffableStats stat, float duration) {
        Debug.Log("Buff activated: " + stat.ToString());
        GameObject powerupObject = GetPowerupObject(stat);
        // An active icon is already counting down in the grid, so only its timer is reset rather
        // than adding it again.
        if (powerupObject.activeInHierarchy) {
            powerupObject.GetComponent<PowerUpHUD>().SetDuration(duration);
        }
        else {
            powerupObject.SetActive(true);
            powerupObject.GetComponent<PowerUpHUD>().AddToGrid(grid, duration);
        }
    }

    GameObject GetPowerupObject(CharacterBase.BuffableStats stat) {
        Debug.Log("Stat: " + stat.ToString());
        switch(stat) {
            case CharacterBase.BuffableStats.WEAPON_DAMAGE:
                return doubleDamagePowerup;
            case CharacterBase.BuffableStats.RATE_OF_FIRE:
                return rateOfFirePowerup;
            case CharacterBase.BuffableStats.MOVEMENT_SPEED:
                return movementSpeedPowerup;
            case CharacterBase.BuffableStats.BULLET_SPEED:
                return bulletSpeedPowerup;
        }

        // Stats other than these four give null.
        return null;
    }
}
