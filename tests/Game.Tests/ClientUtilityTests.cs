/*
 * Each test builds its objects bare, with no view, and checks results through public members, with
 * reflection for one private field. The tests call EngineLoop.Frame where the result comes from
 * per-frame code. The static settings they change are UIConsole.funcConsole, which is reset
 * afterwards, and Screen size and Application.persistentDataPath, which are left as set.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// 001_Client: the IMGUI and utility layer (jobs 0:1 to 0:7).
public class ClientUtilityTests : GameTest
{
	[Fact]
	public void CameraOrthoSizeFollowsTheScreen()
	{
		var go = new GameObject("Camera");
		Camera cam = go.AddComponent<Camera>();
		go.AddComponent<AspectRatio>();
		EngineLoop.Frame();
		// Both expected sizes equal 640 divided by the screen's width-to-height ratio: 1280/720
		// gives 360 and 1024/768 gives 480.
		Assert.Equal(360f, cam.orthographicSize, 3);
		Screen.width = 1024; Screen.height = 768;
		EngineLoop.Frame();
		Assert.Equal(480f, cam.orthographicSize, 3);
	}

	[Fact]
	public void WindowFadesInAfterActivation()
	{
		var window = new UIWindow(1, null, 300f, 200f, WindowAnchor.Center) { fadeAffect = true };
		// (1280 − 300) / 2 = 490 and (720 − 200) / 2 = 260, so the Center anchor puts the window
		// in the middle of a 1280 by 720 screen.
		Assert.Equal(new Rect(490, 260, 300, 200), window.rc);
		// Switching off first makes the next true a fresh activation, which restarts the fade at
		// alpha 0.
		window.active = false;
		window.active = true;
		Assert.Equal(0f, window.fAlpha);
		for (int i = 0; i < 15; i++) { EngineLoop.Frame(); window.Window(); }
		Assert.Equal(1f, window.fAlpha);
		Assert.False(window.isFade());
	}

	[Fact]
	public void ForcedWindowHoldsTheOthersBack()
	{
		var one = new UIWindow(1, null, 100f, 100f, WindowAnchor.Center) { force = WindowForceType.One };
		var normal = new UIWindow(2, null, 100f, 100f, WindowAnchor.Center);
		one.active = false;
		one.active = true;
		Assert.Same(one, UIWindow.uiForce);
		// While uiForce is set, an unforced window's own Window call leaves it undrawn, and
		// UIWindow.ForceWindow draws the forced one.
		normal.Window();
		Assert.False(normal.IsDraw());
		UIWindow.ForceWindow();
		Assert.True(one.IsDraw());
		one.active = false;
		Assert.Null(UIWindow.uiForce);
	}

	[Fact]
	public void ColorTextSplitsColourTags()
	{
		var text = new ColorText();
		// Three pieces: the untagged start, "red" and "green", with FF0000 read as full red at
		// alpha 1.
		text.Set("Hi <Color=FF0000>red<Color=00FF00>green");
		Assert.Equal(3, text.data.Count);
		Assert.Equal(new Color(1f, 0f, 0f, 1f), text.data[1].color);
		Assert.Equal("green", text.data[2].text);
		Assert.True(text.data[2].rc.x > text.data[1].rc.x);
		Assert.Equal("Hi redgreen", ColorText.ClearTag("Hi <Color=FF0000>red<Color=00FF00>green"));
	}

	[Fact]
	public void ConsoleKeepsAtMostMaxLogLines()
	{
		var console = new UIConsole();
		var seen = new List<string>();
		UIConsole.funcConsole = (m, s, t) => seen.Add(m);
		console.Set(true, 3);
		for (int i = 0; i < 5; i++) Debug.Log("line " + i);
		// entries is private, so reflection reads it: with a cap of 3 and five logs it holds 3,
		// while the callback saw all 5.
		var entries = (System.Collections.ICollection)typeof(UIConsole).GetField("entries", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(console);
		Assert.Equal(3, entries.Count);
		Assert.Equal(5, seen.Count);
		console.Set(false, 3);
		UIConsole.funcConsole = null;
	}

	public class Profile { public string name; public int level; }

	[Fact]
	public void ObjectSerializerRoundTripsXml()
	{
		string xml = ObjectSerializer.Serialize(new Profile { name = "Olive", level = 3 }, typeof(Profile));
		var back = (Profile)ObjectSerializer.Deserialize(xml, typeof(Profile));
		Assert.Equal("Olive", back.name);
		Assert.Equal(3, back.level);
		Assert.Null(ObjectSerializer.Deserialize("<broken", typeof(Profile)));
	}

	[Fact]
	public void BillboardFacesItsCamera()
	{
		var cam = new GameObject("Cam").AddComponent<Camera>();
		cam.transform.rotation = Quaternion.Euler(30f, 45f, 0f);
		var board = new GameObject("Board").AddComponent<UIBillboard>();
		board.target = cam;
		EngineLoop.Frame();
		Assert.True(board.transform.forward == cam.transform.forward);
	}

	[Fact]
	public void GridCirclePlacesChildrenOnItsCircle()
	{
		var grid = new GameObject("Grid").AddComponent<UIGridCircle>();
		grid.axisType = UIGridCircle.AxisType.Z;
		grid.size = 100f;
		for (int i = 0; i < 4; i++) new GameObject("item" + i).transform.parent = grid.transform;
		grid.Reposition();
		foreach (Transform child in grid.transform)
			Assert.Equal(grid.startPosition.magnitude, child.localPosition.magnitude, 2);
		Assert.True(Vector3.Distance(grid.transform.GetChild(0).localPosition, -grid.transform.GetChild(2).localPosition) < 0.01f);
	}

	[Fact]
	public void TempFileCachesBytesBesideTheDataFolder()
	{
		Application.persistentDataPath = Path.Combine(dataDir, "files");
		// Only the URL's last segment names the file, stored in dataDir itself; Read matches
		// "other/abc.png" by that name alone.
		TempFile.Write("http://127.0.0.1/profile/abc.png", new byte[] { 1, 2, 3 });
		Assert.True(File.Exists(Path.Combine(dataDir, "abc.png")));
		byte[] read;
		Assert.True(TempFile.Read("other/abc.png", out read));
		Assert.Equal(new byte[] { 1, 2, 3 }, read);
		Assert.False(TempFile.Read("missing.png", out read));
	}
}
