using System;
using UnityEngine;

namespace GameTableStruct
{
	/// <summary>
	/// 변신 테이블.
	/// </summary>
	[Serializable]
	public class DESIGNCHANGE_TABLE
	{
		/// <summary>
		/// ID
		/// </summary>
		public UInt32	dwID;
		/// <summary>
		/// ItemGroup
		/// </summary>
		public byte		bItemGroup;
		/// <summary>
		/// ItemRate
		/// </summary>
		public byte		bItemRate;
		/// <summary>
		/// IconNumber
		/// </summary>
		public UInt32	dwIconNumber;
		/// <summary>
		/// ModelName
		/// </summary>
		public string	szMDName;
	}

	/// <summary>
	/// 튜토리얼 대화
	/// </summary>
	[Serializable]
	public class TUTORIAL_DIALOG_TABLE
	{
		/// <summary>
		/// Index
		/// </summary>
		public UInt32	dwID;
		/// <summary>
		/// 스트링 문자열 : SpeechBalloon, Answer, Animation, InstantDialog, SoundPlay, ItemAdd
		/// </summary>
		public string	szType;
		/// <summary>
		/// 타입에 맞는 문자열
		/// </summary>
		public string	szDataType;
		/// <summary>
		/// wID (Monster 또는 NPC)
		/// </summary>
		public UInt16	wID;
		/// <summary>
		/// 화면에 출력될 문자열
		/// </summary>
		public string	szText;
		/// <summary>
		/// 출력할 시간
		/// </summary>
		public float	fDelay;
		/// <summary>
		/// bType = Answer 일때 Answer (##으로 구분)
		/// </summary>
		public string	listAnswer;
		/// <summary>
		/// bType = Answer 일때 Answer을 누르면 상대 스크립트 DialogID (##으로 구분)
		/// </summary>
		public string	funcAnswer;
		/// <summary>
		/// 등장인물의 에니메이션
		/// </summary>
		public string	szAnimation;
		/// <summary>
		/// 등장인물이 하는 음성
		/// </summary>
		public string	szSound;
	}

	/// <summary>
	/// Looked up by family rank in TableHelper.GetSceneName(int). szScene replaces the default of
	/// "MyHouse_0" plus the rank.
	/// </summary>
	[Serializable]
	public class HOUSECAMERA_TABLE
	{
		/// <summary>
		/// ID : 집번호
		/// </summary>
		public ushort			nID;
		/// <summary>
		/// 카메라 거리
		/// </summary>
		public float			fDistance;
		/// <summary>
		/// 카메라 각도
		/// </summary>
		public float			fAngle;
		/// <summary>
		/// 해당 집의 이름
		/// </summary>
		public string			szScene;
	}

	/// <summary>
	/// TableHelper finds rows by a case-insensitive substring of szTextureName, taking the first
	/// match. bUpDown 1 maps to the upper half at v 0.5, and any other value maps to the lower
	/// half. wCardX is divided by 1024 to give the card's horizontal start.
	/// </summary>
	[Serializable]
	public class SPLIT_ATLAS_TABLE
	{
		/// <summary>
		/// ID : 집번호 천의 자리 (ex 1010 = 1번 집의 텍스처 10번 )
		/// </summary>
		public UInt32			dwID;
		/// <summary>
		/// 텍스쳐 이름
		/// </summary>
		public string			szTextureName;
		/// <summary>
		/// 아틀라스 이름
		/// </summary>
		public string			szAtlasName;
		/// <summary>
		/// 위 또는 아래 : 1 = 위쪽 , 2 = 아래쪽
		/// </summary>
		public byte				bUpDown;
		/// <summary>
		/// 카드번호 : 1 ~ 3
		/// </summary>
		public ushort			wCardX;
	}
}
