/*
 * Keeps a health bar floating over a character's head in the UI and fades it out each frame.
 * SetCharacter must be called before the first LateUpdate, which reads that character's head
 * position. Setting value recolors the bar. alpha is set from outside and drops by one per second.
 */
using UnityEngine;

public class HealthBar : OptimizedGameObject {
	UIProgressBar progressBar;
	CharacterBase character;
    [System.NonSerialized]
	public float alpha;

    public float value
    {
        get
        {
            return progressBar.value;
        }
        set
        {
            progressBar.value = value;

            // Below 0.25 is red, 0.25 up to 0.5 is yellow, and 0.5 or more is green; for example
            // 0.3 gives yellow.
            if (progressBar.value < 0.25f)
            {
                progressBar.foregroundWidget.color = Color.red;
            }
            else if (progressBar.value < 0.5f)
            {
                progressBar.foregroundWidget.color = Color.yellow;
            }
            else
            {
                progressBar.foregroundWidget.color = Color.green;
            }
        }
    }

	void Awake() {
		progressBar = GetComponent<UIProgressBar>();
	}
	
	void LateUpdate() {
		Vector2 pointViewport = GameManager.gameCamera.cachedCamera.WorldToViewportPoint(character.headTopEnd.position  + new Vector3(0, 0.25f, 0));
		// Projects the point through the game camera to viewport space and then to UI-camera
		// screen pixels. It then offsets by halfScreen and by half the bar width, so the bar sits
		// centered over the point.
		cachedTransform.localPosition = UICamera.mainCamera.camera.ViewportToScreenPoint(pointViewport) - DorveroTools.halfScreen - new Vector3(progressBar.foregroundWidget.width * 0.5f, 0);
		progressBar.foregroundWidget.alpha = progressBar.backgroundWidget.alpha = alpha;
		alpha = alpha - Time.deltaTime;
	}

	public void SetCharacter(CharacterBase character)
	{
		this.character = character;
	}
}
