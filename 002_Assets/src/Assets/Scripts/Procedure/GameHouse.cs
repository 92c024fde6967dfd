/*
 * Runs the house state. It keeps a static handle to the live instance and takes NGUI's generic
 * click events while it exists. A click walks the player's character to the ground hit by the ray,
 * unless the hit object sits under a UIPanel. The follow camera is built lazily in LateUpdate once
 * both the player entity and a main camera exist, and it is pointed back to Camera.main whenever
 * its camera has been destroyed.
 */
using UnityEngine;

// 집(저택) 상태: 집 카메라, 누른 곳으로 걷기, 캐릭터 회전, 초대한 캐릭터 선택
public class GameHouse : MonoBehaviour
{
	static GameHouse instance;
	public static GameHouse Inst { get { return instance; } }

	public ConAnimation conAnimation;
	CameraController houseCamera;
	EntityMyself selectEntity;

	void Awake()
	{
		instance = this;
		conAnimation = new ConAnimation();
	}

	void Start()
	{
		UICamera.genericEventHandler = gameObject;
	}

	void OnDestroy()
	{
		// Clear the static handle and the event handler only while they still point here, so a
		// newer instance's registration is not wiped.
		if (instance == this)
			instance = null;
		if (UICamera.genericEventHandler == gameObject)
			UICamera.genericEventHandler = null;
	}

	// 집 안팎의 땅을 누르면 (UI 가 아니면) 그곳으로 걸어간다: 문(House_TriggerBox)을 지나면 카메라가 바뀐다.
	void OnClick()
	{
		EntityMyself myself = EntityMgr.Instance.GetEntityMySelf();
		RaycastHit hit;
		if (myself != null && myself.MySelfState == EntityMyself.ControllerState.none && Camera.main != null
			&& Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit) && NGUITools.FindInParents<UIPanel>(hit.collider.gameObject) == null)
			myself.MoveToPos(hit.point);
	}

	void LateUpdate()
	{
		if (houseCamera != null && houseCamera.camera == null)	// 방의 카메라는 집 씬이 열리면 사라진다
			houseCamera.camera = Camera.main;
		if (houseCamera == null)
		{
			EntityMyself myself = EntityMgr.Instance.GetEntityMySelf();
			if (myself == null || Camera.main == null)
				return;
			houseCamera = new CameraController();
			houseCamera.target = myself.m_Collider;
			houseCamera.camera = Camera.main;
			houseCamera.Init();
		}
		houseCamera.LateUpdate();
	}

	public CameraController GetGameHouseCamera()
	{
		return houseCamera;
	}

	public Camera GetCamera()
	{
		// Falls back to Camera.main until LateUpdate has built the controller.
		return houseCamera != null ? houseCamera.camera : Camera.main;
	}

	public EntityMyself GetSelectPlayer()
	{
		return selectEntity;
	}

	public void SetSelectPlayer(EntityMyself entity)
	{
		selectEntity = entity;
	}
}
