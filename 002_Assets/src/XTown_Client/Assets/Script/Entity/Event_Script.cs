using UnityEngine;

// 엔티티 모델에 붙는 애니메이션 이벤트 수신기 (피격 연출, 불꽃 FX)
public class Event_Script : MonoBehaviour
{
	public Entity OwnerEntity;
	public bool bFireFX = true;

	GameObject dmgFX;

	// 공격 애니메이션이 대상에 닿는 시점: 소유 엔티티의 피격 연출
	public void PlayTagetDmg(string szFX)
	{
		if (OwnerEntity == null)
			return;
		OwnerEntity.ActionChange("Damage");
		if (szFX == string.Empty || !bFireFX)
			return;
		GameObject prefab = Resources.Load("Data/FX/" + szFX, typeof(GameObject)) as GameObject;
		if (prefab == null)
			return;
		if (dmgFX != null)
			Destroy(dmgFX);
		dmgFX = Instantiate(prefab) as GameObject;
		dmgFX.transform.position = transform.position;
	}

	public void Dispose()
	{
		if (dmgFX != null)
			Destroy(dmgFX);
		dmgFX = null;
		OwnerEntity = null;
	}
}
