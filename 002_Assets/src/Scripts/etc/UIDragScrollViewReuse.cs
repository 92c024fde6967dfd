/*
 * Extends NGUI drag scrolling for pooled grid items. Each frame it reports, through
 * onOutsideToGrid, an item whose position along the grid's axis leaves the grid's min–max range.
 * Inside and Outside pass index changes on to callbacks.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Drag Scroll View Reuse")]
public class UIDragScrollViewReuse : UIDragScrollView
{
	[HideInInspector]
	public Transform		myTransform;
	
	[HideInInspector]
	public UIGridReuse	gridReuse;
	
	private int			itemIndex = -1;

	private Transform	panelScrollView;

	public delegate void	OnOutsideDel(int idx);
	public OnOutsideDel		onOutsideToGrid;

	public delegate void	OnInsideDel(int idx);
	public OnInsideDel		onInsideItem;
	public OnOutsideDel		onOutsideItem;
	
	public delegate bool CheckValidItemDel(int idx);
	public CheckValidItemDel checkValidItem;
	
	public bool				alwaysOn = false;

	void Awake()
	{
		myTransform = transform;
				
		panelScrollView = NGUITools.FindInParents<UIPanel>(myTransform).transform;
		// Items start inactive until the grid activates them.
		gameObject.SetActive(false);
	}
	
	public void Init()
	{
		// Resets a pooled item before reuse, so a stale index or alwaysOn flag is not carried
		// over.
		itemIndex = -1;
		alwaysOn = false;
	}

	void Update()
	{
		if (alwaysOn) return;
		// Items that are always on, or a grid that currently disallows removal, are never
		// reported.
		if (gridReuse.CanBeRemove() == false) return;
		
		// Adds the item's, grid's and panel's local positions to get a position comparable with
		// gridReuse.min and max. The item is reported again on every frame it stays outside.
		Vector3 pos = myTransform.localPosition + gridReuse.myTransform.localPosition + panelScrollView.localPosition;
		if (gridReuse.arrangement == UIGridReuse.Arrangement.Horizontal)
		{
			if (pos.x < gridReuse.min || pos.x > gridReuse.max)
			{
				if (onOutsideToGrid != null)
					onOutsideToGrid(itemIndex);
			}
		}
		else
		{
			if (pos.y < gridReuse.min || pos.y > gridReuse.max)
			{
				if (onOutsideToGrid != null)
					onOutsideToGrid(itemIndex);	
			}
		}
	}

	public void Inside(int idx)
	{
		itemIndex = idx;
		
		if (onInsideItem != null)
			onInsideItem(idx);
	}
	
	public void Outside(int idx)
	{
		if (onOutsideItem != null)
			onOutsideItem(idx);
	}
	
	public bool CheckValidItem(int idx)
	{
		if (checkValidItem != null)
			return checkValidItem(idx);
		
		// With no validator assigned, every index counts as valid.
		return true;
	}
}
