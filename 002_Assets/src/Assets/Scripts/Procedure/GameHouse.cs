using UnityEngine;

// 집(저택) 상태: 집 카메라, 캐릭터 회전, 초대한 캐릭터 선택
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

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	void LateUpdate()
	{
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
