// 방에 초대된 딸의 모습 (얼굴, 몸, 옷, 능력치, 반복 동작)
public class InviteDaughterFeature
{
	/// <summary>
	/// Plain record for one invited daughter; each bylen field comes right before the string it
	/// measures, strAccount and strName.
	/// </summary>
	public byte byInviteNum;
	public byte bylenAccount;
	public string strAccount;
	public byte bylenName;
	public string strName;
	public byte byHairType;
	public byte byHairColor;
	public byte byEyeColor;
	public byte bySkinColor;
	public byte byTatoo;
	public int dwHeight;
	public int dwWeight;
	public int dwBreast;
	public int dwWaist;
	public int dwHip;
	public int dress;
	public int underwear;
	public int cap;
	public int glasses;
	/// <summary>
	/// Four ability values; nothing in the class bounds them.
	/// </summary>
	public int nWarrior;
	public int nMagic;
	public int nSocial;
	public int nHousework;
	public int nCustomEyeShadow;
	public int nCustomEyelashes;
	public int nCustomBrush;
	public int nCustomLib;
	public int nFaceType;
	/// <summary>
	/// Five repeat-animation values, one per field, kept as separate bytes rather than an array.
	/// </summary>
	public byte byAniRepeat1;
	public byte byAniRepeat2;
	public byte byAniRepeat3;
	public byte byAniRepeat4;
	public byte byAniRepeat5;
}
