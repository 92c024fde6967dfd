/*
 * Fills the character panel with the child's four ability stats and works out from them the scores
 * and reward tiers of the two festival games. SetCharacterStat derives one base score and a
 * per-game bonus. It passes each game's score to a tier lookup on clayPMMBene, which drives the
 * reward buttons, icons and tooltip texts. The Init*Reward methods write the chosen score, tier
 * and option values into Managers.kingdomFestival. uiRanking's selected index picks the game whose
 * level is shown: 2 pairs with PangPang and 3 with Sesese, as OnLevel shows.
 */
using System;
using UnityEngine;

public class UICharacterInfo : MonoBehaviour 
{	
	/// <summary>
	/// Label order is warrior, magic, social, housework, as written by SetCharacterStat.
	/// </summary>
	public UILabel[] txt_Stat;
	/// <summary>
	/// Slots 0–3 belong to PangPang rewards and slots 4–7 to Sesese rewards; spr_Reward and
	/// strRewardDescription use the same indices.
	/// </summary>
	public UIButton[] bt_Reward;
	public UISprite[] spr_Reward;
    public UIButton bt_Level;
    public UILabel txt_Level;
    
    public CharacterCustomizingEx characterCustomizingEx;
    public UIKFToolTip uiTooltip;
	public ClayPMMBene	clayPMMBene;
	public UIKFRanking  uiRanking;
    public UIRewardLevelInfo uiRewardLevelInfo;

	/// <summary>
	/// Sum of the four stats; the base of both games' scores.
	/// </summary>
	int 	basicScore;   
	/// <summary>
	/// Half of warrior plus half of magic, each rounded on its own.
	/// </summary>
	int 	pangpang_AddScore;
    /// <summary>
    /// Tier index of the last PangPang lookup, or 1 when no tier matched.
    /// </summary>
    int pangpang_Level;
	/// <summary>
	/// Half of social plus half of housework, each rounded on its own.
	/// </summary>
	int 	Sesese_AddScore;
    int Sesese_Level;
	
	/// <summary>
	/// Tooltip text per reward slot, written by the Set*RewardInfo methods and read by OnReward1–8
	/// at the same index.
	/// </summary>
	string[] strRewardDescription = new string[8];

	void Update()
	{
	}
	
	/// <summary>
	/// Buttons must be bound before SetMyCharacterInfo runs, because it enables and disables them.
	/// </summary>
	public void StartInit()
	{
		EventDelegate.Set(bt_Reward[0].onClick, OnReward1);
		EventDelegate.Set(bt_Reward[1].onClick, OnReward2);
		EventDelegate.Set(bt_Reward[2].onClick, OnReward3);
		EventDelegate.Set(bt_Reward[3].onClick, OnReward4);
		EventDelegate.Set(bt_Reward[4].onClick, OnReward5);
		EventDelegate.Set(bt_Reward[5].onClick, OnReward6);
		EventDelegate.Set(bt_Reward[6].onClick, OnReward7);
		EventDelegate.Set(bt_Reward[7].onClick, OnReward8);
		EventDelegate.Set(bt_Level.onClick, OnLevel);
		
		SetMyCharacterInfo();
		characterCustomizingEx.StartCreateCharacter();
        
        // SetMyCharacterInfo may have shown the level button through ShowLevel, so hiding it last
        // leaves it hidden after init.
        HideLevel();
	}
	
	public void SetMyCharacterInfo()
	{
		// Any exception while reading or converting the abilities is swallowed, leaving the labels
		// and scores as they were.
		try
		{
			short	warrior    = (short)Managers.FamilyData.child.ability.GetAbility(EnumAbilityField.WARRIOR);
			short	magic      = (short)Managers.FamilyData.child.ability.GetAbility(EnumAbilityField.MAGIC);
			short	social     = (short)Managers.FamilyData.child.ability.GetAbility(EnumAbilityField.SOCIAL);
			short	housework  = (short)Managers.FamilyData.child.ability.GetAbility(EnumAbilityField.HOUSEWORK);
		
			SetCharacterStat(warrior, magic, social, housework);
		}
		catch(Exception)
		{
		}
	}
	/// <summary>
	/// Reads a level typed in the input that raised the event, looks up that level's tier and
	/// reuses its score for both the display and the manager. Empty input or an unknown level
	/// changes nothing.
	/// </summary>
	void OnChangeLevel()
	{
		if(UIInput.current.value.ToString().Length < 1)
		   return;
		   
		int nLevel = int.Parse(UIInput.current.value);
		_FestivalRewardInfo	info = clayPMMBene.GetPMMBeneInfo(nLevel);
		
		if(info == null)
			return;
        
		// Index 2 updates only PangPang and index 3 only Sesese. Any other index updates both
		// without showing the level button.
		if(uiRanking.GetSelectIndex() == 2)
		{
			SetPangPangRewardInfo(info.wScroe);
			ShowLevel();
			InitPangPangReward(info.wScroe);
		}
		else if(uiRanking.GetSelectIndex() == 3)
		{
			SetSeSeSeRewardInfo(info.wScroe);
			ShowLevel();
			InitSeseseReward(info.wScroe);
		}
		else
		{
			SetPangPangRewardInfo(info.wScroe);
			InitPangPangReward(info.wScroe);
			
			SetSeSeSeRewardInfo(info.wScroe);
			InitSeseseReward(info.wScroe);
		}
		
	}
	
	public void SetCharacterStat(int nWarrior, int nMagic, int nSocial, int nHousework)
	{
		txt_Stat[0].text = string.Format( "{0:N0}", nWarrior);
		txt_Stat[1].text = string.Format( "{0:N0}", nMagic);
		txt_Stat[2].text = string.Format( "{0:N0}", nSocial);
		txt_Stat[3].text = string.Format( "{0:N0}", nHousework);
        

        // Example: warrior 10, magic 7, social 3, housework 5 gives base 25. PangPang adds 5 +
        // round(3.5)=4, so 9 and a score of 34. Sesese adds round(1.5)=2 + round(2.5)=2, so 4 and
        // a score of 29, since Mathf.RoundToInt rounds halves to the even integer.
        basicScore = nWarrior + nMagic + nSocial + nHousework;
        pangpang_AddScore = Mathf.RoundToInt(nWarrior * 0.5f) + Mathf.RoundToInt(nMagic * 0.5f);
        Sesese_AddScore = Mathf.RoundToInt(nSocial * 0.5f) + Mathf.RoundToInt(nHousework * 0.5f);
        
		SetPangPangRewardInfo(basicScore + pangpang_AddScore);
		SetSeSeSeRewardInfo(basicScore + Sesese_AddScore);
        
        ShowLevel();
	}
    
    /// <summary>
    /// Clears all four PangPang slots first, so a tier lacking an option leaves that slot disabled
    /// and without an icon.
    /// </summary>
    void SetPangPangRewardInfo(int score)
    {
        bt_Reward[0].isEnabled = false;
        bt_Reward[1].isEnabled = false;
        bt_Reward[2].isEnabled = false;
        bt_Reward[3].isEnabled = false;
        spr_Reward[0].gameObject.SetActive(false);
        spr_Reward[1].gameObject.SetActive(false);
        spr_Reward[2].gameObject.SetActive(false);
        spr_Reward[3].gameObject.SetActive(false);
        
        // The tier is found by score; with no match the level falls back to 1 and every slot stays
        // off.
        _FestivalRewardInfo clayPMMBoneInfo = clayPMMBene.GetPMMBoneInfoPMOScore(score);
        if(clayPMMBoneInfo != null)
		{
            pangpang_Level = clayPMMBoneInfo.wIndex;
            foreach(_FestivalReward info in clayPMMBoneInfo.lstOptions)
            {
                // Options whose value is zero count as absent.
                if(info.byOptVal == 0)
                    continue;
                    
                // Each PangPang option type 5–8 has a fixed slot 0–3. The icon name joins a prefix
                // with the option value, so each value needs its own sprite in the atlas.
                if(info.byOpttyp == 5)
                {
                    strRewardDescription[0] = string.Format("{0}\n{1}초 증가", info.szName, info.byOptVal);
                    bt_Reward[0].isEnabled = true;
                    spr_Reward[0].spriteName = "iconStage" + info.byOptVal.ToString();
                    spr_Reward[0].gameObject.SetActive(true);
                }
                if(info.byOpttyp == 6)
                {
                    strRewardDescription[1] = string.Format("{0}\n{1}% 증가", info.szName, info.byOptVal);
                    bt_Reward[1].isEnabled = true;
                    spr_Reward[1].spriteName = "iconCombo" + info.byOptVal.ToString();
                    spr_Reward[1].gameObject.SetActive(true);
                }
                if(info.byOpttyp == 7)
                {
                    strRewardDescription[2] = string.Format("{0}\n{1}% 증가", info.szName, info.byOptVal);
                    bt_Reward[2].isEnabled = true;
                    spr_Reward[2].spriteName = "iconPerfect" + info.byOptVal.ToString();
                    spr_Reward[2].gameObject.SetActive(true);
                }
                if(info.byOpttyp == 8)
                {
                    strRewardDescription[3] = string.Format("{0}\n{1}초 증가", info.szName, info.byOptVal);
                    bt_Reward[3].isEnabled = true;
                    spr_Reward[3].spriteName = "iconSpecial" + info.byOptVal.ToString();
                    spr_Reward[3].gameObject.SetActive(true);
                }
            }
		}
        else
        {
            pangpang_Level = 1;
        }
    }
    
	void SetSeSeSeRewardInfo(int score)
    {
        bt_Reward[5].isEnabled = false;
        bt_Reward[4].isEnabled = false;
        bt_Reward[6].isEnabled = false;
        bt_Reward[7].isEnabled = false;
        spr_Reward[4].gameObject.SetActive(false);
        spr_Reward[5].gameObject.SetActive(false);
        spr_Reward[6].gameObject.SetActive(false);
        spr_Reward[7].gameObject.SetActive(false);
        
        _FestivalRewardInfo clayPMMBoneInfo = clayPMMBene.GetPMMBoneInfoPMOScore(score);
        if(clayPMMBoneInfo != null)
		{
            Sesese_Level = clayPMMBoneInfo.wIndex;
            // Sesese slots are filled in list order, not by type, starting at slot 4. The first
            // matched option always takes slot 4 whatever its type, and later matches take the
            // next free slots.
            int temp = 4;
            foreach(_FestivalReward info in clayPMMBoneInfo.lstOptions)
            {
                if(info.byOptVal == 0)
                    continue;
                    
                if(info.byOpttyp == 2)
                {
                    strRewardDescription[temp] = string.Format("{0}\n{1}% 증가", info.szName, info.byOptVal);
                    bt_Reward[temp].isEnabled = true;
                    spr_Reward[temp].spriteName = "seIcon_ProbUp_" + info.byOptVal.ToString();
                    spr_Reward[temp].gameObject.SetActive(true);
                    ++temp;
                }
                if(info.byOpttyp == 1)
                {
                    strRewardDescription[temp] = string.Format("{0}\n{1}칸 증가", info.szName, info.byOptVal);
                    bt_Reward[temp].isEnabled = true;
                    spr_Reward[temp].spriteName = "seIcon_SlotAdd_" + info.byOptVal.ToString();
                    spr_Reward[temp].gameObject.SetActive(true);
                    ++temp;
                }
                if(info.byOpttyp == 3)
                {
                    strRewardDescription[temp] = string.Format("{0}\n{1}초 증가", info.szName, info.byOptVal);
                    bt_Reward[temp].isEnabled = true;
                    spr_Reward[temp].spriteName = "seIcon_PlayTime_" + info.byOptVal.ToString();
                    spr_Reward[temp].gameObject.SetActive(true);
                    ++temp;
                }
                if(info.byOpttyp == 4)
                {
                    strRewardDescription[temp] = string.Format("{0}\n{1}% 증가", info.szName, info.byOptVal);
                    bt_Reward[temp].isEnabled = true;
                    spr_Reward[temp].spriteName = "seIcon_ScoreAdd_" + info.byOptVal.ToString();
                    spr_Reward[temp].gameObject.SetActive(true);
                    ++temp;
                }
            }
        }
        else
        {
            Sesese_Level = 1;
        }
	}
	
	/// <summary>
	/// Only indices 2 and 3 touch the button; for any other index its visibility stays as it was.
	/// </summary>
	public void ShowLevel()
	{
		if(uiRanking.GetSelectIndex() == 2)
        {
            bt_Level.gameObject.SetActive(true);
            txt_Level.text = pangpang_Level.ToString();
        }
		else if(uiRanking.GetSelectIndex() == 3)
        {
            bt_Level.gameObject.SetActive(true);
            txt_Level.text = Sesese_Level.ToString();
        }
	}
    
    public void HideLevel()
    {
        bt_Level.gameObject.SetActive(false);
    }
	
	void OnReward1()
	{
		uiTooltip.ShowToolTip(strRewardDescription[0]);
	}
	void OnReward2()
	{
		uiTooltip.ShowToolTip(strRewardDescription[1]);
	}
	void OnReward3()
	{
		uiTooltip.ShowToolTip(strRewardDescription[2]);
	}
	void OnReward4()
	{
		uiTooltip.ShowToolTip(strRewardDescription[3]);
	}
	void OnReward5()
	{
		uiTooltip.ShowToolTip(strRewardDescription[4]);
	}
	void OnReward6()
	{
		uiTooltip.ShowToolTip(strRewardDescription[5]);
	}
	void OnReward7()
	{
		uiTooltip.ShowToolTip(strRewardDescription[6]);
	}
	void OnReward8()
	{
		uiTooltip.ShowToolTip(strRewardDescription[7]);
	}
    /// <summary>
    /// Opens the level detail window with the base score, the bonus and the tier of the selected
    /// game; for other indices the window opens without new data.
    /// </summary>
    void OnLevel()
    {
        uiRewardLevelInfo.Show(true);
        
        if(uiRanking.GetSelectIndex() == 2)
        {
            uiRewardLevelInfo.SetRewardLevelInfo(eKFGAME.PANGPANG, basicScore, pangpang_AddScore, pangpang_Level);
        }
        else if(uiRanking.GetSelectIndex() == 3)
        {
            uiRewardLevelInfo.SetRewardLevelInfo(eKFGAME.SESESE, basicScore, Sesese_AddScore, Sesese_Level);
        }
    }
	void OnDragStart()	
	{
	}
	
	void OnDrag(Vector2 delta)
	{	   
	}
	
	void OnDragEnd()
	{
	}
	
	/// <summary>
	/// Stores the PangPang score in game slot 0 even when no tier matches. The tier index and
	/// option values change only on a match.
	/// </summary>
	public void InitPangPangReward(int score)
	{
		Managers.kingdomFestival.game[0].rewordScore = score; 
		
		_FestivalRewardInfo	rewardInfo = clayPMMBene.GetPMMBoneInfoPMOScore(score);
		if(rewardInfo != null)
		{
			Managers.kingdomFestival.game[0].rewordIndex = rewardInfo.wIndex;
			
			// Reset first, so option types missing from the new tier do not keep the previous
			// tier's values.
			Managers.kingdomFestival.optType5 = 0;
			Managers.kingdomFestival.optType6 = 0;
			Managers.kingdomFestival.optType7 = 0;
			Managers.kingdomFestival.optType8 = 0;
			
            foreach(_FestivalReward info in rewardInfo.lstOptions)
            {
                if(info.byOptVal == 0)
                    continue;
                
                if(info.byOpttyp == 5)
                {
                	Managers.kingdomFestival.optType5 = info.byOptVal;
                }
                if(info.byOpttyp == 6)
                {
                	Managers.kingdomFestival.optType6 = info.byOptVal;
                }
                if(info.byOpttyp == 7)
                {
                	Managers.kingdomFestival.optType7 = info.byOptVal;
                }
                if(info.byOpttyp == 8)
                {
                	Managers.kingdomFestival.optType8 = info.byOptVal;
                }
			}
		}	
	}
			
	/// <summary>
	/// Same as InitPangPangReward, but for game slot 1 and option types 1–4.
	/// </summary>
	public void InitSeseseReward(int score)
	{
		Managers.kingdomFestival.game[1].rewordScore = score;
		
		_FestivalRewardInfo rewardInfo = clayPMMBene.GetPMMBoneInfoPMOScore(score);
		if(rewardInfo != null)
		{
			Managers.kingdomFestival.game[1].rewordIndex = rewardInfo.wIndex;
			
			Managers.kingdomFestival.optType1 = 0;
			Managers.kingdomFestival.optType2 = 0;
			Managers.kingdomFestival.optType3 = 0;
			Managers.kingdomFestival.optType4 = 0;
			
            foreach(_FestivalReward info in rewardInfo.lstOptions)
            {
                if(info.byOptVal == 0)
                    continue;
                
                if(info.byOpttyp == 1)
                {
                	Managers.kingdomFestival.optType1 = info.byOptVal;
                }
                if(info.byOpttyp == 2)
                {
                	Managers.kingdomFestival.optType2 = info.byOptVal;
                }
                if(info.byOpttyp == 3)
                {
                	Managers.kingdomFestival.optType3 = info.byOptVal;
                }
                if(info.byOpttyp == 4)
                {
                	Managers.kingdomFestival.optType4 = info.byOptVal;
                }
			}
		}
	}
}
