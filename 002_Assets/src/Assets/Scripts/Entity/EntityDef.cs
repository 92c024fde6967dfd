using UnityEngine;

public class EntityDef
{
}

public class NPC_DATA
{
	private int dwNPCID;
    private int dwTableID;
    private int nHP;
    private int nMP;
    private int nHPMax;
    private int nMPMax;
    private short sZone;
    private byte byWalkType;
    private float fPX;
    private float fPZ;
    private float fPY;
    private float fSpeed;
    private byte byLevel;
    private string strName;
}

/// <summary>
/// Appearance and speeds of another player. The colours are UnityEngine.Color with components from
/// 0 to 1.
/// </summary>
public class PLAYER_DATA
{
	public int dwSID;													//SID
	public Vector3 Pos;                //플레이어의 포지션.

	public string Name;                //플레이어의 이름.

	public int nBodyIdx;               //몸통의 인덱스.
	public int nFaceIdx;               //얼굴의 인덱스.
	public int nHairIdx;               //헤어의 인덱스.

	public Color mainColor;            //색상중 메인 색상.
	public Color rimColor;             //림컬라.
	public Color eyeColor;             //눈동자 색상.
	public Color hairColor;            //머리색.

    public float fWalkSpeed;
    public float fRunSpeed;
}


/// <summary>
/// Same appearance data for the local player plus zone and stats. The stats are 16-bit, so each
/// tops out at 32767.
/// </summary>
public class MYSELF_DATA
{
    public int dwSID;			
    public short sZone;   //Zone
	public Vector3 Pos;   //플레이어의 포지션.

	public string Name; //플레이어의 이름.

	public int nBodyIdx;  //몸통의 인덱스.
	public int nFaceIdx;  //얼굴의 인덱스.
	public int nHairIdx; //헤어의 인덱스.
	
	public Color mainColor; //색상중 메인 색상.
	public Color rimColor;  //림컬라.
	public Color eyeColor; //눈동자 색상.
	public Color hairColor; //머리색.
    public float fWalkSpeed;
    public float fRunSpeed;

    public short sHPMax;
    public short sMPMax;
    public short sMinAttack;
    public short sMaxAttack;
    public short sMinMagicAttack;
    public short sMaxMagicAttack;
    public short sDefense;
    public short sMagicDefense;
    public short sHitValue;
    public short sAvoidanceValue;
}
