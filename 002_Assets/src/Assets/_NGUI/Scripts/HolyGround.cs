/*
 * House window: Enter plays the button sound, picks the rank, hides the room UI, then loads the
 * rank's scene and switches to GameHouse.
 */
using UnityEngine;

// 집(저택) 창: 들어가기를 누르면 가문 등급(친구 방이면 친구의 등급)의 집 씬으로 옮겨 GameHouse 상태가 된다
public class HolyGround : MonoBehaviour
{
	public void Show(bool bShow)
	{
		gameObject.SetActive(bShow);
	}

	public void OnClickEnter()
	{
		if (Managers.Audio != null)
			Managers.Audio.PushButtonSnd();

		// The friend's rank is used only when a friend room is open and its data has arrived;
		// otherwise the player's own family rank picks the scene.
		int rank = Managers.FamilyData.FamilyRank;
		if (Managers.FriendRoomData.bIsFrienRoom && Managers.FriendRoomData.data != null)
			rank = Managers.FriendRoomData.data.byFamilyRank;

		Show(false);
		if (UIManager.Inst.ngEmotion)
			UIManager.Inst.ngEmotion.InitAndHide();
		if (UIManager.Inst.ngRoomInput)
			UIManager.Inst.ngRoomInput.gameObject.SetActive(false);

		// The scene load is requested before the state change, so GameHouse starts with the rank's
		// scene load already requested.
		AssetBundleManager.Instance.LoadScene(TableHelper.GetSceneName(rank));
		Managers.Procedure.SetState(typeof(GameHouse));
	}

	public void OnClickClose()
	{
		if (Managers.Audio != null)
			Managers.Audio.PushButtonSnd();
		Show(false);
	}
}
