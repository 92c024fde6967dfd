/*
 * Drives the roulette popup. Start fills twelve board slots from the roulette table, and OnStart
 * checks inventory space and asks the server to spin. SetResult receives the winning slot, queues
 * that slot's reward in funcEnd, and rewrites the animation curve's last key so the board stops
 * there. Update advances the spin, rotates the board and moves the lit lamp through
 * NGRouletteLight; at the end it runs funcEnd, which shows the reward and may call funcAuto to
 * chain another spin. Update also redraws each currency label whenever its watched value differs
 * from the cached copy.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGRoulette : MonoBehaviour
{
    /// <summary>
    /// Ruby amount checked before buying one coin; it is also passed as the coin count of the
    /// larger pack in OnRouletteCoinOk and as the refill amount in funcRulletCoinRefill.
    /// </summary>
    private const int nRefillRuby = 10;

    /// <summary>
    /// Audio key that OnStart plays when a spin is requested.
    /// </summary>
    private const string szRulletStartSnd = "Interface/UI_Rullet";
    private const string szRulletEndSnd = "Interface/UI_Rullet_end_1";


    #region Inspector

    /// <summary>
    /// Upper bound passed with each curve value to UICommon.ClampRate; SetResult also scales the
    /// last curve key by 1 / MaxAngle.
    /// </summary>
    private const int MaxAngle = 1800;

    /// <summary>
    /// The last key's time sets the spin length, and SetResult overwrites that key's value on every
    /// spin.
    /// </summary>
    public AnimationCurve animationCurve;

    public GameObject goBoard;

    // 재화
    public UILabel labelGold;
    public UILabel labelRuby;
    public UILabel labelTiara;
    public UILabel labelRouletteCoin;

    // 버튼
    public UIButton uiButtonStart;
    public UIToggle uiToggleAuto;

    // 보상표시
    public RewardItem baseRewardItem;
    public UIGrid gridItem;
    public UIScrollView scrollView;

    public GameObject goCharge;
    public UIToggle uiChargeType1;
    public UIToggle uiChargeType2;

    public NGRouletteLight ngRouletteLight;

    // 아이템 아이콘
    public UISprite[] itemImage = new UISprite[12];
    // 아이템 이름
    public UILabel[] itemName = new UILabel[12];
    // 아이템 등급이미지
    public UISprite[] itemGrade = new UISprite[12];

    #endregion

    /// <summary>
    /// During a spin, time runs from 0 up to AniTime, and IsGaming reports a spin while the two
    /// differ; both start at 0, so the popup opens idle.
    /// </summary>
    private float AniTime;
    private float time;
    delegate void OnEndCallback();
    /// <summary>
    /// Reward action that SetResult queues and Update runs once when the spin finishes; while it is
    /// null, nothing happens at the end and no auto spin follows.
    /// </summary>
    OnEndCallback funcEnd;

    /// <summary>
    /// Reward entries cloned into the grid during this session; Show(true) destroys them and clears
    /// the list.
    /// </summary>
    List<RewardItem> listItem = new List<RewardItem>();

    /// <summary>
    /// Cached values for change detection in Update; -1 never matches a real count, so after a
    /// reset the next frame redraws every label and plays its scale tween.
    /// </summary>
    int oldGold = -1;
    int oldRuby = -1;
    int oldTiara = -1;
    int oldRulletCoin = -1;

    /// <summary>
    /// Session copy of NGStatus.ActingPower shown on the tiara label; tiara rewards add to it and
    /// Show(false) writes it back.
    /// </summary>
    short startActingPower;

	void Start()
	{
        time = AniTime = 0f;

        // Without the table, the slots only get the numbers 1 to 12 as names.
        if (Managers.table != null)
        {
			foreach(var rulletTable in Managers.table.m_tbl_Rullet.Values)
			{
				string szImage = "none";
				// Slot index is bDolimID - 1, so IDs are expected in 1..12 for the 12-element
				// arrays; the grade badge stays hidden unless the reward is an item found in the
				// item table.
				itemGrade[rulletTable.bDolimID - 1].gameObject.SetActive(false);
				switch (rulletTable.bDlRewardType)
				{
					case 1: 
					{ // 티아라
						szImage = "5020001";
					}
					break;
					case 2: 
					{ // 골드
						szImage = "5010001";
					}
					break;
					case 3: 
					{
						szImage = "MUI_Reward3B"; 
					}
					break;
					case 4: 
					{ // 호감도
						szImage = "MUI_Reward4B"; 
					}
					break;
					case 5: 
					{// 아이템
					    GameTableStruct.ITEM_TABLE item;
					    if (Managers.table.m_tbl_Item.TryGetValue((int)rulletTable.dDlReward, out item))
					    {
					        szImage = item.dwIconNumber.ToString();
							// 등급에 따른 아이템
							itemGrade[rulletTable.bDolimID - 1].gameObject.SetActive(true);
							// Item rates 1 to 4 pick a grade sprite; any other rate clears the
							// sprite while the badge stays active.
							switch(item.bItemRate)
							{
								default: itemGrade[rulletTable.bDolimID - 1].spriteName = null; break;
								case 1: itemGrade[rulletTable.bDolimID - 1].spriteName = "MUI_itemgrade00"; break;
								case 2: itemGrade[rulletTable.bDolimID - 1].spriteName = "MUI_itemgrade01"; break;
								case 3: itemGrade[rulletTable.bDolimID - 1].spriteName = "MUI_itemgrade02"; break;
                                case 4: itemGrade[rulletTable.bDolimID - 1].spriteName = "MUI_itemgrade03"; break;
							}
					    }
					}
					break;
					case 6: 
					{ // 루비
						szImage = "5000000";
					}
					break;
				}
		        // Reward types outside 1..6 keep the "none" sprite name.
		        itemImage[rulletTable.bDolimID-1].spriteName = szImage;
		        itemName[rulletTable.bDolimID-1].text = rulletTable.sDlRewardName;
			}
        } else
        {
            for (int i = 0; i < 12; ++i) itemName[i].text = (i + 1).ToString();
        }
    }

    void Update()
    {
        // Runs only during a spin; time is clamped so it lands exactly on AniTime, and the end
        // branch runs once.
        if (time < AniTime)
        {
            time = Mathf.Clamp(time + Time.deltaTime, 0f, AniTime);
            if (time == AniTime)
            {
                // funcEnd runs before the start button is re-enabled, and the button stays
                // disabled when no coins remain.
                if (null != funcEnd) funcEnd();

                if (Managers.FamilyData.rulletCoin != 0)
                    uiButtonStart.isEnabled = true;

                ngRouletteLight.Glitter();
            }

            float z = UICommon.ClampRate(animationCurve.Evaluate(time), 0f, MaxAngle);

            goBoard.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, z));

            if (z < 0f) z += 360f;

            // Angle to lamp index: z = -45 becomes 315, and (360 - 315) / 30 = 1; z = 0 gives 360
            // / 30 = 12, which NGRouletteLight.SetPosition wraps to 0.
            ngRouletteLight.SetPosition((360 - ((int)z % 360)) / 30);
        }

        if (oldGold != Managers.FamilyData.gold)
        {
            oldGold = Managers.FamilyData.gold;
            // Grouped format: 1234567 shows as "1,234,567", and 0 still shows as "0".
            labelGold.text = string.Format("{0:###,###,##0}", Managers.FamilyData.gold);
            PlayScale(labelGold.gameObject);
        }

        if (oldRuby != Managers.FamilyData.ruby)
        {
            oldRuby = Managers.FamilyData.ruby;
            labelRuby.text = string.Format("{0:###,###,##0}", Managers.FamilyData.ruby);
            PlayScale(labelRuby.gameObject);
        }

        // The tiara label tracks startActingPower rather than FamilyData, so tiara rewards appear
        // during the session.
        if (oldTiara != startActingPower)
        {
            oldTiara = startActingPower;
            labelTiara.text = "x" + startActingPower.ToString();
            PlayScale(labelTiara.gameObject);
        }

        if (oldRulletCoin != Managers.FamilyData.rulletCoin)
        {
            // Leaving zero re-enables the start button and reaching zero disables it; after Show
            // resets the cache to -1, a zero balance disables the button that Show just enabled.
            if (oldRulletCoin == 0) uiButtonStart.isEnabled = true;
            if (Managers.FamilyData.rulletCoin == 0) uiButtonStart.isEnabled = false;

            oldRulletCoin = Managers.FamilyData.rulletCoin;
            labelRouletteCoin.text = Managers.FamilyData.rulletCoin.ToString();
            PlayScale(labelRouletteCoin.gameObject);
        }
    }

    /// <summary>
    /// Restarts the label's TweenScale to flash it; labels without one are left unchanged.
    /// </summary>
    void PlayScale(GameObject go)
    {
        TweenScale ts = go.GetComponent<TweenScale>();
        if (ts != null)
        {
            ts.ResetToBeginning();
            ts.Play();
        }
    }

    /// <summary>
    /// True from SetResult until Update clamps time to AniTime; the close and shop buttons ignore
    /// clicks meanwhile.
    /// </summary>
    bool IsGaming()
    {
        return (time != AniTime);
    }

    /// <summary>
    /// 창 닫기
    /// </summary>
    public void OnClose()
    {
        if (IsGaming()) return;
        Show(false);
    }

    /// <summary>
    /// 시작하기
    /// </summary>
    public void OnStart()
    {
        // A spin needs at least one free inventory slot; the start button then stays disabled
        // until the spin ends or the coin balance leaves zero.
        if (CheckCondition())
        {
            sendPckRullet();

            // Sound
            Managers.Audio.Play(szRulletStartSnd);

            uiButtonStart.isEnabled = false;
        }
    }

    /// <summary>
    /// Continuation passed to ShowReward. It scrolls the reward list to its end once there are more
    /// than four entries, then starts another spin only if coins remain and the auto toggle is on,
    /// so spins chain until one of these fails.
    /// </summary>
    void funcAuto()
    {
        if (listItem.Count > 4)
            scrollView.SetDragAmount(0f, 1f, false);

        if (Managers.FamilyData.rulletCoin == 0) return;

        // 자동선택
        if (uiToggleAuto.value) OnStart();
    }

    /// <summary>
    /// 골드 상점
    /// </summary>
    public void OnGold()
    {
        // 게임중 스킵
        if (IsGaming()) return;

        // Show(false) writes the session acting power back to NGStatus before the shop opens.
        Show(false);
        UIManager.Inst.ngShop.Show(NGShop.eShopTab.Gold);
    }

    /// <summary>
    /// 루비 상점
    /// </summary>
    public void OnRuby()
    {
        // 게임중 스킵
        if (IsGaming()) return;

        Show(false);
        UIManager.Inst.ngShop.Show(NGShop.eShopTab.Ruby);
    }

    /// <summary>
    /// 티아라 상점
    /// </summary>
    public void OnTiara()
    {
        // 게임중 스킵
        if (IsGaming()) return;

        Show(false);
        UIManager.Inst.ngShop.Show(NGShop.eShopTab.Tiara);
    }

    /// <summary>
    /// 룰렛코인 상점
    /// </summary>
    public void OnRouletteCoin()
    {
        // 게임중 스킵
        if (IsGaming()) return;

        // Opens the coin-charge panel with both options cleared, so the player must pick one.
        goCharge.SetActive(true);
        uiChargeType1.value = false;
        uiChargeType2.value = false;
    }

    /// <summary>
    /// Keeps the two charge toggles exclusive: when both are on, the one that was not just clicked
    /// (UIToggle.current) is turned off.
    /// </summary>
    public void OnCheckRuby()
    {
        if (!uiChargeType1.value) return;

        if (uiChargeType2.value)
        {
            if (uiChargeType1 == UIToggle.current) uiChargeType2.value = false;
            else if (uiChargeType2 == UIToggle.current) uiChargeType1.value = false;
        }
    }

    public void OnRouletteCoinOk()
    {
        // Exactly one option must be chosen; with none or both selected, the panel stays open.
        if (uiChargeType1.value == uiChargeType2.value) return;

        goCharge.SetActive(false);

        // Option 1 needs 10 rubies and requests 1 coin, while option 2 needs 100 and requests
        // nRefillRuby coins; with 50 rubies, option 1 sends the request and option 2 opens the
        // message box.
        if (uiChargeType1.value)
        {
            if (Managers.FamilyData.ruby >= nRefillRuby)
                sendPckRulletCoinRefill(1);
            else
                MessageBoxAndShop();
        }

        if (uiChargeType2.value)
        {
            if (Managers.FamilyData.ruby >= 100)
                sendPckRulletCoinRefill(nRefillRuby);
            else
                MessageBoxAndShop();
        }
    }

    public void MessageBoxAndShop()
    {
        // Ok-only box whose callback opens the ruby shop tab and closes the roulette.
        NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(3027), NGMessageBox.eMessageBoxType.okey, (NGMessageBox.eMessageBoxType param) =>
        {
            UIManager.Inst.ngShop.Show(NGShop.eShopTab.Ruby);
            Show(false);
        });
    }

    public void OnRouletteCoinCancel()
    {
        goCharge.SetActive(false);
    }

    /// <summary>
    /// True while any roulette coin is held.
    /// </summary>
    public bool IsNew()
    {
        return (Managers.FamilyData.rulletCoin != 0);
    }

    void sendPckRullet()
    {
        if (Managers.Packet != null)
        {
            // bRouletteMode stays set until SetResult clears it; without a Packet manager, nothing
            // is sent and the mode is not set.
            Managers.Packet.sendItemRullet();

            // 룰렛 진행 중 인터페이스 이용불가 (서버 결과 수신 시 해제)
            Managers.FamilyData.child.bRouletteMode = true;
        }
    }

    /// <summary>
    /// Takes the winning slot ID, adds a grid entry for it and queues that reward type's action in
    /// funcEnd, then restarts the spin and moves the last curve key so the board lands on that
    /// slot.
    /// </summary>
    public void SetResult(byte byResult)
    {
        if (Managers.table != null)
        {
            GameTableStruct.RULLET_TABLE tbl;
            if (Managers.table.m_tbl_Rullet.TryGetValue(byResult, out tbl))
            {
                // The entry joins listItem at once, but only types 1, 2, 5 and 6 fill and activate
                // it when the spin ends.
                RewardItem rewardItem = (RewardItem)Instantiate(baseRewardItem);
                rewardItem.transform.parent = gridItem.transform;
                listItem.Add(rewardItem);
                
                switch (tbl.bDlRewardType)
                {
                    case 1: // 티아라
                        int nRewardCount = (int)tbl.dDlRewardCount;
                        funcEnd = delegate()
                        {
                            rewardItem.Set(5020004, nRewardCount);
                            rewardItem.gameObject.SetActive(true);
                            gridItem.Reposition();
                            // Tiara rewards go to the session copy, which Show(false) commits to
                            // NGStatus.
                            startActingPower += (short)nRewardCount;
                            UIManager.Inst.ngReward.AddTiara(nRewardCount);
                            UIManager.Inst.ngReward.ShowReward("룰렛 보상", funcAuto);
                        };
                        break;
                    case 2: // 골드
                        nRewardCount = (int)tbl.dDlRewardCount;
                        funcEnd = delegate()
                        {
                            rewardItem.Set(5010016, nRewardCount);
                            rewardItem.gameObject.SetActive(true);
                            gridItem.Reposition();
                            Managers.FamilyData.gold += (short)nRewardCount;
                            UIManager.Inst.ngReward.AddGold(nRewardCount);
                            UIManager.Inst.ngReward.ShowReward("룰렛 보상", funcAuto);
                        };
                        break;
                    case 3:
                        // Type 3 queues an empty action, so the spin ends with no reward dialog
                        // and funcAuto does not run.
                        funcEnd = delegate()
                        {
                        };
                        break;
					case 4: // 호감도
						nRewardCount = (int)tbl.dDlRewardCount;
						funcEnd = delegate()
						{
                            UIManager.Inst.ngReward.AddSociality((int)tbl.dDlRewardCount);
                            UIManager.Inst.ngReward.ShowReward("룰렛 보상", funcAuto);
                        };
                        break;
                    case 5: // 획득 아이템
                        funcEnd = delegate()
                        {
                            rewardItem.Set((int)tbl.dDlReward, (int)tbl.dDlRewardCount);
                            rewardItem.gameObject.SetActive(true);
                            gridItem.Reposition();
                            UIManager.Inst.ngReward.AddItem((int)tbl.dDlReward);
                            UIManager.Inst.ngReward.ShowReward("룰렛 보상", funcAuto);
                        };
                        break;
                    case 6: // 루비
                        nRewardCount = (int)tbl.dDlRewardCount;
                        funcEnd = delegate()
                        {
                            rewardItem.Set(5000006, nRewardCount);
                            rewardItem.gameObject.SetActive(true);
                            gridItem.Reposition();
                            Managers.FamilyData.ruby += (short)nRewardCount;
                            UIManager.Inst.ngReward.AddRuby(nRewardCount);
                            UIManager.Inst.ngReward.ShowReward("룰렛 보상", funcAuto);
                        };
                        break;
                    case 7: // 룰렛코인
                        nRewardCount = (int)tbl.dDlRewardCount;
                        funcEnd = delegate()
                        {
                            Managers.FamilyData.rulletCoin += (short)nRewardCount;
                            UIManager.Inst.ngReward.AddRouletteCoin(nRewardCount);
                            UIManager.Inst.ngReward.ShowReward("룰렛 보상", funcAuto);
                        };
                        break;
                    default:
                        // Unknown types clear funcEnd, so Update skips the end action and no auto
                        // spin follows.
                        funcEnd = null;
                        break;
                }

            }
        }


        // Setting time below AniTime starts the spin in Update; AniTime is the last key's time.
        time = 0f;
        AniTime = animationCurve[animationCurve.length - 1].time;

        // 최대 회전각 기준의 커브값 비율
        const float N_12 = 1f / MaxAngle;

        goBoard.transform.localRotation.Set(0f, 0f, 0f, 1f);

        // 랜덤돌리기
        Keyframe keyframe = animationCurve[animationCurve.length - 1];
        // The stop angle is stored as a negative fraction of MaxAngle: slot byResult lies
        // (byResult - 1) * 30 degrees around, jittered by Random.Range(-13, 13), an int from -13
        // to 12. For byResult 3 and jitter 0: (360 - 60) * -1/1800 ≈ -0.167.
        keyframe.value = (360f - ((((byResult - 1) * 30f) + UnityEngine.Random.Range(-13, 13)))) * -N_12;
        animationCurve.MoveKey(animationCurve.length - 1, keyframe);

        // Clears the lock that sendPckRullet set.
        Managers.FamilyData.child.bRouletteMode = false;
    }

    /// <summary>
    /// 활성화
    /// </summary>
    public void Show(bool bShow)
    {
        gameObject.SetActive(bShow);

        // Main인터페이스
        UIManager.Inst.ShowUI(UIManager.NGType.Roulette, bShow);

        if (!bShow)
        {
            // 닫은 스텟
            NGStatus.ActingPower = startActingPower;
        }
        else
        {
            // 초기셋팅
            startActingPower = NGStatus.ActingPower;

            startActingPower = NGStatus.ActingPower;

            // Reset to -1 so the first Update replays the label tweens and rechecks the coin
            // balance.
            oldGold = oldRuby = oldTiara = oldRulletCoin = -1;

            uiButtonStart.isEnabled = true;
            uiToggleAuto.value = false;

            foreach (RewardItem item in listItem)
            {
                Destroy(item.gameObject);
            }
            listItem.Clear();

            // Scrolls the emptied reward list back to the top.
            scrollView.SetDragAmount(0f, 0f, false);

            labelGold.text = string.Format("{0:###,###,##0}", Managers.FamilyData.gold);
            labelRuby.text = string.Format("{0:###,###,##0}", Managers.FamilyData.ruby);
            labelTiara.text = "x" + startActingPower.ToString();
			labelRouletteCoin.text = Managers.FamilyData.rulletCoin.ToString();
        }
    }

    /// <summary>
    /// Blocks a spin when the inventory has no empty slot and offers the inventory-extension shop
    /// instead.
    /// </summary>
    bool CheckCondition()
    {
        int nCount = EntityMgr.Instance.playerInventory.GetEmptySlotCount();
        if (nCount <= 0)
        {
            NGMessageBox.Inst.Open(StringDefine.Get(3500), StringDefine.Get(1061), NGMessageBox.eMessageBoxType.okeycancel, (NGMessageBox.eMessageBoxType param) =>
            {
                // 인벤토리 확장
                UIManager.Inst.LoadShopPopup(true);
            });

            return false;
        }

        return true;
    }

    /// <summary>
    /// Message box callback: on ok, buys one coin if at least 10 rubies are held, otherwise calls
    /// RefillRubyCount with this object and nRefillRuby.
    /// </summary>
    public void funcRulletCoinRefill(NGMessageBox.eMessageBoxType type)
    {
        if (type == NGMessageBox.eMessageBoxType.okey) 
        {
            if (Managers.FamilyData.ruby >= nRefillRuby)
                sendPckRulletCoinRefill(1);
            else
                Managers.uiRubyManager.RefillRubyCount(gameObject, nRefillRuby);
        }
    }

    /// <summary>
    /// Sends the coin purchase request; without a Packet manager, nothing happens.
    /// </summary>
    void sendPckRulletCoinRefill(byte count)
    {
        if (Managers.Packet != null)
        {
            Managers.Packet.sendItemBuyRulletCoin(count);
        }
    }
}
