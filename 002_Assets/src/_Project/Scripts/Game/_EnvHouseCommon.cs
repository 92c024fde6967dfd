/*
 * Keeps the room's furniture, wall, floor, picture, flower and effect state in static fields
 * shared by every caller, and drives the scene changes from that state. Equip calls map an
 * inventory slot type to a room slot and request an asset by name. The loader's callbacks then
 * place prefabs under named anchor objects or change textures and colors on named renderers, using
 * a parameter object passed through the load. UpdateFurnitureEffect builds a queue of particle
 * effects, and Update must be called each frame to replay them one at a time. The seasonal flower
 * texture and background music follow the child's current month and disease state.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class EnvHouseCommon
{
	/// <summary>
	/// Default item ids for each furniture slot, returned by GetDefaultItem. They are public static
	/// and not readonly, so any caller can reassign them.
	/// </summary>
	public static int DefaultBed_ID = 1001001;
	public static int DefaultBedsid_ID = 1002001;
	public static int DefaultDressingTable_ID = 1003001;
	public static int DefaultChair_ID = 1004001;
	public static int DefaultFireplace_ID = 1005001;
	public static int DefaultBookshelf_ID = 1006001;
	public static int DefaultTeaTable_ID = 1007001;
	public static int DefaultCarpet_ID = 1008001;
	public static int DefaultEntrance_ID = 1011001;
	public static int DefaultSofa_ID = 1012001;
	public static int DefaultBedsid2_ID = 1013001;
	public static int DefaultFlowerpot_ID = 1014001;
	public static int DefaultTable_ID = 1015001;
	public static int DefaultWindow01_ID = 1016001;
	public static int DefaultSink_ID = 1017001;
	public static int DefaultWindow02_ID = 1018001;

	/// <summary>
	/// Wall and floor defaults, which UnEquipAll reapplies through the texture path.
	/// </summary>
	public static int DefaultWall_ID = 1009001;
	public static int DefaultFloor_ID = 1010001;

	/// <summary>
	/// Values 0 to 15 index EquipHouseSlots, EquipHouseItems and HouseSlots. WallSlot (16) and
	/// FloorSlot (17) fall outside those arrays and are handled only by texture changes.
	/// </summary>
	public enum HouseSlot
	{
		BedSlot = 0,
		BedsidSlot = 1,
		DressingTableSlot = 2,
		ChairSlot = 3,
		FireplaceSlot = 4,
		TeaTableSlot = 5,
		EntranceSlot = 6,
		CarpetSlot = 7,
		SofaSlot = 8,
		BookshelfSlot = 9,
		Bedsid2Slot = 10,
		FlowerpotSlot = 11,
		TableSlot = 12,
		Window01Slot = 13,
		SinkSlot = 14,
		Window02Slot = 15,
		WallSlot = 16,
		FloorSlot = 17,
	}

	/// <summary>
	/// Scene anchor names, where the position in the array equals the HouseSlot value: BedSlot (0)
	/// is "Slot_0" and Window02Slot (15) is "Slot_15".
	/// </summary>
	public static string[] HouseSlots = "Slot_0|Slot_1|Slot_2|Slot_3|Slot_4|Slot_5|Slot_6|Slot_7|Slot_8|Slot_9|Slot_10|Slot_11|Slot_12|Slot_13|Slot_14|Slot_15".Split('|');

    /// <summary>
    /// Renderer objects are matched against these names by exact string equality when wall or floor
    /// textures change.
    /// </summary>
    public static string HouseWall = "MyRoom_Wall";
    public static string HouseFloor = "MyRoom_Floor";
	/// <summary>
	/// The literal 0 comes before the placeholder, so index 3 formats as "RoomWall_03".
	/// </summary>
	public static string MyRoomWall = "RoomWall_0{0}";

    /// <summary>
    /// A picture value of 2 formats as "Picture_02". Flower index 4 gives "Flower_04".
    /// </summary>
    private const string szPictureName = "Picture_0{0}";
    private const string szFlowerName = "Flower_0{0}";

	/// <summary>
	/// EquipHouseItems holds the instantiated furniture per slot, each parented under the anchor at
	/// the same index in EquipHouseSlots.
	/// </summary>
	public static GameObject[] EquipHouseItems = new GameObject[16];
	public static GameObject[] EquipHouseSlots = new GameObject[16];

    /// <summary>
    /// These caches are filled by InitHouseSlots. When a cache is empty, funcHouseTextureChange
    /// falls back to a full scene search.
    /// </summary>
    private static List<MeshRenderer> WallRenderers = new List<MeshRenderer>();
    private static List<MeshRenderer> FloorRenderers = new List<MeshRenderer>();

    /// <summary>
    /// The wall table id and pattern index that were last applied. The two colors start with the
    /// same default values that EquipSlotItem restores when use is 0.
    /// </summary>
    public static int nWallIndex = 0;
    public static Color cColorWall = new Color(0.85f, 0.73f, 0.48f);
    public static int nPattIndex = 0;
    public static Color cColorPatt = new Color(0.77f, 0.6f, 0.17f);

    /// <summary>
    /// Travels through the asset loader to funcHouseTextureChange. nOpt chooses which material
    /// properties receive the loaded texture and cColor.
    /// </summary>
    public class HouseTextureInfo
	{
		public string goName;
		public string matName;
		public Color cColor;
		public int nOpt;
	}

	/// <summary>
	/// One queued furniture effect: fTime is the countdown before its next load, fDuration is read
	/// from the particle system, fxObject is the live instance, and nSlot is a HouseSlot index.
	/// </summary>
	public class FX_INSTANS
	{
		public float fTime;
		public float fDuration;
		public GameObject fxObject;
		public string fxName;
		public int nSlot;
	}

	/// <summary>
	/// Only the fxList entry at s_CurrentSlot counts down. Effects therefore play in turn rather
	/// than all at once.
	/// </summary>
	private static List<FX_INSTANS> fxList = new List<FX_INSTANS>();
	private static int s_CurrentSlot = 0;

    
    
    /// <summary>
    /// Caches the anchors and the wall and floor renderers, so later texture changes can skip
    /// searching the whole scene.
    /// </summary>
    public static void InitHouseSlots()
    {
        
		for (int i = 0; i < 16; i++)
		{
			EquipHouseSlots[i] = GameObject.Find(HouseSlots[i]);
		}
        // For Performance
        WallRenderers.Clear();
        FloorRenderers.Clear();
        // FindObjectsOfType returns only active objects, so renderers on inactive walls or floors
        // are not cached here.
        MeshRenderer[] rsMeshRenderer = (MeshRenderer[])GameObject.FindObjectsOfType(typeof(MeshRenderer));
        foreach (var mr in rsMeshRenderer)
        {
            if (mr.gameObject.name == HouseWall)
            {
                // Guards against adding the same renderer twice if this method runs more than
                // once.
                if (!WallRenderers.Contains(mr))
                    WallRenderers.Add(mr);
            }
            else if (mr.gameObject.name == HouseFloor)
            {
                if (!FloorRenderers.Contains(mr))
                    FloorRenderers.Add(mr);
            }
        }
	}

	/// <summary>
	/// The flower index last applied. SettingRoomPicture sets it to -1 so the next
	/// HouseFlowerChange reapplies the flower and music.
	/// </summary>
	static private int nCurFlowerIndex = 0;
	/// <summary>
	/// Destroys every placed furniture instance. The array entries keep their references, which
	/// Unity equality then reports as null.
	/// </summary>
	public static void OnDestroy()
	{
		foreach (GameObject go in EquipHouseItems)
		{
			GameObject.Destroy(go);
		}
	}
	
	/// <summary>
	/// Wall-aware overload. A non-wall item with use 0 takes the plain equip path. Otherwise the
	/// wall and pattern colors are chosen first. The DesignChange table is then scanned for the row
	/// matching the pattern index and the row matching dwItem by id or icon number.
	/// </summary>
	public static void EquipSlotItem(UIIconType type, int dwItem, byte use, byte wallPatt, int pattColor, int wallColor)
	{
		switch (type)
		{
			case UIIconType.FurnitureBuff1:
			case UIIconType.FurnitureBuff2:
				return;
		}
		// The wall slot always continues to the wall branch, even when use is 0.
		if (use == 0 && type != UIIconType.WallSlot)
		{
			EquipSlotItem(ConvertHouseSlot(type), dwItem, false);
		}
		else
		{
			if (use == 0)
			{
				// With use 0 on the wall, the pattern index is forced to 19 and both colors go
				// back to their field defaults.
				wallPatt = 19;
				cColorWall = new Color(0.85f, 0.73f, 0.48f);
				cColorPatt = new Color(0.77f, 0.6f, 0.17f);
			}
			else
			{
				cColorPatt = UIManager.Inst.ngCustomizing.DWORD_To_Color(pattColor);
				cColorWall = UIManager.Inst.ngCustomizing.DWORD_To_Color(wallColor);
			}
			nPattIndex = wallPatt;
			
			string szPatt = string.Empty;
			string szWallTexture = string.Empty;
			// The wall texture is requested the moment its row is found, with option 3 (main
			// texture plus _WallColor). The loop stops once both rows have been seen.
			foreach (GameTableStruct.DESIGNCHANGE_TABLE tb in Managers.table.m_tbl_DesignChange.Values)
			{
				if (tb.bItemGroup == 29 && tb.bItemRate == wallPatt)
				{
					szPatt = tb.szMDName;
					if (szWallTexture != string.Empty)
						break;	
				}
				else if (tb.dwID == dwItem || tb.dwIconNumber == dwItem)
				{
					szWallTexture = tb.szMDName;
					nWallIndex = (int)tb.dwID;
					ChangeTexture(HouseWall, HouseWall, szWallTexture, cColorWall, 3);
					if (szPatt != string.Empty)
						break;	
				}
			}
			
			// The pattern is applied after the scan with option 6 (_PatternTex plus material
			// color). This happens whether or not a wall row matched.
			ChangeTexture(HouseWall, HouseWall, szPatt, cColorPatt, 6);
		}
	}
	
	/// <summary>
	/// Furniture buff types have no room slot and are ignored. Any other type equips without the
	/// default flag.
	/// </summary>
	public static void EquipSlotItem(UIIconType type, int dwItem)
	{
		switch (type)
		{
			case UIIconType.FurnitureBuff1:
			case UIIconType.FurnitureBuff2:
				return;
		}
	    EquipSlotItem(ConvertHouseSlot(type), dwItem, false);
	}
	
	/// <summary>
	/// Same filtering as above, but the caller chooses whether an existing item is kept.
	/// </summary>
	public static void EquipSlotItem(UIIconType type, int dwItem, bool bDefalut)
	{
		switch (type)
		{
			case UIIconType.FurnitureBuff1:
			case UIIconType.FurnitureBuff2:
				return;
		}
	    EquipSlotItem(ConvertHouseSlot(type), dwItem, bDefalut);
	}
	
	public static void EquipSlotItem(HouseSlot slot, int dwItem)
	{
        EquipSlotItem(slot, dwItem, false);
	}

	/// <summary>
	/// Wall and floor use the last '/' segment of the item's model name as a texture: a model
	/// "a/b/Wall_01" loads "Wall_01_tga". Other slots load "Prefab_&lt;segment&gt;", and
	/// funcHouseItemLoadCompleted places it using the boxed slot.
	/// </summary>
	public static void EquipSlotItem(HouseSlot slot, int dwItem, bool bDefalut)
    {
        if (slot == HouseSlot.WallSlot || slot == HouseSlot.FloorSlot)
        {
			string szItemModel = TableHelper.GetItemModelName(dwItem);
			string[] split = szItemModel.Split('/');

            if (szItemModel != string.Empty)
            {
                if (slot == HouseSlot.WallSlot)
                    ChangeTexture(HouseWall, HouseWall, split[split.Length - 1]);
                else
                    ChangeTexture(HouseFloor, HouseFloor, split[split.Length - 1]);
            }
        }
        else
        {
        	// Outside a friend's room, slots above the family rank are skipped. In a friend's
        	// room, every slot is allowed.
        	if (!IsMyRankItem(slot) && !Managers.FriendRoomData.bIsFrienRoom)
        		return;
        	
			string szItemModel = TableHelper.GetItemModelName(dwItem);
			string[] split = szItemModel.Split('/');
		
			if (EquipHouseSlots[(int)slot] == null)
                EquipHouseSlots[(int)slot] = GameObject.Find(HouseSlots[(int)slot]);

	        // When bDefalut is true, an item already in the slot is kept. When the current
	        // instance's name contains the model segment, the same prefab is not reloaded;
	        // instantiated names carry a "(Clone)" suffix, so Contains still matches.
	        if (EquipHouseSlots[(int)slot] != null && EquipHouseItems[(int)slot] != null)
	        {
	            if (bDefalut)
	                return;

	            if (EquipHouseItems[(int)slot].name.Contains(split[split.Length - 1]))
	                return;
	        }
	
			AssetBundleManager.ObjectLoader.LoadObject(string.Format("Prefab_{0}", split[split.Length - 1]), funcHouseItemLoadCompleted, slot);
        }
	}

	/// <summary>
	/// Required rank is ceil((slot - 3) / 2). Bed (0) gives -1 and Chair (3) gives 0, both open at
	/// rank 1. Fireplace (4) and TeaTable (5) give 1 and need rank 2. Window02 (15) gives 6 and
	/// needs rank 7.
	/// </summary>
	static bool IsMyRankItem(HouseSlot houseSlot)
	{
		int slotRank = Mathf.CeilToInt(((int)houseSlot - 3) * 0.5f);
		return Managers.FamilyData.FamilyRank > slotRank;
	}
	
	/// <summary>
	/// Shows the wall set, then passes 8 to the environment manager's room object setup.
	/// </summary>
	public static void SetRoomWall()
	{
		SetActiveRoomWall(true);
		Managers.evnMgr.SettingRoomObject(8);
	}
	
	/// <summary>
	/// Hides rank wall pieces whose index is below rank - 1. Rank 3 hides RoomWall_00 and
	/// RoomWall_01 and shows 02 through 05. Missing pieces are skipped.
	/// </summary>
	public static void SetMyRankHouse()
	{
		SetActiveRoomWall(true);
		for (int i = 0; i < 6; i++)
		{
			GameObject goRankRoom = GameObject.Find(string.Format(MyRoomWall, i));
			
			if (goRankRoom != null)
			{
				if (i < Managers.FamilyData.FamilyRank - 1)
					goRankRoom.SetActive(false);
				else
					goRankRoom.SetActive(true);
			}
		}
		Managers.evnMgr.ActiveRoomObject(Managers.FamilyData.FamilyRank);
	}
	
	/// <summary>
	/// Same as SetMyRankHouse, but uses the visited room's rank instead of the family rank.
	/// </summary>
	public static void SetFriendRankHouse(byte byRank)
	{
		SetActiveRoomWall(true);
		for (int i = 0; i < 6; i++)
		{
			GameObject goRankRoom = GameObject.Find(string.Format(MyRoomWall, i));
			
			if (goRankRoom != null)
			{
				if (i < byRank - 1)
					goRankRoom.SetActive(false);
				else
					goRankRoom.SetActive(true);
			}
		}
		Managers.evnMgr.ActiveRoomObject(byRank);
	}
	
	/// <summary>
	/// Walks gameRoom, then MyRoom, then Wall_SET. If any link is missing, nothing changes.
	/// GetComponentsInChildren(true) includes inactive children and Wall_SET's own transform, so
	/// the root is toggled too.
	/// </summary>
	static void SetActiveRoomWall(bool bActive)
	{
		GameObject GO_WALL = null;
		if (AssetBundleManager.Instance.gameRoom)
		{
			Transform t = AssetBundleManager.Instance.gameRoom.transform.FindChild("MyRoom");
			if (t != null)
			{
				Transform transWallSet = t.FindChild("Wall_SET");
				if (transWallSet != null)
				{
					GO_WALL = transWallSet.gameObject;
					if (GO_WALL)
					{
						Transform[] _trans = GO_WALL.GetComponentsInChildren<Transform>(true);
						for (int i = 0; i < _trans.Length; ++i)
						{
							if (_trans[i] != null)
								_trans[i].gameObject.SetActive(bActive);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// The old instance is destroyed before the result is checked, so a failed load leaves the slot
	/// empty. The info panel is refreshed in both cases.
	/// </summary>
	public static void funcHouseItemLoadCompleted(object res, object pram)
	{
		HouseSlot slot = (HouseSlot)(int)pram;
		
		if (EquipHouseSlots[(int)slot] == null)
		{
            EquipHouseSlots[(int)slot] = GameObject.Find(HouseSlots[(int)slot]);
		}
		
		if (EquipHouseSlots[(int)slot])
		{
			if (EquipHouseItems[(int)slot])
			{
				GameObject.Destroy(EquipHouseItems[(int)slot]);
			}
			
			UnityEngine.Object objItem = res as UnityEngine.Object;
            if (objItem != null)
            {
				EquipHouseItems[(int)slot] = GameObject.Instantiate(objItem) as GameObject;

                Managers.ShaderSetting<MeshRenderer>(EquipHouseItems[(int)slot]);

                // Copies the anchor's world pose before parenting. Setting parent keeps world
                // pose, so the item sits exactly on the anchor.
                EquipHouseItems[(int)slot].transform.position = EquipHouseSlots[(int)slot].transform.position;
                EquipHouseItems[(int)slot].transform.rotation = EquipHouseSlots[(int)slot].transform.rotation;
                
                EquipHouseItems[(int)slot].transform.parent = EquipHouseSlots[(int)slot].transform;
            }
            else
                Managers.DebugLog("No Resource Data : " );

			UIManager.Inst.ngChangingAppearance.UpdateInfoItem();
		}
		else
		{
			Managers.DebugLog("Not Found Slot : " + slot);
		}
	}
	
	/// <summary>
	/// Only the current entry's timer runs. When it reaches zero, its effect load is requested and
	/// the turn passes to the next entry, wrapping to 0. With two entries at 2 s, the first loads
	/// after 2 s and the second counts down 2 s more.
	/// </summary>
	public static void Update()
	{
		for(int nCnt = 0; nCnt < fxList.Count; ++nCnt)
		{
            if (nCnt == s_CurrentSlot)
            {
                if (fxList[nCnt] != null)
                {
                    fxList[nCnt].fTime -= Time.deltaTime;
                    if (fxList[nCnt].fTime <= 0.0f)
                    {
                        AssetBundleManager.ObjectLoader.LoadObject(fxList[nCnt].fxName, funcFXLoadCompleted, fxList[nCnt]);
                        ++s_CurrentSlot;

                        if (s_CurrentSlot >= fxList.Count)
                            s_CurrentSlot = 0;
                    }
                }
            }
		}
	}
	
	/// <summary>
	/// Replaces the slot's previous effect instance. The next countdown becomes duration + 1 s, so
	/// a 3 s effect waits 4 s before its turn can fire again.
	/// </summary>
	static void funcFXLoadCompleted(object res, object param)
	{
		FX_INSTANS fxInstances = param as FX_INSTANS;
		if (fxInstances != null)
		{ 
			if (res != null)
			{
                if (fxInstances.fxObject != null)
                    GameObject.Destroy(fxInstances.fxObject);

                fxInstances.fxObject = GameObject.Instantiate(res as UnityEngine.Object) as GameObject;

                if (fxInstances.fxObject != null)
                {
                    fxInstances.fDuration = fxInstances.fxObject.renderer.particleSystem.duration;
                    fxInstances.fTime = fxInstances.fDuration + 1.0f;
                    GameObject go = GameObject.Find(EnvHouseCommon.HouseSlots[(int)fxInstances.nSlot]);
                    if (go != null)
                    {
                        // The prefab's own spawn position and rotation are reused as local values.
                        // They become an offset from the slot anchor instead of world coordinates.
                        Vector3 childLocalPos = fxInstances.fxObject.transform.position;
                        Vector3 childLocalEulerAngles = fxInstances.fxObject.transform.eulerAngles;

                        fxInstances.fxObject.transform.parent = go.transform;
                        fxInstances.fxObject.transform.localPosition = childLocalPos;
                        fxInstances.fxObject.transform.localEulerAngles = childLocalEulerAngles;
                    }
                }
			}
		}
	}
	
	/// <summary>
	/// Rebuilds the effect queue from scratch and restarts the turn at index 0. Only items whose
	/// table item rate is above 3, that have an anchor in the scene and a name from GetSlotFXName,
	/// are queued. Each starts with a 2 s delay.
	/// </summary>
	public static void UpdateFurnitureEffect()
	{
		fxList.Clear();
		s_CurrentSlot = 0;
		if (!Managers.FriendRoomData.bIsFrienRoom)
		{
			GameTableStruct.ITEM_TABLE itemTable = null;
			// Covers UIIconType values from BedSlot up to, but not including, Bedsid2Slot.
			for (short i = (short) UIIconType.BedSlot; i < (short) UIIconType.Bedsid2Slot; ++i)
			{
				if(EntityMgr.Instance.playerInventory.EquipItemList.ContainsKey(i))
				{
				  	EquipItem item = EntityMgr.Instance.playerInventory.EquipItemList[i];                  

				    if (item.sSlot == (int)UIIconType.FurnitureBuff1 || item.sSlot == (int)UIIconType.FurnitureBuff2)
				          continue;

                    if (item != null && Managers.table.m_tbl_Item.TryGetValue(item.dwItemID, out itemTable))
                    {
                        if (itemTable.bItemRate > 3)
                        {
                            HouseSlot houseSlot = ConvertHouseSlot((UIIconType)item.sSlot);
                            // Wall and floor have no anchor index in HouseSlots, so they are
                            // skipped before the lookup.
                            if (houseSlot == HouseSlot.WallSlot || houseSlot == HouseSlot.FloorSlot)
                                continue;

                            GameObject go = GameObject.Find(HouseSlots[(int)houseSlot]);
                            if (go != null)
                            {
                                FX_INSTANS fxInstances = new FX_INSTANS();
                                fxInstances.fxName = GetSlotFXName((UIIconType)item.sSlot);
                                fxInstances.fTime = 2.0f;
                                fxInstances.nSlot = (int)houseSlot;

                                if (fxInstances.fxName != string.Empty)
                                    fxList.Add(fxInstances);
                            }
                        }
                    }
				}
			}
		}
		else
		{
			GameTableStruct.ITEM_TABLE itemTable = null;
			// For a friend's room, the slot comes from the item table's item type instead of an
			// inventory slot number.
			for (int i = 0; i < Managers.FriendRoomData.data.equipItem.Length; ++i)
			{
				int dwItemID = Managers.FriendRoomData.data.equipItem[i].dwItemID;
                if (Managers.table.m_tbl_Item.TryGetValue(dwItemID, out itemTable))
                {
                    if (itemTable.bItemRate > 3)
                    {
                        HouseSlot houseSlot = ConvertHouseSlot((UIIconType)itemTable.byItemType);
                        if (houseSlot == HouseSlot.WallSlot || houseSlot == HouseSlot.FloorSlot)
                            continue;

                        GameObject go = GameObject.Find(HouseSlots[(int)houseSlot]);
                        if (go != null)
                        {
                            FX_INSTANS fxInstances = new FX_INSTANS();
                            fxInstances.fxName = GetSlotFXName((UIIconType)itemTable.byItemType);
                            fxInstances.fTime = 2.0f;
                            fxInstances.nSlot = (int)houseSlot;

                            if (fxInstances.fxName != string.Empty)
                                fxList.Add(fxInstances);
                        }
                    }
                }
			}
		}
	}
	
	/// <summary>
	/// Option 0: sets the main texture and resets the pattern and both colors to white.
	/// </summary>
	public static void ChangeTexture(string goName, string matName, string texture)
	{
		ChangeTexture(goName, matName, texture, Color.white, 0);
	}
	
	/// <summary>
	/// The asset name gets a "_tga" suffix: "Flower_03" loads "Flower_03_tga".
	/// </summary>
	public static void ChangeTexture(string goName, string matName, string texture,Color color, int opt)
	{
		HouseTextureInfo houseTextureInfo = new HouseTextureInfo();
		houseTextureInfo.goName = goName;
		houseTextureInfo.matName = matName;
		
		houseTextureInfo.cColor = color;
		houseTextureInfo.nOpt = opt;
		
		AssetBundleManager.ObjectLoader.LoadObject(texture + "_tga", funcHouseTextureChange, houseTextureInfo);
	}

	/// <summary>
	/// Enables every renderer whose object name equals goName. On each material whose name contains
	/// matName, it applies nOpt. renderer.materials returns per-renderer instances, so only these
	/// renderers change.
	/// </summary>
	public static void funcHouseTextureChange(object res, object pram)
	{
        HouseTextureInfo houseTextureInfo = (HouseTextureInfo)pram;
        MeshRenderer[] rsMeshRenderer;
        if (houseTextureInfo.goName == HouseWall)
        {
            // For Performance!
            if (WallRenderers.Count == 0)
                rsMeshRenderer = (MeshRenderer[])GameObject.FindObjectsOfType(typeof(MeshRenderer));
            else
                rsMeshRenderer = WallRenderers.ToArray();
        }
        else if (houseTextureInfo.goName == HouseFloor)
        {
            // For Performance!
            if (FloorRenderers.Count == 0)
                rsMeshRenderer = (MeshRenderer[])GameObject.FindObjectsOfType(typeof(MeshRenderer));
            else
                rsMeshRenderer = FloorRenderers.ToArray();
        }
        else
            rsMeshRenderer = (MeshRenderer[])GameObject.FindObjectsOfType(typeof(MeshRenderer));
        
        foreach (MeshRenderer mr in rsMeshRenderer)
        {
            if (mr.gameObject.name == houseTextureInfo.goName)
            {
                mr.enabled = true;
                foreach (Material mat in mr.materials)
                {
                    if (mat.name.Contains(houseTextureInfo.matName))
                    {
                        Texture texture = res as Texture;
                        // Options: 0 resets as in the three-argument ChangeTexture; 1 sets the
                        // main texture only; 2 sets _WallColor only; 3 sets main texture and
                        // _WallColor; 4 sets _PatternTex only; 5 sets color only; 6 sets
                        // _PatternTex and color. Other values change no material, but the renderer
                        // is still enabled.
                        if (houseTextureInfo.nOpt == 0)
                        {
                            mat.mainTexture = texture;
                            mat.SetTexture("_PatternTex", (Texture)null);
                            mat.color = Color.white;
                            mat.SetColor("_WallColor", Color.white);
                        }
                        else if (houseTextureInfo.nOpt == 1)
                        {
                            mat.mainTexture = texture;
                        }
                        else if (houseTextureInfo.nOpt == 2)
                        {
                            mat.SetColor("_WallColor", houseTextureInfo.cColor);
                        }
                        else if (houseTextureInfo.nOpt == 3)
                        {
                            mat.mainTexture = texture;
                            mat.SetColor("_WallColor", houseTextureInfo.cColor);
                        }
                        else if (houseTextureInfo.nOpt == 4)
                        {
                            mat.SetTexture("_PatternTex", texture);
                        }
                        else if (houseTextureInfo.nOpt == 5)
                        {
                            mat.color = houseTextureInfo.cColor;
                        }
                        else if (houseTextureInfo.nOpt == 6)
                        {
                            mat.SetTexture("_PatternTex", texture);
                            mat.color = houseTextureInfo.cColor;
                        }
                    }
                }
            }
        }

        if (UIManager.Inst.ngChangingAppearance)
		    UIManager.Inst.ngChangingAppearance.UpdateInfoItem();
	}

	/// <summary>
	/// A positive picture value loads "Picture_0N" onto Picture_01. Otherwise the user's profile
	/// image replaces _MainTex on Picture_01's matching materials, if both the profile and the
	/// frame exist.
	/// </summary>
	public static void SettingRoomPicture()
    {
        if (Managers.evnMgr.byRoomPictureValue > 0)
        {
            ChangeTexture("Picture_01", "Picture_01", string.Format(szPictureName, Managers.evnMgr.byRoomPictureValue));
        }
        else
        {
	        if (KakaoManager.Instance.myProfile != null)
	        {
	           	GameObject goFrame = GameObject.Find("Picture_01");
	            if (goFrame)
				{
					MeshRenderer frameMeshRenderer = goFrame.GetComponent<MeshRenderer>();
		            if(frameMeshRenderer)
		            {
		                foreach(Material mat in frameMeshRenderer.materials)
		                {
		                    if (mat)
		                    {
								if (mat.name.Contains("Picture_01"))
                                    mat.SetTexture("_MainTex", KakaoManager.Instance.GetProfileImg(KakaoManager.Instance.myProfile.szUserID));
		                    }
		                }
		            }
				}
	        }
        }
        nCurFlowerIndex = -1;
    }

	/// <summary>
	/// Months 3–5 give 1, 6–8 give 2, 9–11 give 3, and 12, 1 and 2 give 4. Disease at or above SICK
	/// overrides to 5. Month 7 while healthy loads "Flower_02" and the summer music, but only when
	/// the index changed or refresh is set.
	/// </summary>
	public static void HouseFlowerChange(bool refresh = false)
	{
		int nFlower = 1; // 3,4,5
        if (Managers.FamilyData.child.curDate.Month >= 3 && Managers.FamilyData.child.curDate.Month <= 5)
		{
			nFlower = 1;
		}
        else if (Managers.FamilyData.child.curDate.Month >= 6 && Managers.FamilyData.child.curDate.Month <= 8)
		{
			nFlower = 2;
		}
        else if (Managers.FamilyData.child.curDate.Month >= 9 && Managers.FamilyData.child.curDate.Month <= 11)
		{
			nFlower = 3;
		}
        else if (Managers.FamilyData.child.curDate.Month == 12 || (Managers.FamilyData.child.curDate.Month >= 1 && Managers.FamilyData.child.curDate.Month <= 2))
		{
			nFlower = 4;
		}

        if (Managers.FamilyData.child.Disease >= (int)ESTATE.SICK)
		{
			nFlower = 5;
		}
		
		if (nCurFlowerIndex != nFlower || refresh)
		{
			ChangeTexture("Flower_01", "Flower_01", string.Format(szFlowerName, nFlower));
			nCurFlowerIndex = nFlower;
			
			string bgmName = GetWeatherBGM(nFlower);
			AudioManager.Instance.ChangeBGM(bgmName);
		}
	}

	/// <summary>
	/// Because &amp;&amp; binds tighter than ||, an active repeat-player UI alone selects dance
	/// music in any room. The entity's repeat flag counts only outside a friend's room. Indexes
	/// outside 1–5 return an empty name.
	/// </summary>
	static string GetWeatherBGM(int idx)
	{
		if (!Managers.FriendRoomData.bIsFrienRoom && EntityMgr.Instance.GetEntityMySelf() != null && EntityMgr.Instance.GetEntityMySelf().AniRepeat || UIManager.Inst.ngAniRepeatPlayer.gameObject.activeSelf) 
			return "BG_DanceMusic";

		if (idx == 1)
		{
			return "BG_Room_Spring";
		}
		else if (idx == 2)
		{
		    return "BG_Room_Summer";
		}
		else if (idx == 3)
		{
			return "BG_Room_Fall";
		}
		else if (idx == 4)
		{
			return "BG_Room_Winter";
		}
		else if (idx == 5)
		{
			return "BG_Condition_Bad";
		}

		return string.Empty;
	}
	
	/// <summary>
	/// Furniture buff types and any other unknown type are logged and fall back to BedSlot. This is
	/// why the equip overloads filter buff types first.
	/// </summary>
	public static HouseSlot ConvertHouseSlot(UIIconType type)
	{
		switch (type)
		{
			case UIIconType.WallSlot:
				return HouseSlot.WallSlot;
				
			case UIIconType.FloorSlot:
				return HouseSlot.FloorSlot;
				
			case UIIconType.BedSlot:
				return HouseSlot.BedSlot;

			case UIIconType.BedsidSlot:
				return HouseSlot.BedsidSlot;
				
			case UIIconType.DressingTableSlot:
				return HouseSlot.DressingTableSlot;

			case UIIconType.ChairSlot:
				return HouseSlot.ChairSlot;

			case UIIconType.FireplaceSlot:
				return HouseSlot.FireplaceSlot;

			case UIIconType.TeaTableSlot:
				return HouseSlot.TeaTableSlot;

			case UIIconType.EntranceSlot:
				return HouseSlot.EntranceSlot;
				
			case UIIconType.CarpetSlot:
				return HouseSlot.CarpetSlot;

			case UIIconType.SofaSlot:
				return HouseSlot.SofaSlot;

			case UIIconType.BookshelfSlot:
				return HouseSlot.BookshelfSlot;

			case UIIconType.Bedsid2Slot:
				return HouseSlot.Bedsid2Slot;

			case UIIconType.FlowerpotSlot:
				return HouseSlot.FlowerpotSlot;

			case UIIconType.TableSlot:
				return HouseSlot.TableSlot;

			case UIIconType.Window01Slot:
				return HouseSlot.Window01Slot;

			case UIIconType.SinkSlot:
				return HouseSlot.SinkSlot;

			case UIIconType.Window02Slot:
				return HouseSlot.Window02Slot;

			default:
				Managers.DebugLog("Not Found slot : " + type);
				return HouseSlot.BedSlot;
		}
	}
	
	/// <summary>
	/// Inverse of ConvertHouseSlot for an integer HouseSlot value. Unknown values are logged and
	/// return BedSlot.
	/// </summary>
	public static UIIconType ConvertIconSlot(int type)
	{
		switch ((HouseSlot)type)
		{
			case HouseSlot.WallSlot:
				return UIIconType.WallSlot;
				
			case HouseSlot.FloorSlot:
				return UIIconType.FloorSlot;
				
			case HouseSlot.BedSlot:
				return UIIconType.BedSlot;

			case HouseSlot.BedsidSlot:
				return UIIconType.BedsidSlot;
				
			case HouseSlot.DressingTableSlot:
				return UIIconType.DressingTableSlot;

			case HouseSlot.ChairSlot:
				return UIIconType.ChairSlot;

			case HouseSlot.FireplaceSlot:
				return UIIconType.FireplaceSlot;

			case HouseSlot.TeaTableSlot:
				return UIIconType.TeaTableSlot;
				
			case HouseSlot.EntranceSlot:
				return UIIconType.EntranceSlot;

			case HouseSlot.CarpetSlot:
				return UIIconType.CarpetSlot;

			case HouseSlot.SofaSlot:
				return UIIconType.SofaSlot;

			case HouseSlot.BookshelfSlot:
				return UIIconType.BookshelfSlot;

			case HouseSlot.Bedsid2Slot:
				return UIIconType.Bedsid2Slot;

			case HouseSlot.FlowerpotSlot:
				return UIIconType.FlowerpotSlot;

			case HouseSlot.TableSlot:
				return UIIconType.TableSlot;

			case HouseSlot.Window01Slot:
				return UIIconType.Window01Slot;

			case HouseSlot.SinkSlot:
				return UIIconType.SinkSlot;

			case HouseSlot.Window02Slot:
				return UIIconType.Window02Slot;

			default:
				Managers.DebugLog("Not Found slot : " + type);
				return UIIconType.BedSlot;
		}
	}
	
	/// <summary>
	/// Unknown types are logged and return 0 instead of an item id.
	/// </summary>
	public static int GetDefaultItem(UIIconType type)
	{
		switch (type)
		{
			case UIIconType.WallSlot:
				return DefaultWall_ID;
				
			case UIIconType.FloorSlot:
				return DefaultFloor_ID;

			case UIIconType.BedSlot:
				return DefaultBed_ID;

			case UIIconType.BedsidSlot:
				return DefaultBedsid_ID;
				
			case UIIconType.DressingTableSlot:
				return DefaultDressingTable_ID;

			case UIIconType.ChairSlot:
				return DefaultChair_ID;

			case UIIconType.FireplaceSlot:
				return DefaultFireplace_ID;

			case UIIconType.TeaTableSlot:
				return DefaultTeaTable_ID;
				
			case UIIconType.EntranceSlot:
				return DefaultEntrance_ID;

			case UIIconType.CarpetSlot:
				return DefaultCarpet_ID;

			case UIIconType.SofaSlot:
				return DefaultSofa_ID;

			case UIIconType.BookshelfSlot:
				return DefaultBookshelf_ID;

			case UIIconType.Bedsid2Slot:
				return DefaultBedsid2_ID;

			case UIIconType.FlowerpotSlot:
				return DefaultFlowerpot_ID;

			case UIIconType.TableSlot:
				return DefaultTable_ID;

			case UIIconType.Window01Slot:
				return DefaultWindow01_ID;

			case UIIconType.SinkSlot:
				return DefaultSink_ID;

			case UIIconType.Window02Slot:
				return DefaultWindow02_ID;

			default:
				Managers.DebugLog("Not Found slot : " + type);
				return 0;
		}
	}

	/// <summary>
	/// Only bed, bedside, dressing table, chair, fireplace, bookshelf, tea table, carpet, floor and
	/// wall have effect names. Any other type returns empty, and UpdateFurnitureEffect then leaves
	/// that item out of the queue.
	/// </summary>
	static string GetSlotFXName(UIIconType type)
	{
		switch (type)
		{
			case UIIconType.BedSlot:
				return "FX_Room_00_Bed";

			case UIIconType.BedsidSlot:
				return "FX_Room_01_Bedside";
				
			case UIIconType.DressingTableSlot:
				return "FX_Room_02_DressTable";

			case UIIconType.ChairSlot:
				return "FX_Room_03_Chair";

			case UIIconType.FireplaceSlot:
				return "FX_Room_04_Fireplace";

			case UIIconType.BookshelfSlot:
				return "FX_Room_05_Bookshelf";

			case UIIconType.TeaTableSlot:
				return "FX_Room_06_Teatable";

			case UIIconType.CarpetSlot:
				return "FX_Room_07_Carpet";

			case UIIconType.FloorSlot:
				return "FX_Room_08_Floor";

			case UIIconType.WallSlot:
				return "FX_Room_09_Wall";

			default:
				Managers.DebugLog("Not Found slot : " + type);
				return string.Empty;
		}
	}
	
	/// <summary>
	/// An inclusive range test on the UIIconType numeric values from BedSlot through
	/// FurnitureBuff2.
	/// </summary>
	public static bool IsFurnitureInventory(short type)
	{
		if (type >= (short)UIIconType.BedSlot && type <= (short)UIIconType.FurnitureBuff2)
			return true;
			
		return false;
	}
	
	// 임대주택 내장 장착 가능 아이템
	public static bool IsFurnitureStorage(short dwSlot)
	{
		// Looks up the inventory slot and tests the item's table tab type. An empty slot returns
		// false.
		EquipItem item = EntityMgr.Instance.playerInventory.GetSlotItem((byte)DEPOSITORY_TYPE.INVEN, dwSlot);
		if (item != null)
		{
		    return IsFurnitureItem(item.dwItemID);
		}
		
		return false;
	}
	
	// 내장재 장착 가능 아이템
	public static bool IsInteriorMaterialStorage(short dwSlot)
	{
		// Same lookup as IsFurnitureStorage, but checks for interior material items.
		EquipItem item = EntityMgr.Instance.playerInventory.GetSlotItem((byte)DEPOSITORY_TYPE.INVEN, dwSlot);
		if (item != null)
		{           
		    return IsInteriorMaterialItem(item.dwItemID);
		}

		return false;
	}
		
	/// <summary>
	/// True only for items present in the item table with tab type 5. Unknown ids return false.
	/// </summary>
	public static bool IsFurnitureItem(int dwItem)
	{
		GameTableStruct.ITEM_TABLE tempTable;
		if (Managers.table.m_tbl_Item.TryGetValue(dwItem, out tempTable))
		{
			if (tempTable.bTapType == 5)
				return true;
		}
	
		return false;
	}
	
	/// <summary>
	/// True only for items present in the item table with tab type 6.
	/// </summary>
	public static bool IsInteriorMaterialItem(int dwItem)
	{
		GameTableStruct.ITEM_TABLE tempTable;
		if (Managers.table.m_tbl_Item.TryGetValue(dwItem, out tempTable))
		{
			if (tempTable.bTapType == 6)
				return true;
		}

		return false;
	}
	
	/// <summary>
	/// An unrecognised slot type maps to BedSlot in ConvertHouseSlot, so the bed item is the one
	/// removed.
	/// </summary>
	public static void DeleteHouseItem(short Slot)
	{
		GameObject.Destroy(EquipHouseItems[(int)ConvertHouseSlot((UIIconType)Slot)]);
		EquipHouseItems[(int)ConvertHouseSlot((UIIconType)Slot)] = null;
		
		UIManager.Inst.ngChangingAppearance.UpdateInfoItem();

	}

	/// <summary>
	/// Destroys every placed furniture instance while leaving the array references in place. It
	/// then reapplies the default wall and floor textures.
	/// </summary>
	public static void UnEquipAll()
	{
		GameObject CheckNull = null;
		for (int i = 0; i < 16; i++)
		{
			if (EquipHouseItems[i] == CheckNull) continue;
			GameObject.Destroy(EquipHouseItems[i]);
		}
		
		EquipSlotItem(HouseSlot.WallSlot, DefaultWall_ID);
		EquipSlotItem(HouseSlot.FloorSlot, DefaultFloor_ID);
	}
}
