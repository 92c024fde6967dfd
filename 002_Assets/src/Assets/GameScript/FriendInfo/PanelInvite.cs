/*
 * On every enable the grid is rebuilt: children other than the template are destroyed from last to
 * first, and one active clone is added per uninstalled Kakao friend. The grid is then repositioned
 * and the invited-count label refreshed.
 */
using UnityEngine;

// 카카오톡 친구 초대: 게임을 설치하지 않은 카카오 친구 목록
public class PanelInvite : MonoBehaviour
{
	public UILabel labelInvitedCount;
	public UIGrid grid;
	public InviteItem baseItem;

	void OnEnable()
	{
		baseItem.gameObject.SetActive(false);
		for (int i = grid.transform.childCount - 1; i >= 0; i--)
		{
			GameObject child = grid.transform.GetChild(i).gameObject;
			if (child != baseItem.gameObject)
				NGUITools.Destroy(child);
		}
		foreach (FriendData fd in Managers.FriendsData.dicUnInstallFriendData.Values)
		{
			GameObject go = NGUITools.AddChild(grid.gameObject, baseItem.gameObject);
			go.SetActive(true);
			go.GetComponent<InviteItem>().SetData(fd);
		}
		grid.Reposition();
		labelInvitedCount.text = string.Format("카카오톡 친구 초대 현재 {0}명", Managers.FriendsData.InvitedCount);
	}
}
