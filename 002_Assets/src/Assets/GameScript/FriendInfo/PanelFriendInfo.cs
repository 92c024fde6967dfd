/*
 * Toggling the time sort sets friendSorting to 1, or else 0, and rebuilds whichever of the game
 * and Kakao friend grids is currently active.
 */
using UnityEngine;

// 친구 창: 친구 목록 정렬 방식 (0 이름순, 1 최근 접속순)
public class PanelFriendInfo : MonoBehaviour
{
	public int friendSorting = 0;
	public UIToggle toggleSortTime;

	void Awake()
	{
		EventDelegate.Add(toggleSortTime.onChange, OnChangeSort);
	}

	void OnChangeSort()
	{
		friendSorting = toggleSortTime.value ? 1 : 0;
		NGFriendInfo info = UIManager.Inst.ngFriendInfo;
		if (info.panelMyFriendGame.gameObject.activeInHierarchy)
			info.panelMyFriendGame.InitFriendGrid();
		if (info.panelMyFriendKakao.gameObject.activeInHierarchy)
			info.panelMyFriendKakao.InitFriendGrid();
	}
}
