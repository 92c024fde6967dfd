/*
 * Shows a notice for a condition table ID: 60002 and 60003 use string 5007, and 60004 through
 * 60014 use string 5008. Any other ID leaves the message empty, so nothing is shown; nothing is
 * shown either when the label is missing. EndNotice hides the notice.
 */
using UnityEngine;

public class NGScheduleNotice : MonoBehaviour
{
	public UILabel uiLabelNotice;

	public void SetNotice(int tableID)
	{

		string msg = string.Empty;

		switch(tableID)
		{
		case 60002:		// SICK
			msg = StringDefine.Get(5007);
			break;

		case 60003:		// FEVER
			msg = StringDefine.Get(5007);
			break;

		case 60004:		// STRESS
			msg = StringDefine.Get(5008);
			break;

		case 60005:		// DESPERATE
			msg = StringDefine.Get(5008);
			break;

		case 60006:		// ANGRY
			msg = StringDefine.Get(5008);
			break;

		case 60007:		// DIZZY
			msg = StringDefine.Get(5008);
			break;

		case 60008:		// BEATER
			msg = StringDefine.Get(5008);
			break;

		case 60009:		// EXHAUSTION
			msg = StringDefine.Get(5008);
			break;

		case 60010:		// INSUFFICIENCY
			msg = StringDefine.Get(5008);
			break;
	
		case 60011:		// CLUMSY
			msg = StringDefine.Get(5008);
			break;
		
		case 60012:		// AWKWARDNESS
			msg = StringDefine.Get(5008);
			break;
		
		case 60013:		// HOT
			msg = StringDefine.Get(5008);
			break;

		case 60014:		// COLD
			msg = StringDefine.Get(5008);
			break;
		}

		if(msg != string.Empty)
		{
			if(uiLabelNotice != null)
			{
				uiLabelNotice.text = msg;
				this.gameObject.SetActive(true);
			}
		}
	}

	public void EndNotice()
	{
		this.gameObject.SetActive(false);
	}
}
