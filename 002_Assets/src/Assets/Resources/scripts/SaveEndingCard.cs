/*
 * Fills an ending card from the ending table and captures it to an image. SetData sets the title,
 * grade mark, frame and job stars, then loads the artwork asynchronously. One second after the
 * artwork arrives, RenderTextureSave renders the RTS layer through a temporary orthographic camera
 * and writes a PNG. OnDestroy releases the loaded artwork while szFileName still names it.
 */
using UnityEngine;

using PROTOCOL;
using PROTOCOL.GAME;

public class SaveEndingCard : MonoBehaviour
{
	public UISprite spriteBG;		// 테두리
	public UITexture texture;
	public UISprite spriteGrade;	// 우측상단 등급
	public UILabel labelTitle;		// 좌측 하단 제목
	public UISprite[] spriteStar = new UISprite[3];	// 직업 별

	/// <summary>
	/// Cleared when the artwork load returns no texture, so that OnDestroy skips the release.
	/// </summary>
	private string szFileName = string.Empty;

	public void SetData(int endingId)
	{
		// Zero means no ending, and the card is left as it was.
		if (endingId == 0)
			return;

		GameTableStruct.PMO_ENDING_TABLE tbl = null;
		if (Managers.table.m_tbl_Ending.TryGetValue(endingId, out tbl))
		{
			if (labelTitle)
				labelTitle.text = tbl.szName;

			if (spriteGrade)
				spriteGrade.spriteName = string.Format("MUI_grademark{0:D2}", tbl.bEndingGradeType);

			int i;
			for (i = 0; i < spriteStar.Length; i++)
				spriteStar[i].gameObject.SetActive(false);

			// Converts a one-based rank to a star index: rank 1 lights star 0 and rank 3 lights
			// star 2, while out-of-range ranks clamp to the first or last star.
			int jobRank = Mathf.Clamp(tbl.bJobRank - 1, 0, spriteStar.Length - 1);
			SetJobRank(jobRank);

			szFileName = TableHelper.GetAtlasName(tbl.szEl);
			AssetBundleManager.ObjectLoader.LoadObject(szFileName + "_png", delegate(object param1, object param2)
			{
				Texture tex = param1 as Texture;
				if (tex != null)
				{
					if (texture)
					{
						texture.mainTexture = tex;
						texture.uvRect = TableHelper.GetAtlasInfo(tbl.szEl, true);

						Invoke("RenderTextureSave", 1.0f);
					}
				}
				else
				{
					szFileName = string.Empty;
				}
			}, tbl.wEndIndex);

			if (spriteBG)
			{
				// Grades outside 1 to 5 keep the current frame.
				switch (tbl.bEndingGradeType)
				{
				case 1:
					spriteBG.spriteName = "Card_Frame_00";
					break;
				case 2:
					spriteBG.spriteName = "Card_Frame_01";
					break;
				case 3:
					spriteBG.spriteName = "Card_Frame_02";
					break;
				case 4:
					spriteBG.spriteName = "Card_Frame_03";
					break;
				case 5:
					spriteBG.spriteName = "Card_Frame_04";
					break;
				}
			}
		}
	}

	public void SetJobRank(int jobRank)
	{
		if (spriteStar[jobRank])
			spriteStar[jobRank].gameObject.SetActive(true);
	}

	public void RenderTextureSave()
	{
		//--CaptureCamera
		RenderTexture targetRT = new RenderTexture(450, 600, 32);

		GameObject go = new GameObject("EndingSaveCam");
		Camera cam = go.AddComponent<Camera>();
		cam.clearFlags = CameraClearFlags.Depth;
		cam.orthographicSize = 300;
		cam.farClipPlane = 0.01f;
		cam.nearClipPlane = 0f;
		cam.orthographic = true;
		cam.cullingMask = 1 << LayerMask.NameToLayer("RTS");	//<- layer 설정		카메라 Culling Mask 설정.
		cam.targetTexture = targetRT;
		cam.Render();
		RenderTexture.active = targetRT;

		gameObject.transform.parent = go.transform;

		//-- Texture 생성
		Texture2D texture = new Texture2D(450, 600, TextureFormat.RGB24, false);
		// ReadPixels copies from RenderTexture.active, so the active target must be set before
		// this call.
		texture.ReadPixels(new Rect(0, 0, 450, 600), 0, 0);
		texture.Apply();

		//--초기화
		RenderTexture.active = null;		//<- RenderTexture 연계 종료
		DestroyImmediate(targetRT);				//<- 생성된 임시 RenderTexture 파기
		DestroyImmediate(go);				//<- 생성된 임시 GameObject 파기

		byte[] pngByte = texture.EncodeToPNG();
		// Each capture overwrites the same file.
		System.IO.File.WriteAllBytes( Application.persistentDataPath + "/capture_for_post_story.png", pngByte);

		DestroyImmediate(texture);
	}

	void OnDestroy()
	{
		if (szFileName != string.Empty)
			AssetBundleManager.ObjectLoader.RemoveObject(szFileName + "_png");
	}
}
