/*
 * Supplies the web addresses for the store, support and promotion pages, and opens one of them by
 * enum value. Most properties pass their literal through ConfigMgr.WebAddress on every read, so
 * the address can change at run time. The download and review entries are plain static fields.
 * OpenURL picks an address, appends a caller suffix, and opens it in the system browser in the
 * Windows editor, or in an EtceteraAndroid web view on every other platform.
 */
using UnityEngine;

public class URLData
{
	public static string urlGoogleDownload = "http://goo.gl/SHORTLINK_PLACEHOLDER";

	public static string urlItunesDownload = "https://itunes.apple.com/app/idAPP_ID_PLACEHOLDER?mt=8";

	public static string urlAgreement { get { return ConfigMgr.WebAddress("http://www.game-portal.example/common_lib/pm_rule.page"); } }

	/// <summary>
	/// Contains {0} and {1} placeholders, so a caller must fill them with string.Format; OpenURL
	/// has no case for it.
	/// </summary>
	public static string urlIntroMarketing { get { return ConfigMgr.WebAddress("http://www.game-portal.example/common_gamejs/princess_popup.page?version={0}&link={1}"); } }

	public static string urlRoomEvent { get { return ConfigMgr.WebAddress("http://www.game-portal.example/common_gamejs/princess_notice.page"); } }

	public static string urlCoupon { get { return ConfigMgr.WebAddress("http://cube.game-portal.example/games/princess/coupon.page"); } }

	public static string urlHomepage { get { return ConfigMgr.WebAddress("http://m.princess.game-portal.example/"); } }

	public static string urlNotice { get { return ConfigMgr.WebAddress("http://www.game-portal.example/common_gamejs/princess_mobile_notice_popup_new.xml"); } }

	public static string urlFacebook { get { return ConfigMgr.WebAddress("http://m.princess.game-portal.example/"); } }

	public static string urlMenual { get { return ConfigMgr.WebAddress("http://cafe.community.example/princessmobile"); } }

	public static string urlIntroMarketingXML { get { return ConfigMgr.WebAddress("http://www.game-portal.example/common_gamejs/princess_popup.xml"); } }

	public static string urlEvent { get { return ConfigMgr.WebAddress("http://www.game-portal.example/common_gamejs/princess_mobile_banner_popup_new.xml"); } }

	public static string urlQnA { get { return ConfigMgr.WebAddress("http://csweb.game-portal.example/helpdesk/mobile/princess_mail.page"); } }

	public static string urlReviewGoogle = "http://goo.gl/SHORTLINK_PLACEHOLDER";

	public static string urlReviewApple = string.Empty;

	public static void OpenURL(eURLData urlData, string urlAdd)
	{
		// Enum values without a case here, other than urlReview, leave text empty.
		string text = string.Empty;
		switch (urlData)
		{
		case eURLData.urlCoupon:
			text = URLData.urlCoupon;
			break;
		case eURLData.urlHomepage:
			text = URLData.urlHomepage;
			break;
		case eURLData.urlNotice:
			text = URLData.urlNotice;
			break;
		case eURLData.urlFacebook:
			text = URLData.urlFacebook;
			break;
		case eURLData.urlMenual:
			text = URLData.urlMenual;
			break;
		case eURLData.urlEvent:
			text = URLData.urlEvent;
			break;
		case eURLData.urlQnA:
			text = URLData.urlQnA;
			break;
		default:
			if (urlData == eURLData.urlReview)
			{
				text = URLData.urlReviewGoogle;
			}
			break;
		}
		// The suffix is appended before the empty check, so an unmapped value with a non-empty
		// urlAdd opens urlAdd alone; nothing opens only when both parts are empty.
		text += urlAdd;
		if (text == string.Empty)
		{
			return;
		}
		// Only the Windows editor uses Application.OpenURL; every other platform, including other
		// editors, goes to the Android web view.
		if (Application.platform == RuntimePlatform.WindowsEditor)
		{
			Application.OpenURL(text);
		}
		else
		{
			EtceteraAndroid.showCustomWebView(text, true, false);
		}
	}
}
