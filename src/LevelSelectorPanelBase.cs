/*
 * Lays out level buttons in pages of a horizontal scroll view, with one page dot per page. Each
 * page is a UIGrid placed one screen width apart. Init wires the centering callback and builds
 * every button once, and subclasses read the buttons list to fill in their data.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LevelSelectorPanelBase:GUIPanelBase 
{
	public UIPanel scrollViewPanel;
	public GameObject pageDotsParentGO;
	public GameObject levelButtonPrefab;
	public GameObject pageDotPrefab;

    /// <summary>
    /// The cell width applied to every page's UIGrid.
    /// </summary>
    public int cellWIdth = 200;
	public int maxButtons = 1;
	public int maxButtonsPerLine = 1;
	public int maxLine = 1;
	
	
	private List<UIToggle> pageDots = new List<UIToggle>();
	private List<GameObject>  buttonGrids = new List<GameObject>();
	[NonSerialized]
	public List<GameObject> buttons = new List<GameObject>();



	public override void Init ()
	{
		scrollViewPanel.GetComponent<UICenterOnChild>().onCenter = CenteringStarted;
		CreateButtons ();
	}

	private void CenteringFinished ()
	{
		int gridCenterIndex = buttonGrids.IndexOf (scrollViewPanel.GetComponent<UICenterOnChild>().centeredObject);
		pageDots[gridCenterIndex].value = true;
	}
	/// <summary>
	/// The centered object must be one of buttonGrids; IndexOf returns -1 otherwise, and indexing
	/// pageDots with it throws.
	/// </summary>
	private void CenteringStarted (GameObject centeredObject)
	{
		int gridCenterIndex = buttonGrids.IndexOf (scrollViewPanel.GetComponent<UICenterOnChild>().centeredObject);
		pageDots[gridCenterIndex].value = true;
	}
	
	private GameObject CreateButtonGrid (int gridIndex)
	{
		// The name is zero-padded; for example, grid 3 becomes "Button Grid 03".
		GameObject grid = new GameObject (string.Format ("Button Grid {0:00}", gridIndex));
		buttonGrids.Add (grid);
		
		UIGrid uiGrid = grid.AddComponent<UIGrid> ();
		uiGrid.cellWidth = cellWIdth;
		uiGrid.maxPerLine = maxButtonsPerLine;
		uiGrid.pivot = UIWidget.Pivot.Center;
		
		grid.transform.parent = scrollViewPanel.cachedTransform;
		grid.transform.localScale = Vector3.one;
		// Each page sits one screen width to the right of the previous one; on a 1024-pixel
		// screen, page 2 is at local x 2048.
		grid.transform.localPosition = new Vector3 (gridIndex * Screen.width, 0f, 0f);
		grid.layer = scrollViewPanel.gameObject.layer;
		
		return grid;
	}
	
	private GameObject CreatePageDot (int pageDotindex)
	{
		GameObject pageDot = NGUITools.AddChild (pageDotsParentGO, pageDotPrefab);
		pageDot.name = string.Format ("Page Dot {0:00}", pageDotindex);
		pageDot.transform.localScale = Vector3.one;
		pageDots.Add (pageDot.GetComponent<UIToggle>());
		
		return pageDot;
	}
	
	/// <summary>
	/// Example: with maxButtons 20, maxButtonsPerLine 5 and maxLine 2, each page holds 10 buttons.
	/// A second page starts after the tenth button, and none starts after the twentieth, because
	/// the createdButtons check prevents an empty trailing page.
	/// </summary>
	private void CreateButtons ()
	{
		int createdButtons = 0;
		int createdButtonsPerGrid = 0;
		int gridIndex = 0;
		
		GameObject buttonGrid = CreateButtonGrid (gridIndex);
		GameObject pageDot = CreatePageDot (gridIndex);
		// The first dot starts selected, matching the first page shown.
		pageDot.GetComponent<UIToggle>().value = true;
		
		gridIndex += 1;
		
		while (createdButtons < maxButtons)
		{
			GameObject levelButton = NGUITools.AddChild (buttonGrid, levelButtonPrefab);
			levelButton.transform.localScale = Vector3.one;

			buttons.Add(levelButton);
			
			createdButtonsPerGrid += 1;
			createdButtons += 1;
			
			if (createdButtonsPerGrid == maxButtonsPerLine * maxLine && createdButtons < maxButtons)
			{
				buttonGrid = CreateButtonGrid (gridIndex);
				pageDot = CreatePageDot (gridIndex);
				
				gridIndex += 1;
				createdButtonsPerGrid = 0;
			}
		}
		
		// With a single page, the dots are hidden.
		if (buttonGrids.Count < 2)
		{
			pageDotsParentGO.SetActive(false);
		}
	}
}
