/*
 * Shows one ending card in the album. SetTable fills the card from the ending table in a locked,
 * no-card look. SetLearnInfo unlocks it, sets a grade frame, switches to the loading state and
 * asks the album to load the illustration, which IllustFunction applies when it arrives. SetData
 * runs both, in that order. The three endingInfos entries keep per-rank counts, and count adds
 * them up.
 */
using UnityEngine;

public class AlbumCardItem : MonoBehaviour
{
	/// <summary>
	/// Illustration hides all overlays, Loading shows the disabled sprite and the loading object,
	/// and NoCard shows the disabled sprite and the no-card object.
	/// </summary>
	public enum eCardState
	{
		Illustration,
		NoCard,
		Loading,
	}
	public class EndingInfo
	{
		public int endingId;
		public int count;
	}

	[HideInInspector]
	public string daughterName;
	[HideInInspector]
	public int endingId;
	[HideInInspector]
	public byte bJobType;
	[HideInInspector]
	public byte bEndingGradeType;
	public NGAlbum.CardType cardType;
	public UIPanel panel;
	public UISprite spriteBG;
	public UISprite spriteDisable;
	public GameObject goGroup;
	public UITexture texture;
	public UISprite spriteGrade;
	public UILabel labelTitle;
	public UISprite[] spriteStar = new UISprite[3];
	public GameObject objAlbumIcon;
	public GameObject objLoading;
	public GameObject objNoCard;
	[HideInInspector]
	public EndingInfo[] endingInfos = new EndingInfo[] {new EndingInfo(), new EndingInfo(), new EndingInfo()};
	private eCardState cardState = eCardState.NoCard;
		public int count
	{
		get {return endingInfos[0].count+endingInfos[1].count+endingInfos[2].count;}
	}
	public void SetData(revPck_EndingReadAlbum.AlbumInfo learnInfo)
	{
		SetTable(learnInfo.endingId);
		// Passing false leaves the endingInfos counts unchanged.
		SetLearnInfo(learnInfo.daughterName, learnInfo.endingId, false);
	}
	
	public void SetTable(int endingId)
	{
		this.endingId = endingId;
		// Id zero stores the id but leaves the visuals untouched.
		if (endingId == 0)
			return;

		GameTableStruct.PMO_ENDING_TABLE tbl_Ending = null;

		if (Managers.table.m_tbl_Ending.TryGetValue(endingId, out tbl_Ending))
		{
			bJobType = tbl_Ending.bJobType;
			bEndingGradeType = tbl_Ending.bEndingGradeType;

			if(labelTitle)
				labelTitle.text = tbl_Ending.szName;

			if (spriteGrade)
				spriteGrade.spriteName = string.Format("MUI_grademark{0:D2}", tbl_Ending.bEndingGradeType);
			
			// Hides all stars first, so a reused card shows at most one.
			for(int i = 0 ; i < spriteStar.Length ; i++)
				spriteStar[i].gameObject.SetActive(false);
			
			if (cardType == NGAlbum.CardType.JobRank)
			{
				// bJobRank is one-based; values below 1 clamp to rank 0 and values above 3 clamp
				// to rank 2.
				int jobRank = Mathf.Clamp(tbl_Ending.bJobRank - 1, 0, spriteStar.Length-1);
				SetJobRank(jobRank);
			}

			// Collection and JobRank cards request the alternate atlas rect; other types get the
			// default.
			texture.uvRect = TableHelper.GetAtlasInfo(tbl_Ending.szEl, (cardType == NGAlbum.CardType.Collection  || cardType == NGAlbum.CardType.JobRank));
			SetActive(false);
			SetCardState(eCardState.NoCard);
			
			if(spriteBG)
				spriteBG.spriteName = "Card_Frame_Default";
		}
	}
	
	public void SetLearnInfo(string daughterName, int endingId, bool bCardCount)
	{
		// Zero leaves the card as SetTable left it, including its stored name.
		if (endingId == 0)
			return;
		
		this.daughterName = daughterName;
		this.endingId = endingId;

		GameTableStruct.PMO_ENDING_TABLE tbl_Ending = null;
		
		if (Managers.table.m_tbl_Ending.TryGetValue(endingId, out tbl_Ending))
		{
			SetActive(true);
			// Grades 1 to 5 pick frames 00 to 04; any other grade keeps the frame set before.
			switch(tbl_Ending.bEndingGradeType)
			{
				case 1:
				if(spriteBG)
					spriteBG.spriteName = "Card_Frame_00";
				break;
				
				case 2:
				if(spriteBG)
					spriteBG.spriteName = "Card_Frame_01";
				break;
				
				case 3:
				if(spriteBG)
					spriteBG.spriteName = "Card_Frame_02";
				break;
				
				case 4:
				if(spriteBG)
					spriteBG.spriteName = "Card_Frame_03";
				break;
				case 5:
					if(spriteBG)
						spriteBG.spriteName = "Card_Frame_04";
					break;
			}
			
			SetCardState(eCardState.Loading);
			UIManager.Inst.ngAlbum.StartCoroutineLoadIllust(endingId, IllustFunction);
			// JobRank cards already show their star from SetTable; other types show it here and
			// may add to the rank count.
			if (cardType != NGAlbum.CardType.JobRank)
			{
				int jobRank = Mathf.Clamp(tbl_Ending.bJobRank - 1, 0, spriteStar.Length-1);
				SetJobRank(jobRank);
				if (bCardCount)
					endingInfos[jobRank].count++;
			}
		}
	}

	public void IllustFunction(string szFileName)
	{
		// Ignores names not yet in NGAlbum.dicIllust, so the card stays in the loading look.
		if (NGAlbum.dicIllust.ContainsKey(szFileName))
		{
			SetCardState(eCardState.Illustration);
			texture.mainTexture = NGAlbum.dicIllust[szFileName];
		}
	}
	public void SetActive(bool bActive)
	{
		if(goGroup)
			goGroup.SetActive(bActive);
		
		if (spriteDisable)
			spriteDisable.gameObject.SetActive(!bActive);
	}
	
	/// <summary>
	/// Star order is reversed: rank 0 lights star 2 and rank 2 lights star 0. Expects 0 to 2, which
	/// callers enforce by clamping.
	/// </summary>
	public void SetJobRank(int jobRank)
	{
		if (spriteStar[2-jobRank])
			spriteStar[2-jobRank].gameObject.SetActive(true);
	}

	/// <summary>
	/// Switches both the card's button, if it has one, and its album icon.
	/// </summary>
	public void SetAlbumButton(bool bActive)
	{
		UIButton button = this.gameObject.GetComponent<UIButton>();
		if(button != null)
			button.enabled = bActive;
		
		if(objAlbumIcon != null)
			objAlbumIcon.SetActive(bActive);
	}

	public void SetCardState(eCardState cardState)
	{
		if(cardState == eCardState.Illustration)
		{
			if(spriteDisable != null)
				spriteDisable.gameObject.SetActive(false);
			if(objNoCard != null)
				objNoCard.SetActive(false);
			if(objLoading != null)
				objLoading.SetActive(false);
		}
		else if(cardState == eCardState.Loading)
		{
			if(spriteDisable != null)
				spriteDisable.gameObject.SetActive(true);
			if(objNoCard != null)
				objNoCard.SetActive(false);
			if(objLoading != null)
				objLoading.SetActive(true);
		}
		else if(cardState == eCardState.NoCard)
		{
			if(spriteDisable != null)
				spriteDisable.gameObject.SetActive(true);
			if(objNoCard != null)
				objNoCard.SetActive(true);
			if(objLoading != null)
				objLoading.SetActive(false);
		}
	}
}
