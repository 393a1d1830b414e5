/*
 * Switches the reset dialog between its confirmation prompt and its in-progress message, so that
 * only one of the two sprites is active.
 */
using UnityEngine;

public class ResetConfirmationPanel : MonoBehaviour {
    public UISprite resetConfirmationPanel;
    public UISprite resetDialogue;

    public void ShowConfirmationDialogue() {
        resetConfirmationPanel.gameObject.SetActive(true);
        resetDialogue.gameObject.SetActive(false);
    }

    public void ShowResettingDialogue() {
        resetConfirmationPanel.gameObject.SetActive(false);
        resetDialogue.gameObject.SetActive(true);
    }
}
