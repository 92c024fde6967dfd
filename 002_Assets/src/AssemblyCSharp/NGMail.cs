/*
 * Runs a two-tab mail window whose rows are cloned from a template into one shared grid. Letters
 * with a notice flag of 1 go to the message tab and all others go to the mail tab. A letter packet
 * left in the static pckLetter is used up by the next Show(true), which rebuilds both lists and
 * then replays the selected tab's toggle handler. Taking mail first compares the count of
 * attachments with free inventory slots and, if there are too few, offers the shop instead. Each
 * removal destroys the row locally before sending the letter ids to the server.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NGMail : MonoBehaviour
{
	/// <summary>
	/// Holds a letter packet until the next Show(true) loads it; while it is set, mailCount reports
	/// the packet's count instead of the built lists.
	/// </summary>
	public static revPck_LoadLetter pckLetter;
	public static float refreshTime;
	public UILabel labelDeleteAll;
	public UIScrollView scrollView;
	public UIGrid gridMail;
	public UILabel sizeMail;
	public MailItem baseMailItem;
	/// <summary>
	/// The selected tab: 1 for mail, 2 for messages, and 0 until a tab handler has run.
	/// OnAllReceive branches on it.
	/// </summary>
	private int nTab;
	/// <summary>
	/// Holds the id between the public DeleteLetter and the parameterless overload, which may run
	/// one second later through Invoke.
	/// </summary>
	private int deleteMailID;
	public UIToggle[] uiTab = new UIToggle[2];
	private List<MailItem> listMail = new List<MailItem>();
	private List<MailItem> listMessage = new List<MailItem>();
	public int mailCount
	{
		get
		{
			if (NGMail.pckLetter != null)
			{
				return NGMail.pckLetter.dwCount;
			}
			return this.listMail.Count + this.listMessage.Count;
		}
	}
	public void Show(bool bActive)
	{
		base.gameObject.SetActive(bActive);
		// The template is hidden before LoadLetter clones it, so every clone starts inactive until
		// a tab handler shows it.
		this.baseMailItem.gameObject.SetActive(false);
		if (bActive)
		{
			if (NGMail.pckLetter != null)
			{
				this.LoadLetter(NGMail.pckLetter);
				NGMail.pckLetter = null;
			}
		}
		// OnTab1 and OnTab2 read UIToggle.current, so it is pointed at the selected toggle for the
		// call and cleared afterwards.
		if (this.uiTab[0].value)
		{
			UIToggle.current = this.uiTab[0];
			this.OnTab1();
			UIToggle.current = null;
		}
		else if (this.uiTab[1].value)
		{
			UIToggle.current = this.uiTab[1];
			this.OnTab2();
			UIToggle.current = null;
		}
	}
	public void OnClose()
	{
		this.Show(false);
	}
	/// <summary>
	/// Both tabs share gridMail. The selected tab shows its rows and sizes the content as row count
	/// times cell height (for example, 5 rows at 100 gives 500), while the other tab hides its
	/// rows.
	/// </summary>
	public void OnTab1()
	{
		if (UIToggle.current.value)
		{
			foreach (MailItem current in this.listMail)
			{
				current.gameObject.SetActive(true);
			}
			this.sizeMail.height = this.listMail.Count * (int)this.gridMail.cellHeight;
			this.gridMail.Reposition();
			this.scrollView.SetDragAmount(0f, 0f, false);
			this.nTab = 1;
			// This label text names the action that OnAllReceive performs while nTab is 1.
			this.labelDeleteAll.text = "모두 받기";
		}
		else
		{
			foreach (MailItem current2 in this.listMail)
			{
				current2.gameObject.SetActive(false);
			}
		}
	}
	public void OnTab2()
	{
		if (UIToggle.current.value)
		{
			foreach (MailItem current in this.listMessage)
			{
				current.gameObject.SetActive(true);
			}
			this.sizeMail.height = this.listMessage.Count * (int)this.gridMail.cellHeight;
			this.gridMail.Reposition();
			this.scrollView.SetDragAmount(0f, 0f, false);
			this.nTab = 2;
			this.labelDeleteAll.text = "모두 삭제";
		}
		else
		{
			foreach (MailItem current2 in this.listMessage)
			{
				current2.gameObject.SetActive(false);
			}
		}
	}
	/// <summary>
	/// Destroys every existing row and rebuilds both lists in packet order from the first dwCount
	/// entries of LetterList.
	/// </summary>
	public void LoadLetter(revPck_LoadLetter pck)
	{
		foreach (MailItem current in this.listMail)
		{
			UnityEngine.Object.DestroyImmediate(current.gameObject);
		}
		foreach (MailItem current2 in this.listMessage)
		{
			UnityEngine.Object.DestroyImmediate(current2.gameObject);
		}
		this.listMail.Clear();
		this.listMessage.Clear();
		for (int i = 0; i < pck.dwCount; i++)
		{
			MailItem mailItem = (MailItem)UnityEngine.Object.Instantiate(this.baseMailItem);
			mailItem.transform.parent = this.gridMail.transform;
			mailItem.Set(pck.LetterList[i]);
			if (pck.LetterList[i].byNotice == 1)
			{
				this.listMessage.Add(mailItem);
			}
			else
			{
				this.listMail.Add(mailItem);
			}
		}
	}
	/// <summary>
	/// If the id is in the mail list it is handled at once. Otherwise the parameterless overload is
	/// called by name after one second, and the message list is only searched on that delayed call.
	/// </summary>
	public void DeleteLetter(int mailid)
	{
		this.deleteMailID = mailid;
		for (int i = 0; i < this.listMail.Count; i++)
		{
			if (this.listMail[i].letter.dwID == this.deleteMailID)
			{
				this.DeleteLetter();
				return;
			}
		}
		base.Invoke("DeleteLetter", 1f);
	}
	private void DeleteLetter()
	{
		for (int i = 0; i < this.listMail.Count; i++)
		{
			if (this.listMail[i].letter.dwID == this.deleteMailID)
			{
				// Counts non-zero item slots. For example, with 3 attachments and 1 empty
				// inventory slot, the dialog reports a shortfall of 2 and the letter is kept.
				int num = 0;
				if (this.listMail[i].letter.dwItem1 != 0)
				{
					num++;
				}
				if (this.listMail[i].letter.dwItem2 != 0)
				{
					num++;
				}
				if (this.listMail[i].letter.dwItem3 != 0)
				{
					num++;
				}
				if (EntityMgr.Instance.playerInventory.GetEmptySlotCount() < num)
				{
					string msg = string.Format(StringDefine.Get(1119), num - EntityMgr.Instance.playerInventory.GetEmptySlotCount());
					UIManager.Inst.ngMessageBox.Open(StringDefine.Get(3500), msg, NGMessageBox.eMessageBoxType.okeycancel, NGMail.OnShopConfirm);
					return;
				}
				UnityEngine.Object.DestroyImmediate(this.listMail[i].gameObject);
				this.listMail.RemoveAt(i);
				this.sizeMail.height = this.listMail.Count * (int)this.gridMail.cellHeight;
				this.gridMail.Reposition();
				this.scrollView.SetDragAmount(0f, 0f, false);
				List<int> list = new List<int>();
				list.Add(this.deleteMailID);
				Managers.Packet.sendDeleteLetter(list);
				return;
			}
		}
		for (int j = 0; j < this.listMessage.Count; j++)
		{
			if (this.listMessage[j].letter.dwID == this.deleteMailID)
			{
				UnityEngine.Object.DestroyImmediate(this.listMessage[j].gameObject);
				this.listMessage.RemoveAt(j);
				// Only messages skip the inventory check, because they are deleted without being
				// received.
				this.sizeMail.height = this.listMessage.Count * (int)this.gridMail.cellHeight;
				this.gridMail.Reposition();
				this.scrollView.SetDragAmount(0f, 0f, false);
				List<int> list2 = new List<int>();
				list2.Add(this.deleteMailID);
				Managers.Packet.sendDeleteLetter(list2);
				return;
			}
		}
	}
	/// <summary>
	/// Any tab value other than 1, including 0 before a tab was chosen, leads to deleting all
	/// messages.
	/// </summary>
	public void OnAllReceive()
	{
		if (this.nTab == 1)
		{
			this.ReceiveAllMail();
		}
		else
		{
			this.DeleteAllMessage();
		}
	}
	/// <summary>
	/// All or nothing: attachments from all mail are totalled against free slots, and nothing is
	/// removed unless they all fit.
	/// </summary>
	private void ReceiveAllMail()
	{
		int num = 0;
		foreach (MailItem current in this.listMail)
		{
			if (current.letter.dwItem1 != 0)
			{
				num++;
			}
			if (current.letter.dwItem2 != 0)
			{
				num++;
			}
			if (current.letter.dwItem3 != 0)
			{
				num++;
			}
		}
		if (EntityMgr.Instance.playerInventory.GetEmptySlotCount() < num)
		{
			string msg = string.Format(StringDefine.Get(1119), num - EntityMgr.Instance.playerInventory.GetEmptySlotCount());
			UIManager.Inst.ngMessageBox.Open(StringDefine.Get(3500), msg, NGMessageBox.eMessageBoxType.okeycancel, NGMail.OnShopConfirm);
		}
		else
		{
			List<int> list = new List<int>();
			for (int i = 0; i < this.listMail.Count; i++)
			{
				list.Add(this.listMail[i].letter.dwID);
				UnityEngine.Object.DestroyImmediate(this.listMail[i].gameObject);
			}
			this.listMail.Clear();
			Managers.Packet.sendDeleteLetter(list);
		}
	}
	private void DeleteAllMessage()
	{
		List<int> list = new List<int>();
		for (int i = 0; i < this.listMessage.Count; i++)
		{
			list.Add(this.listMessage[i].letter.dwID);
			UnityEngine.Object.DestroyImmediate(this.listMessage[i].gameObject);
		}
		this.listMessage.Clear();
		Managers.Packet.sendDeleteLetter(list);
	}
	/// <summary>
	/// Opens the shop only when the dialog returns okey; any other result does nothing.
	/// </summary>
	private static void OnShopConfirm(NGMessageBox.eMessageBoxType param)
	{
		if (param == NGMessageBox.eMessageBoxType.okey)
		{
			UIManager.Inst.LoadShopPopup(true);
		}
	}
}
