/*
 * Wraps a UniWebView object. The view is shown and hidden by message as the panel activates and
 * deactivates. Its top and bottom insets are sized as fractions of the screen height. Close
 * returns to the main menu.
 */
using UnityEngine;

public class WEBViewPanel : GUIPanelBase {

    public GameObject uniWebView;
    public float screenPercentageTop;
    public float screenPercentageBottom;
    private int uiFactor;

    public override void Init() {
        // The factor set here is read by UpdatePanelInfo, so Init must run first.
        uiFactor = UniWebViewHelper.RunningOnRetinaIOS() ? 2 : 1;
    }
    /// <summary>
    /// Updates the web view insets.
    /// </summary>
    protected override void UpdatePanelInfo() {
        // Example: height 2048, top fraction 0.1 and retina factor 2 give (int)(204.8 / 2) = 102
        // for the top inset.
        uniWebView.GetComponent<UniWebView>().insets = new UniWebViewEdgeInsets( (int)(Screen.height * screenPercentageTop / uiFactor), 0, (int)(Screen.height * screenPercentageBottom / uiFactor), 0 );
    }
    
    /// <summary>
    /// Called on activate.
    /// </summary>
    protected override void OnActivate() {
        // Messages are sent by method name, so the view component must have Show and Hide methods.
        uniWebView.SendMessage("Show");
    }
    
    /// <summary>
    /// Called on deactivate.
    /// </summary>
    protected override void OnDeactivate() {
        uniWebView.SendMessage("Hide");
    }

    // Event Handling
    public void Close() {
        GUIManager.Instance.ShowMainMenu();
    }
}
