/*
 * Provides the shared base for on-screen characters, holding position, facing, speed and the model
 * objects, with empty virtual hooks for build, animation, equipment and movement that subclasses
 * fill in. Entity is not a Unity component, so its owner must call Update and FixedUpdate. Update
 * runs Tick, applies the rim option to every material, turns the name object toward the main
 * camera and counts down the chat timer. SetChat sizes and arms a chat bubble, and DrawChat draws
 * it during a GUI pass until the timer runs out. Focus and rim methods write shader properties on
 * every child renderer's materials. Dispose and RemoveShadow tear down the model and the shadow
 * blob.
 */
using UnityEngine;
using System;

public class Entity : IDisposable
{
	#region define
	
	private const float fChatDelayMax = 3.0f;
	private const float fChatWidthMax = 250.0f;
	
	#endregion

	#region member property

	public bool m_bRun;
	public Vector3 m_vPos;				// current position of character
	public Vector3 m_vTargetPos;	// 현재 목표점의 위치
	public int m_dwSocketID;
	public int m_dwNpcTblID;
	public int m_dwPosTblID;	// NPC가 Package성으로 배치될때 서버의 Package_LinkTbl의 idx와 매핑되는 동시에 기본 위치로서 지속적으로 작용한다.
	public int m_ucid;            //character ID
	public Vector3 m_vRot;      //character's 3D rotation
	public float m_fSpeed;      //character's moving speed
	/// <summary>
	/// Seconds left to show the chat bubble. SetChat sets it to fChatDelayMax, Update lowers it by
	/// frame time, and DrawChat draws only while it is above zero.
	/// </summary>
	private float fChatDelay = 0.0f;

	/// <summary>
	/// m_fYaw2D is the current facing in radians and m_fYawToReach is the target that RotateToYaw
	/// stores.
	/// </summary>
	public float m_fYaw2D;
	public float m_fYawToReach;

	public string m_strName = string.Empty;
	public string m_strModelName = string.Empty;
	public float m_fRadius = 0.4f;
	public float m_fRunSpeed = 5.0f;
	public float m_fHeight = 2.0f; //character's height
	public byte m_byType;           // PC?  NPC? MONSTER?

	public GameObject entityGO;					// model game object
    public Rigidbody target;
    public bool IsShapeLoad = false;

	public float m_fAttOffset;           //KO15 client 몬스터 설정

    private string strChat = string.Empty;
	private Rect rcChat = new Rect();

    /// <summary>
    /// Records whether SetFocusEntity's material values are applied, so focus and unfocus each act
    /// only once per change.
    /// </summary>
    private bool mIsFocus = false;

    public EntityFSM m_OwnerFSM;

    public CapsuleCollider m_Collider;

    public bool m_bEntityInAdded = false;

	protected GameObject pShadowBlop = null;

	/// <summary>
	/// Values that UnFocusEntity writes back into the materials when focus is removed.
	/// </summary>
	protected float mRimIntensity = 1.0f;
	protected float mRimPower = 6.1417f;
	
	public GameObject nameGO;
    public GameObject stateFX;
    public bool bIsBoss = false;

	public bool bMoveReady = false;
    #endregion

	#region Virtual Function
	
	// 초기화 함수들..
	public virtual void Init() { }
	
	/// <summary>
	/// These build hooks return false here, and subclasses override them.
	/// </summary>
	public virtual bool EntityCharBuild(UserIn userinfo) { return false; }
	public virtual bool EntityNpcBuild(string szName, string szFileName, Vector3 vPos, Vector3 vRot, float fScale) { return false; }
	public virtual bool CharInit() { return false; }

    public void FixedUpdate()
    {
        // FixedUpdate does nothing but drive movement, so movement code belongs in MoveTick
        // overrides.
        MoveTick();
    }

    public void Update()
	{
 		Tick();

	    // The option is read every frame, so a change takes effect on the next Update without
	    // further calls.
	    if(Managers.FamilyData.option.haloEffect)
			EnableRim();
		else
			DisableRim();
		

        if (nameGO != null)
        {
            if (Camera.main)
			{
				// Copying the camera's forward makes the name label face the same way as the view,
				// so its text reads flat on screen.
				nameGO.transform.forward = Camera.main.transform.forward;
			}
        }

        if (fChatDelay > 0f)
		{
			fChatDelay -= Time.deltaTime;
		}
    }

    public virtual void MoveTick()
    {

    }

    // 클라이언트 <-> 서버 연동 관련 함수  (실제 Entity 조작에 관한 부분임)
	public virtual void Tick()
	{
	}
	
    // Animation 재생
    public virtual void ActionChange(string szActionName)
    {
        // Every shorter overload supplies blend true and a 0.3 fade where they are missing, then
        // forwards to the three- or four-argument version. Those two are empty here.
        ActionChange(szActionName, true, 0.3f);
    }

    public virtual void ActionChange(string szActionName, bool bBlend)
    {
        ActionChange(szActionName, bBlend, 0.3f);
    }

    public virtual void ActionChange(string szActionName, bool bBlend, float fFadeTime)
    {

    }

    public virtual void ActionChange(string szActionName, WrapMode wrapmode)
    {
        ActionChange(szActionName, true, 0.3f, wrapmode);
    }

    public virtual void ActionChange(string szActionName, bool bBlend, WrapMode wrapmode)
	{
		ActionChange(szActionName, bBlend, 0.3f, wrapmode);
	}

    public virtual void ActionChange(string szActionName, bool bBlend, float fFadeTime, WrapMode wrapmode)
    {

    }

	// Cahracter 중지
	public virtual void StopAnimation()
	{
	}
	
	// Item 장착 
	public virtual void EquipItem(byte type, short Slot, int ItemID)
	{

	}
	
	// Item 장탈
	public virtual void UnEquipItem(short Slot)
	{
		
	}

	public virtual void SetDayColor()
	{
		
	}
	
	// Entity 이동
	public virtual void MoveToPos(Vector3 vDest) { }

    // Animation 재생
    public virtual void PlayAnimation(string aniName)
	{
		// The shorter overloads default to blending, WrapMode.Default and morph true, and all of
		// them end in the four-argument virtual.
		PlayAnimation(aniName, true, WrapMode.Default, true);
	}

    public virtual void PlayAnimation(string aniName, bool bBlend)
    {
        PlayAnimation(aniName, bBlend, WrapMode.Default, true);
    }

    public virtual void PlayAnimation(string aniName, WrapMode wrapmode)
    {
        PlayAnimation(aniName, true, wrapmode, true);
    }
	
	// Animation 재생
    public virtual void PlayAnimation(string aniName, bool bBlend, WrapMode wrapmode)
    {
        PlayAnimation(aniName, bBlend, wrapmode, true);
    }

    public virtual void PlayAnimation(string aniName, bool bBlend, WrapMode wrapmode, bool bMorph)
	{

	}

	public virtual void PlayMorph(int idx)
	{

	}

	public float _Yaw2D(float fDirX, float fDirZ)
	{
		// Returns the angle of the negated direction on the XZ plane. For direction (1, 0, 0) it
		// gives Atan2(-1, -0), which is -π/2.
		return (float)Math.Atan2(-fDirX, -fDirZ);
	}

	public void RotateTo(Vector3 vPos, bool bImmediately)
	{
		// The target is measured from the stored m_vPos and not from the model's transform.
		Vector3 direction = vPos - m_vPos;
		direction.y = 0.0f;     // Y 평면으로 방향벡터 조절
		// A target almost on top of the entity gives no usable direction, so the facing is left
		// unchanged instead of normalising a near-zero vector.
		if (direction.magnitude < 0.01f) return;
		
		direction.Normalize();
		// Constant.PI is added to the angle from _Yaw2D before the result is wrapped and stored.
		RotateToYaw(_Yaw2D(direction.x, direction.z) + Constant.PI, bImmediately);
	}

    public void RotateToYaw(float fYaw, bool bImmediately)
    {
        while (fYaw > Constant.PI2) fYaw -= Constant.PI2;
        while (fYaw < 0f) fYaw += Constant.PI2;
        
		// Both loops wrap the yaw into the range 0 to Constant.PI2 before it is stored as the
		// target.
		m_fYawToReach = fYaw;

        if (bImmediately)
        {
            m_fYaw2D = fYaw;
        }
		else
        {
			// The current yaw is shifted by one full turn when that makes the gap smaller. For
			// example, with a target of PI2 - 0.1 and a current yaw of 0.2, the direct gap is PI2
			// - 0.3 but the wrapped gap is 0.3. The current yaw therefore becomes 0.2 + PI2, and
			// the turn goes the short way around.
			float fDistAbs = Math.Abs(m_fYawToReach -  m_fYaw2D);
			// 2PI orbit를 두고서 벌어진 상황의 차이 재조절
            if (fDistAbs > Math.Abs(m_fYawToReach - Constant.PI2 - m_fYaw2D)) { m_fYaw2D += Constant.PI2; }
            else if (fDistAbs > Math.Abs(m_fYawToReach + Constant.PI2 - m_fYaw2D)) 	{ m_fYaw2D -= Constant.PI2;	}
        }
    }

	#endregion
	
	#region Chat / Name Function
	
   public void SetChat(GUIStyle style, string strChat)
	{
		this.strChat = strChat;
		fChatDelay = fChatDelayMax;
		
		// A copy with word wrap off measures the text as one line without changing the caller's
		// style.
		GUIStyle _style = new GUIStyle(style);
		_style.wordWrap = false;

		// The width cap is fChatWidthMax minus the style's vertical padding.
		float fMaxWidth = fChatWidthMax - style.padding.vertical;
		Vector2 chatsize = _style.CalcSize(new GUIContent(strChat));
		
		// Text narrower than the cap keeps its single-line size. Wider text is held at the cap
		// width, and the original style computes the height of the text wrapped to that width.
		if (chatsize.x < fMaxWidth)
		{
			rcChat.width = chatsize.x;
			rcChat.height = chatsize.y;
		}
		else
		{
			rcChat.width = fMaxWidth;
			rcChat.height = style.CalcHeight(new GUIContent(strChat), rcChat.width);
		}
	}

	public bool DrawChat(Vector2 namePos)
	{
		// Nothing is drawn while no model exists, even if a chat is pending.
		if (entityGO == null) return false;

		if (fChatDelay > 0)
		{
			// Alpha fades during the last half second: at 0.25 s left it is 0.5, and at 0 it
			// reaches 0.
			if (fChatDelay <= 0.5f)
			{
				GUI.color = new Color(1, 1, 1, fChatDelay * 2);
			}
			
			// The box is centred horizontally on namePos with its bottom edge at namePos.y, so it
			// sits just above the name.
			rcChat.x = namePos.x - rcChat.width / 2;
			rcChat.y = namePos.y - rcChat.height;
			
			GUI.Box(rcChat, strChat);

			// The global GUI tint is reset so later GUI calls in the same pass are not faded.
			GUI.color = Color.white;
			
			return true;
		}

		return false;
	}

	public virtual void DrawName(GUIStyle style1, GUIStyle style2)
	{
	}

    
    //KO15 몬스터 프로퍼티 설정
    public void EntityPropertySetting()
    {
        // Fills radius, attack offset, run speed and height from MonsterData, keyed by
        // m_strModelName, so the model name must be set first.
        MonsterData.GetEntityProperty(m_strModelName, out m_fRadius, out m_fAttOffset, out m_fRunSpeed, out m_fHeight);
    }

	public Vector2 GetNamePos()
	{
		// Without a name object or a main camera, the result stays (0, 0).
		Vector2 namepos = Vector2.zero;

		if (nameGO != null) 
        {
            if (UnityEngine.Camera.main != null)
			{
				namepos = UnityEngine.Camera.main.WorldToScreenPoint(nameGO.transform.position);
				// Screen-space y grows upward while GUI y grows downward, so the value is flipped
				// against the screen height.
				namepos.y = Screen.height - namepos.y;
			}
		}
		
		return namepos;
	}

    public void SetFocusEntity()
    {
        // The mIsFocus guard keeps repeated calls from rewriting the materials.
        if (entityGO && !mIsFocus)
        {
            SkinnedMeshRenderer[] SkinnedList = entityGO.GetComponentsInChildren<SkinnedMeshRenderer>();

            foreach (SkinnedMeshRenderer renderer in SkinnedList)
            {
                foreach (Material mat in renderer.materials)
                {
                    mat.SetColor("_PickColor", new Color(0.04f, 0.0f, 1.0f));
                    mat.SetFloat("_RimIntesity", -10.35f);
                    mat.SetFloat("_RimPower", 4.0f);
                    mat.SetFloat("_ColorIntensity", 1.34f);
                }
            }

            // Plain mesh renderers get the same values as skinned ones, so attached non-skinned
            // parts are highlighted too.
            MeshRenderer[] MeshList = entityGO.GetComponentsInChildren<MeshRenderer>();
            foreach (MeshRenderer renderer in MeshList)
            {
				var materialCount = renderer.materials.Length;
				
				for (var i = 0; i < materialCount; i++)
				{
					var material = renderer.materials[i];

                    material.SetColor("_PickColor", new Color(0.04f, 0.0f, 1.0f));
                    material.SetFloat("_RimIntesity", -10.35f);
                    material.SetFloat("_RimPower", 4.0f);
                    material.SetFloat("_ColorIntensity", 1.34f);
				}
            }

            mIsFocus = true;
        }
    }


    public void UnFocusEntity()
    {
        // Values are restored only when focus was applied. Rim intensity and power come from the
        // protected fields, so subclasses can change what unfocus restores.
        if (entityGO)
        {
            if (mIsFocus)
            {
                SkinnedMeshRenderer[] SkinnedList = entityGO.GetComponentsInChildren<SkinnedMeshRenderer>();

                foreach (SkinnedMeshRenderer renderer in SkinnedList)
                {
                    foreach (Material mat in renderer.materials)
                    {
                        mat.SetColor("_PickColor", Color.white);
                        mat.SetFloat("_RimIntesity", mRimIntensity);
                        mat.SetFloat("_RimPower", mRimPower);
                        mat.SetFloat("_ColorIntensity", 1.12f); 
                    }
                }

                MeshRenderer[] MeshList = entityGO.GetComponentsInChildren<MeshRenderer>();
                foreach (MeshRenderer renderer in MeshList)
                {
					var materialCount = renderer.materials.Length;
					
					for (var i = 0; i < materialCount; i++)
					{
						var material = renderer.materials[i];

                        material.SetColor("_PickColor", Color.white);
                        material.SetFloat("_RimIntesity", mRimIntensity);
                        material.SetFloat("_RimPower", mRimPower);
                        material.SetFloat("_ColorIntensity", 1.12f);
					}
                }

                mIsFocus = false;
            }
        }
    }

	/// <summary>
	/// Sets rim intensity to 1 on every material of the model's skinned and plain renderers. Update
	/// calls this or DisableRim every frame according to the halo option.
	/// </summary>
	public void EnableRim()
	{
		if(entityGO)
		{
			SkinnedMeshRenderer[] SkinnedList = entityGO.GetComponentsInChildren<SkinnedMeshRenderer>();

			foreach (SkinnedMeshRenderer renderer in SkinnedList)
			{
				foreach (Material mat in renderer.materials)
				{
					mat.SetFloat("_RimIntesity", 1.0f);
				}
			}
		
			MeshRenderer[] MeshList = entityGO.GetComponentsInChildren<MeshRenderer>();
			foreach (MeshRenderer renderer in MeshList)
			{
				var materialCount = renderer.materials.Length;
				
				for (var i = 0; i < materialCount; i++)
				{
					var material = renderer.materials[i];
                    material.SetFloat("_RimIntesity", 1.0f);
                }
			}
		}
	}

    /// <summary>
    /// Sets rim intensity to 0 on every material of the model's skinned and plain renderers.
    /// </summary>
    public void DisableRim()
	{
		if(entityGO)
		{
			SkinnedMeshRenderer[] SkinnedList = entityGO.GetComponentsInChildren<SkinnedMeshRenderer>();

			foreach (SkinnedMeshRenderer renderer in SkinnedList)
			{
				foreach (Material mat in renderer.materials)
				{
					mat.SetFloat("_RimIntesity", 0.0f);
				}
			}
		
			MeshRenderer[] MeshList = entityGO.GetComponentsInChildren<MeshRenderer>();
			foreach (MeshRenderer renderer in MeshList)
			{
				var materialCount = renderer.materials.Length;
				
				for (var i = 0; i < materialCount; i++)
				{
					var material = renderer.materials[i];

                    material.SetFloat("_RimIntesity", 0.0f);
                }
			}
		}
	}


    #endregion

    #region Dispose Function

    public virtual void Dispose()
    {
        Managers.DebugLog( m_strName + " : Dispose()");

        if (entityGO)
        {
			// The event script found under the model is disposed before the model is destroyed.
			Event_Script _script = entityGO.GetComponentInChildren<Event_Script>();
			if(_script)
			{
				_script.Dispose();
			}
			
            GameObject.Destroy(entityGO);
            // References are cleared, so a second Dispose skips what is already gone.
            entityGO = null;
        }
		
		if (pShadowBlop)
		{
			GameObject.Destroy(pShadowBlop);
			pShadowBlop = null;
		}
	}

    #endregion

    #region entity property

    /// <summary>
    /// Rotation comes first and position second, and nothing happens while no model exists.
    /// </summary>
    public void SetPos(Vector3 eulerAngle, Vector3 vPos)
    {
        if (entityGO)
        {
            entityGO.transform.position = vPos;
            entityGO.transform.eulerAngles = eulerAngle;
        }
    }
  
    public void SetUIBone()
    {
        if (nameGO == null)
            return;

        // The name anchor goes at the collider's height above the model, or 1.4 units up when
        // there is no collider. The model must exist whenever nameGO is set.
        if (m_Collider != null)
            nameGO.transform.position = new Vector3(entityGO.transform.position.x, entityGO.transform.position.y + m_Collider.height, entityGO.transform.position.z);
        else
            nameGO.transform.position = new Vector3(entityGO.transform.position.x, entityGO.transform.position.y + 1.4f, entityGO.transform.position.z);
    }

    public void SetUIName(string name)
    {
    	// Does nothing while the current procedure state type is GameSchedule.
    	if(Managers.Procedure.CurrentStateType == typeof(GameSchedule)) return;
		
		nameGO = null;
    	
		if (nameGO == null)
            return;

        nameGO.transform.parent = entityGO.transform;

		SetUIBone();

		GameObject _nameGO = nameGO.transform.FindChild("name").gameObject;
		if(_nameGO != null)
		{
			TextMesh _txtMesh = _nameGO.GetComponent<TextMesh>();
		    _txtMesh.text = name;
		}
    }

    public void SetUIJob(string name)
    {
        if (nameGO == null)
            return;

		// Looks up the child named "job" under the name object and sets its text.
		GameObject _jobGO = nameGO.transform.FindChild("job").gameObject;
		if(_jobGO != null)
		{
			TextMesh _jobMesh = _jobGO.GetComponent<TextMesh>();
			_jobMesh.text = name;
		}
    }

    public void SetUIStore(string name)
    {
        if (nameGO == null)
            return;

        // The "store" child is activated before its text is set, so it is shown even if it was
        // hidden.
        GameObject _storeGO = nameGO.transform.FindChild("store").gameObject;
        if (_storeGO != null)
        {
            _storeGO.SetActive(true);
            TextMesh _storeMesh = _storeGO.GetComponent<TextMesh>();
            _storeMesh.text = name;
        }
    }

    public void SetUIEndingName(int nIdx)
    {
        // An index of 0 is treated as no ending, and an index missing from the ending table
        // changes nothing.
        if (nameGO == null || nIdx == 0)
            return;

        GameTableStruct.PMO_ENDING_TABLE pTable = null;
        if (Managers.table.m_tbl_Ending.TryGetValue(nIdx, out pTable) == true)
        {
            // The ending name reuses the "store" label, which is activated, filled with the
            // table's name and recoloured.
            GameObject _storeGO = nameGO.transform.FindChild("store").gameObject;
            if (_storeGO != null)
            {
                _storeGO.SetActive(true);

                TextMesh _storeMesh = _storeGO.GetComponent<TextMesh>();
                if (_storeMesh != null)
                {
                    _storeMesh.text = pTable.szName;
                }

                MeshRenderer _meshRenderer = _storeGO.GetComponent<MeshRenderer>();
                if (_meshRenderer != null)
                {
                    // The colour channels are given on a 0–255 scale and divided by 255 into
                    // Unity's 0–1 range.
                    _meshRenderer.material.SetColor("_Color", new Color(228.0f / 255.0f, 108.0f / 255.0f, 10.0f / 255.0f));
                }
            }
        }
    }

    public void SetStateFX()
    {
        if (stateFX == null)
            return;

        if (nameGO != null)
        {
            // The world rotation is saved before reparenting to the model and set again
            // afterwards.
            Vector3 temp = stateFX.transform.eulerAngles;

            stateFX.transform.parent = entityGO.transform;
            stateFX.transform.eulerAngles = temp;
            stateFX.transform.localScale = Vector3.one;

            // The effect is placed 0.1 units below the name anchor and needs both nameGO and the
            // model to exist.
            stateFX.transform.position = nameGO.transform.position;
            stateFX.transform.position += new Vector3(0.0f, -0.1f, 0.0f);
        }
    }

    public void ShadowSetting()
	{
		// The blob sits flat on the ground only when the current procedure state type is GameRoom.
		ShadowSetting(Managers.Procedure.CurrentStateType == typeof(GameRoom) ? true : false);
	}

    public void RemoveShadow()
    {
        if (pShadowBlop)
        {
            GameObject.Destroy(pShadowBlop);
        }
    }

    public void ShadowSetting(bool bGameRoom)
	{
        // The blob is loaded from Resources once and kept under the model at unit scale. Later
        // calls only move it, and the model must exist for the first call.
        if (pShadowBlop == null)
        {
            pShadowBlop = GameObject.Instantiate(Resources.Load("Data/Loader/blob", typeof(GameObject))) as GameObject;
            pShadowBlop.transform.parent = entityGO.transform;
            pShadowBlop.transform.localScale = Vector3.one;
        }

        if (pShadowBlop)
        {
            if (bGameRoom)
            {
                pShadowBlop.transform.localPosition = new Vector3(0, 0, 0);
            }
            else
            {
                // Outside GameRoom the blob is raised 0.03 units above the model's origin.
                pShadowBlop.transform.localPosition = new Vector3(0, 0.03f, 0);
            }
        }
	}

    #endregion
}
