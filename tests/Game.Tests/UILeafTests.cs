/*
 * Tests for UI components that build GameObjects, change screen size, panel position or toggle
 * state, then advance frames with EngineLoop and check the result. The zip test is the exception:
 * it writes files under the base class's dataDir and never runs the engine loop. Each test builds
 * its own objects.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Small UI parts other screens use: stretch helpers (3:46), the reusable scroll list (3:47), small components (1:35).
public class UILeafTests : GameTest
{
	[Fact]
	public void SpriteStretchScalesForTallScreens()
	{
		var sprite = new GameObject("Bg").AddComponent<UISprite>();
		sprite.gameObject.AddComponent<SpriteStretch>();
		// At 960x720 with aspect fixing on, the sprite is expected to get a uniform scale of 4/3
		// on x and y, with z left at 1.
		Screen.width = 960; Screen.height = 720;
		EngineLoop.Frame();
		Assert.Equal(new Vector3(4f / 3f, 4f / 3f, 1f), sprite.transform.localScale);
		// With aspect fixing turned off, a 1280x720 screen is expected to leave the scale at one.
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
		// Three frames are run so the grid can lay out items and raise its callbacks.
		EngineLoop.Frames(3);
		Assert.Contains(0, inside);
		Assert.DoesNotContain(49, inside);
		// Moving the panel 2000 units at 100 per cell shifts the view by 20 cells, so item 0
		// leaves and item 20 enters.
		panel.transform.localPosition = new Vector3(0f, 2000f, 0f);
		EngineLoop.Frames(3);
		Assert.Contains(0, outside);
		Assert.Contains(20, inside);
	}

	[Fact]
	public void ToggledObjectsFollowTheirToggle()
	{
		var on = new GameObject("Shown");
		var off = new GameObject("Hidden");
		var toggleGo = new GameObject("Tab");
		// The object stays inactive until both lists are assigned, so they are set before it first
		// becomes active.
		toggleGo.SetActive(false);
		UIToggle toggle = toggleGo.AddComponent<UIToggle>();
		var self = toggleGo.AddComponent<UIToggledObjectsSelf>();
		self.activate = new List<GameObject> { on };
		self.deactivate = new List<GameObject> { off };
		toggleGo.SetActive(true);
		EngineLoop.Frame();
		toggle.value = true;
		Assert.True(on.activeSelf);
		Assert.False(off.activeSelf);
		toggle.value = false;
		Assert.False(on.activeSelf);
		Assert.True(off.activeSelf);
	}

	[Fact]
	public void ZipExtractsIntoItsFolderAndDeletesTheArchive()
	{
		string zip = System.IO.Path.Combine(dataDir, "patch.zip");
		using (var archive = System.IO.Compression.ZipFile.Open(zip, System.IO.Compression.ZipArchiveMode.Create))
		using (var w = new System.IO.StreamWriter(archive.CreateEntry("Bundles/a.txt").Open()))
			w.Write("hello");
		string target = System.IO.Path.Combine(dataDir, "out") + "/";
		// Passing true deletes the archive after extraction.
		Assert.True(ZIP.UnZipFiles(zip, target, null, true));
		Assert.Equal("hello", System.IO.File.ReadAllText(System.IO.Path.Combine(target, "Bundles", "a.txt")));
		Assert.False(System.IO.File.Exists(zip));
		// The archive is gone after the first call, so a second extraction returns false.
		Assert.False(ZIP.UnZipFiles(zip, target, null, false));
	}
}
