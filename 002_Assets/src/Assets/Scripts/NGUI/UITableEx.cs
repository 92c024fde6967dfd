/*
 * Lays out this object's child transforms in a grid whose cells are sized from the children's
 * widget bounds. Reposition rebuilds the child list and runs the layout. It then keeps the content
 * inside a parent scroll view or panel, if keepWithinPanel found one at Start. _columns above zero
 * fills along x and wraps after that many items, _rows above zero fills along y first, and with
 * both zero all children form one line along x.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Table")]
[ExecuteInEditMode]
public class UITableEx : UIWidgetContainer
{
	public bool hideInactive = true;
	public Vector2 padding = Vector2.zero;
	public int _columns;
	public int _rows;
	public Direction direction;
	public bool sorted;
	public bool keepWithinPanel;
	public bool repositionNow;
	public OnReposition onReposition;
	
	private List<Transform> mChildren = new List<Transform>();
	UIPanel mPanel;
	UIScrollView mDrag;
	bool mStarted;

	public enum Direction
	{
		Down,
		Up,
		RightDown,
		RightUp,
		LeftDown,
		LeftUp,
	};

	public delegate void OnReposition ();

	static public int SortByName (Transform a, Transform b)
	{
		return string.Compare(a.gameObject.name, b.gameObject.name);
	}

	/// <summary>
	/// A cached list of children, rebuilt only while it is empty. Inactive children are left out
	/// when hideInactive is set, and the list is sorted by object name when sorted is set.
	/// </summary>
	public List<Transform> children
	{
		get
		{
			if (mChildren.Count == 0)
			{
				Transform myTrans = transform;
				mChildren.Clear();
				for (int i = 0; i < myTrans.childCount; ++i)
				{
					Transform t = myTrans.GetChild(i);
					if (t && t.gameObject)
					{
						if (!hideInactive || NGUITools.GetActive(t.gameObject))
						{
							mChildren.Add(t);
						}
					}
				}

				if (sorted)
				{
					// Uses plain string order, so numbers sort correctly only when zero-padded:
					// "Item 0000009" comes before "Item 0000010", but "Item 10" comes before "Item
					// 9".
					mChildren.Sort(UITableEx.SortByName);
				}
			}
			return mChildren;
		}
	}

	void RepositionVariableSize(List<Transform> children)
	{
		float width = 0f;
		float height = 0f;
		int cols = 0;
		int rows = 0;

		// Sets the grid size. With _columns 3 and 7 children, cols is 7/3+1 = 3 and rows is 3, so
		// the indices stay inside the arrays even when the last line is only partly filled.
		if (_columns > 0)
		{
			cols = children.Count / _columns + 1;
			rows = _columns;
		}
		else if (_rows > 0)
		{
			cols = children.Count / _rows + 1;
			rows = _rows;
		}
		else
		{
			cols = 1;
			rows = children.Count;
		}

		Bounds[,] bounds = (_columns > 0 || (_columns == 0 && _rows == 0))
						 ? new Bounds[cols, rows] : new Bounds[rows, cols];

		Bounds[] maxX;
		Bounds[] maxY;
		if (_columns > 0 || (_columns == 0 && _rows == 0))
		{
			maxX = new Bounds[rows];
			maxY = new Bounds[cols];
		}
		else
		{
			maxX = new Bounds[cols];
			maxY = new Bounds[rows];
		}

		int tX, tY;
		tX = tY = 0;
		// The first pass fills maxX with the scaled bounds of every child at the same tX index,
		// and maxY with those at the same tY index, so each line is sized by its largest member.
		for (int i = 0, imax = children.Count; i < imax; ++i)
		{
			Transform t = children[i];
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t);
			Vector3 scale = t.localScale;
			b.min = Vector3.Scale(b.min, scale);
			b.max = Vector3.Scale(b.max, scale);
			maxX[tX].Encapsulate(b);
			maxY[tY].Encapsulate(b);

			if (_columns > 0 || (_columns == 0 && _rows == 0))
			{
				if (++tX >= _columns && _columns > 0)
				{
					tX = 0;
					++tY;
				}
			}
			else
			{
				if (++tY >= _rows && _rows > 0)
				{
					tY = 0;
					++tX;
				}
			}
		}

		tX = tY = 0;
		// In the second pass, width and height hold the running offset of the next cell, advanced
		// by the size gathered in the first pass plus padding.
		for (int i = 0, imax = children.Count; i < imax; ++i)
		{
			Transform t = children[i];
			Bounds b = bounds[tY, tX];
			Bounds maxRow = maxX[tX];
			Bounds maxCol = maxY[tY];

			Vector3 pos = t.localPosition;

			if (direction == Direction.Down || direction == Direction.RightDown || direction == Direction.LeftDown)
			{
				pos.x = width + b.extents.x - b.center.x;
				pos.y = -height - b.extents.y - b.center.y;

				float offsetY = (b.max.y - b.min.y - maxCol.max.y + maxCol.min.y) * 0.5f - padding.y;

				if (direction == Direction.LeftDown)
				{
					pos.y -= offsetY;

					pos.x = -width - b.extents.x - b.center.x;
					pos.x -= b.min.x - maxRow.min.x + padding.x;
				}
				else
				{
					pos.y += offsetY;

					pos.x += b.min.x - maxRow.min.x + padding.x;
				}
			}
			else if (direction == Direction.Up || direction == Direction.RightUp || direction == Direction.LeftUp)
			{
				pos.x = width + b.extents.x - b.center.x;
				pos.y = height + b.extents.y - b.center.y;

				float offsetY = (b.max.y - b.min.y - maxCol.max.y + maxCol.min.y) * 0.5f - padding.y;

				if (direction == Direction.LeftUp)
				{
					pos.y -= offsetY;

					pos.x = -width - b.extents.x - b.center.x;
					pos.x -= b.min.x - maxRow.min.x + padding.x;
				}
				else
				{
					pos.y += offsetY;

					pos.x += b.min.x - maxRow.min.x + padding.x;
				}
			}

			if (_columns > 0 || (_columns == 0 && _rows == 0))
			{
				width += (maxRow.max.x - maxRow.min.x) + padding.x * 2f;
			}
			else
			{
				height += (maxRow.max.y - maxRow.min.y) + padding.y * 2f;
			}

			t.localPosition = pos;

			// On a wrap, the x offset restarts at zero and height grows by the tallest cell of the
			// finished line plus padding.
			if (_columns > 0 || (_columns == 0 && _rows == 0))
			{
				if (++tX >= _columns && _columns > 0)
				{
					tX = 0;
					++tY;
					width = 0f;
					height += (maxCol.size.y + padding.y * 2f);
				}
			}
			else
			{
				if (++tY >= _rows && _rows > 0)
				{
					tY = 0;
					++tX;
					height = 0f;
					width += (maxCol.size.x + padding.y);
				}
			}
		}
	}

	public void Reposition ()
	{
		// Before Start the layout is only flagged, and LateUpdate runs it once Start has set
		// mStarted.
		if (!mStarted)
		{
			repositionNow = true;
			return;
		}

		Transform myTrans = transform;
		// Clearing the cache forces children to rebuild, so added, removed or reactivated children
		// are picked up.
		mChildren.Clear();
		List<Transform> ch = children;
		if (ch.Count > 0) RepositionVariableSize(ch);

		if (mDrag != null)
		{
			mDrag.UpdateScrollbars(true);
			mDrag.RestrictWithinBounds(true);
		}
		else if (mPanel != null)
		{
			mPanel.ConstrainTargetToBounds(myTrans, true);
		}

		if (onReposition != null)
		{
			onReposition();
		}
	}

	void Start ()
	{
		mStarted = true;

		if (keepWithinPanel)
		{
			mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
			mDrag = NGUITools.FindInParents<UIScrollView>(gameObject);
		}
		Reposition();
	}

	void LateUpdate ()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}
}
