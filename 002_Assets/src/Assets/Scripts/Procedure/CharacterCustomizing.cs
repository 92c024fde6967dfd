using UnityEngine;

// 외형 변경 상태 (PMO_Start 씬): 지금 외형을 받아 두고 딸의 모델로 꾸미기 창(NGCharCustom)을 연다
public class CharacterCustomizing : MonoBehaviour
{
	public CharData charData;
	public int nHeight;
	public CharacterScale.SCALE_STATE eScaleState;
	public int nBreastType;

	public void SetCharacterData(CharData data, int nHeight, CharacterScale.SCALE_STATE eScaleState, int nBreastType)
	{
		charData = data;
		this.nHeight = nHeight;
		this.eScaleState = eScaleState;
		this.nBreastType = nBreastType;
		UIManager.Inst.ngCustomizing.SetCharacterGenerator(EntityMgr.Instance.GetEntityMySelf().gen);
	}
}
