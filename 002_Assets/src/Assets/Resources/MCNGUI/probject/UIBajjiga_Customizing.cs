/*
 * Builds and runs a face customization panel for a child character. Option cells are cloned from
 * table rows into nine grids. Each click stores the chosen per-category index in SelCustomize, and
 * makeup colors in SelColor, then pushes the change to the character generator at once.
 * SetCharacterGenerator is the entry point and loads the saved look from the family data before
 * any edit. Tab buttons switch the shown grids through nCustomType. The confirm button packs the
 * choices and sends them to the server after a ruby check and a confirmation box.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using GameTableStruct;

// 애기만들기
public class NGCustomizing : MonoBehaviour 
{
	/// <summary>
	/// Tab and action buttons, wired by index in Awake: 0-7 open the eight categories, 8 is back, 9
	/// is confirm, and 10 and 11 pick the default and round face modes.
	/// </summary>
	public GameObject[]		button = new GameObject[12];
	/// <summary>
	/// One UIGrid per category, indexed like SelCustomize (0 hair style through 8 lips); each
	/// grid's first child serves as the template cloned for every table row.
	/// </summary>
	public GameObject[]		Grid = new GameObject[9];
	/// <summary>
	/// Marker moved onto the clicked tab button.
	/// </summary>
	public GameObject		sprSelMenu;
	/// <summary>
	/// Single marker shared by the four makeup grids; it marks the chosen style cell there, since
	/// SelUI covers only categories 0-4.
	/// </summary>
	public GameObject		sprSelGrid;
	public UILabel[]		text = new UILabel[2];
	public GameObject		comment;
	public GameObject		colorWheel;
	PMO_CharacterGenerator	gen = null;

	public int				nZoom;
	/// <summary>
	/// Table-order index of each hair style mapped to its display name, shown in text[1] when that
	/// style is picked.
	/// </summary>
	Dictionary<int, string> dicHairStyle = new Dictionary<int, string>();
	Dictionary<int, string> dicTatooStyle = new Dictionary<int, string>();
	int[]					SelCustomize = new int[9];		// 헤어, 헤어컬러, 눈컬러, 피부색, 스티커, 아이섀도우, 속눈썹, 볼터치, 입술
	/// <summary>
	/// Makeup colors for categories 5-8, stored at index type minus 5; alpha is forced to 1 on load
	/// because the saved alpha byte carries the style index.
	/// </summary>
	Color[]					SelColor = new Color[4];
	/// <summary>
	/// Currently highlighted Select sprite per category 0-4, so CheckSelect can turn off the
	/// previous one.
	/// </summary>
	UISprite[]				SelUI = new UISprite[5];

	/// <summary>
	/// Hair style currently applied, used to skip repeat clicks on the same style.
	/// </summary>
	int						curHairIdx;
	/// <summary>
	/// 0 for the default face, 1 for the round face; it starts at 0, and both face click handlers
	/// use it as a no-change guard.
	/// </summary>
	int						nFaceType;
	/// <summary>
	/// Category of the open tab; it starts at 0, which ShowUIGrid ignores, so the first tab switch
	/// hides nothing.
	/// </summary>
	int						nCustomType;

	void Awake()
	{
		UIEventListener.Get(button[0].gameObject).onClick += HairClick;
		UIEventListener.Get(button[1].gameObject).onClick += EyeshadowClick;
		UIEventListener.Get(button[2].gameObject).onClick += EyelashesClick;
		UIEventListener.Get(button[3].gameObject).onClick += EyeColorClick;
		UIEventListener.Get(button[4].gameObject).onClick += BlusherClick;
		UIEventListener.Get(button[5].gameObject).onClick += LipClick;
		UIEventListener.Get(button[6].gameObject).onClick += SkinColorClick;
		UIEventListener.Get(button[7].gameObject).onClick += StikerClick;
		UIEventListener.Get(button[8].gameObject).onClick += BackClick;
		UIEventListener.Get(button[9].gameObject).onClick += SelectClick;
		UIEventListener.Get(button[10].gameObject).onClick += FaceDefaultClick;
		UIEventListener.Get(button[11].gameObject).onClick += FaceCircleClick;

        // Grids are built once here, and that happens before SetCharacterGenerator's CharDataSet
        // looks up cells by name.
        TblDataSet();
	}

    ///----------------------------------------------------------------------------------------------------
	// ColorWheel Enable 시 Delegate 설정
	void OnEnable()
	{
		colorWheel.GetComponent<UIColorWheel>().selColor.onSetColor = ChangeMakeupColor;
	}

    ///----------------------------------------------------------------------------------------------------
	// ColorWheel Disable 시 Delegate 해제
	void OnDisable()
	{
		colorWheel.GetComponent<UIColorWheel>().selColor.onSetColor = null;
	}

    ///----------------------------------------------------------------------------------------------------
    // 컬러 추가(헤어,눈,피부)
	void AddColor(int nType, Color color, byte byIndex)
	{
		// Clones the grid's first child as a new cell; the cell's name is its per-type index,
		// which the click handler parses back into SelCustomize.
		GameObject SelectCustomize = Instantiate(Grid[nType].transform.GetChild(0).gameObject, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
		SelectCustomize.SetActive(true);
		SelectCustomize.transform.parent = Grid[nType].transform;
		SelectCustomize.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		SelectCustomize.transform.localPosition = new Vector3(0, 0, 0);
		SelectCustomize.name = byIndex.ToString();
		SelectCustomize.transform.Find("Color").GetComponent<UISprite>().color = color;

		// Only types 1-3 get a click handler; any other type yields a colored cell that ignores
		// clicks.
		switch(nType)
		{
		case 1:			// 헤어컬러
			UIEventListener.Get(SelectCustomize).onClick += funcHairColor;
			break;
		case 2:			// 눈컬러
			UIEventListener.Get(SelectCustomize).onClick += funcEyeColor;
			break;
		case 3:			// 피부색
			UIEventListener.Get(SelectCustomize).onClick += funcSkinColor;
			break;
		default:
			break;
		}
	}

    ///----------------------------------------------------------------------------------------------------
    // 헤어스타일 추가(그리드 1)
	void AddHairStyle(string strIcon, byte byIndex)
	{
		GameObject SelectCustomize = Instantiate(Grid[0].transform.GetChild(0).gameObject, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
		SelectCustomize.SetActive(true);
		SelectCustomize.transform.parent = Grid[0].transform;
		SelectCustomize.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		SelectCustomize.transform.localPosition = new Vector3(0, 0, 0);
		SelectCustomize.name = byIndex.ToString();
		SelectCustomize.transform.Find("Icon").GetComponent<UISprite>().spriteName = strIcon;
		UIEventListener.Get(SelectCustomize).onClick += funcHairStyle;
	}

	///----------------------------------------------------------------------------------------------------
    // 스티커 추가(그리드 5)
	void AddStikerStyle(byte byIndex)
	{
		GameObject SelectCustomize = Instantiate(Grid[4].transform.GetChild(0).gameObject, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
		SelectCustomize.SetActive(true);
		SelectCustomize.transform.parent = Grid[4].transform;
		SelectCustomize.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		SelectCustomize.transform.localPosition = new Vector3(0, 0, 0);
		SelectCustomize.name = byIndex.ToString();
		// The cell's label shows its own index, since sticker cells carry no name text.
		SelectCustomize.transform.FindChild("Label").GetComponent<UILabel>().text = SelectCustomize.name;
		UIEventListener.Get(SelectCustomize).onClick += funcStikerStyle;
	}

	///----------------------------------------------------------------------------------------------------
    // 메이크업 추가(그리드 5,6,7,8)
	void AddMakeup(byte byIndex, byte byType, string strTxt)
	{
		// byType is both the grid index and the SelCustomize slot, so only types 5-8 produce
		// clickable makeup cells.
		GameObject SelectMakeup = Instantiate(Grid[byType].transform.GetChild(0).gameObject, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
		SelectMakeup.SetActive(true);
		SelectMakeup.transform.parent = Grid[byType].transform;
		SelectMakeup.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		SelectMakeup.transform.localPosition = new Vector3(0, 0, 0);
		SelectMakeup.name = byIndex.ToString();
		SelectMakeup.transform.FindChild("Label").GetComponent<UILabel>().text = strTxt;

		switch(byType)
		{
		case 5:			// 아이섀도우
			UIEventListener.Get(SelectMakeup).onClick += funcEyeshadowStyle;
			break;
		case 6:			// 속눈썹
			UIEventListener.Get(SelectMakeup).onClick += funcEyelashesStyle;
			break;
		case 7:			// 볼터치
			UIEventListener.Get(SelectMakeup).onClick += funcBlusherStyle;
			break;
		case 8:			// 입술터치
			UIEventListener.Get(SelectMakeup).onClick += funcLipStyle;
			break;
		default:
			break;
		}
	}
	
	///----------------------------------------------------------------------------------------------------
	// 헤어 컬러 클릭
	void funcHairColor(GameObject go)
	{
		// go.name is the index string set when the cell was built; for example, the third hair
		// color row is named "2", which sets SelCustomize[1] to 2.
		SelCustomize[1] = Convert.ToInt32(go.name);

		CheckSelect(go, 1);
		ChangeTexture(1);
	}

	///----------------------------------------------------------------------------------------------------
	// 눈동자 컬러 클릭
	void funcEyeColor(GameObject go)
	{
		SelCustomize[2] = Convert.ToInt32(go.name);

		CheckSelect(go, 2);
		ChangeTexture(2);
	}

	///----------------------------------------------------------------------------------------------------
	// 피부 컬러 클릭
	void funcSkinColor(GameObject go)
	{
		SelCustomize[3] = Convert.ToInt32(go.name);

		CheckSelect(go, 3);
		ChangeTexture(3);
	}

	///----------------------------------------------------------------------------------------------------
	// 헤어스타일 클릭
	void funcHairStyle(GameObject go)
	{
		SelCustomize[0] = Convert.ToInt32(go.name);

		// The slot is written before this check, but when the style is unchanged the highlight,
		// mesh and label are left as they are.
		if(curHairIdx == SelCustomize[0])
			return;

		curHairIdx = SelCustomize[0];

		CheckSelect(go, 0);
		// A hair style change goes through ChangeHair rather than ChangeTexture and passes the
		// current hair color along.
		ChangeHair(SelCustomize[0]);

		// The dicHairStyle lookup works because cell names and dictionary keys come from the same
		// counter in TblDataSet.
		text[1].text = dicHairStyle[SelCustomize[0]];
	}

	///----------------------------------------------------------------------------------------------------
	// 스티커 클릭
	void funcStikerStyle(GameObject go)
	{
		SelCustomize[4] = Convert.ToInt32(go.name);

		CheckSelect(go, 4);
		ChangeTexture(4);
	}

	///----------------------------------------------------------------------------------------------------
	// 섀도우 클릭
	void funcEyeshadowStyle(GameObject go)
	{
		// Makeup clicks skip CheckSelect; the shared sprSelGrid marker is moved onto the clicked
		// cell instead.
		SelCustomize[5] = Convert.ToInt32(go.name);
		ChangeTexture(5);

		sprSelGrid.transform.localPosition = go.transform.position;
	}

	///----------------------------------------------------------------------------------------------------
	// 속눈썹 클릭
	void funcEyelashesStyle(GameObject go)
	{
		SelCustomize[6] = Convert.ToInt32(go.name);
		ChangeTexture(6);

		sprSelGrid.transform.localPosition = go.transform.position;
	}

	///----------------------------------------------------------------------------------------------------
	// 볼터치 클릭
	void funcBlusherStyle(GameObject go)
	{
		SelCustomize[7] = Convert.ToInt32(go.name);
		ChangeTexture(7);

		sprSelGrid.transform.localPosition = go.transform.position;
	}

	///----------------------------------------------------------------------------------------------------
	// 입술 클릭
	void funcLipStyle(GameObject go)
	{
		SelCustomize[8] = Convert.ToInt32(go.name);
		ChangeTexture(8);

		sprSelGrid.transform.localPosition = go.transform.position;
	}

	///----------------------------------------------------------------------------------------------------
    // 테이블 데이터 설정
	void TblDataSet()
	{
		// Per-type running counters give each row the count of earlier rows with the same byType
		// as its index, so indices follow the iteration order of the table values; for example,
		// rows typed 0, 1, 0 get hair index 0, color index 0 and hair index 1.
		byte[] aIdx = new byte[9];
		foreach (CUSTOMIZING_TABLE item in Managers.table.m_tbl_Customizing.Values)
		{
			if (item.byType == 0)					// 헤어 스타일
			{
				dicHairStyle[aIdx[item.byType]] = item.szName;
				AddHairStyle(item.szTexture2, aIdx[item.byType]);
			}
			else if (item.byType == 4)				// 스티커 스타일
			{
                dicTatooStyle[aIdx[item.byType]] = item.szName;
                AddStikerStyle(aIdx[item.byType]);
			}
			else if (item.byType > 0 && item.byType < 4)
			{
                // Table color components are 0-255 values scaled to Unity's 0-1 range; for
                // example, fR 255, fG 128 and fB 0 give (1, 0.502, 0).
                AddColor((int)item.byType, new Color((float)item.fR / 255f, (float)item.fG / 255f, (float)item.fB / 255f), aIdx[item.byType]);
			}
			else if (item.byType > 4 && item.byType < 9)
			{
                AddMakeup(aIdx[item.byType], item.byType, item.szName);
			}
            // The counter advances after the row is added, for every byType, including types that
            // no branch handles.
            aIdx[item.byType]++;
		}

		// All nine grids are told to lay out their new cells.
		for (int i = 0; i < 9; i++)
			Grid[i].GetComponent<UIGrid>().repositionNow = true;
	}

	/// <summary>
	/// Loads the child's saved look into SelCustomize and SelColor, highlights the saved cells in
	/// grids 0-4, clears both labels and applies the saved face mode. It must run after gen is set,
	/// because the face handlers return early without it.
	/// </summary>
	void CharDataSet()
	{
		SelCustomize[0] = Managers.FamilyData.child.hairType;
		curHairIdx = SelCustomize[0];

		SelCustomize[1] = Managers.FamilyData.child.hairColor;

		SelCustomize[2] = Managers.FamilyData.child.eyeColor;
		SelCustomize[3] = Managers.FamilyData.child.skinColor;
		SelCustomize[4] = Managers.FamilyData.child.TatooType;

		// Each makeup int packs the style index in its top byte and the color in the lower three
		// bytes; the style is read back from the unscaled alpha.
		Color c = DWORD_To_Color(Managers.FamilyData.child.nCustomEyeShadow);
		SelCustomize[5] = (byte)c.a;
		c.a = 1;
		SelColor[0] = c;

		c = DWORD_To_Color(Managers.FamilyData.child.nCustomEyelashes);
		SelCustomize[6] = (byte)c.a;
		c.a = 1;
		SelColor[1] = c;

		c = DWORD_To_Color(Managers.FamilyData.child.nCustomBrush);
		SelCustomize[7] = (byte)c.a;
		c.a = 1;
		SelColor[2] = c;

		c = DWORD_To_Color(Managers.FamilyData.child.nCustomLib);
		SelCustomize[8] = (byte)c.a;
		c.a = 1;
		SelColor[3] = c;

		// Only categories 0-4 use Select highlights; a saved index with no matching cell is
		// skipped.
		for(byte i = 0; i < 5; i++)
		{
			if(Grid[i].transform.FindChild(SelCustomize[i].ToString()) == null)
				continue;

			GameObject go = Grid[i].transform.FindChild(SelCustomize[i].ToString()).gameObject;

			CheckSelect(go, i);
		}

		text[0].text = string.Empty;
		text[1].text = string.Empty;

		// nCustomFace 1 picks the round face; any other value picks the default.
		if(Managers.FamilyData.child.nCustomFace == 1)
			FaceCircleClick(null);
		else
			FaceDefaultClick(null);

	}
    
	///----------------------------------------------------------------------------------------------------
    // 선택된 것 체크
	void CheckSelect(GameObject go, int index)
	{
		// Keeps at most one visible Select sprite per category by disabling the one stored in
		// SelUI before replacing it; index must be 0-4 to fit SelUI.
		UISprite ss = go.transform.FindChild("Select").GetComponent<UISprite>();

		if(ss != null)
		{
			ss.enabled = true;

			if(SelUI[index] != null && SelUI[index] != ss)
				SelUI[index].enabled = false;

			SelUI[index] = ss;
		}
	}

	///----------------------------------------------------------------------------------------------------
	// 그리드 표시
	void ShowUIGrid(int nType, bool bShow)
	{
		switch(nType)
		{
		// The hair tab shows two grids together: styles (0) and colors (1).
		case 1:
			Grid[0].transform.parent.gameObject.SetActive(bShow);
			Grid[1].transform.parent.gameObject.SetActive(bShow);
			Grid[0].gameObject.SetActive(bShow);
			Grid[1].gameObject.SetActive(bShow);
			if(bShow)
				sprSelGrid.SetActive(false);
			break;
		case 2:
		case 3:
		case 4:
			// Color and sticker tabs show the comment object, while makeup tabs show the color
			// wheel instead.
			comment.SetActive(bShow);
			Grid[nType].transform.parent.gameObject.SetActive(bShow);
			Grid[nType].gameObject.SetActive(bShow);
			if(bShow)
				sprSelGrid.SetActive(false);
			break;
		case 5:
		case 6:
		case 7:
		case 8:
			colorWheel.SetActive(bShow);
			Grid[nType].transform.parent.gameObject.SetActive(bShow);
			Grid[nType].gameObject.SetActive(bShow);
			if(bShow)
				StartCoroutine("SetSelectGrid", nType);
			break;
		}
	}

	// 메이크업 색상 선택 UI 표시
	IEnumerator SetSelectGrid(int nType)
	{
		// Waits until the end of the frame before reading the selected cell's position. It then
		// syncs the wheel: bSliderUpdate is cleared, the slider is set to the hue of the stored
		// makeup color, and the thumb returns to its local origin.
		yield return new WaitForEndOfFrame();
		sprSelGrid.SetActive(true);
		sprSelGrid.transform.localPosition = Grid[nType].transform.FindChild(SelCustomize[nType].ToString()).transform.position;
		HSBColor h = new HSBColor(SelColor[nType - 5]);
		
		colorWheel.GetComponent<UIColorWheel>().detailColor.bSliderUpdate = false;
		colorWheel.transform.FindChild("ColorSlider").GetComponent<UISlider>().value = h.h;
		colorWheel.GetComponent<UIColorWheel>().selColor.goThumb.transform.localPosition = new Vector3(0, 0, -1);
	}
	
	/// <summary>
	/// Activating the object runs Awake on first use (building grids) and OnEnable (hooking the
	/// wheel) before gen is stored and the saved look is loaded. The generator's load-complete
	/// callback then reapplies every texture, and the hair tab opens.
	/// </summary>
	public void SetCharacterGenerator(PMO_CharacterGenerator gen)
	{
		gameObject.SetActive(true);
		this.gen = gen;
		CharDataSet();

		gen.OnCharacterLoadComplete = ChangeTexture;

		HairClick(button[0].gameObject);
	}
	
	void ChangeHair(int nIdx)
	{
		if(gen == null)
			return;

		// The hair color index travels with the style so the new hair keeps the current color.
		gen.ChangeHair((byte)nIdx, (byte)SelCustomize[1]);
		curHairIdx = nIdx;
	}

	/// <summary>
	/// Reapplies every category from the stored selections and serves as the generator's
	/// load-complete callback; makeup always passes false as the last argument here.
	/// </summary>
	void ChangeTexture()
	{
		if(gen == null)
			return;

		gen.ChangeHairTexture((byte)SelCustomize[0], (byte)SelCustomize[1]);

		gen.ChangeEyeTexture(SelCustomize[2]);
		gen.ChangeSkinTexture(SelCustomize[3]);
		gen.ChangeTatooTexture(SelCustomize[4]);

		for(int i = 5; i < 9; i++)
		{
			gen.ChangeMakeupTexture(i, SelCustomize[i], SelColor[i - 5], false);
		}
	}

	void ChangeTexture(byte byType)
	{
		if(gen == null)
			return;

		bool bEye = false;

		switch(byType)
		{
		case 0:
		case 1:
			gen.ChangeHairTexture((byte)SelCustomize[0], (byte)SelCustomize[1]);
			break;
		case 2:
			gen.ChangeEyeTexture(SelCustomize[2]);
			break;
		case 3:
			gen.ChangeSkinTexture(SelCustomize[3]);
			break;
		case 4:		// 스티커
			gen.ChangeTatooTexture(SelCustomize[4]);
			break;
		case 5:
		case 6:
		case 7:
		case 8:
			// Eyelashes with style 0 is the only case that passes true as the last argument to
			// ChangeMakeupTexture.
			if(byType == 6 && SelCustomize[byType] == 0)
				bEye = true;

			gen.ChangeMakeupTexture(byType, SelCustomize[byType], SelColor[byType - 5], bEye);
			break;
		}
	}

	/// <summary>
	/// Receives color wheel picks while the panel is enabled; only a makeup tab (5-8) stores the
	/// color at SelColor[type - 5] and tints the character.
	/// </summary>
	public void ChangeMakeupColor(Color color)
	{
		if(nCustomType >= 5 && nCustomType <= 8)
		{
			SelColor[nCustomType - 5] = color;
			if(gen != null)
				gen.SetMakeupColor(nCustomType, color, null);
		}
	}

	/// <summary>
	/// Unpacks an int laid out as style, red, green, blue from the top byte down. Bits 24-31 go
	/// into a unscaled (0-255, the makeup style index), and the other bytes go into r, g and b
	/// scaled to 0-1; for example, 0x03FF8000 gives a 3, r 1, g about 0.502 and b 0.
	/// </summary>
	public Color DWORD_To_Color(int color)
	{
		Color c;
		byte b = (byte)((color & 0xFF000000L) >> 24);
		c.a = (float)b;

		b = (byte)((color & 0x00FF0000L) >> 16);
		c.r = (float)b / 255f;

		b = (byte)((color & 0x0000FF00L) >> 8);
		c.g = (float)b / 255f;

		b = (byte)(color & 0x000000FF);
		c.b = (float)b / 255f;

		return c;
	}

	/// <summary>
	/// Inverse of DWORD_To_Color, with type as the top byte; channels are truncated, not rounded.
	/// For example, (1, 0.5, 0) with type 3 gives 255, 127 and 0, packed as 0x03FF7F00.
	/// </summary>
	public int Color_To_DWORD(Color color, byte type = 0)
	{
		byte byr = (byte)(color.r * 255);
		byte byg = (byte)(color.g * 255);
		byte byb = (byte)(color.b * 255);

		int val = (type << 24) | (byr << 16) | (byg << 8) | byb;

		return val;
	}
	
	///----------------------------------------------------------------------------------------------------
	// 버튼 액션
	void HairClick(GameObject go)
	{
		// Each tab handler hides the previous category's grids, sets the new category and shows
		// its grids, then moves the tab marker onto the clicked button.
		ShowUIGrid(nCustomType, false);
		nCustomType = 1;
		ShowUIGrid(nCustomType, true);

		nZoom = 1;
		text[0].text = "헤어";
		text[1].text = string.Empty;

		sprSelMenu.transform.localPosition = go.transform.position;
	}
	
	void EyeshadowClick(GameObject go)
	{
		ShowUIGrid(nCustomType, false);
		nCustomType = 5;
		ShowUIGrid(nCustomType, true);

		nZoom = 2;
		text[0].text = "아이쉐도우";
		text[1].text = string.Empty;

		sprSelMenu.transform.localPosition = go.transform.position;
	}

	void EyelashesClick(GameObject go)
	{
		ShowUIGrid(nCustomType, false);
		nCustomType = 6;
		ShowUIGrid(nCustomType, true);

		nZoom = 2;
		text[0].text = "속눈썹";
		text[1].text = string.Empty;

		sprSelMenu.transform.localPosition = go.transform.position;
	}

	void EyeColorClick(GameObject go)
	{
		ShowUIGrid(nCustomType, false);
		nCustomType = 2;
		ShowUIGrid(nCustomType, true);

		nZoom = 2;
		text[0].text = "눈동자";
		text[1].text = string.Empty;
		sprSelMenu.transform.localPosition = go.transform.position;
	}

	void BlusherClick(GameObject go)
	{
		ShowUIGrid(nCustomType, false);
		nCustomType = 7;
		ShowUIGrid(nCustomType, true);

		nZoom = 2;
		text[0].text = "볼터치";
		text[1].text = string.Empty;

		sprSelMenu.transform.localPosition = go.transform.position;
	}

	void LipClick(GameObject go)
	{
		ShowUIGrid(nCustomType, false);
		nCustomType = 8;
		ShowUIGrid(nCustomType, true);

		nZoom = 2;
		text[0].text = "입술";
		text[1].text = string.Empty;
		sprSelMenu.transform.localPosition = go.transform.position;
	}

	void SkinColorClick(GameObject go)
	{
		ShowUIGrid(nCustomType, false);
		nCustomType = 3;
		ShowUIGrid(nCustomType, true);

		nZoom = 0;
		text[0].text = "피부색";
		text[1].text = string.Empty;

		sprSelMenu.transform.localPosition = go.transform.position;
	}

	void StikerClick(GameObject go)
	{
		ShowUIGrid(nCustomType, false);
		nCustomType = 4;
		ShowUIGrid(nCustomType, true);

		nZoom = 2;
		text[0].text = "스티커";
		text[1].text = string.Empty;

		sprSelMenu.transform.localPosition = go.transform.position;
	}

	void BackClick(GameObject go)
	{
		CloseClick(go);
	}

	void CloseClick(GameObject go)
	{
		// Leaving asks for confirmation, and rp handles the answer.
		NGMessageBox.Inst.Open(StringDefine.Get(3500), StringDefine.Get(0x04B2), NGMessageBox.eMessageBoxType.okeycancel, rp);
	}
	
	void SelectClick(GameObject go)
	{
		Managers.Audio.PushButtonSnd();

		// Confirming needs at least 10 rubies; with fewer, only an info box opens and nothing is
		// sent.
		if(10 > Managers.FamilyData.ruby)
		{
			NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(0x04CB), NGMessageBox.eMessageBoxType.okey, null);
			return;
		}

		NGMessageBox.Inst.Open(StringDefine.Get(3500), StringDefine.Get(0x04B1), NGMessageBox.eMessageBoxType.okeycancel, rq);
	}

	// 치장 서버 보내기
	void sendPckChangeFace(byte byHairType, byte byHairColor, byte byEyeColor, byte bySkinColor, byte byTatooType, int nCustomEyeShadow, int nCustomEyelashes, int nCustomBrush, int nCustomLib, int nFaceType)
	{
		Managers.Packet.sendItemChangeFace(byHairType
										, byHairColor
										, byEyeColor
										, bySkinColor
										, byTatooType
										, nCustomEyeShadow
										, nCustomEyelashes
										, nCustomBrush
										, nCustomLib
										, nFaceType);
	}

	///----------------------------------------------------------------------------------------------------
	// 기본 얼굴 모드
	void FaceDefaultClick(GameObject go)
	{
		// Returns early when no generator is set or the default face is already active. Otherwise
		// it highlights button 10 with its pressed color, resets button 11 to white and loads the
		// idle morph.
		if(gen == null || nFaceType == 0)
			return;

		button[10].transform.localScale = new Vector3(1.3f, 1.3f, 1);
		Color c = button[10].GetComponent<UIButton>().pressed;
		button[10].GetComponent<UISprite>().color = c;
		button[10].GetComponent<UIButton>().defaultColor = c;
		button[10].GetComponentInChildren<UILabel>().color = c;

		button[11].transform.localScale = new Vector3(1.0f, 1.0f, 1);
		button[11].GetComponent<UISprite>().color = Color.white;
		button[11].GetComponent<UIButton>().defaultColor = Color.white;
		button[11].GetComponentInChildren<UILabel>().color = Color.white;

		gen.gameObject.GetComponent<LoadMorphBundle>().AddMorph(CharacterCommon.szPlayerIdleAnimation);
		nFaceType = 0;
	}

	///----------------------------------------------------------------------------------------------------
	// 동그란 얼굴 모드
	void FaceCircleClick(GameObject go)
	{
		// Mirror of FaceDefaultClick for the round face, using the idle morph name with the
		// _Face001 suffix.
		if(gen == null || nFaceType == 1)
			return;

		button[11].transform.localScale = new Vector3(1.3f, 1.3f, 1);
		Color c = button[11].GetComponent<UIButton>().pressed;
		button[11].GetComponent<UISprite>().color = c;
		button[11].GetComponent<UIButton>().defaultColor = c;
		button[11].GetComponentInChildren<UILabel>().color = c;

		button[10].transform.localScale = new Vector3(1.0f, 1.0f, 1);
		button[10].GetComponent<UISprite>().color = Color.white;
		button[10].GetComponent<UIButton>().defaultColor = Color.white;
		button[10].GetComponentInChildren<UILabel>().color = Color.white;

		gen.gameObject.GetComponent<LoadMorphBundle>().AddMorph(CharacterCommon.szPlayerIdleAnimation + "_Face001");
		nFaceType = 1;
	}

	///----------------------------------------------------------------------------------------------------
	private void rp(NGMessageBox.eMessageBoxType param)
	{
		// On OK, loads the empty scene, switches the procedure state to GameRoom and hides the
		// panel; cancel does nothing.
		if(param == NGMessageBox.eMessageBoxType.okey)
		{
			AssetBundleManager.Instance.LoadScene("Empty");
			Component ingameMin = Managers.Procedure.SetState(typeof(GameRoom));
			gameObject.SetActive(false);
		}
	}
	
	///----------------------------------------------------------------------------------------------------
	private void rq(NGMessageBox.eMessageBoxType param)
	{
		if(Managers.Audio != null)
			Managers.Audio.PushButtonSnd();

		if(param == NGMessageBox.eMessageBoxType.okey)
		{
			// Each makeup color is packed with its style index in the top byte, the same layout
			// CharDataSet unpacks.
			int nEyeShadow = Color_To_DWORD(SelColor[0], (byte)SelCustomize[5]);
			int nEyelashes = Color_To_DWORD(SelColor[1], (byte)SelCustomize[6]);
			int nBrush = Color_To_DWORD(SelColor[2], (byte)SelCustomize[7]);
			int nLib = Color_To_DWORD(SelColor[3], (byte)SelCustomize[8]);

			sendPckChangeFace((byte)SelCustomize[0], (byte)SelCustomize[1], (byte)SelCustomize[2], (byte)SelCustomize[3], (byte)SelCustomize[4], nEyeShadow, nEyelashes, nBrush, nLib, nFaceType);
		}
	}
}
