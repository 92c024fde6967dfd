/*
 * One row of the quest panel. SetData copies a QuestData into labels and reward cards and keeps
 * the ID, type and target index that the panel's buttons later read. Awake hooks the toggle, so
 * selecting the row makes it the panel's curSelectItem and sets which of the panel's shortcut and
 * immediate-complete buttons are enabled. Main quests show counts and the quest's own reward;
 * event quests show their first sub-step and first reward entry.
 */
using UnityEngine;

public class NGQuestItem : MonoBehaviour
{
    public bool bMainQuest;
    public int dwIndex;
    public byte byType; //무엇의 퀘스트 인지.
    public int dwTargetIndex;
    public UILabel labelTitle;
    public UILabel labelRewardItem;
    public UILabel labelSubinfo;
    public UIToggle toggleSelect;
    public UISprite textureItem;
    public UIEventListener listenerClick;

    public GameObject goRewardFamily;
    public GameObject goRewardItem;
    public GameObject goRewardGold;
    public GameObject goRewardRuby;
    public GameObject goRewardTiara;

    public GameObject goMainSprite;
    public GameObject goEventSprite;

    public void Awake()
    {
        toggleSelect.onChange.Add(new EventDelegate(OnToggleChange));
    }

    private void OnToggleChange()
    {
        // Only the switch-on edge is handled; turning the toggle off leaves curSelectItem and the
        // buttons as they were.
        if (toggleSelect.value == true)
        {
            if (Managers.Audio != null)
                Managers.Audio.PushButtonSnd();

            UIManager.Inst.ngQuest.curSelectItem = this;
            if (bMainQuest == true)
            {
                // Immediate completion is enabled only for main quests whose byType is UPGRADE,
                // GROWTH or FELL; the shortcut button is enabled for every selected row.
                bool rt = false;
                //메인 퀘스트가 성장 개체 성장 사망 타입일 경우 만 가능
                if (bMainQuest == true)
                {
                    if (byType == (byte)eQUEST_MAIN_TYPE.UPGRADE ||
                    byType == (byte)eQUEST_MAIN_TYPE.GROWTH ||
                    byType == (byte)eQUEST_MAIN_TYPE.FELL)
                    {
                        rt = true;
                    }
                }
                else
                {
                    rt = false;
                }
              
                UIManager.SetBtnEnable(UIManager.Inst.ngQuest.btnShortCut, true);
                UIManager.SetBtnEnable(UIManager.Inst.ngQuest.btnImmediateCompleted,rt);

            }
            else
            {
                UIManager.SetBtnEnable(UIManager.Inst.ngQuest.btnShortCut, true);

                UIManager.SetBtnEnable(UIManager.Inst.ngQuest.btnImmediateCompleted, false);
            }
        }
    }
    public void Update()
    {
      
    }

    /// <summary>
    /// Must run before the row is selected, since the fields assigned at the end are what the
    /// panel's handlers use.
    /// </summary>
    public void SetData(QuestData _data)
    {
        bMainQuest = _data.bMainQuest;
        if (bMainQuest == true)
        {
            //메인 퀘스트
            goMainSprite.SetActive(true);
            goEventSprite.SetActive(false);

            labelTitle.text = string.Format("{0} ({1}/{2})", _data.name, _data.dwCurCnt, _data.dwTargetCnt);
            labelSubinfo.text = _data.szStat;

            // The count text comes first; item rewards replace it with the item's table text and
            // set the icon sprite, and ability rewards replace it with the ability name and count.
            labelRewardItem.text = _data.dwRewordCnt.ToString();
            SetReweadType(_data.byRewordType);
            if (_data.byRewordType == (byte)eQUEST_REWARD_TYPE.Item)
            {
                if (textureItem != null)
                {
                    string purpose;
                    string iconpath;
                    TableHelper.GetItemSimpleIconInfo( _data.dwRewordIdx , out purpose, out iconpath);
                    textureItem.spriteName = iconpath;
                    labelRewardItem.text = purpose;
                }
            }
            else if (_data.byRewordType == (byte)eQUEST_REWARD_TYPE.Abl)
            {
                labelRewardItem.text = Ability.GetAbilityString((int)_data.dwRewordIdx) + " " + _data.dwRewordCnt;
            }
        }
        else
        {
            //이벤트 퀘스트
            goMainSprite.SetActive(false);
            goEventSprite.SetActive(true);
            //이벤트는 서브인덱스에 첫 데이터만 텍스트 표시

            labelSubinfo.text = _data.questSubData[0].name;
            // Event rows need at least one questSubData entry, since the first one supplies both
            // the sub-info and the progress text.
            labelTitle.text = string.Format("{0} ({1})", _data.name,_data.questSubData[0].ToCount());
            // Only the first reward entry is shown; with none, the cards get type 0 and the reward
            // label is emptied.
            if (_data.rewardData.Count > 0)
            {
                SetReweadType(_data.rewardData[0].byDropType);
                labelRewardItem.text = _data.rewardData[0].wDropQuantity.ToString();
                if (_data.rewardData[0].byDropType == (byte)eQUEST_REWARD_TYPE.Item)
                {
                    if (textureItem != null)
                    {
                        string purpose;
                        string iconpath;
                        TableHelper.GetItemSimpleIconInfo(_data.rewardData[0].dwDropValue, out purpose, out iconpath);
                        textureItem.spriteName = iconpath;
                        labelRewardItem.text = purpose;
                    }
                }
                else if (_data.rewardData[0].byDropType == (byte)eQUEST_REWARD_TYPE.Abl)
                {
                    labelRewardItem.text = Ability.GetAbilityString((int)_data.rewardData[0].dwDropValue) + " " + _data.rewardData[0].wDropQuantity;
                }
            }
            else
            {
                SetReweadType(0);
                labelRewardItem.text = string.Empty;
            }
        }

        // dwIndex is the quest ID; the panel sends it for immediate completion and uses byType and
        // dwTargetIndex for the shortcut.
        dwIndex = _data.dwQuestID;
        byType = _data.byQuestType;
        dwTargetIndex = _data.dwTargetIndex;
    }

    /// <summary>
    /// 보상 타입에 따라서 사용하는 카드를 다르게 세팅
    /// </summary>
    public void SetReweadType( byte type)
    {
        // All five cards are hidden first, so at most one stays visible, and a type matching none
        // of the five leaves them all hidden. Honor rewards use the tiara card.
        goRewardFamily.SetActive(false);
        goRewardItem.SetActive(false);
        goRewardGold.SetActive(false);
        goRewardRuby.SetActive(false);
        goRewardTiara.SetActive(false);
        if (type == (byte)eQUEST_REWARD_TYPE.Honor)
        {
            goRewardTiara.SetActive(true);
        }
        else if (type == (byte)eQUEST_REWARD_TYPE.Gold)
        {
            goRewardGold.SetActive(true);
        }
        else if (type == (byte)eQUEST_REWARD_TYPE.Family)
        {
            goRewardFamily.SetActive(true);
        }
        else if (type == (byte)eQUEST_REWARD_TYPE.Item)
        {
            goRewardItem.SetActive(true);
        }
        else if (type == (byte)eQUEST_REWARD_TYPE.Ruby)
        {
            goRewardRuby.SetActive(true);
        }
    }
}
