/*
 * A panel whose Close fades it out over its default duration.
 */
using UnityEngine;

public class CreditsPanel : GUIPanelBase
{
	public void Close()
	{
		Deactivate();
	}
}
