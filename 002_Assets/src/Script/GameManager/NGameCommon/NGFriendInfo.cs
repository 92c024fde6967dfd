using UnityEngine;

// Ä«Ä«żŔ ŔčŔĎŔĚ ŔüżŞŔüżŞ...
public class NGFriendInfo : MonoBehaviour {
	public	static bool isLoading = false;
	public static string szVisitButtonID = "";    // visit button InfoŔÇ FriendListŔÇ idx
	public PanelFriendInfo	panelFriendInfo;	// °ÔŔÓł»żˇ ĽłÄˇµČ Ä«Ä«żŔ ŔüĂĽ Ä£±¸
	public PanelMyFriend panelMyFriend;			// °ÔŔÓł»żˇ ĽłÄˇµČ Ä«Ä«żŔ żěłÝÄÚ Ä£±¸
	public PanelMyFriend panelMyFriendGame;			// °ÔŔÓł»żˇ ĽłÄˇµČ Ä«Ä«żŔ żěłÝÄÚ Ä£±¸
	public PanelMyFriend panelMyFriendKakao;			// °ÔŔÓł»żˇ ĽłÄˇµČ Ä«Ä«żŔ żěłÝÄÚ Ä£±¸
	public PanelRecommendFriend panelRecommendFriend;	// Ä«Ä«żŔ ĂßĂµ Ä£±¸ (¸ě˛ęÇÇ 15Ľř»Ó - ÁÖ·Î ąÎžó˝Ĺ±Ô°¡ŔÔŔÚ)
	public PanelInvite panelInvite;				// Ă÷ơŤ

	/// <summary>
	/// Values run from 0 to 4 in declaration order.
	/// </summary>
	public enum	eFriendInfoTab {
		FriendAll = 0,
		FriendGame,
		FriendKakao,
		Invite,
		RecommendFriend
	}
	/// <summary>
	/// Toggles the panel and reports the same state to UIManager so its UI bookkeeping matches.
	/// </summary>
	public	void	Show( bool bActive ){
		gameObject.SetActive( bActive );
		UIManager.Inst.ShowUI( UIManager.NGType.FriendInfo, bActive );
	}
	public	bool	IsShow(){
		return	( gameObject.activeSelf == true );
	}
}
