/*
 * Recycles a fixed pool of item objects across a scrolling NGUI grid, so only slots near the
 * visible window hold live objects. Init sizes that window from the panel and fills the pool. Each
 * frame, Update turns the panel offset into slot indices and calls AddItem for every slot inside
 * the min..max band. AddItem takes an object from the pool and places it at its slot. DelItem
 * returns an object to the pool, and items call it through OnOutsideItem. itemList is the sparse
 * index-to-object map that all of these share.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIGridReuse : UIGrid
{
	[HideInInspector]
	public Transform myTransform;
	Transform panelTransform;
	[HideInInspector]
	public Vector3 panelPos;

	/// <summary>
	/// Band along the scroll axis outside which Update adds no item; Init centres it on zero,
	/// spanning viewItemCount plus viewItemExtra cells.
	/// </summary>
	public float min;
	public float max;

	public GameObject itemPrefab;
	int					initItemCount;

	/// <summary>
	/// Slot index to live item; empty slots hold null, and nothing in this class shortens the list.
	/// </summary>
	public List<UIDragScrollViewReuse> itemList = new List<UIDragScrollViewReuse>();
	Queue<UIDragScrollViewReuse> itemUnused = new Queue<UIDragScrollViewReuse>();

	[HideInInspector]
	public bool bForceUpdate = false;

	public bool isAlwaysOnFirstLast = false;

	UIScrollView scrollView;
	int viewItemCount;
	int gridStartIndex;
	int curViewItemCount;
	int viewItemExtra = 4;

	#region Define
	public delegate bool OnCheckValidItem(int idx);
	public OnCheckValidItem onCheckValidItem;

	public delegate void OnInsideDel(int idx);
	public OnInsideDel onInsideGrid;

	public delegate void OnOutsideDel(int idx);
	public OnOutsideDel onOutsideGrid;

	#endregion

	/// <summary>
	/// Example, vertical: a 500-high view with cellHeight 100 gives viewItemCount 6, min -500, max
	/// 500 and a pool of 6*2+4 = 16 items (18 with isAlwaysOnFirstLast).
	/// </summary>
	protected override void Init()
	{
		base.Init();

		myTransform = transform;
		panelTransform = mPanel.transform;

		scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
		scrollView.disableDragIfFits = false;

		sorting = Sorting.None;
		Vector2 panelViewSize = mPanel.GetViewSize();
		
		if(arrangement == Arrangement.Horizontal)
		{
			viewItemCount = Mathf.FloorToInt(panelViewSize.x / cellWidth) + 1;
			gridStartIndex = Mathf.FloorToInt(myTransform.localPosition.x / cellWidth);

			min = -((cellWidth) * (viewItemCount + viewItemExtra) * 0.5f);
			max =   (cellWidth) * (viewItemCount + viewItemExtra) * 0.5f;
		}
		else
		{
			viewItemCount = Mathf.FloorToInt(panelViewSize.y / cellHeight) + 1;
			gridStartIndex = Mathf.FloorToInt(myTransform.localPosition.y / cellHeight);

			min = -((cellHeight) * (viewItemCount + viewItemExtra) * 0.5f);
			max =   (cellHeight) * (viewItemCount + viewItemExtra) * 0.5f;
		}

		initItemCount = viewItemCount * 2;

		if(isAlwaysOnFirstLast)
			initItemCount += 2;

		for(int i=0; i<initItemCount + viewItemExtra; i++)
		{
			GameObject o = NGUITools.AddChild(panelTransform.gameObject, itemPrefab);
			o.SetActive(true);
			UIDragScrollViewReuse scroll = o.GetComponent<UIDragScrollViewReuse>();
			scroll.gridReuse = this;

			scroll.onOutsideToGrid = OnOutsideItem;
			itemUnused.Enqueue(scroll);
		}
	}

	protected override void Start ()
	{
		base.Start ();

		// Set after base.Start so Update keeps running every frame.
		enabled = true;
	}

	protected override void Update()
	{
		panelPos = panelTransform.localPosition + transform.localPosition;
		
		// Example, vertical, cellHeight 100, panelPos.y 350: gridIndex is 3; slot 8 lies at
		// -800+350 = -450 and is added, while slot 9 at -550 is below min and skipped.
		int gridIndex = 0;
		if(arrangement == Arrangement.Horizontal)
		{
			gridIndex = Mathf.FloorToInt(panelPos.x / cellWidth);
		}
		else
		{
			gridIndex = Mathf.FloorToInt(panelPos.y / cellHeight);
		}

		int maxIdx = viewItemCount + (viewItemExtra + 1) * 2;
		for(int i=gridStartIndex-viewItemExtra; i<maxIdx; i++)
		{
			int idx = i+Mathf.Abs(gridIndex);
			if(arrangement == Arrangement.Horizontal)
			{
				Vector3 pos = Vector3.right*(idx)*cellWidth + panelPos; 
				if(pos.x < min || pos.x > max)
					continue;
			}
			else
			{
				Vector3 pos = Vector3.down*(idx)*cellHeight + panelPos;
				if(pos.y < min || pos.y > max)
					continue;
			}

			AddItem(idx, bForceUpdate);
		}

		if(mReposition)
			Reposition();

		if(bForceUpdate)
			bForceUpdate = false;
	}

	/// <summary>
	/// -1 means unbounded; AddItem treats any positive value as the slot count.
	/// </summary>
	int maxItemCount = -1;
	public void SetMaxItemCount(int count)
	{
		maxItemCount = count;

		// Asks for the last index so itemList grows to full length at once.
		AddItem(maxItemCount-1, false);
	}

	public void AddItem(int idx, bool bForce)
	{
		if(idx < 0 || (maxItemCount > 0 && idx > maxItemCount))
			return;

		if(idx > itemList.Count-1)
		{
			for(int i=itemList.Count ; i<= idx ; i++)
			{
				if(maxItemCount < 0 || (maxItemCount > 0 && idx < maxItemCount))
					itemList.Add(null);
			}
		}

		if(itemUnused.Count < 1 || idx > itemList.Count-1)
			return;

		if(itemList[idx] != null && !bForce)
			return;

		if(onCheckValidItem != null)
		{
			if(!onCheckValidItem(idx))
				return;
		}

		// Only the queue head is checked, and it is the item dequeued below.
		if(!itemUnused.Peek().CheckValidItem(idx))
			return;

		DelItem(idx);		// 강제 갱신: 그 자리의 항목은 돌려놓고 새로 채운다

		UIDragScrollViewReuse obj = itemUnused.Dequeue();
		obj.Init();
		obj.gameObject.SetActive(true);

		obj.myTransform.parent = transform;
		if(arrangement == Arrangement.Horizontal)
			obj.myTransform.localPosition = Vector3.right * (idx)*cellWidth;
		else
			obj.myTransform.localPosition = Vector3.down * (idx)*cellHeight;

		itemList[idx] = obj;

		if(isAlwaysOnFirstLast && maxItemCount > 0)
		{
			if(idx == 0 || idx == maxItemCount-1)
				itemList[idx].alwaysOn = true;
		}

		obj.Inside(idx);

		if(onInsideGrid != null)
			onInsideGrid(idx);

		curViewItemCount++;		
	}

	/// <summary>
	/// Reparents the item to the panel, hides it, runs both outside callbacks, then queues it at
	/// the pool's tail and empties its slot.
	/// </summary>
	void DelItem(int idx)
	{
		if(idx < 0 || idx > itemList.Count-1 || itemList[idx] == null)
			return;

		// Panel (It's reuse list which children are reuse itself)
		itemList[idx].myTransform.parent = panelTransform;

		// Disable 
		itemList[idx].gameObject.SetActive(false);
		itemList[idx].Outside(idx);

		if(onOutsideGrid != null)
			onOutsideGrid(idx);

		itemUnused.Enqueue(itemList[idx]);
		itemList[idx] = null;

		curViewItemCount--;
	}

	void OnOutsideItem(int idx)
	{
		DelItem(idx);
	}

	/// <summary>
	/// Empties slots from idx onward but keeps the list length, so Update refills those inside the
	/// band later.
	/// </summary>
	public void DeleteUpdate(int idx)
	{
		for(int i=idx ; i<itemList.Count ; i++)
		{
			DelItem(i);
		}
	}

	/// <summary>
	/// True once at least viewItemCount+1 items are live, e.g. 7 when viewItemCount is 6.
	/// </summary>
	public bool CanBeRemove()
	{
		if(curViewItemCount < viewItemCount+1)
			return false;
		return true;
	}

	[ContextMenu("Execute")]
	public override void Reposition ()
	{
		if (Application.isPlaying)
		{
			if (!mInitDone && NGUITools.GetActive(this))
			{
				mReposition = true;
				return;
			}
		}

		if (!mInitDone) Init();

		mReposition = false;

		Transform myTrans = transform;
		int x = 0;
		int y = 0;

		for (int i = 0, imax = itemList.Count; i < imax; ++i)
		{
			UIDragScrollViewReuse item = itemList[i];

			if (item == null || (!NGUITools.GetActive(item.myTransform.gameObject) && hideInactive)) continue;
			float depth = item.myTransform.localPosition.z;
			Vector3 pos = (arrangement == Arrangement.Horizontal) ?
				new Vector3(cellWidth * x, -cellHeight * y, depth):
				new Vector3(cellWidth * y, -cellHeight * x, depth);

			if (animateSmoothly && Application.isPlaying)
			{
				SpringPosition.Begin(item.gameObject, pos, 15f);
			}
			else item.myTransform.localPosition = pos;

			// A maxPerLine of zero never wraps.
			if(++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}

		if (keepWithinPanel && mPanel != null)
			mPanel.ConstrainTargetToBounds(myTrans, true);
		
		if (onReposition != null)
			onReposition();
	}
}
