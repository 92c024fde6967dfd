/*
 * Each time the panel is enabled, it destroys every grid child except the template. It then clones
 * the template for each app friend whose friendType is 2 and repositions the grid.
 */
using UnityEngine;

// 선물하기: 게임 친구 목록
public class PanelGift : MonoBehaviour
{
	public UIGrid grid;
	public GiftItem baseItem;

	void OnEnable()
	{
		baseItem.gameObject.SetActive(false);
		for (int i = grid.transform.childCount - 1; i >= 0; i--)
		{
			GameObject child = grid.transform.GetChild(i).gameObject;
			if (child != baseItem.gameObject)
				NGUITools.Destroy(child);
		}
		foreach (FriendData fd in Managers.FriendsData.dicAppFriendData.Values)
		{
			if (fd.friendType != 2)
				continue;
			GameObject go = NGUITools.AddChild(grid.gameObject, baseItem.gameObject);
			go.GetComponent<GiftItem>().SetData(fd);
		}
		grid.Reposition();
	}
}
