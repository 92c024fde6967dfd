/*
 * Shows a closable popup that lists friends, with one clone of pesterItemObj per entry laid out in
 * a UIGrid. Start sets the title and the close handler. SetPesterGrid can be called at any time
 * and replaces the previous clones with new ones built from the given list.
 */
using UnityEngine;
using System.Collections.Generic;
/*---------------------------------------------------------------------------------------*/
public class PanelPester : MonoBehaviour
{
	public UILabel					labelTitle;
	public UIEventListener			listenerClose;
	public GameObject				pesterItemObj;
	public UIGrid                   gridPester;
	public List<FriendData>			listFriendData;
/*---------------------------------------------------------------------------------------*/		
	void Start ()
	{
		InitPester();
	}
/*---------------------------------------------------------------------------------------*/
	void InitPester()
	{
		labelTitle.text = StringDefine.Get(15009);
		listenerClose.onClick = OnClickClose;
	}
/*---------------------------------------------------------------------------------------*/
	void OnClickClose(GameObject o)
	{
        // Closing only deactivates the panel, so the items and the list remain until the next
        // SetPesterGrid.
        gameObject.SetActive(false);
	}
/*---------------------------------------------------------------------------------------*/
    public void SetPesterGrid(List<FriendData> fd)
    {
        listFriendData = fd;
        // The loop walks backward because children are detached while it iterates. Detaching first
        // keeps the dying objects out of Reposition, since Destroy takes effect only at the end of
        // the frame. The template is skipped so it can be cloned again.
        for (int i = gridPester.transform.childCount - 1; i >= 0; i--)
        {
            Transform child = gridPester.transform.GetChild(i);
            if (child.gameObject == pesterItemObj)
                continue;
            child.parent = null;
            Destroy(child.gameObject);
        }
        for (int i = 0; i < listFriendData.Count; i++)
        {
            FriendData listFrinedData = listFriendData[i];

            GameObject obj = Instantiate(pesterItemObj) as GameObject;
            obj.transform.parent = gridPester.transform;
            
            PesterItem pesterData = obj.GetComponent<PesterItem>();
            // Each clone is filled from its own list entry, and Reposition then lays out all new
            // children at once.
            pesterData.SetData(listFrinedData);
        }
        gridPester.Reposition();
    }
}
