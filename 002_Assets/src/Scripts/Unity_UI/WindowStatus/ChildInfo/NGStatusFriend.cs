/*
 * Fills a status panel's labels from the friend-room data each time it is enabled, and blanks them
 * again when it is disabled. Two button handlers play the click sound when an audio manager
 * exists. They then ask UIManager to open the family info or the status detail view. The family
 * button does nothing while Managers.FriendRoomData.bIsFrienRoom is true.
 */
using UnityEngine;

public class NGStatusFriend : MonoBehaviour {

#region Variables
	
public UILabel labelAge;
public UILabel labelMonth;
public UILabel labelDay;
public UILabel labelWeek;
public UILabel labelRank;
public UILabel labelUserName;
public UILabel labelStar;

public UISprite uiGrade;

#endregion
#region methods

	///<summary>
	///상태창이 보일때 행출
	///</summary>
	void OnEnable()
	{
		// The sprite name is the prefix followed by the rank's integer value, so rank 3 gives
		// "MUI_markfamily03".
		string def = "MUI_markfamily0" + (int)Managers.FriendRoomData.data.byFamilyRank;

		if(uiGrade != null)
			uiGrade.spriteName = def;

		labelAge.text 		= Managers.FriendRoomData.byAge.ToString() + StringDefine.Get(16);
		labelMonth.text     = Managers.FriendRoomData.dtCurday.Month + "월";
		labelDay.text 	    = Managers.FriendRoomData.dtCurday.Day.ToString();

		// DayOfWeek cast to int runs from Sunday = 0 to Saturday = 6, so strDayOfWeek must hold
		// seven entries in that order.
		labelWeek.text 	    = NGStatus.strDayOfWeek[(int)Managers.FriendRoomData.dtCurday.DayOfWeek];

		labelRank.text 		= Managers.FriendsData.GetStringGrade(Managers.FriendRoomData.data.byFamilyRank);
		
		labelUserName.text 	= Managers.FriendRoomData.szDaughterName;

		labelStar.text 		= TableHelper.HoroscopeName(Managers.FriendRoomData.dtBirthday);
	}

	///<summary>
	///상태창이 비활성화시 초기화
	///</summary>
	void OnDisable()
	{
		labelAge.text 		= string.Empty;
		labelMonth.text     = string.Empty;
		labelDay.text 	    = string.Empty;
		labelWeek.text 	    = string.Empty;
		labelRank.text 		= string.Empty;
		labelUserName.text 	= string.Empty;
		labelStar.text 		= string.Empty;
	}
	
	/// <summary>
	/// 가족 버튼을 클릭
	/// </summary>
	public void OnFamilyButton()
	{
		// Returns before the sound plays, so a click here is silent as well as doing nothing.
		if(Managers.FriendRoomData.bIsFrienRoom)
			return;

		if(Managers.Audio != null)
		{
			Managers.Audio.PushButtonSnd();
		} 

		UIManager.Inst.LoadFamilyInfo(true);
	}

	/// <summary>
	/// 자세 하게
	/// </summary>
	public void OnDetailButton()
	{
		if(Managers.Audio != null)
		{
			Managers.Audio.PushButtonSnd();
		} 

		UIManager.Inst.LoadStatusDetail(true);
	}
#endregion
}
