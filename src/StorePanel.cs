/*
 * Declares a panel with no members beyond what GUIPanelBase provides.
 */
using UnityEngine;

public class StorePanel : GUIPanelBase {

}
