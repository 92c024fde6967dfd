/*
 * Spawns effect prefabs from Resources for a click point, a move destination and a selected
 * target, keeping at most one of each. Every create call first destroys the previous instance
 * through Remove, which also clears the field.
 */
using UnityEngine;

// 내 캐릭터의 클릭/이동/타겟 표시 FX: 누른 자리의 클릭 FX, 목적지 표시, 고른 NPC 표시
public class MouseRClickFx : MonoBehaviour
{
	public Vector3 ClickFxoffset;
	public Vector3 MoveFxoffset;

	GameObject clickFX;
	GameObject moveFX;
	GameObject targetFX;

	const string CLICK_FX = "Data/FX/Common/FX_Click";
	const string MOVE_FX = "Data/FX/Common/FX_Move";
	const string TARGET_FX = "Data/FX/Common/FX_Target";

	public void CreateMoveFX(Vector3 pos)
	{
		DestoryClickFX();
		DestoryMoveFX();
		clickFX = Spawn(CLICK_FX, pos + ClickFxoffset);
		moveFX = Spawn(MOVE_FX, pos + MoveFxoffset);
	}

	public void CreateTargetFX(Transform target)
	{
		DestroyTargetFX();
		targetFX = Spawn(TARGET_FX, target.position);
		// Parented to the target so the marker moves with it; a null target throws on the line
		// above.
		targetFX.transform.parent = target;
	}

	public void DestoryClickFX() { Remove(ref clickFX); }
	public void DestoryMoveFX() { Remove(ref moveFX); }
	public void DestroyTargetFX() { Remove(ref targetFX); }

	static GameObject Spawn(string path, Vector3 pos)
	{
		GameObject go = Instantiate(Resources.Load(path, typeof(GameObject))) as GameObject;
		go.transform.position = pos;
		return go;
	}

	static void Remove(ref GameObject go)
	{
		if (go != null)
			Destroy(go);
		go = null;
	}
}
