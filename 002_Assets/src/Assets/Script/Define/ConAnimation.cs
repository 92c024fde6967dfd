/*
 * Rotates the owning character about the vertical axis and eases the main camera's field of view
 * toward the level in nZoom. Update must run every frame for the zoom to move, and OnGUI turns
 * horizontal drags into rotation only while the photo menu is open.
 */
using UnityEngine;

// 방/집에서 주인공 캐릭터 회전과 카메라 줌(0~2단계)
public class ConAnimation
{
	public static int nZoom = 0;

	static readonly float[] zoomRate = { 1f, 0.75f, 0.5f };	// 처음 시야각에 곱한다
	const float ZOOM_SPEED = 5f;
	float fDragX;
	Camera zoomCamera;
	float fBaseFOV;

	EntityMyself GetOwner()
	{
		if (Managers.FriendRoomData.bIsFrienRoom)
			return Managers.FriendRoomData.friendMyself;
		return EntityMgr.Instance.GetEntityMySelf();
	}

	public void CharacterRotate(float fAngle)
	{
		EntityMyself owner = GetOwner();
		if (owner != null && owner.entityGO != null)
			owner.entityGO.transform.Rotate(0f, fAngle, 0f);
	}

	// 줌 단계의 시야각으로 카메라를 옮긴다
	public void Update()
	{
		if (Camera.main == null)
			return;
		// A new main camera has its own field of view read again, so the zoom rates apply to that
		// camera's starting value.
		if (zoomCamera != Camera.main)
		{
			zoomCamera = Camera.main;
			fBaseFOV = zoomCamera.fieldOfView;
		}
		// Out-of-range levels are clamped, e.g. nZoom 5 uses index 2.
		float fov = fBaseFOV * zoomRate[Mathf.Clamp(nZoom, 0, zoomRate.Length - 1)];
		Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, fov, Mathf.Clamp01(Time.deltaTime * ZOOM_SPEED));
	}

	// 사진 메뉴(NGEmotion)가 열린 동안 화면을 끌면 캐릭터를 돌린다
	public void OnGUI(GUISkin skin)
	{
		Event e = Event.current;
		if (UIManager.Inst.ngEmotion == null || !UIManager.Inst.ngEmotion.gameObject.activeSelf)
			return;
		if (e.type == EventType.MouseDown)
			fDragX = e.mousePosition.x;
		else if (e.type == EventType.MouseDrag)
		{
			CharacterRotate((fDragX - e.mousePosition.x) * 0.5f);
			fDragX = e.mousePosition.x;
		}
	}
}
