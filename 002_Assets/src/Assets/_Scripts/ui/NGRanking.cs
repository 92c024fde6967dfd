/*
 * Switches the ranking window on or off. Showing it always opens on the ranking panel with the
 * gift, pester and recommend-friend panels hidden. Hiding it turns off the root and all four
 * panels.
 */
using UnityEngine;

public class NGRanking : MonoBehaviour {
	public PanelRanking panelRanking;
	public PanelGift panelGift;
	public PanelPester panelPester;
	public PanelRecommendFriend panelRecommendFriend;

	public static string szVisitButtonID = string.Empty;
	
	public void Show(bool bShow) {
		if (bShow) {
			gameObject.SetActive(true);
			panelRanking.gameObject.SetActive (true);
			panelGift.gameObject.SetActive (false);
			panelPester.gameObject.SetActive (false);
			panelRecommendFriend.gameObject.SetActive (false);
		} else {
			gameObject.SetActive(false);
			panelRanking.gameObject.SetActive (false);
			panelGift.gameObject.SetActive (false);
			panelPester.gameObject.SetActive (false);
			panelRecommendFriend.gameObject.SetActive (false);
		}
	}
}
