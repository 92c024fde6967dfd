/*
 * Grows the breast bones from the previous type's scale to the new one over 1.5 seconds. It then
 * stores the new type, calls SetEntityHeight and removes itself.
 */
using UnityEngine;

// 가슴 성장 아이템 연출: 가슴 뼈 크기를 이전 단계에서 새 단계로 천천히 키우고, 끝나면 동작 클립에도 반영한다.
public class EntityBrestUp : MonoBehaviour
{
	const float GROW_TIME = 1.5f;
	static readonly string[] BREAST_BONES = { "Bip01 L Breast", "Bip01 R Breast" };

	EntityMyself owner;
	float fFrom, fTo, fTime;
	int nBrest;

	public void Init(EntityMyself owner, int nPreBrest, int nBrest)
	{
		this.owner = owner;
		this.nBrest = nBrest;
		fFrom = CharacterScale.GetBreastScale(nPreBrest);
		fTo = CharacterScale.GetBreastScale(nBrest);
		fTime = 0.0f;
	}

	void Update()
	{
		// Removes itself if the owner or its character model is gone.
		if (owner == null || owner.gen == null || owner.gen.character == null)
		{
			Destroy(this);
			return;
		}

		fTime += Time.deltaTime;
		// At 0.75 s, going from 1.0 to 1.2 gives 1.1.
		float s = Mathf.Lerp(fFrom, fTo, Mathf.Clamp01(fTime / GROW_TIME));
		foreach (string bone in BREAST_BONES)
		{
			Transform tm = owner.gen.character.FindTransform(bone);
			if (tm != null)
				tm.localScale = new Vector3(s, s, s);
		}

		if (fTime >= GROW_TIME)
		{
			owner.nBreastType = nBrest;
			EntityMgr.Instance.SetEntityHeight(owner);
			Destroy(this);
		}
	}
}
