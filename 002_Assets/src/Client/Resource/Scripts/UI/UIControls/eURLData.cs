// URLData 의 주소 번호
public enum eURLData
{
	urlHomepage,
	urlNotice,
	urlEvent,
	urlFacebook,
	urlMenual,
	urlQnA,
	urlCoupon,
	/// <summary>
	/// Has no address, so OpenURL opens urlAdd as given.
	/// </summary>
	urlCustom,
	urlReview,
}
