/*
 * Message window with a write mode and a read mode. Write and Read fill the sender and recipient
 * labels and IDs; the send button then either sends the typed text or, in read mode, switches to
 * writing a reply to the sender. Sending is free while the daily mail count is above zero.
 * Otherwise it costs a ruby after confirmation, or opens the ruby shop if there are none.
 */
using UnityEngine;

public class NGMailSend : MonoBehaviour 
{
	public enum eType
	{
		Write,
		Read,
	};

	public UILabel labelTitle;
	public UILabel labelTo;
	public UILabel labelFrom;
	public UILabel labelSend;

	public UIEventListener listenerClose;
	public UIEventListener listenerSend;
	public UIEventListener listenerShop;
	public UIInput inputMessage;

	string From_sid;
	string To_sid;
	eType type;

	static NGMailSend instance;
	/// <summary>
	/// Taken from UIManager on first use; stays null until UIManager has the panel.
	/// </summary>
	public static NGMailSend Inst
	{
		get
		{
			if(instance == null)
			{
				if(UIManager.Inst.ngMailSend != null)
				{
					instance = UIManager.Inst.ngMailSend;
				}
			}
			return instance;
		}
	}

	void Awake()
	{
		InitMailSend();
	}
	
	void InitMailSend()
	{
		listenerClose.onClick 			= OnClickClose;
		listenerSend.onClick			= OnClickSend;
		listenerShop.onClick			= OnClickShop;

		labelTitle.text = "메세지 작성";
	}
	
	void OnClickClose(GameObject o)
	{
		gameObject.SetActive(false);
	}
	
	void OnClickSend(GameObject o)
	{
		if( type == eType.Read )
		{
			// Strips the six-character From. prefix to get the sender's name back; the reply goes
			// to the sender's ID.
			Write( labelFrom.text.Substring(6), From_sid, string.Empty );
			return;
		}

		if( Managers.FamilyData.dwMailCount > 0 )
		{
			// Strips the four-character To. prefix to get the recipient's name.
			Managers.Packet.sendSendLetter( To_sid, labelTo.text.Substring(4), inputMessage.value );
			NGMessageBox.Inst.Open(string.Empty, labelTo.text + "님에게 메세지를 전송 하였습니다.\n\n   하루에 10개의 메시지를 무료로 전송\n 할 수 있습니다.\n    이후에는 루비가 소모 됩니다." , 
			                                NGMessageBox.eMessageBoxType.okey, null );
		}
		else
		{
			NGMessageBox.Inst.Open( string.Empty, "메시지 전송시 루비 하나가 소모됩니다.", NGMessageBox.eMessageBoxType.okeycancel,
						(param)=>
						{
							if( param == NGMessageBox.eMessageBoxType.okey )
							{
								if( Managers.FamilyData.ruby > 0 )
								{
									Managers.Packet.sendSendLetter( To_sid, labelTo.text.Substring(4), inputMessage.value );
									NGMessageBox.Inst.Open(string.Empty, labelTo.text + "님에게 메세지를 전송 하였습니다.\n\n   하루에 10개의 메시지를 무료로 전송\n 할 수 있습니다.\n    이후에는 루비가 소모 됩니다." , 
													NGMessageBox.eMessageBoxType.okey, null );
								}
								else
								{
									UIManager.Inst.ngShop.Show(NGShop.eShopTab.Ruby);
								}
							}
						} );
		}
		// The window closes right away; the ruby confirmation callback runs later and reads the
		// labels and input of the closed window.
		gameObject.SetActive(false);
	}

	NGShop.eShopTab ShopTab;

	public void OnClickShop(GameObject o)
	{
		// The name in the From label becomes the gift account.
		Managers.FamilyData.szPresentAccount = labelFrom.text.Substring(6);

		UIManager.Inst.ngShop.callbackShopClose = null;
		UIManager.Inst.ngShop.callbackStoreItemBuyUse = null;

		UIManager.Inst.ngShop.Show(ShopTab);
	}

	public void Write( string strTo, string strToSid, string strText )
	{
		labelFrom.text	= "From. " + Managers.FamilyData.szName;
		From_sid		= Managers.FamilyData.Userid;
		labelTo.text	= "To. " + strTo;
		To_sid			= strToSid;
		inputMessage.value = strText;
		type			= eType.Write;
		
		labelTitle.text = "메세지 작성";
		labelSend.text	= "전  송";
		
		gameObject.SetActive( true );
		// Write and Read both hide the shop button, so ShowShop has to be called after them for it
		// to appear.
		listenerShop.gameObject.SetActive(false);
	}

	public void Read( string strFrom, string strFromSid, string strText )
	{
		labelFrom.text	= "From. " + strFrom;
		From_sid		= strFromSid;
		labelTo.text	= "To. " + Managers.FamilyData.szName;
		To_sid			= Managers.FamilyData.Userid;
		inputMessage.value = strText;
		type			= eType.Read;

		labelTitle.text = "메세지 보기";
		labelSend.text	= "답  장";
		
		gameObject.SetActive( true );
		listenerShop.gameObject.SetActive(false);;
	}

	public void ShowShop(NGShop.eShopTab ShopTab)
	{
		// Stores the tab that OnClickShop will open.
		this.ShopTab = ShopTab;
		listenerShop.gameObject.SetActive(true);
	}
}
