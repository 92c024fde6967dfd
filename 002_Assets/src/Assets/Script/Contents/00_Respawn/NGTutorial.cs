using UnityEngine;
using System.Globalization;

// 튜토리얼 진행: 단계별 대사, 대사의 Tutorial/.. 함수, 안내 커서(TutorialStep09)
// 단계: nTutorialStep 은 진행 중인 단계(1..LAST_STEP), 서버의 byTutorialStep 은 끝낸 단계 수 (LAST_STEP 이면 튜토리얼 끝)
public class NGTutorial : MonoBehaviour
{
	public const int LAST_STEP = 10;

	// 16:9 보다 긴 화면에서 커서 y 보정 (z 가 보정 배수)
	public static float heightGap;

	public GameObject objRestGuide;
	TutorialStep09 step09;

	void Awake()
	{
		// Only screens taller than 16:9 get a gap; 16:9 and wider give 0 because of the Max. For
		// example, 1024x768 gives (0.75 * 16/9 - 1) * 360 = 120.
		heightGap = Mathf.Max((float)Screen.height / Screen.width * 16f / 9f - 1f, 0f) * 360f;
		step09 = GetComponent<TutorialStep09>();
	}

	public static string GetDialogName(int step)
	{
		// Step 9 gives "TutorialStep09"; the two-digit padding has to match the dialog names.
		return string.Format("TutorialStep{0:00}", step);
	}

	// 현재 튜토리얼 단계의 대사 시작
	public void DialogSetting()
	{
		if (!Managers.FamilyData.IsTutorial(10))
			return;
		Managers.uiDialog.SetDialog(GetDialogName(Managers.FamilyData.nTutorialStep), DialogExcuteType.AddExcute);
	}

	public void ScheduleRestStart()
	{
		if (objRestGuide != null)
			objRestGuide.SetActive(true);
	}

	public void ScheduleRestEnd()
	{
		if (objRestGuide != null)
			objRestGuide.SetActive(false);
	}

	// 앨범을 닫은 뒤 펫 장착 안내
	public void Step09Pet()
	{
		if (step09 == null || !Managers.FamilyData.IsTutorial(10))
			return;
		step09.objPet.SetActive(true);
		step09.CursorMove(step09.objPet.transform.localPosition);
	}

	// Tutorial/Show/<이름>[/x/y/z], Tutorial/Complete ; 안내 대상은 클릭 시 NextData
	// Complete: 단계를 끝내고 다음 단계 대사를 잇는다; 마지막 단계는 보상 창(ParserTutorialReward)을 닫으면 이어지고 튜토리얼 후 이벤트(알림)가 시작된다
	// (서버는 그 단계를 LAST_STEP + 1 로 센다: 다음 로그인부터 마케팅 이벤트가 뜬다)
	public void SetDialog(string talk)
	{
		string[] args = talk.Split('/');
		// args[0] is the "Tutorial" prefix and args[1] the command. A talk without '/' gets an
		// empty command and just advances the dialog.
		string cmd = args.Length > 1 ? args[1] : string.Empty;
		if (cmd == "Show" && step09 != null && args.Length > 2)
		{
			GameObject target = GetTarget(args[2]);
			if (target != null)
			{
				target.SetActive(true);
				Vector3 pos = target.transform.localPosition;
				// The x/y/z override is used only when all three are given. InvariantCulture keeps
				// '.' as the decimal point whatever the device locale.
				if (args.Length > 5)
					pos = new Vector3(float.Parse(args[3], CultureInfo.InvariantCulture), float.Parse(args[4], CultureInfo.InvariantCulture), float.Parse(args[5], CultureInfo.InvariantCulture));
				step09.CursorMove(pos);
				// Returning here skips NextData, so the dialog waits until the shown target is
				// clicked.
				return;
			}
		}
		else if (cmd == "Complete")
		{
			// Post-increment: step is the step being finished, and it is what the server receives.
			// DialogSetting below already reads the next step.
			int step = Managers.FamilyData.nTutorialStep++;
			Managers.Packet.CompleteTutorialStep((byte)step);
			// The last step neither opens another dialog nor calls NextData.
			if (step == LAST_STEP)
			{
				Managers.Packet.sendTutorialAfterEvent();
				NoticeMgr.Instance.ExcuteNotice(gameObject);
				return;
			}
			DialogSetting();
		}
		// Reached for unknown commands, for Show when the target or step09 is missing, and after
		// Complete on any step but the last.
		Managers.uiDialog.NextData();
	}

	GameObject GetTarget(string name)
	{
		switch (name)
		{
		case "HopeGuide": return step09.objHopeGuide;
		case "Ending": return step09.objEnding;
		case "Pet": return step09.objPet;
		case "ClosePetWnd": return step09.objClosePetWnd;
		case "Result": return step09.objResult;
		case "Rank": return step09.objRank;
		case "Card": return step09.objCard;
		case "Album": return step09.objAlbum;
		case "OkBtn": return step09.objOkBtn;
		}
		// For an unknown name, SetDialog only advances the dialog.
		return null;
	}
}
