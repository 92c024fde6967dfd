/*
 * Drives one help-out marker in a house view, which is either a furniture icon the player taps to
 * help or a friend's portrait showing who helped. SetData places and sets up the marker, and
 * OnWork and OnWho pass taps to static delegates. SetResult starts a countdown of up to MAXTIME
 * seconds, which Update shows as progress bar fill. When the countdown ends, SetReward shows the
 * point and tiara labels and hides the marker three seconds later. An effect loaded at the same
 * time is destroyed after its particle duration plus one second.
 */
using UnityEngine;

public class HelpOutItem : MonoBehaviour {
	/// <summary>
	/// Length of the work countdown in seconds; it is also the divisor for progress bar fill and
	/// the default used by the two-argument SetResult.
	/// </summary>
	public const float MAXTIME = 2f;

	public delegate void HelpOutFunction(int id);
	/// <summary>
	/// Static, so one handler serves every instance; taps do nothing while it is null.
	/// </summary>
	public static HelpOutFunction funcHelpOutStart = null;
	public delegate void BeHelpFunction(string userAccount, int id);
	public static BeHelpFunction funcBeHelpStart = null;

	public UISprite spriteWork;
	public UIProgressBar pbWork;
	public UITexture texImage;
	public UISprite sprBestFriend;
	public UISprite sprGender;
	public UILabel labelFamilyPoint;
	public UILabel labelTiara;
	[HideInInspector]
	public int type;
	[HideInInspector]
	public string strAccount;
	[HideInInspector]
	public float fWork;
	/// <summary>
	/// Seconds until goEffect is destroyed; zero means no effect is waiting to be removed.
	/// </summary>
	private float fTimeEffect;
	private GameObject goEffect;

	/// <summary>
	/// Chat text posted on reward; only the furniture overload of SetData sets it.
	/// </summary>
	private string strDoneMessage = string.Empty;
	private string strEffect = string.Empty;

	/// <summary>
	/// Sets the marker up as a tappable furniture icon: the icon sprite is shown and the portrait
	/// hidden, and the slot type picks the completion message, which is then formatted with the
	/// visited room's name.
	/// </summary>
	public void SetData(GameTableStruct.FURNITUREINFOPOS_TABLE tbl)
	{
		gameObject.SetActive(true);
		gameObject.name = tbl.szName;
		transform.localPosition = new Vector3(tbl.fX, tbl.fY, tbl.fZ);
		// The Z scale is zero because the marker is flat UI.
		transform.localScale = new Vector3(tbl.fScale, tbl.fScale, 0.0f);
		spriteWork.gameObject.SetActive(true);
		spriteWork.spriteName = tbl.szHelpOutIcon;
		texImage.gameObject.SetActive(false);
		strEffect = tbl.szHelpOutEffect;
		type = (int)tbl.dwID;
		string strMessage = string.Empty;
		if(type == (int)UIIconType.BedSlot)
		{
			strMessage = StringDefine.Get(17002);
		}
		else if(type == (int)UIIconType.FireplaceSlot)
		{
			strMessage = StringDefine.Get(17001);
		}
		else if(type == (int)UIIconType.TeaTableSlot)
		{
			strMessage = StringDefine.Get(17004);
		}
		else if(type == (int)UIIconType.EntranceSlot)
		{
			strMessage = StringDefine.Get(17005);
		}
		else if(type == (int)UIIconType.SofaSlot)
		{
			strMessage = StringDefine.Get(17006);
		}
		else if(type == (int)UIIconType.BookshelfSlot)
		{
			strMessage = StringDefine.Get(17003);
		}
		else if(type == (int)UIIconType.FlowerpotSlot)
		{
			strMessage = StringDefine.Get(17009);
		}
		else if(type == (int)UIIconType.TableSlot)
		{
			strMessage = StringDefine.Get(17010);
		}
		else if(type == (int)UIIconType.Window01Slot)
		{
			strMessage = StringDefine.Get(17008);
		}
		else if(type == (int)UIIconType.SinkSlot)
		{
			strMessage = StringDefine.Get(17007);
		}
		UIButton But = spriteWork.gameObject.GetComponent<UIButton>();
		// Sets the button's normal sprite to the icon so hover and press states return to it.
		But.normalSprite = spriteWork.spriteName;


		strDoneMessage = string.Format(strMessage, Managers.FriendRoomData.data.strName);

	}

	/// <summary>
	/// Sets the marker up as a helper's portrait; the icon sprite is hidden, so SetReward posts no
	/// chat message for this marker.
	/// </summary>
	public void SetData(GameTableStruct.FURNITUREINFOPOS_TABLE tblPos, string strAccount, int slot, FriendData friendData)
	{
		this.strAccount = strAccount;
		gameObject.SetActive(true);
		gameObject.name = tblPos.szName;
		// For example, bySex 1 gives "MUI_rankfriend01".
		sprGender.spriteName = string.Format("MUI_rankfriend{0:D2}", friendData.bySex);
		transform.localPosition = new Vector3(tblPos.fX, tblPos.fY, tblPos.fZ);
		transform.localScale = new Vector3(tblPos.fScale, tblPos.fScale, 0.0f);
		spriteWork.gameObject.SetActive(false);
		texImage.gameObject.SetActive(true);
		type = slot;
		
		// App friends show the icon for their preference; other friends show a cached or fetched
		// profile image, with tempImg as the placeholder.
		if(friendData.friendType == (int)FriendType.AppFriend)
		{
			GameTableStruct.PREFER_TABLE tbl_Prefer = null;
			if (Managers.table.m_tbl_Prefer.TryGetValue((int)friendData.byPrefer, out tbl_Prefer))
			{
				// The asset name is the table icon plus "_png"; a load that gives no Texture falls
				// back to tempImg.
				AssetBundleManager.ObjectLoader.LoadObject(tbl_Prefer.szIcon+"_png"
														 	,delegate(object param1, object param2){
																		Texture tex = param1 as Texture;
																		if(tex != null)
																		{
																			texImage.mainTexture = tex;
																		}
																		else
																		{
																			texImage.mainTexture = KakaoManager.Instance.tempImg;
																		}
																	}
															, tbl_Prefer.dwIndex
															);
			}
			else
			{
				texImage.mainTexture = KakaoManager.Instance.tempImg;
			}
		}
		else
		{
			//kakao friend
			if (KakaoManager.Instance.dicProfileImg.ContainsKey(friendData.szUserID))
			{
				texImage.mainTexture = KakaoManager.Instance.GetProfileImg(friendData.szUserID);
			}		
			else
			{
				texImage.mainTexture = KakaoManager.Instance.tempImg;		
				// The placeholder stays visible until the fetch callback supplies a texture.
				KakaoManager.Instance.GetProfileImg(friendData.szUserID,
				                                    (string param) => {
					Texture2D tex = KakaoManager.Instance.GetProfileImg(param);
					if (tex != null)
					{
						texImage.mainTexture = tex;
					}				
				});
			}	
		}
		
		// Both flags set gives badge 04, only sendBF gives 03, and otherwise the badge is hidden.
		if(friendData.revBF == true && friendData.sendBF == true)
		{
			sprBestFriend.spriteName = "MUI_rankfriend04";
			sprBestFriend.gameObject.SetActive(true);
		}
		else if(friendData.sendBF == true)
		{
			sprBestFriend.spriteName = "MUI_rankfriend03";
			sprBestFriend.gameObject.SetActive(true);
		}
		else
		{
			sprBestFriend.spriteName = null;
			sprBestFriend.gameObject.SetActive(false);
		}
	}

	void Update () {
		if(fWork > 0.0f)
		{
			// Clamping stops at exactly zero, so the equality check below fires once. For example,
			// fWork 0.5 gives a bar value of 1 - 0.5/2 = 0.75.
			fWork = Mathf.Clamp(fWork - Time.deltaTime, 0.0f, HelpOutItem.MAXTIME);
			pbWork.value = 1.0f - fWork / HelpOutItem.MAXTIME;
			if(fWork == 0.0f)
			{
				SetReward();
			}
		}

		if(fTimeEffect > 0.0f)
		{
			// The upper bound of ten cuts a longer particle duration down to ten seconds on the
			// first frame.
			fTimeEffect = Mathf.Clamp(fTimeEffect - Time.deltaTime, 0.0f, 10.0f);
			if(fTimeEffect == 0.0f)
			{
				Destroy(goEffect);
			}
		}
	}

	/// <summary>
	/// Called by name through Invoke in SetReward, so renaming it breaks the delayed hide.
	/// </summary>
	public void InvokeHide()
	{
		gameObject.SetActive(false);
	}

	public void OnWork()
	{
		if(HelpOutItem.funcHelpOutStart != null)
		{
			HelpOutItem.funcHelpOutStart(this.type);
		}
	}

	public void OnWho()
	{
		if(HelpOutItem.funcBeHelpStart != null)
		{
			HelpOutItem.funcBeHelpStart(this.strAccount, this.type);
		}
	}

	/// <summary>
	/// Runs the full MAXTIME countdown.
	/// </summary>
	public void SetResult(byte byFamilyPoint, byte byTiara)
	{
		SetResult(byFamilyPoint, byTiara, HelpOutItem.MAXTIME);
	}

	/// <summary>
	/// Labels show "+n", or stay empty for zero so SetReward can skip them. A positive fWork starts
	/// the countdown and the slot effect, zero rewards at once, and a negative value only sets the
	/// labels.
	/// </summary>
	public void SetResult(byte byFamilyPoint, byte byTiara, float fWork)
	{
		if(byFamilyPoint != 0)
		{
			labelFamilyPoint.text = "+" + byFamilyPoint.ToString();
		}
		else
		{
			labelFamilyPoint.text = string.Empty;
		}
		
		if(byTiara != 0)
		{
			labelTiara.text = "+" + byTiara.ToString();
		}
		else
		{
			labelTiara.text = string.Empty;
		}

		if(fWork > 0.0f)
		{
			this.fWork = fWork;
			pbWork.gameObject.SetActive(true);
			if(strEffect != string.Empty)
			{
				AssetBundleManager.ObjectLoader.LoadObject(strEffect, CallBack_OnceEffectLoad, null);
			}
		}
		else if(fWork == 0.0f)
		{
			SetReward();
		}
	}

	void CallBack_OnceEffectLoad(object res, object param2)
	{
		if(res != null)
		{
			// Places the effect at the house slot that matches this marker's type and keeps it for
			// its particle duration plus one second.
			goEffect = Instantiate((Object)res) as GameObject;
			
			GameObject goSlot = EnvHouseCommon.EquipHouseSlots[(int)EnvHouseCommon.ConvertHouseSlot((UIIconType)type)];
			if(goSlot)
			{
				if (goEffect != null)
					goEffect.transform.position = goSlot.transform.position;
			}
			
			fTimeEffect = goEffect.renderer.particleSystem.duration + 1;
		}
	}

	/// <summary>
	/// Hides the work visuals, shows only the labels that have text, and hides the whole marker
	/// after three seconds.
	/// </summary>
	private void SetReward()
	{
		if(spriteWork.gameObject.activeSelf)
		{
			UIManager.Inst.ngChatting.SysMessage(strDoneMessage);
		}
		pbWork.gameObject.SetActive(false);
		spriteWork.gameObject.SetActive(false); 
		texImage.gameObject.SetActive(false);
		if(labelFamilyPoint.text != string.Empty)
		{
			labelFamilyPoint.gameObject.SetActive(true);
		}

		if(labelTiara.text != string.Empty)
		{
			labelTiara.gameObject.SetActive(true);
		}
		Invoke("InvokeHide", 3.0f);
	}

	/// <summary>
	/// Applies a fetched profile texture; a null lookup leaves the current texture in place.
	/// </summary>
	private void CallBack_LoadFriend(string param)
	{
		Texture2D tex = KakaoManager.Instance.GetProfileImg(param);
		if (tex != null)
		{
			texImage.mainTexture = tex;
		}
	}
}
