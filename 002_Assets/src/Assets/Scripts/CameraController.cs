/*
 * Keeps a camera trailing a target collider each frame. It holds the camera's current bearing from
 * the target, sets the distance to targetDistance and the height from the sine of a pitch angle,
 * then eases toward that spot with a Lerp. LateUpdate is a plain public method on this
 * non-MonoBehaviour class, so an owner must call it every frame after setting camera and target.
 * In the house, HouseZoom sets distances and angles and can enable a free mode with a fixed z;
 * BattleCamera moves the camera to a fixed offset and sets bIgnored. Objects blocking the camera's
 * view of the target are deactivated and restored at the next check.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraController 
{
    const float MIN_CAMERA_DIST    =    2.2f;
    const float HOUSE_INIT_DIST    =    4.0f;
    const float HOUSE_ZOOMIN_DIST  =    2.5f;
    const float HOUSE_ZOOMIN_DIST_DEEP  =    1.5f;
    const float LOOKAT_HEIGHT_DEFAULT  =     1f;
    const float LOOKAT_HEIGHT_ZOOMIN   =     1f;
    const float LOOKAT_HEIGHT_ZOOMIN_DEEP = 1f;
    const float OFFSET_HEIGHT_DEFAULT  =     1f;
    const float OFFSET_HEIGHT_ZOOMIN   =     1f;
    const float OFFSET_HEIGHT_ZOOMIN_DEEP= 1f;
    const float MAX_FREEZE_Z = 9.1f;
    const float HOUSE_TRIGGER_Z = 125f;

    public bool bIgnored = false;   // 카메라 제어를 완전히 끈다.

    // Available for other modes.
    public float minDistance = 3.0f;
    public float maxDistance = 20.0f;
    public float charLookAtHeight = 0.8f;
    public float cameraHeightOffset = 0.1f;

    // For Third-Person camera.
    public float targetDistance = 7;
    /// <summary>
    /// The point the camera follows and looks at; LateUpdate does nothing while it is null.
    /// </summary>
    public Collider target;
    public Camera camera;

    public bool bTest = false;
    /// <summary>
    /// fAngle is the pitch in degrees used in the field when bTest is set, and in house zoom state
    /// 3, where HouseZoom loads it from the table.
    /// </summary>
    public float nearAngle = 36.7f;
    public float farAngle = 36.9f;
    public float fAngle   = 36.8f;

    public bool bHouseZoomIn = false;
    bool eventMode = false;

    MeshRenderer meshRenderer;
    Color color;

    public bool camAround = false;

    /// <summary>
    /// Objects deactivated by the last occlusion check; each check reactivates them first, so
    /// nothing stays hidden once it no longer blocks.
    /// </summary>
    List<GameObject> CamHideObjList = new List<GameObject>();        

    public Camera CameraObj
    {
        get { return camera; }
    }

    public bool EventMode
    {
        get { return eventMode; } 
        set { eventMode = value; }
    }

	/// <summary>
	/// DistanceUpdate takes one eased step rather than snapping; the camera then aims at the point
	/// charLookAtHeight above the target.
	/// </summary>
	public void Init()
    {
        // 하우스에선 카메라 초기 각도가 다르다..
        if( Managers.Procedure.CurrentStateType == typeof( GameHouse ) )
            targetDistance = HOUSE_INIT_DIST;

        DistanceUpdate();
        camera.transform.LookAt( new Vector3( target.transform.position.x,
                                                target.transform.position.y + charLookAtHeight,
                                                target.transform.position.z ) );
	}

    /// <summary>
    /// Pitch in degrees: 3 in the house, 36.8 elsewhere.
    /// </summary>
    float CurAngle
    {
        get
        {
            // 하우스는 카메라 각도가 다름.
            if( Managers.Procedure.CurrentStateType == typeof( GameHouse ) )
                return 3.0f;
            
            return 36.8f;
        }
    }

    /// <summary>
    /// Linecasts in both directions because each one reports only the first collider from its start
    /// point. This hides the nearest blocker on the camera side and on the target side, so at most
    /// two objects are hidden per call.
    /// </summary>
    public void CheckHideObject()
    {
        if( CamHideObjList.Count > 0 )
        {
            for( int i = 0; i < CamHideObjList.Count; i++ )
            {
                CamHideObjList[i].SetActive( true );
            }

            CamHideObjList.Clear();
        }

        // 카메라 -> 캐릭터
        RaycastHit hit;
        if( Physics.Linecast( camera.transform.position, target.transform.position, out hit,
            (int)CharacterCommon.CharCoverObjHideMask ) )
        {
            CamHideObjList.Add( hit.collider.gameObject );
            hit.collider.gameObject.SetActive( false );
        }

        // 캐릭터 -> 카메라
        RaycastHit hitInverse;
        if( Physics.Linecast( target.transform.position, camera.transform.position, out hitInverse,
            (int)CharacterCommon.CharCoverObjHideMask ) )  
        {
            CamHideObjList.Add( hitInverse.collider.gameObject );
            hitInverse.collider.gameObject.SetActive( false );                
        }

    }




    /// <summary>
    /// Hides every hit along a direction only when that ray finds two or more blocking colliders; a
    /// single blocker stays visible.
    /// </summary>
    public void CheckHideObjects2()
    {
        if( CamHideObjList.Count > 0 )
        {
            for( int i = 0; i < CamHideObjList.Count; i++ )
            {
                CamHideObjList[i].SetActive( true );
            }

            CamHideObjList.Clear();
        }

        // 카메라 -> 캐릭터
        Vector3 heading = target.transform.position - camera.transform.position;
        Ray forward = new Ray(camera.transform.position, heading);

        RaycastHit[] hits = Physics.RaycastAll(forward, heading.magnitude,
            (int)CharacterCommon.CharCoverObjHideMask);

        if (hits.Length > 1)
        {
            for (int i = 0; i < hits.Length; i++)
            {
                CamHideObjList.Add(hits[i].collider.gameObject);
                hits[i].collider.gameObject.SetActive(false);
            }
        }

        // 캐릭터 -> 카메라
        Vector3 heading2 = camera.transform.position - target.transform.position;
        Ray forward2 = new Ray(target.transform.position, heading2);
        RaycastHit[] hits2 = Physics.RaycastAll(forward2, heading2.magnitude,
            (int)CharacterCommon.CharCoverObjHideMask);

        if( hits2.Length > 1 )
        {
            for (int i = 0; i < hits2.Length; i++)
            {
                CamHideObjList.Add(hits2[i].collider.gameObject);
                hits2[i].collider.gameObject.SetActive(false);
            }
        }
    }

	/// <summary>
	/// The camera moves first and then aims, so the occlusion test uses the new position.
	/// </summary>
	public void LateUpdate()
	{
        if (bIgnored)
            return;

		if (null == camera || true == AssetBundleManager.Instance.IsLoadingLevel) return;
		if( true == eventMode || target == null ) return;

        DistanceUpdate();

        camera.transform.LookAt(new Vector3(target.transform.position.x,
                                                target.transform.position.y + charLookAtHeight,
                                                target.transform.position.z));

        CheckHideObject();
	}
    
    bool bHouseFreeMode = false;
    float freezeZ;

	/// <summary>
	/// Example with targetDistance 7 at 36.8 degrees: height = sin(36.8°) × 7 ≈ 4.19, plus
	/// cameraHeightOffset 0.1 gives about 4.29 above the target. The factor Time.deltaTime × 5
	/// closes about 8% of the gap per frame at 60 fps.
	/// </summary>
	private void DistanceUpdate()
    {
        if (bHouseFreeMode)
        {
            // Free mode keeps the camera's current distance instead of targetDistance and pins z
            // to freezeZ, so only x and y move.
            Vector3 dif = camera.transform.position - target.transform.position;

            float dist = dif.magnitude;

            float angle;

            if (byZoomState == 3)
            {
                angle = fAngle;
            }
            else
            {
                angle = CurAngle;
            }
            float height = Mathf.Sin(angle * Mathf.Deg2Rad) * dist;

            Vector3 pos = target.transform.position + dif.normalized * dist;
            pos.y = target.transform.position.y + height + cameraHeightOffset;

            Vector3 lerpPos = Vector3.Lerp(camera.transform.position, pos, Time.deltaTime * 5f);

            camera.transform.position = new Vector3(lerpPos.x, lerpPos.y, freezeZ);
        }
        else if( Managers.Procedure.CurrentStateType == typeof( GameField ) )
        {
            float f_Angle = 0.0f;
            // AngleTest sets bTest, which switches the field camera to fAngle.
            if( true == bTest )
                f_Angle = fAngle;
            else
                f_Angle = CurAngle;

            float height = Mathf.Sin( f_Angle * Mathf.Deg2Rad ) * targetDistance;

            Vector3 pos = target.transform.position + ( camera.transform.position - target.transform.position ).normalized * targetDistance;

			pos.y = target.transform.position.y + height + cameraHeightOffset;

			camera.transform.position = Vector3.Lerp( camera.transform.position, pos, Time.deltaTime * 5.0f );
		}
        else
        {
            float angle;

            if (byZoomState == 3)
            {
                angle = fAngle;
            }
            else
            {
                angle = CurAngle;
            }

            float height = Mathf.Sin(angle * Mathf.Deg2Rad) * targetDistance;

            Vector3 pos = target.transform.position + (camera.transform.position - target.transform.position).normalized * targetDistance;

            pos.y = target.transform.position.y + height + cameraHeightOffset;

            camera.transform.position = Vector3.Lerp(camera.transform.position, pos, Time.deltaTime * 5f);
        }
    }

    /// <summary> 
    /// 
    /// 실시간 전투시스템으로 바뀌며 전투 카메라가 필요함.
    /// - 캐릭터로 부터 기울여져 있어야함.
    /// - 에디터상에서의 전투 카메라 세팅: (posX,posY,poxZ)->(8,4,-5), (rotX,rotY,rotZ)->(30,-20,0),(FOV)->25.
    /// </summary>
	public void BattleCamera()
	{
        bIgnored = true;

		// Detaching the main camera from its parent means later parent movement no longer shifts
		// it. The offset is 1 in x, 4 up, and -7/√2 ≈ -4.95 in z.
		UnityEngine.Camera.main.transform.parent = null;
        camera.transform.position = new Vector3( target.transform.position.x +    1.0f,
			                                     target.transform.position.y +    4.0f,
												 target.transform.position.z + 1.0f / Mathf.Sqrt(2) * (-7) );
		camera.transform.LookAt(new Vector3( target.transform.position.x +    1.0f,
			                                 target.transform.position.y + charLookAtHeight,
											 target.transform.position.z ) );
	}

    /// <summary>
    /// Compares floats exactly and re-places the camera whenever its x differs from target x + 1,
    /// e.g. after the target moves.
    /// </summary>
    public void IsBattleCam()
    {
        if (camera.transform.position.x != target.transform.position.x + 1.0f)
        {
            BattleCamera();
        }
    }

    /// <summary>
    /// 0 restores 36.8 degrees and clears bTest; 1 and 2 lower or raise fAngle by 5 degrees; other
    /// values do nothing.
    /// </summary>
    public void AngleTest( int nType = 0 )
    {
        switch( nType )
        {
        case 0:
            fAngle = 36.8f;
            bTest  = false;
            break;

        case 1:
            fAngle -= 5.0f;
            bTest   = true;
            break;

        case 2:
            fAngle += 5.0f;
            bTest   = true;
            break;
        }
    }

    /// <summary>
    /// cameraHeightOffset is read by DistanceUpdate, and the 150 far clip plane takes effect
    /// immediately.
    /// </summary>
    public void HouseCameraSetting()
    {
        minDistance       = 4.9f;
        maxDistance       = 5.0f;
        cameraHeightOffset= 1.0f;
        nearAngle         = 3.0f;
        farAngle          = 4.0f;
        camera.farClipPlane = 150.0f;
    }

    /// <summary>
    /// House zoom level from HouseZoom: 0 deepest, 1 zoomed in, 2 default, anything else
    /// table-driven; state 3 also makes DistanceUpdate use fAngle.
    /// </summary>
    byte byZoomState;

    /// <summary>
    /// Every call leaves free mode first. For levels above 2, distance and angle come from
    /// m_tbl_HouseCamera by family rank, using the visited friend's rank in a friend room; with no
    /// matching row the previous values stay. A target below z 125 then enters free mode.
    /// </summary>
    public void HouseZoom(byte byZoom, bool bZoomIn)
    {
        byZoomState = byZoom;
        bHouseZoomIn = bZoomIn;
        bHouseFreeMode = false;

        if (byZoomState == 0)
        {
            targetDistance = HOUSE_ZOOMIN_DIST_DEEP;
            charLookAtHeight = LOOKAT_HEIGHT_ZOOMIN_DEEP;
            cameraHeightOffset = OFFSET_HEIGHT_ZOOMIN_DEEP;
        }
        else if (byZoomState == 1)
        {
            targetDistance = HOUSE_ZOOMIN_DIST;
            charLookAtHeight = LOOKAT_HEIGHT_ZOOMIN;
            cameraHeightOffset = OFFSET_HEIGHT_ZOOMIN;
        }
        else if (byZoomState == 2)
        {
            targetDistance = HOUSE_INIT_DIST;
            charLookAtHeight = LOOKAT_HEIGHT_DEFAULT;
            cameraHeightOffset = OFFSET_HEIGHT_DEFAULT;
        }
        else
        {
            charLookAtHeight = LOOKAT_HEIGHT_DEFAULT;
            cameraHeightOffset = OFFSET_HEIGHT_DEFAULT;

            int familyRank = 1;
            if (Managers.FriendRoomData.bIsFrienRoom == true &&
                Managers.FriendRoomData.data != null)
            {
                familyRank = Managers.FriendRoomData.data.byFamilyRank;
            }
            else
            {
                familyRank = Managers.FamilyData.FamilyRank;
            }

            GameTableStruct.HOUSECAMERA_TABLE houseCamInfo = null;
            if (Managers.table.m_tbl_HouseCamera.TryGetValue(familyRank, out houseCamInfo))
            {
                targetDistance = houseCamInfo.fDistance;
                fAngle = houseCamInfo.fAngle;
            }

            if (target.transform.position.z < HOUSE_TRIGGER_Z)
            {
                OutsideHouseCamera();
            }
        }
    }

    public void InsideHouseCamera()
    {
        bHouseFreeMode = false;
    }

    /// <summary>
    /// Only zoom state 3 enables free mode. freezeZ keeps the camera's current z unless that is
    /// below 125, in which case it becomes 125 minus targetDistance, e.g. 119 for distance 6.
    /// </summary>
    public void OutsideHouseCamera()
    {
        if (byZoomState == 3)
        {
            bHouseFreeMode = true;

            if (camera)
            {
                freezeZ = camera.transform.position.z;

                if (freezeZ < HOUSE_TRIGGER_Z)
                {
                    freezeZ = HOUSE_TRIGGER_Z - targetDistance;
                }
            }
        }
    }

}
