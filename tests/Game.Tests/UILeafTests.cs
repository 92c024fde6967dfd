using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Small UI parts other screens use: stretch helpers (3:46), the reusable scroll list (3:47).
public class UILeafTests : GameTest
{
	[Fact]
	public void SpriteStretchScalesForTallScreens()
	{
		var sprite = new GameObject("Bg").AddComponent<UISprite>();
		sprite.gameObject.AddComponent<SpriteStretch>();
		Screen.width = 960; Screen.height = 720;
		EngineLoop.Frame();
		Assert.Equal(new Vector3(4f / 3f, 4f / 3f, 1f), sprite.transform.localScale);
		sprite.GetComponent<SpriteStretch>().bFixAspectRatio = false;
		Screen.width = 1280;
		EngineLoop.Frame();
		Assert.Equal(Vector3.one, sprite.transform.localScale);
	}

	[Fact]
	public void ReuseGridFillsTheViewAndRecyclesItemsScrolledOut()
	{
		var panel = new GameObject("Panel");
		panel.AddComponent<UIPanel>();
		panel.AddComponent<UIScrollView>();
		GameObject prefab = Views.Parse(new[] { "Item ! | UIDragScrollViewReuse" }, "Item");
		var grid = new GameObject("Grid").AddComponent<UIGridReuse>();
		grid.transform.parent = panel.transform;
		grid.arrangement = UIGrid.Arrangement.Vertical;
		grid.cellHeight = 100f;
		grid.itemPrefab = prefab;
		var inside = new List<int>();
		var outside = new List<int>();
		grid.onInsideGrid = inside.Add;
		grid.onOutsideGrid = outside.Add;
		grid.SetMaxItemCount(50);
		EngineLoop.Frames(3);
		Assert.Contains(0, inside);
		Assert.DoesNotContain(49, inside);
		panel.transform.localPosition = new Vector3(0f, 2000f, 0f);
		EngineLoop.Frames(3);
		Assert.Contains(0, outside);
		Assert.Contains(20, inside);
	}
}
