using UnityEngine;

// 캐릭터 생성 상태: 이름을 아직 정하지 않았으면 아빠 유형(NGPrefer -> NGCreate 이름, 생일)부터, 정했으면 소망(NGHope)을 고른다
public class GameCreate : MonoBehaviour
{
	void Start()
	{
		if (UIManager.Inst.ngCreate.GetNewChildName() == string.Empty)
		{
			UIManager.Inst.ngPrefer.gameObject.SetActive(true);
			UIManager.Inst.ngPrefer.Init();
		}
		else
		{
			UIManager.Inst.ngHope.Show(true);
			UIManager.Inst.ngHope.ItemSetting();
		}
	}
}
