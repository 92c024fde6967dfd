/*
 * Takes a label slot from the send-button panel on Start, moves it to the character's local
 * position on request, and releases it when destroyed.
 */
using UnityEngine;

// 초대된 딸 모델에 붙어 이름표와 선택 버튼(NGSendButton)을 캐릭터 위치에 맞춘다.
public class InvitePlayer : MonoBehaviour
{
	[HideInInspector]
	public EntityMyself entity;

	int nLabelIndex = -1;

	void Start()
	{
		nLabelIndex = UIManager.Inst.ngSendButton.GetLabel(entity);
	}

	public void updatelabel()
	{
		UIManager.Inst.ngSendButton.ChangePosition(nLabelIndex, entity.entityGO.transform.localPosition);
	}

	public void updatePosition()
	{
		UIManager.Inst.ngSendButton.SetData(entity);
	}

	void OnDestroy()
	{
		if (UIManager.Inst != null && UIManager.Inst.ngSendButton != null)
			UIManager.Inst.ngSendButton.ReleaseLabel(nLabelIndex);
	}
}
