/*
 * Keeps a grid of rows for friends who can still be asked for pet help. ActiveHelpList adds a row
 * for each app friend not yet asked and removes rows for friends who have been. HelpRequestResult
 * records a newly asked account, so its row is removed on the next activation.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGPetHelpList : MonoBehaviour
{
	public UIGrid uiGrid;
	public GameObject ItemHelp;
	public UIEventListener listenerClose;

	private List<PetHelpRequest> listPetHelpRequest = new List<PetHelpRequest>();
	private List<GameObject> listHelpGO;

	private void Awake()
	{
		if (listenerClose)
			listenerClose.onClick = funcClose;
	}

	public void SetHelpList(List<PetHelpRequest> listPetHelp)
	{
		// The given list itself is stored, not a copy; null makes every friend count as not yet
		// helped.
		listPetHelpRequest = listPetHelp;
	}

	public void ActiveHelpList()
	{
		if (uiGrid == null)
			return;

		gameObject.SetActive (true);

		var dic = Managers.FriendsData.dicAppFriendData.Values.GetEnumerator();
		while (dic.MoveNext()) 
		{
			var fd = dic.Current;
			if (fd != null)
			{
				// Rows are found by family name, so rows from earlier activations are reused
				// rather than duplicated.
				Transform t = uiGrid.gameObject.transform.FindChild(fd.familyName);
				if (t != null)
				{
					if (IsHelped(fd.szUserID))
						NGUITools.Destroy(t.gameObject);
				}
				else
				{
					if (IsHelped(fd.szUserID))
						continue;
					
					GameObject go = NGUITools.AddChild(uiGrid.gameObject, ItemHelp);
					if (go)
					{
						go.name = fd.familyName;
						NGPetHelpItem item = go.GetComponent<NGPetHelpItem>();
						if (item != null)
							item.SetData(fd);
						
						go.SetActive(true);
					}
				}

			}
		}

		// Repositioning after the adds and destroys closes the gaps in the grid.
		uiGrid.Reposition();
	}

	private bool IsHelped(string szAccount)
	{
		if (listPetHelpRequest == null)
			return false;

		// Account IDs are compared case-insensitively.
		szAccount = szAccount.ToLower();
		for (int i = 0; i < listPetHelpRequest.Count; i++)
		{
			if (listPetHelpRequest[i].szAccountID.ToLower() == szAccount)
				return true;
		}

		return false;
	}

	public void HelpRequestResult(string szAccount)
	{
		PetHelpRequest ri = new PetHelpRequest();
		ri.byLen =(byte)Managers.StrLength(szAccount);
		ri.szAccountID = szAccount;
		listPetHelpRequest.Add(ri);
	}

	public void funcClose(GameObject go)
	{
		// Closing only hides the list; its rows stay for the next activation.
		gameObject.SetActive (false);
	}
}
