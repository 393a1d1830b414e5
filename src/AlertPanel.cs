using UnityEngine;

/// <summary>
/// A message box whose texts are given as localization keys; its button closes it.
/// </summary>
public class AlertPanel : GUIPanelBase
{
	public UILabel titleLabel;
	public UILabel messageLabel;
	public UILabel buttonLabel;

	public void SetStringKeys(string titleKey, string messageKey, string buttonKey)
	{
		titleLabel.text = Language.Get(titleKey);
		messageLabel.text = Language.Get(messageKey);
		buttonLabel.text = Language.Get(buttonKey);
	}

	public void Close()
	{
		Deactivate(0f);
	}
}
