using System;
using System.Collections.Generic;
using UnityEngine;

// 가족(계정) 정보 : 부모와 딸, 재화, 가문 등급, 이번 달 스케줄, 튜토리얼, 방명록, 엔딩 기록
public class FamilyData
{
	public class AccountInfo
	{
		public string id = string.Empty;
		public string otp = string.Empty;
		public string webotp = string.Empty;
		public string cotp = string.Empty;
	}

	public class ParentInfo
	{
		public string name = string.Empty;
		public int age;
		public DateTime birthday = new DateTime(1200, 1, 1);
	}

	// 희망 길라잡이(HELPGUIDE_TABLE.byConditiontypeXX) 조건 검사
	public class Condition
	{
		public bool ConditionCal(int type, int nCount)
		{
			ChildData child = Managers.FamilyData.child;
			switch (type)
			{
				case 1: return child.Disease == 0;		// 병이 없다
				case 2: return child.Misdeed == 0;		// 불량하지 않다
				case 3: return child.Love != 0;			// 연애 중
				case 4: return child.Love == 0;			// 연애하지 않는다
				case 5: return Managers.FamilyData.FamilyRank >= nCount;	// 가문 등급 nCount 이상
			}
			return false;
		}
	}

	// 계정과 가족
	public AccountInfo Account = new AccountInfo();
	public string Userid = string.Empty;
	public string szName = string.Empty;		// 카카오 이름
	public string Url = string.Empty;			// 카카오 프로필 그림
	public string FamilyName = string.Empty;
	public int ufid;
	public byte Sex;						// 1 남자, 2 여자
	public byte byPrefer;
	public byte byAdmin;
	public int nChannel;
	public ParentInfo parent = new ParentInfo();
	public ChildData child = new ChildData();
	public ChildData Endchild = new ChildData();	// 앨범에서 보는 엔딩 딸
	public Option option = new Option();
	public Condition ConditionFunc = new Condition();

	// 재화
	public int gold;
	public int ruby;
	public int gambleCoin;
	public int rulletCoin;
	public int dwUseRuby1, dwUseRuby2, dwUseTiara1, dwUseTiara2;
	public int nBuyItemPay;
	public bool bPresentPay;
	public string szPresentAccount = string.Empty;
	public string szPresentUserName = string.Empty;
	public byte bySpecialPurchaseStep;
	public byte neckRate2, neckRate3, neckRate4;
	public byte ringRate2, ringRate3, ringRate4;

	// 가문
	public int FamilyRank = 1;
	public float familyPoint;
	public float sociality;
	public int dwEventSociality;
	public bool bFamilyRankUp;
	public int albaRank;
	public int eduRank;
	public int WeeklyScore;
	public int dwLastWeekRank;
	public int dwBonusStat;

	// 인벤
	public int maxInvenSlot;
	public int maxPetInvenSlot;
	public int byEquipPetSlot = 100;		// 100 = 장착한 펫 없음
	public short sLastAddItemInvenSlot = -1;
	public int MAX_INVEN_SLOT_COUNT { get { return NGStorage.MAX_INVEN_SLOT - 1; } }

	// 이번 달 스케줄 (끝난 칸은 0)
	public int dwSchedule1, dwSchedule2, dwSchedule3;
	public int dwCurSchedule;
	public byte byScheduleDoingFlag;
	public int dwBreakAgeFlag;
	public byte byStage1, byStage2, byStage3, byStage4, byStage5;
	public byte byMaxArea;
	public bool MonthlyRewardBox;

	// 엔딩, 앨범
	public int dwEndingIndex;
	public bool bEndingMode;
	public bool bIsEndDirect;
	public bool AlbumSlotCheck;
	public short sEndingSlotCount;
	public int endingDaughterCount;
	public int nAlbumItemCount;
	public bool bLoadAlbumChar;
	public int highistEndingIndex;
	public byte highistEndingGrade;
	public int highistEndingScore;
	public short wCountS, wCountA, wCountB, wCountC, wCountD;

	// 방명록
	public Dictionary<int, PckGuestBookText> dicGuestBookTextData = new Dictionary<int, PckGuestBookText>();
	public string szGuestBookNotice = string.Empty;
	public int dwTotalVisitCount;
	public int dwTodayVisitFriendCount;
	public int dwTodayVisitGuestCount;
	public int dwTotalVisitTextCount;

	// 친구, 알림
	public byte GpsFlag;
	public byte TiaraFlag;
	public bool privateProfile;
	public int dwMailCount;
	public bool bKakaoMsgBlock;
	public List<string> listDisplay = new List<string>();

	// 접속, 튜토리얼 상태
	public bool bFirstLogin = true;
	public bool bFirstGameConnect = true;
	public bool bFirstCharLoad = true;
	public bool bCreateChild;
	public bool bSkipCharacterCreate;
	public bool bSwapChar;
	public bool bCharacterLeave;
	public bool bMemberLeave;
	public bool bMainQuestIC;
	public bool bCommonTutorial;
	public int nTutorialStep;
	public string tempString = string.Empty;

	// 튜토리얼 step 단계까지 진행 중인가
	public bool IsTutorial(int step)
	{
		return nTutorialStep <= step;
	}

	// 튜토리얼 중 훈련(전투) 존에 있다
	public bool IsTutorialBattle
	{
		get { return IsTutorial(10) && Managers.Procedure.sCurZoneID >= 10000; }
	}

	// 지금 스케줄(dwCurSchedule) 이 든 칸을 끝난 것(0) 으로 한다
	public void ScheduleEndCheck()
	{
		if (dwCurSchedule == 0)
			return;
		if (dwSchedule1 == dwCurSchedule)
			dwSchedule1 = 0;
		else if (dwSchedule2 == dwCurSchedule)
			dwSchedule2 = 0;
		else if (dwSchedule3 == dwCurSchedule)
			dwSchedule3 = 0;
		dwCurSchedule = 0;
	}

	public bool IsNextSchedule()
	{
		return dwSchedule1 != 0 || dwSchedule2 != 0 || dwSchedule3 != 0;
	}

	public void DoNextSchedule()
	{
		Managers.Packet.sendDoNextSchedule();
	}

	// 집(존 2) 으로 돌아간다
	public void ReturnHome()
	{
		if (Managers.Procedure.sCurZoneID != 2)
			Managers.Procedure.ZoneChange(2, 0);
	}

	// 다음 스케줄이 없을 때 : 집에 돌아가게 표시하고 돌아간다
	public void ForceReturnHome()
	{
		Managers.evnMgr.bForeceReturnHome = true;
		ReturnHome();
	}

	// 게임 룸(미니 게임) 입장
	public void GoMiniGame()
	{
		UIManager.Inst.ngScheduleMiniGame.gameObject.SetActive(true);
	}

	// 엔딩 보상으로 받은 가문 버프 설명
	public string GetFamilyBuff(int dwBuffID)
	{
		return TableHelper.GetBuffIconToolTip(dwBuffID);
	}

	// 지금 걸린 가문 버프 설명 모두
	public string GetTotalFamilyBuff()
	{
		List<string> list = new List<string>();
		foreach (buffData buff in child.buffList)
		{
			if (buff.dwBuffID > 0 && !string.IsNullOrEmpty(buff.szToolTip))
				list.Add(buff.szToolTip);
		}
		return list.Count == 0 ? "없음" : string.Join("\n", list.ToArray());
	}
}
