/*
 * Drives the quest panel: it keeps one list entry object per QuestData in
 * QuestManager.questDataList under gridQuest, named "Q_" or "MQ_" plus the quest ID. Callers mark
 * work instead of touching the grid directly. UpdateQuest and UpdateMainQuest set a dirty flag,
 * and AddDeleteItem and AddMQDeleteItem queue IDs. Update applies both only while questUI is
 * active, so changes made while the panel is hidden wait until it is shown. NGQuestItem entries
 * report the chosen row back through curSelectItem, which the close, shortcut and
 * immediate-complete handlers then read. QuestData and its nested types hold the quest, sub-step
 * and reward values the entries display.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGPanelQuest : MonoBehaviour
{
    /// <summary>
    /// Root of the visible panel; Update skips all deferred work while it is inactive.
    /// </summary>
    public GameObject questUI = null;
    /// <summary>
    /// Set by NGQuestItem when its toggle turns on; NonSerialized keeps Unity from saving the
    /// reference with the scene or prefab.
    /// </summary>
    [System.NonSerialized]
    public NGQuestItem curSelectItem = null;

    public UIGrid gridQuest = null;

    public UIEventListener listenerClose;
    public UIEventListener listenerShortCut;
    public UIEventListener listenerImmediateCompleted;    

    public UIButton btnShortCut;
    public UIButton btnImmediateCompleted;

    public GameObject quest_ItemObj = null;
    public UILabel labelQuestReword;

    private bool bDirty = false;
    private bool bEmotionPlay = false;

    /// <summary>
    /// IDs queued by AddDeleteItem and AddMQDeleteItem; Update matches them against "Q_" and "MQ_"
    /// entry names respectively, then empties both lists.
    /// </summary>
    private List<int> deleteItem = new List<int>();
    private List<int> deleteMainItem = new List<int>();

    private List<GameObject> listItem = new List<GameObject>(); //씬에서 그려진 아이템 객체 리스트

    [HideInInspector]
    public string szQuestReward = string.Empty;

    /// <summary>
    /// Static, so any script can read it; OnClickImmediateCompleted sets it to true just before
    /// sending the completion request, and nothing in this class sets it back.
    /// </summary>
    public static bool bImmediateCompleted= false;
    /// <summary>
    /// Hides the panel first and then wires the three button listeners, so the panel starts closed.
    /// </summary>
    void Start()
    {
        questUI.SetActive(false);
        InitQuest();
    }

    /// <summary>
    /// Switches the panel root and reports the new state to UIManager under the Quest type.
    /// </summary>
    public void Show(bool bActive)
    {

        questUI.SetActive(bActive);
        UIManager.Inst.ShowUI(UIManager.NGType.Quest, bActive);
    }
    
    public void ngEmotion(bool bActive)
    {
        bEmotionPlay = bActive;
    }

    public void InitQuest()
    {
        listenerClose.onClick = OnClikcClose;
        listenerShortCut.onClick = OnClickShortCut;
        listenerImmediateCompleted.onClick = OnClickImmediateCompleted;
    }

    /// <summary>
    /// Blocks repeat clicks on the immediate-complete button for one second by turning off its
    /// collider; Invoke finds funcBtnEnable by name, so renaming that method means changing this
    /// string too.
    /// </summary>
    void funcBtnDisable()
    {
        btnImmediateCompleted.GetComponent<BoxCollider>().enabled = false;
        Invoke("funcBtnEnable", 1f);
    }

    void funcBtnEnable()
    {
        btnImmediateCompleted.GetComponent<BoxCollider>().enabled = true;
    }

    public void AddDeleteItem(int idx)
    {
        deleteItem.Add(idx);
    }
    public void AddMQDeleteItem(int idx)
    {
        deleteMainItem.Add(idx);
    }

    /// <summary>
    /// Destroys every entry, empties listItem and also clears QuestManager.questDataList, so the
    /// next rebuild starts from no data at all.
    /// </summary>
    public void DeleteQuestItemAll()
    {
        foreach (var item in listItem)
        {
            Destroy(item);
        }
        listItem.Clear();
        gridQuest.Reposition();
        QuestManager.questDataList.Clear();
    }

    public void DeleteMainQuestItemAll()
    {
        // Iterates over a copy because removing from listItem inside a foreach over listItem
        // itself would throw; an entry goes when its name contains "MQ".
        foreach (var item in new List<GameObject>(listItem))
        {
            if (item.name.Contains("MQ"))
            {
                Destroy(item);
                listItem.Remove(item);
            }
        }

        gridQuest.Reposition();
       
        // Drops every QuestData whose bNormalEvent is false, again iterating over a copy so Remove
        // is allowed.
        foreach (var item in new List<QuestData>( QuestManager.questDataList ))
        {
            if(item.bNormalEvent == false)
            {
                bool rt = QuestManager.questDataList.Remove(item);
            }
        }
    }
    /// <summary>
    /// The type argument is not read; any call just marks the panel for a full rebuild on the next
    /// Update while it is visible.
    /// </summary>
    public void UpdateQuest(byte byType)
    {
        bDirty = true;
    }

    /// <summary>
    /// Builds a local text of main quest names: hunt and the three schedule or score types are
    /// looked up through TableHelper.GetScheduleNameEX, and ability upgrades become the ability
    /// name, "+" and the target count. From the second quest on, a comma goes first, so main quests
    /// named A and B give "Q A,B". The call ends by marking the panel dirty.
    /// </summary>
    public void UpdateMainQuest()
    {
        //메인 퀘스트 갱신 시켜줘야 됨 받았을 때
        string strQuestText = "Q ";
        bool bNeedComa = false;
        foreach (QuestData questData in QuestManager.questDataList)
        {
            if (questData.bMainQuest == false)
                continue;

            if (questData.byQuestType == (byte)eQUEST_TYPE.QUEST_TYPE_HUNT)
            {
                MainQuestSheduleInfo sih = TableHelper.GetScheduleNameEX((int)questData.dwTargetIndex);
                if (bNeedComa == true)
                    strQuestText += string.Format(",{0}", sih.szName);
                else
                    strQuestText += string.Format("{0}", sih.szName);
            }
            else if(questData.byQuestType == (byte)eQUEST_TYPE.QUEST_SCHEDULE)
            {
                MainQuestSheduleInfo sih = TableHelper.GetScheduleNameEX((int)questData.dwTargetIndex);
                if (bNeedComa == true)
                    strQuestText += string.Format(",{0}", sih.szName);
                else
                    strQuestText += string.Format("{0}", sih.szName);
            }
            else if (questData.byQuestType == (byte)eQUEST_TYPE.QUEST_SCHEDULE_SCORE)
            {
                MainQuestSheduleInfo sih = TableHelper.GetScheduleNameEX((int)questData.dwTargetIndex);
                if (bNeedComa == true)
                    strQuestText += string.Format(",{0}", sih.szName);
                else
                    strQuestText += string.Format("{0}", sih.szName);
            }
            else if (questData.byQuestType == (byte)eQUEST_TYPE.QUEST_EVENT_SCORE)
            {
                MainQuestSheduleInfo sih = TableHelper.GetScheduleNameEX((int)questData.dwTargetIndex);
                if (bNeedComa == true)
                    strQuestText += string.Format(",{0}", sih.szName);
                else
                    strQuestText += string.Format("{0}", sih.szName);
            }
            else if (questData.byQuestType == (byte)eQUEST_TYPE.QUEST_ABL_UPGRADE)
            {
                //어빌리티 업그레이드의 경우.
                if (bNeedComa == true)
                    strQuestText += string.Format(",{0} +{1}", Ability.GetAbilityString((int)questData.dwTargetIndex), questData.dwTargetCnt);
                else
                    strQuestText += string.Format("{0} +{1}", Ability.GetAbilityString((int)questData.dwTargetIndex), questData.dwTargetCnt);
            }
            bNeedComa = true;
        }
        bDirty = true;
    }

    /// <summary>
    /// Sorts the shared list, then creates or refreshes one entry per quest and repositions the
    /// grid once at the end.
    /// </summary>
    void UpdateQuestItemAll()
    {
        //list 정렬.
        QuestManager.questDataList.Sort( delegate(QuestData x1, QuestData x2)
        {
            // Compares on bMainQuest alone, so non-main quests (0) sort before main quests (1);
            // List.Sort is not stable, so order within each group may change between rebuilds.
            int x1Val = x1.bMainQuest ? 1 : 0;
            int x2Val = x2.bMainQuest ? 1 : 0;
            if (x1Val > x2Val) return 1;
            else if (x1Val == x2Val) return 0;
            else return -1;
        });
        foreach (var item in QuestManager.questDataList)
        {
            string preFix = string.Empty;
            if (item.bMainQuest == true)
            {
                preFix = "MQ_";
            }
            else
            {
                preFix = "Q_";
            }
            // Existing entries are found by name, so the prefix plus dwQuestID is the key; quest
            // 12 as a main quest is "MQ_12".
            GameObject _obj = listItem.Find(o => o.name == preFix + item.dwQuestID.ToString()); //적용된 객체 찾기.

            if (_obj == null)
            {
                // A new entry is cloned from the quest_ItemObj template, given that key name and
                // parented under the grid so Reposition lays it out.
                _obj = Instantiate(quest_ItemObj) as GameObject;
                _obj.name = preFix + item.dwQuestID.ToString();
                _obj.transform.parent = gridQuest.transform;
                _obj.SetActive(true);
                listItem.Add(_obj);
            }

            // Reached for new and existing entries alike, so each rebuild refreshes every entry's
            // text from its current QuestData.
            NGQuestItem obj = _obj.GetComponent<NGQuestItem>();
            obj.SetData(item);
        }

        gridQuest.Reposition();
    }

    //test code
    void Test()
    {
        for (int i = 0; i < 3; i++)
        {
            GameObject questItemObj = Instantiate(quest_ItemObj) as GameObject;
            questItemObj.transform.parent = gridQuest.transform;
            NGQuestItem questItem = questItemObj.GetComponent<NGQuestItem>();
            questItemObj.SetActive(true);
        }
        gridQuest.Reposition();
    }

    // Update is called once per frame
    void Update()
    {
        // All deferred work waits here until the panel is shown.
        if (questUI.activeSelf == true)
        {
            if (bDirty == true)
            {
                UpdateQuestItemAll();
                bDirty = false;
            }

            // Deletion runs after the rebuild in the same frame.
            if (deleteItem.Count > 0)
            {
                deleteItem.ForEach(x =>
                {
                        // Only entries named "Q_" plus the ID are matched; ID 7 finds "Q_7".
                        GameObject _obj = listItem.Find(o => o.name == "Q_" + x.ToString() ); //적용된 객체 찾기.
                        if (_obj != null)
                        {

                            // Destroy takes effect only at the end of the frame, so the entry is
                            // switched off and taken out of listItem first, before the grid is
                            // repositioned.
                            _obj.SetActive(false);
                            bool rt = listItem.Remove(_obj);
                        }
                        Destroy(_obj);
                });
                deleteItem.Clear();
                gridQuest.Reposition();
            }
            if (deleteMainItem.Count > 0)
            {
                deleteMainItem.ForEach(x =>
                {
                    // Same steps for main quest entries, matched by the "MQ_" prefix.
                    GameObject _obj = listItem.Find(o => o.name == "MQ_" + x.ToString()); //적용된 객체 찾기.
                    if (_obj != null)
                    {

                        _obj.SetActive(false);
                        bool rt = listItem.Remove(_obj);
                    }
                    Destroy(_obj);
                });
                deleteMainItem.Clear();
                gridQuest.Reposition();
            }
        }
    }
    /// <summary>
    /// Reads QuestManager.Instans.questData rather than the static questDataList the panel draws
    /// from; it is true as soon as any entry has bNew set, and false for an empty collection.
    /// </summary>
    public bool IsNew()
    {
        foreach (QuestData questdata in QuestManager.Instans.questData)
        {
            if (questdata.bNew)
                return true;
        }
        return false;
    }


    // 마우스 Click
    public void OnClikQuestText(GameObject ob)
    {
        // Opens the panel only when there is at least one quest to list.
        if (QuestManager.questDataList.Count != 0)
        {
            Show(true);
        }
    }


    /// <summary>
    /// Shows the count against a fixed 10, so 3 gives "... 3 / 10", and keeps the resulting text in
    /// szQuestReward.
    /// </summary>
    public void SetlabelQuestReword( int nCount )
    {
        labelQuestReword.text = string.Format("퀘스트 보상 상자 : {0} / 10", nCount);
        szQuestReward = labelQuestReword.text;
    }

    private void OnClikcClose(GameObject o)
    {
        if(Managers.Audio != null)
            Managers.Audio.PushButtonSnd();

        // Clears the selected row's toggle on close; optionCanBeNone is switched on first because
        // NGUI otherwise refuses to turn off a grouped toggle.
        if (curSelectItem)
        {
            UIToggle toggle = curSelectItem.GetComponentInChildren<UIToggle>();
            if (toggle)
            {
                toggle.optionCanBeNone = true;
                toggle.value = false;
            }
        }
        Show(false);
    }

    private void OnClickShortCut(GameObject o)
    {
        if (Managers.Audio != null)
            Managers.Audio.PushButtonSnd();

        // Ability-upgrade quests get no shortcut; with nothing selected, the click only plays the
        // sound.
        if (curSelectItem != null && curSelectItem.byType != (byte)eQUEST_TYPE.QUEST_ABL_UPGRADE)
        {
            Show(false);

            //타입별 로직 실행.

            int nType = 0;
            if (curSelectItem.bMainQuest == true)
            {

                // Main quests derive the type from the target index: above 200 it is the remainder
                // by 200, otherwise the remainder by 100. So 205 gives 5, 150 gives 50 and 200
                // gives 0; other quests always pass 4.
                if (curSelectItem.dwTargetIndex > 200)
                    nType = ((int)curSelectItem.dwTargetIndex % 200);
                else
                    nType = ((int)curSelectItem.dwTargetIndex % 100);
            }
            else
            {
                nType = 4;
            }
            UIManager.Inst.ngMonthlySchedule.ShortCut(curSelectItem.byType, nType);
        }
    }

    private void OnClickImmediateCompleted(GameObject o)
    {

        if (Managers.Audio != null)
            Managers.Audio.PushButtonSnd();

        if(curSelectItem != null)
        {
            // Needs at least one ruby locally; the request carries dwIndex cast to byte, which
            // keeps only its low 8 bits, so 300 would be sent as 44.
            if(Managers.FamilyData.ruby >= 1)
            {
                bImmediateCompleted = true;
                Managers.Packet.sendMainQuestImmediateComplete((byte)curSelectItem.dwIndex);
            }
            else
            {
                UIManager.Inst.ngMessageBox.Open("루비", "루비가 부족합니다.", NGMessageBox.eMessageBoxType.okey,null);
            }
            // Runs whether the request was sent or the message box shown, so the button is locked
            // for a second after either.
            funcBtnDisable();
        }
    }

}
/// <summary>
/// Plain data for one quest: main entries read the name, counts, stat text and single reward
/// fields, while event entries read questSubData and rewardData.
/// </summary>
public class QuestData 
{
    public string name;
    public string szStat;
    public string nameShort;
    public int dwCurCnt;
    public int dwTargetCnt;

    public byte byRewordType;
    public int dwRewordIdx;
    public int dwRewordCnt;
    public int dwTargetIndex;
    public bool bSendReword;
    public bool bNew;
    public int dwQuestID;
    public int dwRuby;
    public byte byQuestType;

    public bool bNormalEvent;
    public bool bMainQuest;
    public bool bShowNotice = true;

    public List<QuestSubData> questSubData = new List<QuestSubData>(); // 변경될 데이타.
    public List<RewardData> rewardData = new List<RewardData>(); // 변경될 데이타.

    /// <summary>
    /// One drop as type, value and quantity; NGQuestItem.SetData reads only the first element of
    /// the list.
    /// </summary>
    public class RewardData
    {
        public byte byDropType;
        public int dwDropValue;
        public int wDropQuantity;
        public RewardData(byte byDropType,int dwDropValue,int wDropQuantity)
        {
            this.byDropType = byDropType;
            this.dwDropValue = dwDropValue;
            this.wDropQuantity = wDropQuantity;
        }
    }
    public class QuestSubData
    {
        public string name;
        public string szExplainPurpose;
        public byte byShortcut;
        public bool Complete;
        public bool bImmediateComplete;
        public int MaxValue;
        public int currValue;

        public byte questType;
        public byte byAttainType; // 달성 타입
        public int dwAttainTypeValue;
 

        public int dwEventIndex;
        public bool bNormalEvent;


        public int dwEventType1;
        public int dwEventType2;

        /// <summary>
        /// Progress text for one sub-step. Normal events with index e3001 to e4001 read live
        /// counters from Managers.FamilyData against MaxValue, and the other listed or any unlisted
        /// index gives "0/1". Other sub-steps give the StringDefine text once complete, "0/1" for
        /// questType 3, and otherwise currValue/MaxValue, so 2 of 5 gives "2/5".
        /// </summary>
        public string ToCount()
        {
            if(bNormalEvent == true)
            {
                if (dwEventIndex == (int)eQUEST_SUB_INDEX.e1001) return "0/1";
                if (dwEventIndex == (int)eQUEST_SUB_INDEX.e1002) return "0/1";
                if (dwEventIndex == (int)eQUEST_SUB_INDEX.e1003) return "0/1";
                if (dwEventIndex == (int)eQUEST_SUB_INDEX.e1004) return "0/1";
                if (dwEventIndex == (int)eQUEST_SUB_INDEX.e2001) return "0/1";
                if (dwEventIndex == (int)eQUEST_SUB_INDEX.e2002) return "0/1";
                if (dwEventIndex == (int)eQUEST_SUB_INDEX.e3001) return string.Format("{0}/{1}", Managers.FamilyData.dwUseTiara1, MaxValue);
                if (dwEventIndex == (int)eQUEST_SUB_INDEX.e3002) return string.Format("{0}/{1}", Managers.FamilyData.dwUseTiara2, MaxValue);
                if (dwEventIndex == (int)eQUEST_SUB_INDEX.e3003) return string.Format("{0}/{1}", Managers.FamilyData.dwUseRuby1, MaxValue);
                if (dwEventIndex == (int)eQUEST_SUB_INDEX.e3004) return string.Format("{0}/{1}", Managers.FamilyData.dwUseRuby2, MaxValue);
                if (dwEventIndex == (int)eQUEST_SUB_INDEX.e4001) return string.Format("{0}/{1}", Managers.FamilyData.dwEventSociality, MaxValue);
            }
            else
            {
                if (Complete == true)
                    return StringDefine.Get((int)eQUEST_SUB_STATE.CUR);
                if (questType == 3) // 건 수 이벤트
                {
                    return "0/1";
                }
                return string.Format("{0}/{1}",currValue,MaxValue);
            }
            return "0/1";
        }
    }

    /// <summary>
    /// Counts completed sub-steps against the total, so two of three complete gives "2/3"; an empty
    /// list gives "0/0".
    /// </summary>
    public string ToCount()
    {
        int Comp = 0;
        foreach(var subquest in questSubData)
        {
            if(subquest.Complete)
            Comp += 1;
        }

        return string.Format("{0}/{1}", Comp, questSubData.Count);
    }
}
