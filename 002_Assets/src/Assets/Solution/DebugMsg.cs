using UnityEngine;

/// <summary>
/// Ids passed as the ntype argument of Managers.DebugLog. A message is added only when the SHOW
/// flag for its id is true, so only type 1 is shown by default.
/// </summary>
internal static class DebugMsg 
{
	public const int MSG1 = 1;
	public const int MSG2 = 2;
	public const int MSG3 = 3;
    public static bool SHOWMSG1 = true;
    public static bool SHOWMSG2 = false;
    public static bool SHOWMSG3 = false;
}
////////////////////////////////////////////////////////////////////////////////
/////
/////	NoticeManager
/////	설  명 : 다마고치 연출 UI 관련
/////
////////////////////////////////////////////////////////////////////////////////

public class NoticeMgr
{
    private static NoticeMgr s_Instance = null;

    public static NoticeMgr Instance
    {
        get
        {
            if (null == s_Instance)
                s_Instance = new NoticeMgr();
            return s_Instance;
        }
    }

    public int visitFriendCount = 0;    //방문한 친구의 수

    string szDialogType = "Event00{0}_Start";

    public int dwFlag;//다마고치 상태에 대한 Flag
    //1 : Smile
	int dwFlag2;	//장비 보상 체크

    public int nCount;
    //2 : 잘씻어보니까 뽀얗네에 대한 최초 실행 체크
    //3 : 장비주자
    //4 : 소배가 불렀나?
    //5 : 인벤 / 장비
    //24 : 친구 방문 모드 (체크될시 다마고치 중지됨.)
	//31 : 다마고치 마지막 대사에 대한 체크

    //UI 연출 출력
	public void ExcuteNotice(GameObject go) {
        CheckNotice(1);
        CheckNotice(2);

        if (IsFlaged(20))
            CheckNotice(4);

        if (IsFlaged(21))
            CheckNotice(5, go);
    }

	/// <summary>
	/// 친구 방문 모드 체크
	/// </summary>
    public void SetFriendVisit()  //소배 친구리스트에서 놀러 가기 클릭 (친구 출입)
    {
        SetFlag(24);
    }

    public bool IsFriendVisit()
    {
        return IsFlaged(24);
    }

    public void SetFlag(int shift)
    {
        // The shift is masked to 0..31, so 33 sets bit 1. IsFlaged does not mask, so keep ids
        // below 32.
        dwFlag |= (1 << (shift & 31));
    }

    public bool IsFlaged(int shift)
    {
        return ((dwFlag & (1 << shift)) == 0) ? false : true;
    }

    /// <summary>
    /// Dialog ids share dwFlag's bit space with the state bits. Id 4 plays "Event004_Start" once
    /// and then sets bit 4, so it never plays again.
    /// </summary>
    public void CheckNotice(int id)
    {
        if (false == IsFlaged(id))
        {
            Managers.uiDialog.SetDialog(string.Format(szDialogType, id), DialogExcuteType.AddExcute);
            SetFlag(id);
        }
    }

    public void CheckNotice(int id, GameObject go)
    {

    }

    /// <summary>
    /// nCount only grows. The first call sets bit 20 and the third sets bit 21, which let
    /// ExcuteNotice show notices 4 and 5.
    /// </summary>
    public void StartSchedule(int type) //소배의 스케줄 이벤트가 시작
    {
        nCount++;
        if (nCount == 1)
            SetFlag(20);
        else if (3 == nCount)
            SetFlag(21);
        if(NGStatus.ActingPower == 0)
            SetFlag(22);
    }
    
	public void EquipNoticeEvent(int dwID) {
        // Bit 6 of dwFlag2 makes the dialog deactivation happen only on the first equip of any of
        // the four ids.
        if (false == IsFlaged2(6))
        {
            if (dwID == 22021 || dwID == 22031 || dwID == 21041 || dwID == 21051)
            {
                Managers.uiDialog.active = false;
                SetFlag2(6);
            }
        }

       	// Bits 25 to 28 collect the four items across calls in any order. Bit 29 then closes this
       	// block, so dialog 3 plays once.
       	if (false == IsFlaged(29)) {
            if (22021 == dwID)
                SetFlag(25);

            if (22031 == dwID)
                SetFlag(26);

            if (21041 == dwID)
                SetFlag(27);

            if (21051 == dwID)
                SetFlag(28);

            if (IsFlaged(25) && IsFlaged(26))   //필터, 수통을 언락시킴.
            {
                if (IsFlaged(27) && IsFlaged(28))   //장갑, 신발을 언락시킴.
                {
                    SetFlag(29);
                    Managers.uiDialog.SetDialog(string.Format(szDialogType, 3), DialogExcuteType.AddExcute);
                }
            }
        }
    }


    public void CheckBodyFatEvent(GameRoom room) 
	{
	}

	public void CheckEndingNotice()
	{
		if(!IsFlaged(31))
		{
			Managers.uiDialog.SetDialog(string.Format(szDialogType, 7), DialogExcuteType.AddExcute);			
            SetFlag(31);
		}
	}

	public void SetFlag2(int shift)
	{
		dwFlag2 |= (1 << (shift & 31));
	}

	public bool IsFlaged2(int shift)
	{
		return ((dwFlag2 & (1 << shift)) == 0) ? false : true;
	}
}
