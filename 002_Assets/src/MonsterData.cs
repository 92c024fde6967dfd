using UnityEngine;

// KO15 몬스터 프로퍼티: 모델 이름으로 몬스터 표(NPCMOB)의 몸 크기를 찾아 충돌 반경, 공격 거리, 속도, 키를 정한다.
public class MonsterData
{
	const float RADIUS = 0.4f;
	const float ATT_OFFSET = 0.3f;
	const float RUN_SPEED = 5.0f;
	const float HEIGHT = 2.0f;
	const float HIT_HEIGHT = 1.0f;

	public static void GetEntityProperty(string szModelName, out float fRadius, out float fAttOffset, out float fRunSpeed, out float fHeight)
	{
		float fBodySize = 1.0f;
		foreach (GameTableStruct.NPCMOB_TABLE tbl in Managers.table.m_tbl_NpcMob.Values)
		{
			if (tbl.szModelName == szModelName)
			{
				if (tbl.bBodyType > 0)
					fBodySize = tbl.bBodyType / 100.0f;
				break;
			}
		}

		fRadius = RADIUS * fBodySize;
		fAttOffset = ATT_OFFSET * fBodySize;
		fRunSpeed = RUN_SPEED;
		fHeight = HEIGHT * fBodySize;
	}

	// 피격 FX 위치: 몸 앞쪽(반경만큼) 가슴 높이
	public static Vector3 GetDamageOffset(float fRadius)
	{
		return new Vector3(0.0f, HIT_HEIGHT, fRadius);
	}

	public static Vector3 GetMissileDamageOffset(float fRadius)
	{
		return new Vector3(0.0f, HIT_HEIGHT, fRadius * 0.5f);
	}

	// 바닥 셀 속성별 발자국 FX (0: 없음)
	public static string GetFootStepFXNameByProperty(int nCellProperty)
	{
		switch (nCellProperty)
		{
			case 1: return "FX_FootStep_Dust";
			case 2: return "FX_FootStep_Grass";
			case 3: return "FX_FootStep_Water";
			case 4: return "FX_FootStep_Snow";
		}
		return null;
	}
}
