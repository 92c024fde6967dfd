using UnityEngine;

// 캐릭터 모델을 다시 만들 때 쓰는 겉모습 정보
public class CharData
{
	public string szName;
	public Vector3 vPos;
	public string szBody;
	public string szFace;
	public string szHair;
	public byte bySkinClr;
	public byte byRimClr;
	public byte byEyeClr;
	public byte byHairClr;
	public byte byTatoo;
	public int nCustomEyeShadow;
	public int nCustomEyelashes;
	public int nCustomBrush;
	public int nCustomLib;
	public int nCustomFace;
}
