/*
 * Runs the step between session login and character selection. LoginGameserver asks the session
 * server to log into the server picked in the server list. parserLoginGameserver takes the
 * returned address and port, stores them on Managers.Packet and opens the character channel.
 * sendCharacterVersion, passed as the connect callback, then sends the account ID and game version
 * from SessionLogin's static fields.
 */
using UnityEngine;
using System;


#region 주석
/// <summary>
/// ServerSelect 설명
/// </summary>
#endregion
public class ServerSelect : MonoBehaviour
{
	// data region /////////////////////////////////////////////////////////////////////////////

	public static void LoginGameserver()
	{
		sendPck_SessionLoginGameserver sendPck = new sendPck_SessionLoginGameserver();
		sendPck._idx = 0;
		// Managers.nServerSelect is rewritten by UIServer.SubDraw on every draw, so this is the
		// server last toggled in the list.
		sendPck._subidx = (short)Managers.nServerSelect;
		sendPck._premium = 0;

		Managers.Packet.sendSessionLoginGameserver(sendPck);
	}

	public void parserLoginGameserver(byte seridx, string ip, int port)
	{
		Managers.Packet.szIP_SS = ip;
		Managers.Packet.nPort_SS = port;

		Managers.Packet.ServerConnect(ip, port, (int)ChannelType.CharacterSvrChannel, sendCharacterVersion);
	}

	public void sendCharacterVersion()
	{
		sendPck_CharacterVersion sendPck = new sendPck_CharacterVersion();
		sendPck._accountidLength = Convert.ToByte(SessionLogin.ID.Length);
		sendPck._accountid = SessionLogin.ID;
		sendPck._ver = SessionLogin.gamever;

		Managers.Packet.sendCharacterVersion(sendPck);
	}
}
