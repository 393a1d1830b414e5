// Stand-in for the UniWebView plug-in (a native web view over the game). Nothing is shown: Show and Hide
// print the page and insets and record whether the view is up.
using System;
using UnityEngine;

public class UniWebView : MonoBehaviour
{
	public UniWebViewEdgeInsets insets = new UniWebViewEdgeInsets(0, 0, 0, 0);
	public string url;
	public bool shown;

	public void Show()
	{
		this.shown = true;
		Debug.Log("UniWebView.Show " + this.url + " insets " + this.insets);
	}

	public void Hide()
	{
		this.shown = false;
		Debug.Log("UniWebView.Hide " + this.url);
	}
}

[Serializable]
public class UniWebViewEdgeInsets
{
	public int top, left, bottom, right;

	public UniWebViewEdgeInsets(int top, int left, int bottom, int right)
	{
		this.top = top;
		this.left = left;
		this.bottom = bottom;
		this.right = right;
	}

	public override string ToString()
	{
		return "(top " + this.top + ", left " + this.left + ", bottom " + this.bottom + ", right " + this.right + ")";
	}
}

public static class UniWebViewHelper
{
	/// <summary>Not on iOS here.</summary>
	public static bool RunningOnRetinaIOS()
	{
		return false;
	}
}
