/*
 * Runs a wall-customisation panel with three toggled modes: wall colour, pattern choice and
 * pattern colour. SetData fills the grid with clones of its first child, one per design-change row
 * in group 29, and preselects the row matching EnvHouseCommon.nPattIndex; DeleteItem removes
 * active clones again. Clicking a pattern or picking a colour updates shared state in
 * EnvHouseCommon, repaints the chosen icon and reports the choice to the parent CAWindow. The
 * colour wheel holds one handler at a time, so the last step that set it decides whether picks
 * recolour the wall or the pattern.
 */
using UnityEngine;

public class PanelWallPatt : MonoBehaviour
{
	public   GameObject objGrid;
	public   GameObject objColorWheel;
	/// <summary>
	/// Filled by WallSelectBG rather than the inspector; funcWallColorSel recolours this object.
	/// </summary>
	[HideInInspector]
	public   GameObject objWallBGSel;
	private   GameObject objWallPattSel;
	public   UIToggle[] toggle = new UIToggle[3];

	/// <summary>
	/// Re-enabling points the wheel at pattern colouring, even if the wall-colour toggle was the
	/// last one on.
	/// </summary>
	private void OnEnable ()
	{
		if (objColorWheel != null) {
			objColorWheel.GetComponent<UIColorWheel> ().selColor.onSetColor = new UISelectColor.SetColorDelegate (funcWallPattColorSel);
		}
	}

	/// <summary>
	/// Detaching keeps the shared wheel from calling this panel while it is disabled.
	/// </summary>
	private void OnDisable ()
	{
		if (objColorWheel != null) {
			objColorWheel.GetComponent<UIColorWheel> ().selColor.onSetColor = null;
		}
	}

	/// <summary>
	/// Deselects the previous icon before selecting the clicked one, then records both the object
	/// and its GetRate value on the parent CAWindow.
	/// </summary>
	private void funcWallPattClick (GameObject obj)
	{
		if (objWallPattSel != null) {
			objWallPattSel.GetComponent<CAItemIcon> ().SelectIcon (isSelect: false);
		}
		obj.GetComponent<CAItemIcon> ().SelectIcon (isSelect: true);
		obj.GetComponent<CAItemIcon> ().ChangeTexture (EnvHouseCommon.HouseWall, EnvHouseCommon.HouseWall, obj.name, EnvHouseCommon.cColorPatt, 6);
		objWallPattSel = obj;
		transform.parent.GetComponent<CAWindow> ().objSelectWallPatt = objWallPattSel;
		transform.parent.GetComponent<CAWindow> ().nDesignChangePattID = obj.GetComponent<CAItemIcon> ().GetRate ();
	}

	/// <summary>
	/// Stored first so later pattern clicks paint new selections with this colour.
	/// </summary>
	private void funcWallPattColorSel (Color color)
	{
		EnvHouseCommon.cColorPatt = color;
		if (objWallPattSel != null) {
			objWallPattSel.GetComponent<CAItemIcon> ().ChangeTexture (EnvHouseCommon.HouseWall, EnvHouseCommon.HouseWall, objWallPattSel.name, color, 5);
		}
	}

	private void funcWallColorSel (Color color)
	{
		EnvHouseCommon.cColorWall = color;
		if (objWallBGSel != null) {
			objWallBGSel.GetComponent<CAItemIcon> ().ChangeTexture (EnvHouseCommon.HouseWall, EnvHouseCommon.HouseWall, objWallBGSel.name, color, 2);
		}
	}

	public void WallSelectBG (GameObject obj)
	{
		objWallBGSel = obj;
		obj.GetComponent<CAItemIcon> ().ChangeTexture (EnvHouseCommon.HouseWall, EnvHouseCommon.HouseWall, obj.name, EnvHouseCommon.cColorWall, 3);
	}

	public void SetData ()
	{
		// Child 0 is the template and must exist. With more than one child, clones are already
		// present, so the template is dropped and the loop makes none; a second call adds no
		// duplicates.
		GameObject gameObject = objGrid.transform.GetChild (0).gameObject;
		if (objGrid.transform.childCount > 1) {
			gameObject = null;
		}
		foreach (GameTableStruct.DESIGNCHANGE_TABLE value in Managers.table.m_tbl_DesignChange.Values) {
			if (value.bItemGroup != 29) {
				continue;
			}
			// Unity's bool conversion is false for null or destroyed objects.
			if ((bool)gameObject) {
				GameObject gameObject2 = Object.Instantiate (gameObject, new Vector3 (0f, 0f, 0f), Quaternion.identity) as GameObject;
				gameObject2.name = value.szMDName;
				gameObject2.GetComponent<CAItemIcon> ().SetIcon (value.bItemRate, (int)value.dwIconNumber, value.bItemGroup, (int)value.dwID, 0);
				gameObject2.SetActive (value: true);
				gameObject2.transform.parent = objGrid.transform;
				// For icon number 0 the rate is shown as text in the Label child, with the BG
				// child enabled.
				if (value.dwIconNumber == 0) {
					gameObject2.transform.FindChild ("Label").gameObject.SetActive (value: true);
					gameObject2.transform.FindChild ("Label").GetComponent<UILabel> ().text = value.bItemRate.ToString ();
					gameObject2.transform.FindChild ("BG").gameObject.SetActive (value: true);
				}
				UIEventListener.Get (gameObject2).onClick = funcWallPattClick;
				// The row whose rate equals the stored pattern index is preselected and reported
				// to CAWindow.
				if (EnvHouseCommon.nPattIndex == value.bItemRate) {
					objWallPattSel = gameObject2;
					transform.parent.GetComponent<CAWindow> ().objSelectWallPatt = objWallPattSel;
					transform.parent.GetComponent<CAWindow> ().nDesignChangePattID = value.bItemRate;
					objWallPattSel.GetComponent<CAItemIcon> ().SelectIcon (isSelect: true);
				}
			}
		}
		// The grid stays hidden until OnToggleWallPatt shows it.
		objGrid.GetComponent<UIGrid> ().repositionNow = true;
		objGrid.SetActive (value: false);
	}

	public void DeleteItem ()
	{
		// Inactive children are kept, sparing the template when it is inactive. Destroy takes
		// effect at frame end, so indexing by childCount still visits every child.
		for (int i = 0; i < objGrid.transform.childCount; i++) {
			if (!objGrid.transform.GetChild (i).gameObject.activeSelf) {
				continue;
			}
			Object.Destroy (objGrid.transform.GetChild (i).gameObject);
		}
		objWallPattSel = null;
		objColorWheel.SetActive (value: false);
	}

	public void OnToggleWallColor ()
	{
		// Toggle 0 is wall colour: the wheel shows the current wall colour and its picks go to
		// funcWallColorSel.
		objColorWheel.SetActive (toggle [0].value);
		if (toggle [0].value) {
			objColorWheel.GetComponent<UIColorWheel> ().SetColor (EnvHouseCommon.cColorWall);
			if (objColorWheel != null) {
				objColorWheel.GetComponent<UIColorWheel> ().selColor.onSetColor = new UISelectColor.SetColorDelegate (funcWallColorSel);
			}
		}
		// Colour modes centre the scroll view; the pattern list uses a top-left pivot.
		objGrid.transform.parent.GetComponent<UIScrollView> ().contentPivot = UIWidget.Pivot.Center;
		objGrid.transform.parent.GetComponent<UIScrollView> ().ResetPosition ();
	}

	public void OnToggleWallPatt ()
	{
		objGrid.SetActive (toggle [1].value);
		objGrid.transform.parent.GetComponent<UIScrollView> ().contentPivot = UIWidget.Pivot.TopLeft;
	}

	public void OnToggleWallPattColor ()
	{
		// Toggle 2 is pattern colour, routing picks back to funcWallPattColorSel.
		objColorWheel.SetActive (toggle [2].value);
		if (toggle [2].value) {
			objColorWheel.GetComponent<UIColorWheel> ().SetColor (EnvHouseCommon.cColorPatt);
			if (objColorWheel != null) {
				objColorWheel.GetComponent<UIColorWheel> ().selColor.onSetColor = new UISelectColor.SetColorDelegate (funcWallPattColorSel);
			}
		}
		objGrid.transform.parent.GetComponent<UIScrollView> ().contentPivot = UIWidget.Pivot.Center;
		objGrid.transform.parent.GetComponent<UIScrollView> ().ResetPosition ();
	}
}
