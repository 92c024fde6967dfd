/*
 * Zone row; the dictionary key comes from the first cell, and fields such as zoneid are filled by
 * header name.
 */
using System;

namespace GameTableStruct
{
	// 존 (씬)
	[Serializable]
	public class ZONE_TABLE
	{
		public ushort	zoneid;
		public ushort	wLevelID;
		public byte	byZoneType;
		public string	szSceneFile;
		public string	szBGM;
		public string	szMapMini;
		public string	szLoadingImage;
	}
}
