/*
 * Draws the server list as a column of toggle buttons inside a GUI window and keeps one selected
 * index. SubDraw asks each ServerSel to draw itself with that index by ref and then publishes the
 * index to Managers.nServerSelect, which ServerSelect.LoginGameserver sends.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIServer : UIWindow
{
   private int nServerSelect = 0;

    public List<ServerSel> serverSel = new List<ServerSel>();

    public class ServerSel
    {
        public int serverIdx;
        public string serverName;
        public bool bSelect;

        public ServerSel(int serverIdx, bool bSelect, string serverName)
        {
            this.serverName = serverName;
            this.serverIdx = serverIdx;
            this.bSelect = bSelect;
        }

        /// <summary>
        /// The toggle shows as on when this entry's index matches the shared selection; clicking it
        /// makes this entry the selection. An entry whose index no longer matches clears its own
        /// flag, so after a full pass only the selected entries keep bSelect.
        /// </summary>
        public void Draw(Rect rc, ref int nServerSelect)
        {
            if (GUI.Toggle(rc, nServerSelect == serverIdx, serverName, GUI.skin.button))
            {
                bSelect = true;
                nServerSelect = serverIdx;
            }

            if (nServerSelect != serverIdx)
                bSelect = false;
        }
    }

    public UIServer(int id)
        : base()
    {
        this.active = false;
        this.fade = Fade.None;
        this.id = id;
        this.oriRc = new Rect(1060, 0, 220, 240);
        this.anchor = WindowAnchor.LowerLeft;

        Rerect();
    }

    public override void Rerect()
    {
        base.Rerect();
    }

    public override void SubDraw(int id)
    {
        GUI.skin.font = UICommon.fontBig;

        Rect rc = new Rect(20, 20, 180, 50);
        // Rows are stacked by their height starting at y 20, so the first server is at 20, the
        // second at 70 and the third at 120. An entry already selected is tinted gray, and the
        // previous colour is restored.
        foreach (ServerSel sel in serverSel)
        {
            if (sel.bSelect == true)
            {
                Color oldColor = GUI.color;
                GUI.color = Color.gray;
                sel.Draw(rc, ref nServerSelect);
                GUI.color = oldColor;
            }
            else
            {
                sel.Draw(rc, ref nServerSelect);
            }
            
            rc.y += rc.height;
        }
        // Written on every draw, so the global value always follows the last click, even before
        // the login button is pressed.
        Managers.nServerSelect = nServerSelect;
    }
}
