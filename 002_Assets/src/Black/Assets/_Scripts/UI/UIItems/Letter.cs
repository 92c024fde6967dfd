/*
 * Plain data holder for one letter; each length field comes before its string, followed by money,
 * ruby, tiara, social and three item values.
 */
using System;

public class Letter
{
	public int dwID;
	public short wType;
	public byte byNotice;
	public byte bySenderAccountLen;
	public string strSenderAccount;
	public byte bySenderNameLen;
	public string strSenderName;
	public short wMsgLen;
	public string strMsg;
	public int dwMoney;
	public int dwRuby;
	public int dwTiara;
	public int dwSocial;
	public int dwItem1;
	public int dwItem2;
	public int dwItem3;
	public int dwExpireTime;
}
