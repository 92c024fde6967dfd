/*
 * Keeps the room pets shown for the player's inventory: one PetContainerInfo per inventory slot
 * holds the 3D model, its collider, animation names, touch sound and a cloned speech/feed widget
 * (NGPetSNG) placed under the UI camera. Models and animation clips load asynchronously through
 * AssetBundleManager, so entries are registered first and their callbacks fill in the model, place
 * it from the item's dwPosEnchant value and size it from the pet position table. Update drives
 * touch selection and the level-up effect timer. Server-side food and friend-help lists are cached
 * here and pushed into every widget by InitPetSNG.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetContainer
{
    /// <summary>
    /// Depth given to every room pet placed by GetPetPosition; only x and y come from the item
    /// data.
    /// </summary>
    private const float PET_POS_Z = 33f;

    private const int PET_FOOD_INDEX_1 = 2005004; // 유기농펫사료
    private const int PET_FOOD_INDEX_2 = 2005005; // 펫사료떡밥

    private const float FX_TIME = 5.5f;

    /// <summary>
    /// Pet picked by the last successful CheckPetOver; Update passes it to TouchPet and
    /// PetSelectRelease closes its widget.
    /// </summary>
    private PetContainerInfo _SelectInfo = null;

	/// <summary>
	/// Keyed by inventory slot; InitPetSNG, SetHelpFriend and several others also match on the
	/// entry's own slot field.
	/// </summary>
	private Dictionary<short, PetContainerInfo> dicPetInfo = new Dictionary<short, PetContainerInfo>();
	/// <summary>
	/// Keyed by slot; each entry holds the feeding end time and exp sent to the widget.
	/// </summary>
	private Dictionary<short, PetFood> dicPetFood = new Dictionary<short, PetFood>();
	private List<PetHelp> listPetHelp = new List<PetHelp>();

    /// <summary>
    /// Defaults only; SetFoodData overwrites exp and duration in seconds from the item table
    /// whenever InitPetSNG runs.
    /// </summary>
    private int PET_FOOD_EXP_1 = 1000;
    private int PET_FOOD_EXP_2 = 2000;
    private int PET_FOOD_TIME_1 = 60 * 60;			// 60m
    private int PET_FOOD_TIME_2 = 60 * 60 * 2;		// 120m

    /// <summary>
    /// Every loaded room pet gets this rotation, so it faces back along the z axis. vInitScale is
    /// used when no position-table row matches.
    /// </summary>
    private Vector3 vInitRot = new Vector3(0.0f, 180.0f, 0.0f);
    private Vector3 vInitScale = new Vector3(0.6f, 0.6f, 0.6f);

    public PetContainer()
	{

	}

	/// <summary>
	/// Runs three steps in order: return pets to idle after a touch animation, time out the
	/// level-up effect, then handle a new touch unless UI is in the way.
	/// </summary>
	public void Update()
	{
		foreach(PetContainerInfo _Info in dicPetInfo.Values)
		{
			if (_Info == null) {continue;}

            if (!_Info.petObj) {continue;}

            if (!_Info.petObj.animation) {continue;}

            // The touch clip plays with WrapMode.Once, so once it is within 0.1 s of its end the
            // idle clip is made the looping default and crossfaded in.
            if (_Info.petObj.animation.IsPlaying(_Info.szTouchAni))
            {
                if (_Info.petObj.animation[_Info.szTouchAni].time >= _Info.petObj.animation[_Info.szTouchAni].length - 0.1f)
                {
                    _Info.petObj.animation.clip = _Info.petObj.animation.GetClip(_Info.szIdleAni);
                    if (_Info.petObj.animation.clip != null)
                    {
                        _Info.petObj.animation.wrapMode = WrapMode.Loop;
                        _Info.petObj.animation.CrossFade(_Info.szIdleAni);
                    }
                }
            }
		}

        // The timer starts only from funcLevelUpFXLoad and runs for FX_TIME (5.5 s) of frame time
        // before the effect is destroyed.
        if (bFXInvoke)
        {
            fDelta += Time.deltaTime;
            if (fDelta > FX_TIME)
            {
                this.DestroyFX();
                bFXInvoke = false;
            }
        }

        // Touch selection is skipped while a UI element takes the click or the repeat-animation
        // player is open.
        if (GameRoom.Inst.IsClickUI()) { return; }

        if (UIManager.Inst.ngAniRepeatPlayer.gameObject.activeSelf) { return; }

		// CheckPetOver picks the pet from the current touch; the pick is only acted on in the
		// frame the primary mouse button is released.
		if (this.CheckPetOver())
		{
			if (Input.GetMouseButtonUp(0))
			{
				GameRoom.Inst.SetSelectPlayer(null);
				this.TouchPet(this._SelectInfo);
			}
		}
	}

	public void OnGUI(GUISkin skin)
	{

	}

    /// <summary>
    /// Returns true only when the UI camera ray hits an object that has a parent whose name
    /// contains neither "Camera" nor "Emotion"; a hit with no parent counts as no UI hit.
    /// </summary>
    private bool CheckUIHit()
    {
        RaycastHit hit;
        if (UICamera.Raycast(Input.mousePosition, out hit)) //레이가 쳐진 위치의 오브젝트 정보를 받아 옴
        {
            if (hit.transform.parent != null)
            {
                if (!hit.transform.parent.gameObject.name.Contains("Camera"))
                {
                    if (!hit.transform.parent.gameObject.name.Contains("Emotion"))
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

	/// <summary>
	/// Casts from the main camera through the first touch point and selects the first pet whose
	/// collider is among the hits, storing it in _SelectInfo. With no touch or no main camera it
	/// returns false and leaves _SelectInfo as it was.
	/// </summary>
	private bool CheckPetOver()
	{
        if (Input.touchCount > 0)
        {
            if (!Camera.main) { return false; }

            Ray ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
            RaycastHit[] hitAll = Physics.RaycastAll(ray, Mathf.Infinity);
            // The hits are only searched when the ray reports more than one collider.
            if (hitAll.Length > 1)
            {
                // Hits are scanned in the order RaycastAll returns them, and the first hit that
                // matches any pet collider wins.
                for (int ii = 0; ii < hitAll.Length; ii++)
                {
                    foreach (PetContainerInfo _Info in dicPetInfo.Values)
                    {
                        if (_Info == null) {continue;}

                        if (_Info.collider == null) { continue; }
 
                        if (hitAll[ii].collider == _Info.collider)
                        {
                            _SelectInfo = _Info;
                            return true;
                        }
                    }
                }
            }
        }

		return false;
	}

	public bool Contains(short slot)
	{
		return this.dicPetInfo.ContainsKey(slot);
	}

	public PetContainerInfo GetPetInfo(short slot)
	{
		if (this.dicPetInfo.ContainsKey(slot))
		{
			return this.dicPetInfo[slot];
		}

		return null;
	}

	/// <summary>
	/// Attaches a model created elsewhere to a slot, then applies the same setup as
	/// funcPetLoadCompleted, except that flying is taken from petType instead of the pet table.
	/// </summary>
	public void AddPetObj(short slot, GameObject go, ePetType petType)
	{
		// For an existing slot the old model is destroyed before the new one is assigned. For a
		// new slot an entry is made only if the inventory has that slot, so otherwise nothing is
		// set up.
		if (this.dicPetInfo.ContainsKey(slot))
		{
			this.RemovePetObject(slot);

			this.dicPetInfo[slot].petObj = go;
		}
		else
		{
			if (EntityMgr.Instance.playerInventory.PetItemList.ContainsKey(slot))
			{
				PetContainerInfo _PetInfo = new PetContainerInfo(slot, EntityMgr.Instance.playerInventory.PetItemList[slot]);

				this.dicPetInfo.Add(slot, _PetInfo);
				this.dicPetInfo[slot].petObj = go;
			}
		}

        if (dicPetInfo.ContainsKey(slot) && dicPetInfo[slot] != null)
        {
            if (dicPetInfo[slot].petObj)
            {
                // Land pets are put on the floor (y = 0) before the collider and shadow are set,
                // so the shadow check below always passes for them.
                if (petType == ePetType.LandPet)
                {
                    Vector3 v = dicPetInfo[slot].petObj.transform.position;
                    dicPetInfo[slot].petObj.transform.position = new Vector3(v.x, 0.0f, v.z);
                }

                this.SetSound(dicPetInfo[slot]);

                this.SetCollider(dicPetInfo[slot], petType == ePetType.FlyPet ? true : false);

                this.PetAnimationLoad(dicPetInfo[slot]);

                // The blob shadow is only added to pets standing at floor height, under 0.1.
                if (dicPetInfo[slot].petObj.transform.position.y < 0.1f)
                {
                    this.ShadowSetting(dicPetInfo[slot].petObj);
                }

                this.AddPetSNG(dicPetInfo[slot]);
            }
        }
	}

	/// <summary>
	/// Only the model is destroyed; the dictionary entry and its widget stay.
	/// </summary>
	private void RemovePetObject(short slot)
	{
		if (this.dicPetInfo.ContainsKey(slot))
		{
            Object.Destroy(this.dicPetInfo[slot].petObj);
		}
	}

    /// <summary>
    /// Replacing an entry destroys the old entry's model first. Its widget object is not destroyed
    /// here.
    /// </summary>
    public void AddPetInfo(short slot, PetContainerInfo _info)
    {
        if (this.dicPetInfo.ContainsKey(slot))
        {
            this.RemovePetObject(slot);

            this.dicPetInfo[slot] = _info;
        }
        else
        {
            this.dicPetInfo.Add(slot, _info);
        }
    }

	/// <summary>
	/// Removes the model, the widget and the entry, in that order, since the widget is found
	/// through the entry.
	/// </summary>
	public void RemovePet(short slot)
	{
		if (this.dicPetInfo.ContainsKey(slot))
		{
			this.RemovePetObject(slot);
			this.DestroyPetSNG(slot);

			this.dicPetInfo.Remove(slot);
		}
	}

	/// <summary>
	/// Rebuilds every room pet from the inventory, then refreshes all widgets with food, help and
	/// position data.
	/// </summary>
	public void UpdatePetPosition()
	{
		this.ClearAllPetObjs();
		this.InitAllPetPosition();
		this.InitPetSNG();
	}

	/// <summary>
	/// Destroys each model and widget, then empties the map, so any food and help state is shown
	/// again only after InitPetSNG.
	/// </summary>
	public void ClearAllPetObjs()
	{
		foreach(PetContainerInfo _Info in this.dicPetInfo.Values)
		{
			if (_Info == null) {continue;}

            if (_Info.petObj)
            {
                UnityEngine.Object.Destroy(_Info.petObj);
            }

            if (_Info.petSNGObj)
            {
                UnityEngine.Object.Destroy(_Info.petSNGObj);
            }
		}

		this.dicPetInfo.Clear();
	}

	public void HideAllPetSNG()
	{
        this.SetActiveAllSNG(false);
	}

    public void ReActiveAllPetSNG()
    {
        this.SetActiveAllSNG(true);
    }

	private void SetActiveAllSNG(bool bActive)
	{
		foreach(PetContainerInfo _Info in this.dicPetInfo.Values)
		{
			if (_Info == null) {continue;}

			if (_Info.petSNGObj)
			{
				_Info.petSNGObj.SetActive(bActive);
			}
		}
	}

	public void HideAllObjects()
	{
        this.SetActiveAllObjects(false);
	}

	public void ReActiveAllObjects()
	{
        this.SetActiveAllObjects(true);
	}

	/// <summary>
	/// Shows or hides models and widgets together; a shown model restarts its idle clip so it does
	/// not resume mid-touch.
	/// </summary>
	private void SetActiveAllObjects(bool bActive)
	{
		foreach (PetContainerInfo _Info in this.dicPetInfo.Values)
		{
			if (_Info == null) { continue; }

			if (_Info.petObj)
            {
                _Info.petObj.SetActive(bActive);

                if (bActive)
                {
                    _Info.petObj.animation.Play(_Info.szIdleAni);
                }
            }

			if (_Info.petSNGObj)
			{
				_Info.petSNGObj.SetActive(bActive);
			}
		}
	}

	/// <summary>
	/// Clears first, so calling it twice does not duplicate pets.
	/// </summary>
	public void InitAllPetPosition()
	{
		this.ClearAllPetObjs();

		foreach (KeyValuePair<short, EquipItem> _PetItem in EntityMgr.Instance.playerInventory.PetItemList)
		{
			// The slot held in byEquipPetSlot is skipped here; CheckRemovePet treats that slot
			// through EntityPet instead.
			if (_PetItem.Key == Managers.FamilyData.byEquipPetSlot) { continue; }

			this.InitPetPosition(_PetItem.Key, _PetItem.Value);
		}
	}

	private void InitPetPosition(short slot, EquipItem item)
	{
		if (item == null) {return;}

		PetContainerInfo _PetInfo = new PetContainerInfo(slot, item);

		this.CreatePetObj(_PetInfo);
	}

	/// <summary>
	/// Registers the entry and its widget straight away, while the model arrives later in
	/// funcPetLoadCompleted. Items that IsGameRoomPet rejects, or whose id is not in the item
	/// table, are ignored.
	/// </summary>
	public void CreatePetObj(PetContainerInfo _info)
	{
		if (_info == null) {return;}

		if (this.IsGameRoomPet(_info.item))
		{
			GameTableStruct.ITEM_TABLE _Table = null;

			if (Managers.table.m_tbl_Item.TryGetValue(_info.item.dwItemID, out _Table))
			{
                AssetBundleManager.ObjectLoader.LoadObject(_Table.szItemModelName, funcPetLoadCompleted, _info);

				this.AddPetInfo(_info.slot, _info);
				this.AddPetSNG(_info);
			}
		}
	}

	/// <summary>
	/// An item counts as placed in the room when dwPosEnchant / 100 is non-zero: 99 gives 0 and
	/// false, 100 gives 1 and true. The last two digits never matter.
	/// </summary>
	private bool IsGameRoomPet(EquipItem item)
	{
		bool bGameRoomPet = false;

		if (item == null) {return bGameRoomPet;}

		if (item.dwPosEnchant / 100 == 0)
		{
			bGameRoomPet = false;
		}
		else
		{
			bGameRoomPet = true;
		}

		return bGameRoomPet;
	}

	/// <summary>
	/// Acts only on ITEM_INFO_USE updates. A slot still in the inventory is removed only when its
	/// count reaches 0, while a slot already gone is removed unconditionally.
	/// </summary>
	public void CheckRemovePet(byte byType, short sSlot)
	{
		if (byType == (byte)eItemInfoType.ITEM_INFO_USE)
		{
			if (EntityMgr.Instance.playerInventory.PetItemList.ContainsKey(sSlot))
			{
				EquipItem item = EntityMgr.Instance.playerInventory.PetItemList[sSlot];
				if (item != null)
				{
					if (item.sItemCount == 0)
					{
						// The slot in byEquipPetSlot is disposed through EntityPet instead, since
						// InitAllPetPosition never adds it to this container.
						if (sSlot == Managers.FamilyData.byEquipPetSlot)
						{
							EntityPet entityPet = EntityMgr.Instance.GetEntityPet();
							if (entityPet != null)
							{
								entityPet.Dispose();
							}
						}
						else
						{
							this.RemovePet(sSlot);

							this.InitPetSNG();
						}
					}
				}
			}
			else
			{
				if (sSlot == Managers.FamilyData.byEquipPetSlot)
				{
					EntityPet entityPet = EntityMgr.Instance.GetEntityPet();
					if (entityPet != null)
					{
						entityPet.Dispose();
					}
				}
				else
				{
					this.RemovePet(sSlot);

					this.InitPetSNG();
				}
			}
		}
	}

    public void ForceRemovePet(short sSlot)
    {
        this.RemovePet(sSlot);

        this.InitPetSNG();
    }

	/// <summary>
	/// param is the PetContainerInfo passed by CreatePetObj. It must still be that type, since the
	/// cast throws otherwise; a null or non-Object result leaves petObj unset.
	/// </summary>
	private void funcPetLoadCompleted(object res, object param)
	{
		PetContainerInfo _Info = (PetContainerInfo)param;

        Object res2 = res as Object;
        if (res2 != null)
        {
            _Info.petObj = Object.Instantiate(res2) as GameObject;
            if (_Info.petObj)
            {
                // Position, rotation and scale are set before SetCollider runs, because the
                // collider centre for flying pets depends on the pet's height.
                _Info.petObj.transform.position = GetPetPosition(_Info.item);
                _Info.petObj.transform.localEulerAngles = vInitRot;
                _Info.petObj.transform.localScale = GetTableScale(_Info.item);

                this.SetSound(_Info);
                this.SetCollider(_Info, IsFlyingPet(_Info.slot));
                this.PetAnimationLoad(_Info);

                // The widget could not be placed in CreatePetObj because the model did not exist
                // yet.
                this.InitSNGPosition(_Info);

                if (_Info.petObj.transform.position.y < 0.1f)
                {
                    this.ShadowSetting(_Info.petObj);
                }
            }
        }
	}

	/// <summary>
	/// Scans the whole pet table without breaking, so when several rows share the item id the last
	/// one's touch sound wins.
	/// </summary>
	private void SetSound(PetContainerInfo _info)
	{
		if (_info == null) {return;}

		if (_info.item != null)
		{
			foreach (GameTableStruct.PET_TABLE _Table in Managers.table.m_tbl_Pet.Values)
			{
				if ((long)_Table.dwPetID == _info.item.dwItemID)
				{
					_info.szSound = _Table.sPetTouchOgg;
				}
			}
		}
	}

	/// <summary>
	/// Only a newly added collider is shaped; an existing CapsuleCollider is kept as it is.
	/// Example: a flying pet at y 0.3 gets a centre y of 1.3, one at y 0 gets 1.6, and a land pet
	/// gets 0.5.
	/// </summary>
	private void SetCollider(PetContainerInfo _info, bool bFlyingPet)
	{
		if (_info == null) {return;}

        if (_info.petObj)
        {
            _info.collider = _info.petObj.GetComponent<CapsuleCollider>();
            if (_info.collider == null)
            {
                _info.collider = _info.petObj.AddComponent<CapsuleCollider>();

                if (bFlyingPet)
                {
                    if (_info.petObj.transform.position.y > 0.1f)
                    {
                        _info.collider.center = new Vector3(0.0f, _info.petObj.transform.position.y + 1.0f, 0.0f);
                    }
                    else
                    {
                        _info.collider.center = new Vector3(0.0f, _info.petObj.transform.position.y + 1.6f, 0.0f);
                    }
                }
                else
                {
                    _info.collider.center = new Vector3(0.0f, 0.5f, 0.0f);
                }

                _info.collider.height = 1.5f;
            }
        }
	}

	/// <summary>
	/// petObj must be set and its name must keep at least one character after the replace,
	/// otherwise the Remove call throws.
	/// </summary>
	private void PetAnimationLoad(PetContainerInfo _info)
	{
		//animation
		string animationName = string.Empty;
        string animationNameTouch = string.Empty;
		#region 각각의 펫들은 모두 달라서 패턴을 찾아 애니메이션 이름 지정
        // Example: a clone named "Abc1_00_00(Clone)" becomes "Abc1", then "Abc" after the last
        // character is dropped, giving idle "Abc_IdleAll" and touch "Abc_Idle02".
        animationName = _info.petObj.name.Replace("_00_00(Clone)", string.Empty);
        animationName = animationName.Remove(animationName.Length - 1);
        animationNameTouch = animationName;

        animationName += "_IdleAll";
        animationNameTouch += "_Idle02";

        _info.szIdleAni = animationName;
        _info.szTouchAni = animationNameTouch;
		#endregion

		#region 애니메이션 로딩 -> 방 전체의 등장하는 펫 애니는 Idle All애니로 다 변경
        this.LoadAnimation(animationName, _info.petObj);
		#endregion
	}

    /// <summary>
    /// Plays the named clip looping if the Animation component already has it; otherwise it asks
    /// the loader for the clip, and funcClipLoadCompleted adds and plays it.
    /// </summary>
    private void LoadAnimation(string name, GameObject go)
    {
        if (go != null)
        {
            Animation _Animation = go.GetComponent<Animation>();
            if (_Animation == null)
            {
                _Animation = go.AddComponent<Animation>();
            }

            _Animation.wrapMode = WrapMode.Loop;
            _Animation.clip = _Animation.GetClip(name);

            if (_Animation.clip == null)
            {
                AssetBundleManager.ObjectLoader.LoadObject(name, funcClipLoadCompleted, (object)go);
            }
            else
            {
                bool bPlay = _Animation.Play();
            }
        }
    }

    /// <summary>
    /// Adds the loaded clip under its own name, which must match the requested name for later
    /// GetClip and IsPlaying checks to find it.
    /// </summary>
    private void funcClipLoadCompleted(object res, object param)
    {
        AnimationClip _Clip = res as AnimationClip;
        if (_Clip != null)
        {
            GameObject go = (GameObject)param;
            if (go != null)
            {
                if(go.animation != null)
                {
                    go.animation.AddClip(_Clip, _Clip.name);
                    bool bPlay = go.animation.Play(_Clip.name);
                }
            }
        }
    }

	/// <summary>
	/// Instantiates the blob prefab from Resources and parents it under the pet, 0.02 above its
	/// origin.
	/// </summary>
	private void ShadowSetting(GameObject go)
 	{
        GameObject blob = Object.Instantiate(Resources.Load("Data/Loader/blob", typeof(GameObject))) as GameObject;
		if (blob)
		{
			blob.transform.parent = go.transform;
			blob.transform.localPosition = new Vector3(0, 0.02f, 0);
		}
 	}

	/// <summary>
	/// Plays the one-shot touch clip and sound, refreshes all widgets, opens this pet's widget menu
	/// and shows the status panel above the pet.
	/// </summary>
	private void TouchPet(PetContainerInfo _info)
	{
		if (_info == null) {return;}

        #region 펫 터치 애니
        if (_info.petObj)
        {
            Animation _Animation = _info.petObj.GetComponent<Animation>();
            if (_Animation == null)
            {
                _Animation = _info.petObj.AddComponent<Animation>();
            }   

            // A touch during a running touch clip does not restart it; the rest of the method
            // still runs.
            if (!_Animation.IsPlaying(_info.szTouchAni))
            {
                _Animation.wrapMode = WrapMode.Once;
                _Animation.clip = _Animation.GetClip(_info.szTouchAni);

                if (_Animation.clip == null)
                {
                    // When the clip has to be loaded first, the sound is played by
                    // funcTouchClipLoadCompleted once it arrives.
                    AssetBundleManager.ObjectLoader.LoadObject(_info.szTouchAni, funcTouchClipLoadCompleted, _info);
                }
                else
                {
                    _Animation.Play(_info.szTouchAni);
                    Managers.Audio.Play(_info.szSound);
                }
            }
        }
        #endregion

        if (EntityMgr.Instance.petContainer != null)
        {
            EntityMgr.Instance.petContainer.InitPetSNG();
        }

        bool bFlyingPet = IsFlyingPet(_info.slot);

        if (_info.petSNGObj)
        {
            NGPetSNG _PetSNG = _info.petSNGObj.GetComponent<NGPetSNG>();
            if (_PetSNG != null)
            {
                // A widget showing a friend-help state keeps it instead of switching to the menu.
                if (_PetSNG.GetState() != ePetState.FriendHelp)
                {
                    _PetSNG.SetFlyingPet(bFlyingPet);
                    _PetSNG.SetState(ePetState.Menu);
                }
            }
        }

        SetPetStatus(_info, bFlyingPet);
    }

    /// <summary>
    /// Closes the selected pet's widget and the shared status and menu panels; _SelectInfo itself
    /// is not cleared.
    /// </summary>
    public void PetSelectRelease()
    {
        if (_SelectInfo != null)
        {
            PetContainerInfo _Info = EntityMgr.Instance.petContainer.GetPetInfo(_SelectInfo.slot);
            if (_Info != null)
            {
                if (_Info.petSNGObj)
                {
                    NGPetSNG _PetSNG = _Info.petSNGObj.GetComponent<NGPetSNG>();
                    if (_PetSNG != null)
                    {
                        _PetSNG.funcClose(null);
                    }
                }
            }
        }

        if (UIManager.Inst.ngPetStatus)
        {
            UIManager.Inst.ngPetStatus.funcClose(null);
        }

        if (UIManager.Inst.ngPetSNGMenu)
        {
            UIManager.Inst.ngPetSNGMenu.funcClose(null);
        }
    }

    /// <summary>
    /// True when the inventory item in this slot matches a pet table row whose dPetMoveType is 2;
    /// otherwise it returns false, including for an empty slot.
    /// </summary>
    private bool IsFlyingPet(short slot)
    {
        bool bFlyingPet = false;
        if (EntityMgr.Instance.playerInventory.PetItemList.ContainsKey((short)slot))
        {
            EquipItem _Item = EntityMgr.Instance.playerInventory.PetItemList[(short)slot];
            if (_Item != null)
            {
                foreach (GameTableStruct.PET_TABLE _Table in Managers.table.m_tbl_Pet.Values)
                {
                    if ((long)_Table.dwPetID == _Item.dwItemID)
                    {
                        if (_Table.dPetMoveType == 2)
                        {
                            bFlyingPet = true;
                            break;
                        }
                    }
                }
            }
        }

        return bFlyingPet;
    }

	/// <summary>
	/// The level and exp are filled only when the pet panel exists and the slot is still in the
	/// inventory; the panel is still shown and positioned either way.
	/// </summary>
	private void SetPetStatus(PetContainerInfo _info, bool bFlyingPet)
	{
		if (UIManager.Inst.ngPetStatus)
		{
			UIManager.Inst.ngPetStatus.gameObject.SetActive(true);

			if (UIManager.Inst.ngPetPanel)
			{
                if (EntityMgr.Instance.playerInventory.PetItemList.ContainsKey(_info.slot))
                {
                    EquipItem _Item = EntityMgr.Instance.playerInventory.PetItemList[(short)_info.slot];
                    if (_Item != null) 
                    { 
                        UIManager.Inst.ngPetStatus.SetStatus(_Item.dwItemID, _Item.byLevel, _Item.dwExp); 
                    }
                }
			}

            if (_info.petObj)
            {
                UIManager.Inst.ngPetStatus.SetPosition(_info.petObj.transform.position, bFlyingPet);
            }
		}
	}

    /// <summary>
    /// Finds the entry by its slot field rather than by key and stops at the first match.
    /// </summary>
    public void SetPetStatus(short slot)
    {
        foreach (PetContainerInfo _info in dicPetInfo.Values)
        {
            if (_info == null) { continue; }

            if (_info.slot == slot)
            {
                SetPetStatus(_info, IsFlyingPet(slot));
                break;
            }
        }
    }

    /// <summary>
    /// Plays the touch clip and sound once loaded, unless the pet model was destroyed in the
    /// meantime.
    /// </summary>
    private void funcTouchClipLoadCompleted(object res, object param)
    {
        AnimationClip _Clip = res as AnimationClip;
        if (_Clip != null)
        {
            PetContainerInfo _Info = (PetContainerInfo)param;
            if (_Info != null && _Info.petObj != null)
            {
                if (_Info.petObj.animation != null)
                {
                    _Info.petObj.animation.AddClip(_Clip, _Clip.name);
                    _Info.petObj.animation.Play(_Clip.name);
                    Managers.Audio.Play(_Info.szSound);
                }
            }
        }
    }

	/// <summary>
	/// Replaces the cached food list. A null list leaves it empty, and two entries with the same
	/// bySlot make Add throw.
	/// </summary>
	public void SetFoodList(List<PetFood> listFood)
	{
		this.dicPetFood.Clear();
		if (listFood == null) { return; }

        for (int ii = 0; ii < listFood.Count; ii++)
        {
            if (listFood[ii] == null) { continue; }

            this.dicPetFood.Add((short)listFood[ii].bySlot, listFood[ii]);
        }
    }

	/// <summary>
	/// Pushes each widget its slot's food end time and exp, or zeros when it has no food, then
	/// refreshes food constants, friend icons and widget positions.
	/// </summary>
	public void InitPetSNG()
    {
		foreach (KeyValuePair<short, PetContainerInfo> petInfo in this.dicPetInfo)
		{
			bool bCompare = false;

			if (petInfo.Value == null) { continue; }
			if (petInfo.Value.petSNGObj == null) { continue; }

			NGPetSNG _PetSNG = petInfo.Value.petSNGObj.GetComponent<NGPetSNG>();

			foreach (KeyValuePair<short, PetFood> petFood in this.dicPetFood)
			{
                if (petFood.Value == null) { continue; }

				if (petFood.Value.bySlot == petInfo.Value.slot)
				{
					if (_PetSNG != null)
					{
						_PetSNG.SetData(petFood.Value.bySlot, petFood.Value.dwTime, petFood.Value.dwExp);
					}

					bCompare = true;

					break;
				}
			}

			// Zeros reset a widget whose food entry was removed since the last call.
			if (!bCompare)
			{
				if (_PetSNG != null)
				{
					_PetSNG.SetData((short)petInfo.Key, 0, 0);
				}
			}
		}

        // The table values read here are used by later AddPetFood calls, not by the data just
        // sent.
        this.SetFoodData();

		this.SetHelpFriend();

        this.UpdatePetSNGPosition();
    }

    private void SetFoodData()
    {
        GameTableStruct.ITEM_TABLE _Table = null;

        if (Managers.table.m_tbl_Item.TryGetValue(PET_FOOD_INDEX_1, out _Table))
        {
            PET_FOOD_EXP_1 = (int)_Table.dwSupplyCount;
            PET_FOOD_TIME_1 = (int)_Table.IBasicOptionValue01;
        }

        if (Managers.table.m_tbl_Item.TryGetValue(PET_FOOD_INDEX_2, out _Table))
        {
            PET_FOOD_EXP_2 = (int)_Table.dwSupplyCount;
            PET_FOOD_TIME_2 = (int)_Table.IBasicOptionValue01;
        }
    }

	/// <summary>
	/// Does nothing if the entry already has a widget, so repeated calls from CreatePetObj and
	/// AddPetObj create one clone per pet.
	/// </summary>
	public void AddPetSNG(PetContainerInfo _info)
	{
		if (_info == null) {return;}
        if (_info.petSNGObj != null) { return; }

		if (UIManager.Inst.ngPetSNG != null)
		{
			// The widget is a clone of the UIManager template, parented under the UI camera so it
			// draws in UI space.
			_info.petSNGObj = Object.Instantiate((Object)UIManager.Inst.ngPetSNG.gameObject) as GameObject;
		}

		if (_info.petSNGObj)
		{
			if (UIManager.Inst.uiCamera != null)
			{
				_info.petSNGObj.transform.parent = UIManager.Inst.uiCamera.transform;
			}

			_info.petSNGObj.SetActive(true);
		}
    }

	public NGPetSNG GetPetSNG(short slot)
	{
		if (this.dicPetInfo.ContainsKey(slot) && this.dicPetInfo[slot] != null && this.dicPetInfo[slot].petSNGObj)
		{
			return this.dicPetInfo[slot].petSNGObj.GetComponent<NGPetSNG>();
		}

		return null;
	}

	public void DestroyPetSNG(short slot)
	{
		if (this.dicPetInfo.ContainsKey(slot))
		{
			if (this.dicPetInfo[slot].petSNGObj)
			{
				Object.Destroy(this.dicPetInfo[slot].petSNGObj);
				// Cleared so that AddPetSNG can create a new widget for this entry later.
				this.dicPetInfo[slot].petSNGObj = null;
			}
		}
	}

	/// <summary>
	/// Records a new feeding for a slot that has a widget, overwriting any earlier food, and shows
	/// it right away. An unknown foodID leaves exp and time as the new PetFood holds them.
	/// </summary>
	public void AddPetFood(short slot, int foodID)
	{
		if (this.dicPetInfo.ContainsKey(slot))
		{
			if (this.dicPetInfo[slot].petSNGObj)
			{
				PetFood petFood = new PetFood();

				// The map key stays the short slot, while the stored bySlot is narrowed to a byte.
				petFood.bySlot = (byte)slot;
				if (foodID == PET_FOOD_INDEX_1)
				{
					petFood.dwExp = this.PET_FOOD_EXP_1;
					petFood.dwTime = this.GetFoodTime(PET_FOOD_INDEX_1);
				}
				else if (foodID == PET_FOOD_INDEX_2)
				{
					petFood.dwExp = this.PET_FOOD_EXP_2;
					petFood.dwTime = this.GetFoodTime(PET_FOOD_INDEX_2);
				}

				if (this.dicPetFood != null)
				{
					if (!this.dicPetFood.ContainsKey(slot))
					{
						this.dicPetFood.Add(slot, petFood);
					}
					else
					{
						this.dicPetFood[slot] = petFood;
					}
				}

				NGPetSNG _PetSNG = this.dicPetInfo[slot].petSNGObj.GetComponent<NGPetSNG>();
				if (_PetSNG != null)
				{
					_PetSNG.SetData(slot, petFood.dwTime, petFood.dwExp);
				}
			}
		}
	}

	/// <summary>
	/// Returns the feeding end time as whole seconds from the fixed origin below, using local time.
	/// Example: food 1 with a 3600 s duration gives now + 3600 s, counted from that origin. An
	/// unknown id returns the current time.
	/// </summary>
	private int GetFoodTime(int foodID)
	{
		System.DateTime origin = new System.DateTime(1970, 1, 1, 9, 0, 0);
		System.DateTime nowTime = System.DateTime.Now;
		if (foodID == PET_FOOD_INDEX_1)
		{
			nowTime = nowTime.AddSeconds(PET_FOOD_TIME_1);
		}
		else if (foodID == PET_FOOD_INDEX_2)
		{
			nowTime = nowTime.AddSeconds(PET_FOOD_TIME_2);
		}

		return (int)(nowTime - origin).TotalSeconds;
	}

	/// <summary>
	/// The old list is cleared, then the field takes the caller's list itself, so later removals in
	/// PetHelpCheck change that list.
	/// </summary>
	public void LoadPetHelp(List<PetHelp> listHelp)
	{
		this.listPetHelp.Clear();
		this.listPetHelp = listHelp;
	}

	/// <summary>
	/// Clears every widget's friend icons first, so a slot no longer in the list shows none; then
	/// one SetFriendIcon call is made for each help entry matching a pet's slot.
	/// </summary>
	private void SetHelpFriend()
	{
		if (this.listPetHelp == null) {return;}

		foreach (KeyValuePair<short, PetContainerInfo> petInfo in this.dicPetInfo)
		{
			if (petInfo.Value.petSNGObj)
			{
				NGPetSNG _PetSNG = petInfo.Value.petSNGObj.GetComponent<NGPetSNG>();
				if (_PetSNG != null)
				{
					_PetSNG.ClearListHelpFriend();
				}
			}
		}

		foreach (KeyValuePair<short, PetContainerInfo> petInfo in this.dicPetInfo)
		{
			for (int ii = 0; ii < this.listPetHelp.Count; ii++)
			{
				if (petInfo.Value != null && petInfo.Value.slot == this.listPetHelp[ii].bySlot)
				{
					if (petInfo.Value.petSNGObj)
					{
						NGPetSNG _PetSNG = petInfo.Value.petSNGObj.GetComponent<NGPetSNG>();
						if (_PetSNG != null)
						{
							_PetSNG.SetFriendIcon(listPetHelp[ii].szAccount);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Shows the check effect on the slot's widget, then drops the first help entry with the same
	/// account, compared case-insensitively, and the same slot.
	/// </summary>
	public void PetHelpCheck(byte result, byte slot, string account)
	{
		if (this.dicPetInfo.ContainsKey(slot))
		{
			if (this.dicPetInfo[slot].petSNGObj)
			{
				NGPetSNG _PetSNG = this.dicPetInfo[slot].petSNGObj.GetComponent<NGPetSNG>();
				if (_PetSNG != null)
				{
					_PetSNG.FriendCheckEffect(result);
				}
			}
		}

		for (int ii = 0; ii < this.listPetHelp.Count; ii++)
		{
            if (listPetHelp[ii] != null)
            {
                if (this.listPetHelp[ii].szAccount.ToLower() == account.ToLower())
                {
                    if (this.listPetHelp[ii].bySlot == slot)
                    {
                        this.listPetHelp.Remove(listPetHelp[ii]);

                        break;
                    }
                }
            }
		}
	}

	/// <summary>
	/// Plays the collect effect, resets the widget to no food and forgets the slot's food entry.
	/// </summary>
	public void PetFoodGet(short slot)
	{
		if (this.dicPetInfo.ContainsKey(slot))
		{
			if (this.dicPetInfo[slot].petSNGObj)
			{
				NGPetSNG _PetSNG = this.dicPetInfo[slot].petSNGObj.GetComponent<NGPetSNG>();
				if (_PetSNG != null)
				{
					_PetSNG.FoodGetEffect();
					_PetSNG.SetData(slot, 0, 0);

					if (this.dicPetFood != null)
					{
						this.dicPetFood.Remove(slot);
					}
				}
			}
		}

		// 누를 때 연 상태 창에도 먹이를 먹은 뒤의 레벨, 경험치
		if (UIManager.Inst.ngPetStatus && UIManager.Inst.ngPetStatus.gameObject.activeSelf)
		{
			this.SetPetStatus(slot);
		}
	}

	/// <summary>
	/// Same reset as PetFoodGet but without the effect or a status refresh.
	/// </summary>
	public void PetFoodDelete(short slot)
	{
		if (this.dicPetInfo.ContainsKey(slot))
		{
			if (this.dicPetInfo[slot].petSNGObj)
			{
				NGPetSNG _PetSNG = this.dicPetInfo[slot].petSNGObj.GetComponent<NGPetSNG>();
				if (_PetSNG != null)
				{
					_PetSNG.SetData(slot, 0, 0);

					if (this.dicPetFood != null)
					{
						this.dicPetFood.Remove(slot);
					}
				}
			}
		}
	}

    public void UpdatePetSNGPosition()
    {
        foreach (PetContainerInfo petInfo in this.dicPetInfo.Values)
        {
			if (petInfo == null) {continue;}

            InitSNGPosition(petInfo);
        }
    }

	/// <summary>
	/// Needs both the model and the widget; it re-reads flying state so the widget offset matches
	/// the pet type.
	/// </summary>
	private void InitSNGPosition(PetContainerInfo _info)
	{
		if (_info.petObj)
		{
			if (_info.petSNGObj)
			{
				NGPetSNG _PetSNG = _info.petSNGObj.GetComponent<NGPetSNG>();
				if (_PetSNG)
				{
					_PetSNG.SetFlyingPet(IsFlyingPet(_info.slot));
					_PetSNG.SetPosition(_info.petObj.transform.position);
				}
			}
		}
	}

	/// <summary>
	/// Decodes x and y from dwPosEnchant with the last two digits dropped. Example: 12302099 gives
	/// intData 12302000 and intPosX 12300000, so x is 1.23 and y is (12302000 − 12300000) / 10000 =
	/// 0.2. Any y above 0.3 is clamped to 0.3.
	/// </summary>
	private Vector3 GetPetPosition(EquipItem item)
    {
        Vector3 v3Pos = Vector3.zero;
        if (item == null) { return v3Pos; }

		int intData = item.dwPosEnchant / 100 * 100;

		int intPosX = intData / 100000 * 100000;
		float posX = intPosX / 10000000f;
		
		// posX is a float, so this subtraction is done in float arithmetic and y may carry small
		// rounding.
		float posY = (intData - posX * 10000000) / 10000f;
		if(posY > 0.3f)
		{
			posY = 0.3f;
		}

		v3Pos = new Vector3(posX, posY, PET_POS_Z);

		return v3Pos;
	}

	/// <summary>
	/// Uses the first pet position row whose id matches the item and whose scene name appears in
	/// the current scene name, ignoring case; otherwise it returns the default scale of 0.6.
	/// </summary>
	private Vector3 GetTableScale(EquipItem item)
	{
        Vector3 v3Scale = vInitScale;
        if (item == null) { return v3Scale; }

		foreach (GameTableStruct.PET_POS_TABLE _Table in Managers.table.m_tbl_PetPos.Values)
		{
			if ((long)_Table.dwID == item.dwItemID)
			{
				if (AssetBundleManager.Instance.curScene.ToLower().Contains(_Table.szScene.ToLower()))
				{
					v3Scale = new Vector3(_Table.fScale, _Table.fScale, _Table.fScale);
                    break;
				}
			}
		}

        return v3Scale;
	}

    /// <summary>
    /// Loads the level-up effect for a slot whose model exists; funcLevelUpFXLoad places it.
    /// </summary>
    public void LevelUp(short slot)
    {
        if (this.dicPetInfo.ContainsKey(slot))
        {
            if (this.dicPetInfo[slot].petObj)
            {
                AssetBundleManager.ObjectLoader.LoadObject("FX_LevelUP", funcLevelUpFXLoad, this.dicPetInfo[slot].petObj);
            }
        }
    }

    /// <summary>
    /// Only one effect is tracked: a second load replaces this reference and restarts the timer,
    /// and DestroyFX removes only the object held here.
    /// </summary>
    private GameObject fxLevelUp = null;
    private bool bFXInvoke;
    private float fDelta;
    private void funcLevelUpFXLoad(object res, object param)
    {
        if (res == null) { return; }

        this.fxLevelUp = Object.Instantiate((Object)res) as GameObject;
        if (this.fxLevelUp)
        {
            GameObject goPet = param as GameObject;
            if (goPet)
            {
                // The effect takes the pet's local position as its own, 0.3 higher, without being
                // parented to the pet.
                this.fxLevelUp.transform.localPosition = goPet.transform.localPosition;
                fxLevelUp.transform.localPosition += new Vector3(0.0f, 0.3f, 0.0f);

                bFXInvoke = true;
                fDelta = 0.0f;

                Managers.Audio.Play("G_Bas_Age");
            }
        }
    }

    /// <summary>
    /// Called by Update once the effect has been shown longer than FX_TIME.
    /// </summary>
    private void DestroyFX()
    {
        if (!this.fxLevelUp) { return; }
        
        Object.Destroy(this.fxLevelUp);
    }
}
