/*
 * A power-up icon with a countdown. AddToGrid moves it into a UIGrid and starts timing, and each
 * frame its foreground fill shrinks from 1 toward 0. When time runs out it returns to its former
 * parent and deactivates itself. SetDuration restarts the countdown without re-parenting.
 */
using UnityEngine;

public class PowerUpHUD : MonoBehaviour {
	public UISprite foreground;
	public UISprite background;

    private Transform powerUpContainerTransform;

    private float duration;
    private float remainingDuration;
    private bool active;
    private UIGrid gridReference;

    void Update() {
        if (active) {
            remainingDuration -= Time.deltaTime;
            // Fill is the remaining fraction; with duration 10 and 2.5 seconds left the fill is
            // 0.25.
            UpdatePowerup(remainingDuration / duration);
            if (remainingDuration <= 0) {
                RemoveFromGrid(gridReference);
            }
        }
    }

    public void AddToGrid(UIGrid grid, float duration) {
        // The previous parent is kept so RemoveFromGrid can put the icon back there.
        powerUpContainerTransform = this.transform.parent;
        this.transform.parent = grid.transform;
        
        this.duration = duration;
        this.remainingDuration = duration;
        this.active = true;

        this.gridReference = grid;

        // Flags the grid to lay its children out again now that this icon has joined it.
        grid.repositionNow = true;
    }

    public void UpdatePowerup(float durationProgress) {
        foreground.fillAmount = durationProgress;
    }

    public void RemoveFromGrid(UIGrid grid) {
        this.transform.parent = powerUpContainerTransform;

        // Uses the grid stored by AddToGrid, not the grid argument.
        gridReference.repositionNow = true;
        // Deactivating stops Update; PowerupSectionPanel reads activeInHierarchy to tell a running
        // icon from an idle one.
        this.gameObject.SetActive(false);
    }

    public void SetDuration(float newDuration) {
        duration = newDuration;
        remainingDuration = newDuration;
    }
}
