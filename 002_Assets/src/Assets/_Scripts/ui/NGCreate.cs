using System;
using UnityEngine;

// 캐릭터 생성 창: 아빠 유형(NGPrefer) -> 가문 이름 -> 딸 이름 -> 생일 -> 소망(NGHope, GameCreate 상태) -> 생성 요청
public class NGCreate : MonoBehaviour
{
	public enum eCreateType
	{
		FamilyName,
		ChildName,
		Birthday,
	}

	public GameObject[] goStep = new GameObject[3];		// 단계별 패널 (eCreateType 순)
	public UIInput inputFamilyName;
	public UIInput inputChildName;
	public UIInput inputBirthMonth;
	public UIInput inputBirthDay;
	public GameObject btnOK;

	eCreateType curState;
	string szFamilyName = string.Empty;
	string szChildName = string.Empty;
	DateTime birthday = new DateTime(2000, 1, 1);

	void Awake()
	{
		UIEventListener.Get(btnOK).onClick = OnClickOK;
	}

	public void Show(bool bShow)
	{
		gameObject.SetActive(bShow);
	}

	public void SetState(eCreateType type)
	{
		curState = type;
		Show(true);
		for (int i = 0; i < goStep.Length; i++)
			goStep[i].SetActive(i == (int)type);
	}

	void OnClickOK(GameObject go)
	{
		Managers.Audio.PushButtonSnd();

		switch (curState)
		{
		case eCreateType.FamilyName:
			szFamilyName = inputFamilyName.value.Trim();
			if (CheckName(szFamilyName))
				Managers.Packet.sendFamilyDupCheck((byte)Managers.StrLength(szFamilyName), szFamilyName);
			break;
		case eCreateType.ChildName:
			szChildName = inputChildName.value.Trim();
			if (CheckName(szChildName))
				Managers.Packet.sendCharacterDupcheck((byte)Managers.StrLength(szChildName), szChildName);
			break;
		case eCreateType.Birthday:
			int nMonth, nDay;
			if (!int.TryParse(inputBirthMonth.value, out nMonth) || !int.TryParse(inputBirthDay.value, out nDay)
				|| nMonth < 1 || nMonth > 12 || nDay < 1 || nDay > DateTime.DaysInMonth(2000, nMonth))
			{
				NGMessageBox.Inst.Open(string.Empty, "생일을 확인해 주세요.", NGMessageBox.eMessageBoxType.okey, null);
				return;
			}
			birthday = new DateTime(2000, nMonth, nDay);
			Show(false);
			Managers.Procedure.SetState(typeof(GameCreate));
			break;
		}
	}

	bool CheckName(string szName)
	{
		if (szName.Length == 0)
		{
			NGMessageBox.Inst.Open(string.Empty, "이름을 입력해 주세요.", NGMessageBox.eMessageBoxType.okey, null);
			return false;
		}
		return true;
	}

	// 중복 검사 결과 (0: 사용 가능)
	public void ParserNameDupCheck(byte byResult)
	{
		if (byResult != 0)
		{
			NGMessageBox.Inst.Open(string.Empty, "이미 사용 중인 이름입니다.", NGMessageBox.eMessageBoxType.okey, null);
			return;
		}

		if (curState == eCreateType.FamilyName)
			SetState(eCreateType.ChildName);
		else if (curState == eCreateType.ChildName)
			SetState(eCreateType.Birthday);
	}

	public string GetNewChildName()
	{
		return szChildName;
	}

	public int GetNewHoroscope()
	{
		return TableHelper.GetHoroscope(birthday);
	}

	public void SendPckCreateCharacter(int nEndIndex)
	{
		sendPck_CharacterCreate pck = new sendPck_CharacterCreate();
		pck.fnameLength = (byte)Managers.StrLength(szFamilyName);
		pck.fname = szFamilyName;
		pck.f2nameLength = 0;
		pck.f2name = string.Empty;
		pck.nameLength = (byte)Managers.StrLength(szChildName);
		pck.name = szChildName;
		pck.mon = (byte)birthday.Month;
		pck.day = (byte)birthday.Day;
		pck.TEndIndex = nEndIndex;
		pck.bySex = Managers.FamilyData.Sex;
		pck.byPrefer = Managers.FamilyData.byPrefer;
		Managers.Packet.sendCharacterCreate(pck);
		szChildName = string.Empty;		// 이름은 이 생성에만: 다음 생성 (탈퇴 뒤의 새 사용자, 다시 키우기) 은 아빠 유형부터
	}
}
