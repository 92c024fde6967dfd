/*
 * An account and a counted list of album entries, each an ending id and a daughter name.
 */
using System.Collections.Generic;

// 앨범: 엔딩을 본 딸들
public class revPck_EndingReadAlbum
{
	public byte byAccountLen;
	public string szAccount;
	public byte albumCount;
	public List<AlbumInfo> albumList = new List<AlbumInfo>();

	public class AlbumInfo
	{
		public int endingId;
		public byte byNameLen;
		public string daughterName;
	}
}
