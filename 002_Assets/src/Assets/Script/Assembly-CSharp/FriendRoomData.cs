/*
 * Shows another player's room and character in place of the player's own, and switches back again.
 * A visit begins in ParserFriendVisit or ParserFriendVisitInAlbum. Each stores the received
 * packet, fills friendChildData and calls StartFade. MoveRoom then dispatches on nTargetMoveRoom
 * to FriendVisit, FriendVisitInAlbum or GoHome, which build or dispose the visited character, lay
 * out furniture and swap menus. The character's load callbacks run LoadComplete, which equips
 * clothing, counts finished loads and calls PlayerShapeDone to show pet status widgets and end the
 * fade. Pet objects, those widgets and the per-account help slot lists live here too; GoHome
 * clears the visit's pets and widgets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FriendRoomData
{
    /// <summary>
    /// Depth used for pets placed from a packed position by GetPetPosition(int).
    /// </summary>
    private const float PET_POS_Z = 33f;

    /// <summary>
    /// Depth for the pet in the visited player's equipped slot, placed beside the visited character
    /// by GetPetPosition().
    /// </summary>
    private const float PET_POS_Z_EQUIPPED = 32.5f;

    /// <summary>
    /// Packet from the last normal friend visit; ParserFriendVisit replaces it, and FriendVisit,
    /// CreateFriendPet, InitSNGFood and LoadComplete read it.
    /// </summary>
    public revPck_FriendVisit data = new revPck_FriendVisit();

    /// <summary>
    /// Packet from the last album visit; LoadComplete uses its items instead of data's when
    /// szDaughterName matches its szDName.
    /// </summary>
    public revPck_FriendDBInfoAll dataInAlbum = new revPck_FriendDBInfoAll();

    /// <summary>
    /// Per sender account, three type bytes; a zero byte marks a free slot for AddSendHelpList.
    /// </summary>
    public Dictionary<string, List<byte>> dicSendHelpList = new Dictionary<string, List<byte>>();

    /// <summary>
    /// Same three-slot layout as dicSendHelpList; UpdateRevHelpList adds 100 to a slot value.
    /// </summary>
    public Dictionary<string, List<byte>> dicRevHelpList = new Dictionary<string, List<byte>>();

    /// <summary>
    /// The visited player's character, built on the first visit and reused by later FriendVisit
    /// calls until GoHome or ClearFriendCharacter disposes it and sets it to null.
    /// </summary>
    public EntityMyself friendMyself;

    /// <summary>
    /// nHeight, nWeight and dwChest are copied from the packet at visit start and feed bone and
    /// object scaling in LoadComplete and funcClipLoadCompletedFriend.
    /// </summary>
    private int nHeight;

    private int nWeight;

    private int dwChest;

    /// <summary>
    /// Computed in LoadComplete from nHeight and nWeight; before that it keeps the enum's default
    /// value.
    /// </summary>
    private CharacterScale.SCALE_STATE scale;

    /// <summary>
    /// RoomType value set by StartFade and reset to 0 by MoveRoom once it has dispatched.
    /// </summary>
    public int nTargetMoveRoom;

    /// <summary>
    /// True while a friend's room is shown; FriendVisit uses it to decide between building a new
    /// character and reusing friendMyself, and SetMainMenu uses it to pick the visible menu.
    /// </summary>
    public bool bIsFrienRoom;

    public string szUserSid = string.Empty;

    /// <summary>
    /// Clothing item id per item type for the visited character, rebuilt on every LoadComplete
    /// call; a later item of the same type overwrites an earlier one.
    /// </summary>
    public Dictionary<short, int> dicFriendCloth = new Dictionary<short, int>();

    public string szFamilyName = string.Empty;

    public string szDaughterName = string.Empty;

    public DateTime dtBirthday;

    public DateTime dtCurday;

    public string szGrade = string.Empty;

    /// <summary>
    /// FriendVisit and FriendVisitInAlbum store the packet age here raised to at least 10.
    /// </summary>
    public byte byAge = 10;

    public byte byDietType = 1;

    public byte byBodyType = 1;

    public byte byDisease = 1;

    public short wEndingCount;

    public bool bGuestBookFirstOpen;

    public Dictionary<int, PckGuestBookText> dicGuestBookTextData = new Dictionary<int, PckGuestBookText>();

    private GameRoom gameroom;

    /// <summary>
    /// Set at visit start so only the first LoadComplete call after it runs the equip pass.
    /// </summary>
    private bool bFirstLoad;

    /// <summary>
    /// Counts LoadComplete calls; the first call resets it so that PlayerShapeDone fires once every
    /// worn item has reported back.
    /// </summary>
    private int nEquipCount;

    /// <summary>
    /// True when any equipped item has type 8 or 32; it raises the completion threshold in
    /// LoadComplete from 1 to 3.
    /// </summary>
    private bool bDress;

    /// <summary>
    /// Pet instances spawned for the visited room, destroyed by ClearAllFriendPet.
    /// </summary>
    private List<GameObject> listFriendPet = new List<GameObject>();

    private Vector3 vPetRot = new Vector3(0f, 180f, 0f);

    private Vector3 vPetScale = new Vector3(0.6f, 0.6f, 0.6f);

    private Vector3 vSNGInitScale = new Vector3(0.004f, 0.004f, 0.004f);

    /// <summary>
    /// Replaced wholesale by SetFoodList and read by InitSNGFood to decide which pets get a status
    /// widget.
    /// </summary>
    private List<PetFood> listPetFood = new List<PetFood>();

    private List<PetHelp> listPetHelp = new List<PetHelp>();

    /// <summary>
    /// Pet status widget per pet slot, filled by SetPetSNGData and used by PetHelpResult to route
    /// results.
    /// </summary>
    private Dictionary<short, NGPetSNG> dicPetSNG = new Dictionary<short, NGPetSNG>();

    /*********************
        *	For Friend Room
        *********************/
    public ChildData friendChildData = new ChildData();

    /// <summary>
    /// Copies the normal visit packet in data into friendChildData; it must run after data is
    /// assigned, as ParserFriendVisit does.
    /// </summary>
    void SetfriendChildData()
    {
        // Stats go to ability indices starting at 1, so wStat[0] becomes ability 1, in both the
        // base and current sets.
        for (int i = 0; i < data.wStat.Length; i++)
        {
            friendChildData.abilityBase.SetAbility(i + 1, data.wStat[i]);
            friendChildData.ability.SetAbility(i + 1, data.wStat[i]);
        }

        // Body measurements are written as ints, and FoodPoint is fixed at 100 in the base set
        // only.
        friendChildData.abilityBase.SetAbility((int)eCHAR_INFO.Chest, (int)data.dwChest);
        friendChildData.abilityBase.SetAbility((int)eCHAR_INFO.Hip, (int)data.dwHip);
        friendChildData.abilityBase.SetAbility((int)eCHAR_INFO.Height, (int)data.dwHeight);
        friendChildData.abilityBase.SetAbility((int)eCHAR_INFO.Weight, (int)data.dwWeight);
        friendChildData.abilityBase.SetAbility((int)eCHAR_INFO.FoodPoint, 100);

        friendChildData.ability.SetAbility((int)eCHAR_INFO.Chest, (int)data.dwChest);
        friendChildData.ability.SetAbility((int)eCHAR_INFO.Hip, (int)data.dwHip);
        friendChildData.ability.SetAbility((int)eCHAR_INFO.Height, (int)data.dwHeight);
        friendChildData.ability.SetAbility((int)eCHAR_INFO.Weight, (int)data.dwWeight);
        friendChildData.ability.SetAbility((int)eCHAR_INFO.Favor, data.wPersonalConnection);
        friendChildData.name = data.szDName;
        friendChildData.age = data.byAge;
        // Month and day below 1 are raised to 1 and written back into the packet, so FriendVisit's
        // later TryParse sees the same values; a month of 0 and a day of 0 give January 1.
        if (data.byCMonth < 1)
        {
            data.byCMonth = 1;
        }
        if (data.byCDay < 1)
        {
            data.byCDay = 1;
        }
        // The year is fixed at 1200, so this birthday carries only month and day.
        friendChildData.birthday = new DateTime(1200, data.byCMonth, data.byCDay);
        friendChildData.blood = data.byBlood;

        // An ending id missing from the table is replaced by 228 in the packet itself, so the
        // indexer on the next line does not throw a key-not-found exception.
        if(Managers.table.m_tbl_Ending.ContainsKey(data.dwTargetEnding) == false)
        {
            data.dwTargetEnding = 228;
        }
        friendChildData.byHopeSelect = Managers.table.m_tbl_Ending[data.dwTargetEnding].bJobType;

    
        friendChildData.Disease = data.byDisease;
        friendChildData.Misdeed = data.byMisdeed;
        friendChildData.horoscope = data.byhoroscope;

        friendChildData.targetEndingid = data.dwTargetEnding;
    }

    /// <summary>
    /// Same mapping as the parameterless overload, but it reads from the album packet passed in;
    /// the parameter hides the data field, so clamping and ending fallback change that packet.
    /// </summary>
    void SetfriendChildData(revPck_FriendDBInfoAll data)
    {
        for (int i = 0; i < data.wStat.Length; i++)
        {
            friendChildData.abilityBase.SetAbility(i + 1, data.wStat[i]);
            friendChildData.ability.SetAbility(i + 1, data.wStat[i]);
        }

        friendChildData.abilityBase.SetAbility((int)eCHAR_INFO.Chest, (int)data.dwChest);
        friendChildData.abilityBase.SetAbility((int)eCHAR_INFO.Hip, (int)data.dwHip);
        friendChildData.abilityBase.SetAbility((int)eCHAR_INFO.Height, (int)data.dwHeight);
        friendChildData.abilityBase.SetAbility((int)eCHAR_INFO.Weight, (int)data.dwWeight);
        friendChildData.abilityBase.SetAbility((int)eCHAR_INFO.FoodPoint, 100);

        friendChildData.ability.SetAbility((int)eCHAR_INFO.Chest, (int)data.dwChest);
        friendChildData.ability.SetAbility((int)eCHAR_INFO.Hip, (int)data.dwHip);
        friendChildData.ability.SetAbility((int)eCHAR_INFO.Height, (int)data.dwHeight);
        friendChildData.ability.SetAbility((int)eCHAR_INFO.Weight, (int)data.dwWeight);
        friendChildData.ability.SetAbility((int)eCHAR_INFO.Favor, data.wPersonalConnection);
        friendChildData.name = data.szDName;
        friendChildData.age = data.byAge;
        if (data.byCMonth < 1)
        {
            data.byCMonth = 1;
        }
        if (data.byCDay < 1)
        {
            data.byCDay = 1;
        }
        friendChildData.birthday = new DateTime(1200, data.byCMonth, data.byCDay);
        friendChildData.blood = data.byBlood;

        if (Managers.table.m_tbl_Ending.ContainsKey(data.dwTargetEnding) == false)
        {
            data.dwTargetEnding = 228;
        }
        friendChildData.byHopeSelect = Managers.table.m_tbl_Ending[data.dwTargetEnding].bJobType;

        friendChildData.Disease = data.byDisease;
        friendChildData.Misdeed = data.byMisdeed;
        friendChildData.horoscope = data.byhoroscope;

        friendChildData.targetEndingid = data.dwTargetEnding;
    }

    /// <summary>
    /// Entry point for a normal visit: it hides the friend and family info panels, stores the
    /// packet, starts the fade toward RoomType.Friend and fills friendChildData; the room itself is
    /// built later by FriendVisit through MoveRoom.
    /// </summary>
    public void ParserFriendVisit(revPck_FriendVisit data)
    {
        if(UIManager.Inst.ngFriendInfo != null && UIManager.Inst.ngFriendInfo.IsShow())
        {
            UIManager.Inst.ngFriendInfo.Show(false);
        }

        if (UIManager.Inst.ngFamilyIInfo != null && UIManager.Inst.ngFamilyIInfo.IsShow())
        {
            UIManager.Inst.ngFamilyIInfo.Show(false);
        }

        // With no current room component it returns before storing the packet or starting a fade,
        // so nothing changes.
        this.gameroom = (GameRoom)Managers.Procedure.CurrentComponent;
        if (this.gameroom == null)
        {
            return;
        }
        // StartFade uses gameroom, so this must come after the assignment above.
        this.StartFade((int)RoomType.Friend);
        this.data = data;

        SetfriendChildData();

        EntityMgr.Instance.DelInviteChar();
    }

    /// <summary>
    /// Builds the visited room from data, usually reached through MoveRoom. It builds or updates
    /// friendMyself, moves both characters, lays out the friend's furniture and pets and switches
    /// the menus and camera. Clothing is equipped later in LoadComplete, once the character model
    /// reports loading.
    /// </summary>
    public void FriendVisit()
    {
        EntityMyself mainChar = EntityMgr.Instance.GetEntityMySelf();
        this.bFirstLoad = true;
        this.bDress = false;

        this.nHeight = (int)this.data.dwHeight;
        this.nWeight = (int)this.data.dwWeight;
        this.dwChest = (int)this.data.dwChest;

        // On the first visit a new character is built from a UserIn filled from the packet. On a
        // later visit while still in a friend room, the existing character's appearance data is
        // overwritten and only the hair element is reloaded.
        if(bIsFrienRoom == false)
        {
            bIsFrienRoom = true;            
            // Gravity is turned off on the player's own character while it is parked at the origin
            // during the visit.
            mainChar.entityGO.GetComponent<Rigidbody>().useGravity = false;
            UserIn userIn = new UserIn();
            userIn.bySkinColor = this.data.bySkinColor;
            userIn.byEyeColor = this.data.byEyeColor;
            userIn.byHairColor = this.data.byHairColor;
            userIn.byHairType = this.data.byHairType;
            userIn.byTatooType = this.data.byTatooType;
            userIn.nCustomEyeShadow = this.data.nCustomEyeShadow;
            userIn.nCustomEyelashes = this.data.nCustomEyelashes;
            userIn.nCustomBrush = this.data.nCustomBrush;
            userIn.nCustomLib = this.data.nCustomLib;
            userIn.nFaceType = this.data.nFaceType;
            userIn.dwHeight = this.data.dwHeight;
            userIn.dwWeight = this.data.dwWeight;
            userIn.strDaughter = this.data.szDName;
            // The new character takes the local player's socket id, not the visited account's.
            userIn.sid = EntityMgr.Instance.MySocketID;
            this.friendMyself = new EntityMyself();
            if (this.friendMyself != null)
            {
                bool bBuild = friendMyself.EntityCharBuild(userIn);
                friendMyself.gen.OnCharacterLoadComplete = this.LoadComplete;
                friendMyself.ShadowSetting();
            }
        }
        else
        {
            // Reuse path: appearance fields are patched in place; re-hooking LoadComplete makes
            // the hair change report back like a fresh build.
            friendMyself.gen.chardata.bySkinClr = this.data.bySkinColor;
            friendMyself.gen.chardata.byEyeClr = this.data.byEyeColor;
            friendMyself.gen.chardata.byHairClr = this.data.byHairColor;
            friendMyself.gen.chardata.byTatoo = this.data.byTatooType;
            friendMyself.gen.chardata.nCustomEyeShadow = this.data.nCustomEyeShadow;
            friendMyself.gen.chardata.nCustomEyelashes = this.data.nCustomEyelashes;
            friendMyself.gen.chardata.nCustomBrush = this.data.nCustomBrush;
            friendMyself.gen.chardata.nCustomLib = this.data.nCustomLib;
            friendMyself.gen.chardata.nCustomFace = this.data.nFaceType;
            friendMyself.gen.chardata.szHair = AssetBundleHelper.GetHairBundleName(this.data.byHairType);
            friendMyself.gen.OnCharacterLoadComplete = this.LoadComplete;
            friendMyself.gen.ChangeElement("hair", this.data.byHairType);
        }

        // If the model already exists the four armor slots are cleared right away; otherwise the
        // generator's coroutine overload does it.
        if (friendMyself.gen != null && friendMyself.gen.character != null)
        {
            friendMyself.gen.UnEquipItem((short)CHAR_EQUIP.HELMET);
            friendMyself.gen.UnEquipItem((short)CHAR_EQUIP.ARMOR);
            friendMyself.gen.UnEquipItem((short)CHAR_EQUIP.GLOVE);
            friendMyself.gen.UnEquipItem((short)CHAR_EQUIP.SHOES);
        }
        else
        {
            Coroutine unEquipCoroutine = friendMyself.gen.StartCoroutine(friendMyself.gen.UnEquipItem());
        }

        this.szUserSid = this.data.strAccount;

        // The visited character stands at x 32 facing 180 degrees, the same spot GoHome uses for
        // the player's own character; any object named Field_Camera is destroyed and the
        // character's camera controller reference dropped.
        if (friendMyself.entityGO)
        {
            friendMyself.entityGO.transform.position = new Vector3(32f, 0f, 31.99f);
            friendMyself.entityGO.transform.eulerAngles = new Vector3(0f, 180f, 0f);

            GameObject copyCamObj = GameObject.Find("Field_Camera");
            if (copyCamObj)
            {
                UnityEngine.Object.Destroy(copyCamObj);
            }
            friendMyself.CameraCon = null;
        }

        if(mainChar != null)
        {
            if(mainChar.entityGO)
            {                
                // The player's own character is moved to the origin and its fire effect turned
                // off; GoHome turns the effect back on.
                mainChar.entityGO.transform.position = Vector3.zero;
                Event_Script script = mainChar.entityGO.GetComponentInChildren<Event_Script>();
                if (script)
                {
                    script.bFireFX = false;
                }
            }
        }
        

        this.wEndingCount = this.data.wEndDaughterCount;
        this.szUserSid = this.data.strAccount;
        this.szDaughterName = this.data.szDName;
        this.szFamilyName = this.data.strName;
        // Ages below 10 are stored as 10; 14 stays 14.
        this.byAge = (byte)Mathf.Max((int)this.data.byAge, 10);
        this.byDietType = this.data.byDietType;
        this.byBodyType = this.data.byBodyType;
        this.byDisease = this.data.byDisease;
        // Builds a string such as "1200-3-5" from the already clamped month and day; if parsing
        // fails the date becomes 1200-01-01.
        if (!DateTime.TryParse("1200-" + this.data.byCMonth + "-" + this.data.byCDay, out this.dtBirthday))
        {
            this.dtBirthday = new DateTime(1200, 1, 1);
        }

        // Integer addition happens first: age 12, month 3, day 5 gives "1212-3-5", so the year
        // carries the age; a failed parse gives 1200-01-01.
        if (!DateTime.TryParse(1200 + this.data.byAge + "-" + this.data.byMonth + "-" + this.data.byDay, out this.dtCurday))
        {
            this.dtCurday = new DateTime(1200, 1, 1);
        }

        // The grade is copied only when the account is in the local friends list; otherwise
        // szGrade keeps its previous value.
        if (Managers.FriendsData.dicFriendData.ContainsKey(this.szUserSid)) {
            this.szGrade = Managers.FriendsData.dicFriendData[this.szUserSid].szGrade;
        }

        // Puts the visited account's profile image on the room's picture frame.
        this.ChangePicture(this.szUserSid);

        this.bIsFrienRoom = true;
        this.SetMainMenu();

        EnvHouseCommon.SetFriendRankHouse(this.data.byFamilyRank);

        Managers.evnMgr.SettingRoomObject();

        // Furniture layout: a zero item id is skipped, and only types that pass
        // IsFurnitureInventory are placed.
        foreach (SimpleItemData simpleItemData in this.data.equipItem)
        {
            int item = simpleItemData.dwItemID;
            if (item == 0)
            {
                continue;
            }
            byte itemType = TableHelper.GetItemType(item);
            if (EnvHouseCommon.IsFurnitureInventory(itemType))
            {
                // A positive dwINFO is passed as the item id together with the pattern and color
                // data; otherwise type 11 gets the raw id with that data, and any other type gets
                // the id alone.
                if (simpleItemData.dwINFO > 0)
                {
                    EnvHouseCommon.EquipSlotItem((UIIconType)itemType, (int)simpleItemData.dwINFO, simpleItemData.byPattUse, simpleItemData.byValue, simpleItemData.dwPattColor, simpleItemData.dwWallColor);
                }
                else if (itemType == 11)
                {
                    EnvHouseCommon.EquipSlotItem((UIIconType)itemType, item, simpleItemData.byPattUse, simpleItemData.byValue, simpleItemData.dwPattColor, simpleItemData.dwWallColor);
                }
                else
                {
                    EnvHouseCommon.EquipSlotItem((UIIconType)itemType, item);
                }
            }
        }

        // Pets are created after the furniture has been placed.
        EnvHouseCommon.UpdateFurnitureEffect();
        CreateFriendPet();


        if (UIManager.Inst.ngStatus)
        {
            UIManager.Inst.ngStatus.SetFriendRoom(bIsFrienRoom);
        }

        if (UIManager.Inst.ngRoomInput)
        {
            UIManager.Inst.ngRoomInput.RoomInputClear();
        }

        // Only the camera's local x changes, to 32, the visited character's x.
        if (Camera.main)
        {
            Vector3 pos = Camera.main.transform.localPosition;
            Camera.main.transform.localPosition = new Vector3(32f, pos.y, pos.z);
        }

        // Flags that the guest book is being opened for the first time in this visit.
        bGuestBookFirstOpen = true;
    }

    /// <summary>
    /// Entry point for an album visit: it hides the album window if visible, starts the fade toward
    /// RoomType.FriendInAlbum, stores the packet and fills friendChildData from it.
    /// </summary>
    public void ParserFriendVisitInAlbum(revPck_FriendDBInfoAll data)
    {
        if (UIManager.Inst.ngAlbum != null)
        {
            if(UIManager.Inst.ngAlbum.IsVisible())
            {
                UIManager.Inst.ngAlbum.Show(false);
            }
        }

        // gameroom is assigned before StartFade uses it.
        this.gameroom = (GameRoom)Managers.Procedure.CurrentComponent;
        this.StartFade((int)RoomType.FriendInAlbum);
        this.dataInAlbum = data;

        SetfriendChildData(dataInAlbum);
    }

    /// <summary>
    /// Disposes the visited character and sets the reference to null; bForceDispose is raised only
    /// around the Dispose call.
    /// </summary>
    public void ClearFriendCharacter()
    {
        EntityMgr.bForceDispose = true;
        if(friendMyself != null)
        {
            friendMyself.Dispose();
        }

        friendMyself = null;
        EntityMgr.bForceDispose = false;
    }

    /// <summary>
    /// Builds an album visit from dataInAlbum. Unlike FriendVisit it always disposes and rebuilds
    /// the visited character, and it does not move the player's own character, change the picture
    /// or rank house, or spawn pets.
    /// </summary>
    public void FriendVisitInAlbum()
    {
        // Disposing first means every album visit starts from a fresh character build, so
        // LoadComplete always runs its first-load pass.
        ClearFriendCharacter();

        EntityMyself mainChar = EntityMgr.Instance.GetEntityMySelf();
        this.bFirstLoad = true;
        this.bDress = false;

        this.nHeight = (int)this.dataInAlbum.dwHeight;
        this.nWeight = (int)this.dataInAlbum.dwWeight;
        this.dwChest = (int)this.dataInAlbum.dwChest;

        bIsFrienRoom = true;

        // Here the own character and its Rigidbody are used without a null check.
        mainChar.entityGO.GetComponent<Rigidbody>().useGravity = false;
        UserIn userIn = new UserIn();
        userIn.bySkinColor = this.dataInAlbum.bySkinColor;
        userIn.byEyeColor = this.dataInAlbum.byEyeColor;
        userIn.byHairColor = this.dataInAlbum.byHairColor;
        userIn.byHairType = this.dataInAlbum.byHairType;
        userIn.byTatooType = this.dataInAlbum.byTatooType;
        userIn.nCustomEyeShadow = this.dataInAlbum.nCustomEyeShadow;
        userIn.nCustomEyelashes = this.dataInAlbum.nCustomEyelashes;
        userIn.nCustomBrush = this.dataInAlbum.nCustomBrush;
        userIn.nCustomLib = this.dataInAlbum.nCustomLib;
        userIn.nFaceType = this.dataInAlbum.nFaceType;
        userIn.dwHeight = this.dataInAlbum.dwHeight;
        userIn.dwWeight = this.dataInAlbum.dwWeight;
        userIn.strDaughter = this.dataInAlbum.szDName;
        userIn.sid = EntityMgr.Instance.MySocketID;
        this.friendMyself = new EntityMyself();
        if (this.friendMyself != null)
        {
            friendMyself.EntityCharBuild(userIn);
            friendMyself.gen.OnCharacterLoadComplete = this.LoadComplete;
        }

        if (friendMyself.gen != null && friendMyself.gen.character != null)
        {
            friendMyself.gen.UnEquipItem((short)CHAR_EQUIP.HELMET);
            friendMyself.gen.UnEquipItem((short)CHAR_EQUIP.ARMOR);
            friendMyself.gen.UnEquipItem((short)CHAR_EQUIP.GLOVE);
            friendMyself.gen.UnEquipItem((short)CHAR_EQUIP.SHOES);
        }
        else
        {
            Coroutine unEquipCoroutine = friendMyself.gen.StartCoroutine(friendMyself.gen.UnEquipItem());
        }

        this.szUserSid = this.dataInAlbum.strAccount;

        if (friendMyself.entityGO)
        {
            friendMyself.entityGO.transform.position = new Vector3(32f, 0f, 31.99f);
            friendMyself.entityGO.transform.eulerAngles = new Vector3(0f, 180f, 0f);

            GameObject copyCamObj = GameObject.Find("Field_Camera");
            if (copyCamObj)
            {
                UnityEngine.Object.Destroy(copyCamObj);
            }
            friendMyself.CameraCon = null;
        }

        // Family name, ending count and guest book flag are left untouched on this path.
        this.szUserSid = this.dataInAlbum.strAccount;
        this.szDaughterName = this.dataInAlbum.szDName;
        this.byAge = (byte)Mathf.Max((int)this.dataInAlbum.byAge, 10);
        this.byDietType = this.dataInAlbum.byDietType;
        this.byBodyType = this.dataInAlbum.byBodyType;
        this.byDisease = this.dataInAlbum.byDisease;
        if (!DateTime.TryParse("1200-" + this.dataInAlbum.byCMonth + "-" + this.dataInAlbum.byCDay, out this.dtBirthday))
        {
            this.dtBirthday = new DateTime(1200, 1, 1);
        }

        if (!DateTime.TryParse(1200 + this.dataInAlbum.byAge + "-" + this.dataInAlbum.byMonth + "-" + this.dataInAlbum.byDay, out this.dtCurday))
        {
            this.dtCurday = new DateTime(1200, 1, 1);
        }

        if (Managers.FriendsData.dicFriendData.ContainsKey(this.szUserSid))
        {
            this.szGrade = Managers.FriendsData.dicFriendData[this.szUserSid].szGrade;
        }

        this.bIsFrienRoom = true;
        this.SetMainMenu();

        Managers.evnMgr.SettingRoomObject();

        // Furniture follows the same three-way rule as FriendVisit: positive dwINFO, type 11, or
        // id only.
        foreach (SimpleItemData simpleItemData in this.dataInAlbum.equipItem)
        {
            int item = simpleItemData.dwItemID;
            if (item == 0)
            {
                continue;
            }
            byte itemType = TableHelper.GetItemType(item);
            if (EnvHouseCommon.IsFurnitureInventory(itemType))
            {
                if (simpleItemData.dwINFO > 0)
                {
                    EnvHouseCommon.EquipSlotItem((UIIconType)itemType, (int)simpleItemData.dwINFO, simpleItemData.byPattUse, simpleItemData.byValue, simpleItemData.dwPattColor, simpleItemData.dwWallColor);
                }
                else if (itemType == 11)
                {
                    EnvHouseCommon.EquipSlotItem((UIIconType)itemType, item, simpleItemData.byPattUse, simpleItemData.byValue, simpleItemData.dwPattColor, simpleItemData.dwWallColor);
                }
                else
                {
                    EnvHouseCommon.EquipSlotItem((UIIconType)itemType, item);
                }
            }
        }

        EnvHouseCommon.UpdateFurnitureEffect();

        if (UIManager.Inst.ngStatus)
        {
            UIManager.Inst.ngStatus.SetFriendRoom(bIsFrienRoom);
        }
        // Toggling the friend status object off and on again makes it rerun its enable logic with
        // the new data.
        UIManager.Inst.ngStatus.goStatusFriend.SetActive(false);
        UIManager.Inst.ngStatus.goStatusFriend.SetActive(true);

        if (UIManager.Inst.ngRoomInput)
        {
            UIManager.Inst.ngRoomInput.RoomInputClear();
        }

        if (Camera.main)
        {
            Vector3 pos = Camera.main.transform.localPosition;
            Camera.main.transform.localPosition = new Vector3(32f, pos.y, pos.z);
        }
    }

    /// <summary>
    /// Plays a looping clip on the object, adding an Animation component if needed; nothing happens
    /// when that clip is already playing. A clip missing from the component is loaded
    /// asynchronously and finished in funcClipLoadCompletedFriend.
    /// </summary>
    public void LoadFriendAnimation(string name, GameObject go)
    {
        if (go != null)
        {
            Animation anim = go.GetComponent<Animation>();
            if (anim == null)
            {
                anim = go.AddComponent<Animation>();
            }

            if(!anim.IsPlaying(name))
            {
                anim.wrapMode = WrapMode.Loop;
                anim.clip = anim.GetClip(name);
                if (anim.clip == null)
                {
                    // The target object is passed as the callback parameter so the loaded clip
                    // reaches the right object.
                    AssetBundleManager.ObjectLoader.LoadObject(name, funcClipLoadCompletedFriend, go);
                }
                else
                {
                    anim.Play();
                }
            }            
        }
    }

    /// <summary>
    /// Callback for LoadFriendAnimation: it scales the clip's bones using the cached height, chest
    /// and scale state, then adds the clip under its own name and plays it; non-clip results and
    /// objects without an Animation component are ignored.
    /// </summary>
    private void funcClipLoadCompletedFriend(object res, object param)
    {
        AnimationClip clip = res as AnimationClip;

        if (clip != null)
        {
            // The clip's bones are scaled before it is added, so the pose matches the visited
            // character's body.
            EntityMgr.Instance.charcterAnimationMgr.boneScaler.SetBoneScale((int)this.nHeight, clip, this.scale, (int)this.dwChest);
            GameObject gameobj = (GameObject)param;
            if (gameobj != null)
            {
                if (gameobj.GetComponent<Animation>() != null)
                {
                    gameobj.GetComponent<Animation>().AddClip(clip, clip.name);
                    gameobj.GetComponent<Animation>().Play(clip.name);
                }
            }
        }
    }

    /// <summary>
    /// Hides the player's own pets and spawns the visited player's pets from
    /// data.listFriendPetInfo.
    /// </summary>
    private void CreateFriendPet()
    {
        // Own pets are hidden, not destroyed; GoHome reactivates them.
        EntityMgr.Instance.petContainer.HideAllObjects();

        EntityPet myPet = EntityMgr.Instance.GetEntityPet();
        if (myPet != null)
        {
            myPet.HideModel();
        }

        if (null != data)
        {
            foreach (FriendPetInfo petInfo in data.listFriendPetInfo)
            {
                // The pet whose slot matches byPetSlot is the equipped one and stands beside the
                // character whatever its dwPos; other pets need dwPos of 100 or more, and lower
                // values are skipped.
                if (petInfo.bySlot == data.byPetSlot)
                {
                    CreateEquippedPetObject(petInfo.dwItemID);
                }
                else if (0 == petInfo.dwPos || petInfo.dwPos < 100)
                {
                    continue;
                }
                else
                {
                    // Loading is asynchronous; the boxed dwPos tells funcPetLoadCompleted to
                    // decode a room position.
                    CreatePetObject(petInfo.dwItemID, petInfo.dwPos);
                }
            }
        }
    }

    /// <summary>
    /// Looks up the model name in the item table and loads it with a null parameter, which
    /// funcPetLoadCompleted reads as "place beside the character"; unknown ids are ignored.
    /// </summary>
    private void CreateEquippedPetObject(int dwItemID)
    {
        GameTableStruct.ITEM_TABLE item = null;
        if (Managers.table.m_tbl_Item.TryGetValue(dwItemID, out item))
        {
            AssetBundleManager.ObjectLoader.LoadObject(item.szItemModelName, funcPetLoadCompleted, null);
        }
    }

    /// <summary>
    /// Same as CreateEquippedPetObject, but it passes dwPos so the pet is placed at its stored room
    /// position.
    /// </summary>
    private void CreatePetObject(int dwItemID, int dwPos)
    {
        GameTableStruct.ITEM_TABLE item = null;
        if (Managers.table.m_tbl_Item.TryGetValue(dwItemID, out item))
        {
            AssetBundleManager.ObjectLoader.LoadObject(item.szItemModelName, funcPetLoadCompleted, dwPos);
        }
    }

    /// <summary>
    /// Destroys every spawned friend pet that still exists and empties the list.
    /// </summary>
    private void ClearAllFriendPet()
    {
        foreach (GameObject obj in listFriendPet)
        {
            if (obj)
            {
                UnityEngine.Object.Destroy(obj);
            }
        }

        listFriendPet.Clear();
    }

    /// <summary>
    /// Instantiates the loaded model, positions it by the parameter, applies the shared rotation
    /// and 0.6 scale, starts its idle animation and records it for cleanup.
    /// </summary>
    private void funcPetLoadCompleted(object res, object param)
    {
        UnityEngine.Object obj = res as UnityEngine.Object;
        if (obj != null)
        {
            GameObject targetObj = UnityEngine.Object.Instantiate(obj) as GameObject;
            if (targetObj)
            {
                // A null parameter marks the equipped pet; otherwise the parameter is the boxed
                // int dwPos.
                if (null == param)
                {
                    targetObj.transform.position = GetPetPosition();
                }
                else
                {
                    targetObj.transform.position = GetPetPosition((int)param);
                }
                targetObj.transform.localEulerAngles = vPetRot;
                targetObj.transform.localScale = vPetScale;

                PetAnimationLoad(targetObj);

                listFriendPet.Add(targetObj);
            }
        }
    }

    /// <summary>
    /// Position for the equipped pet: half a unit left of the visited character at depth
    /// PET_POS_Z_EQUIPPED, or the origin when the character or its object is missing.
    /// </summary>
    private Vector3 GetPetPosition()
    {
        Vector3 vPos = Vector3.zero;

        if (friendMyself != null)
        {
            if (friendMyself.entityGO)
            {
                vPos = new Vector3(friendMyself.entityGO.transform.position.x - 0.5f, 0f, PET_POS_Z_EQUIPPED);
            }
        }

        return vPos;
    }

    /// <summary>
    /// Decodes a packed position. The last two digits are dropped, the digits from the
    /// hundred-thousands up give x in units of ten million, and the five digits below them give y
    /// in units of ten thousand, capped at 0.3. Example: 320001500 gives x 32 and y 0.15.
    /// </summary>
    private Vector3 GetPetPosition(int dwPos)
    {
        Vector3 vPos = Vector3.zero;

        // Drops the last two digits: 320001599 becomes 320001500.
        int intPos = (int)(dwPos / 100) * 100;

        // Keeps the digits from the hundred-thousands up: 320001500 becomes 320000000, and divided
        // by 10,000,000 gives x 32.
        int intPosX = (intPos / 100000) * 100000;
        float fPosX = (intPosX / 10000000f);

        // The remainder below the x part, here 1500, divided by 10,000 gives y 0.15; y can reach
        // just under 10 before the cap.
        float fPosY = (float)(intPos - (fPosX * 10000000)) / 10000f;
        if (fPosY > 0.3f)
        {
            fPosY = 0.3f;
        }

        vPos = new Vector3(fPosX, fPosY, PET_POS_Z);

        return vPos;
    }

    /// <summary>
    /// Derives the idle clip name from the instance name, then loads or plays it in a loop.
    /// </summary>
    private void PetAnimationLoad(GameObject go)
    {
        // Example: "Abc1_00_00(Clone)" becomes "Abc1", the last character is removed to give
        // "Abc", and the result is "Abc_IdleAll".
        string petAnimName = go.name.Replace("_00_00(Clone)", string.Empty);
        petAnimName = petAnimName.Remove(petAnimName.Length - 1);
        petAnimName += "_IdleAll";
        LoadAnimation(petAnimName, go);
    }

    /// <summary>
    /// Like LoadFriendAnimation but always restarts the clip, even when it is already playing, and
    /// its callback applies no bone scaling.
    /// </summary>
    private void LoadAnimation(string name, GameObject go)
    {
        if(go != null)
        {
            Animation anim = go.GetComponent<Animation>();
            if(anim == null)
            {
                anim = go.AddComponent<Animation>();
            }

            anim.wrapMode = WrapMode.Loop;
            anim.clip = anim.GetClip(name);
            if(anim.clip == null)
            {
                AssetBundleManager.ObjectLoader.LoadObject(name, funcClipLoadCompleted, go);
            }
            else
            {
                anim.Play();
            }
        }
    }

    /// <summary>
    /// Adds the loaded clip under its own name and plays it; non-clip results and objects without
    /// an Animation component are ignored.
    /// </summary>
    private void funcClipLoadCompleted(object res, object param)
    {
        AnimationClip clip = res as AnimationClip;

        if (clip != null)
        {
            GameObject gameobj = (GameObject)param;
            if (gameobj != null)
            {
                if (gameobj.GetComponent<Animation>() != null)
                {
                    gameobj.GetComponent<Animation>().AddClip(clip, clip.name);
                    gameobj.GetComponent<Animation>().Play(clip.name);
                }
            }
        }
    }

    /// <summary>
    /// SNG 정보 적용
    /// </summary>
    private void InitSNGFood()
    {
        // Runs from PlayerShapeDone, so SetFoodList and LoadPetHelp must have supplied their lists
        // before the character finishes loading for any widget to appear. Each pet entry is
        // matched against every food entry with the same slot.
        if (null != data)
        {
            for (int i = 0; i < data.listFriendPetInfo.Count; i++)
            {
                for (int j = 0; j < listPetFood.Count; j++)
                {
                    if (listPetFood[j] != null)
                    {
                        if (listPetFood[j].bySlot == data.listFriendPetInfo[i].bySlot)
                        {
                            //소환중인 펫의 도움(만족)에 참여한 유저가 있는 경우에는 SNG UI를 보여주지 않는다.
                            bool bHelpShow = false;
                            for (int seq = 0; seq < listPetHelp.Count; seq++)
                            {
                                if (listPetHelp[seq].bySlot == listPetFood[j].bySlot)
                                {
                                    // Accounts are compared ignoring case; one match on this slot
                                    // is enough to suppress the widget.
                                    if (listPetHelp[seq].szAccount.ToLower() == KakaoManager.Instance.myProfile.szUserID.ToLower())
                                    {
                                        bHelpShow = true;
                                        break;
                                    }
                                }
                            }

                            if (!bHelpShow)
                            {
                                // The widget is placed from the pet's packed dwPos even for the
                                // equipped pet.
                                CreatePetSNG(listPetFood[j], GetPetPosition(data.listFriendPetInfo[i].dwPos));
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The old list is emptied before the caller's list is adopted by reference, so later changes
    /// the caller makes to the new list are seen here.
    /// </summary>
    public void SetFoodList(List<PetFood> listFood)
    {
        listPetFood.Clear();
        listPetFood = listFood;
    }

    /// <summary>
    /// Same replace-by-reference pattern as SetFoodList, for the help entries InitSNGFood checks.
    /// </summary>
    public void LoadPetHelp(List<PetHelp> listHelp)
    {
        listPetHelp.Clear();
        listPetHelp = listHelp;
    }

    /// <summary>
    /// Treats remainTime as seconds after 1970-01-01 09:00 and returns that moment minus the local
    /// current time, negative once it has passed; 3600 gives 10:00 on that day minus now.
    /// </summary>
    private TimeSpan GetTimeSpan(int remainTime)
    {
        DateTime start = new DateTime(1970, 1, 1, 9, 0, 0);
        start = start.AddSeconds(remainTime);
        TimeSpan spantime = start - DateTime.Now;

        return spantime;
    }

    /// <summary>
    /// Clones the template status widget, parents it to the UI camera, places it above the pet,
    /// shrinks it and registers it by slot through SetPetSNGData; nothing happens when the template
    /// is missing.
    /// </summary>
    private void CreatePetSNG(PetFood petFood, Vector3 vParentPos)
    {
        GameObject copyObj = null;
        if (UIManager.Inst.ngPetSNG != null)
        {
            copyObj = UnityEngine.Object.Instantiate(UIManager.Inst.ngPetSNG.gameObject) as GameObject;
        }

        if (copyObj)
        {
            if (UIManager.Inst.uiCamera != null)
            {
                // Parenting happens before the position is set, and the position is a world
                // position, so it does not depend on the parent.
                copyObj.transform.parent = UIManager.Inst.uiCamera.transform;
            }

            copyObj.transform.position = GetSNGPosition(vParentPos);
        	// Scale is set after parenting, so 0.004 is relative to the UI camera's transform.
        	copyObj.transform.localScale = vSNGInitScale;
            copyObj.SetActive(true);

            SetPetSNGData(copyObj, petFood);
        }
    }

    /// <summary>
    /// Passes the help result to the widget registered for that slot; unknown slots and destroyed
    /// widgets are ignored.
    /// </summary>
    public void PetHelpResult(byte result, byte slot, int time)
    {
        if(dicPetSNG.ContainsKey((short)slot))
        {
            if (dicPetSNG[(short)slot] != null)
            {
                dicPetSNG[(short)slot].FriendHelpEffect(result);
            }
        }
    }

    /// <summary>
    /// Fills the widget from the food entry and stores it under the pet slot; a second widget for
    /// the same slot replaces the dictionary entry.
    /// </summary>
    private void SetPetSNGData(GameObject go, PetFood petFood)
    {
        NGPetSNG ngSNG = go.GetComponent<NGPetSNG>();
        if(ngSNG != null)
        {
            if (petFood != null)
            {
                ngSNG.SetData(petFood.bySlot, petFood.dwTime, petFood.dwExp);
                if (dicPetSNG.ContainsKey((short)petFood.bySlot))
                {
                    dicPetSNG[(short)petFood.bySlot] = ngSNG;
                }
                else
                {
                    dicPetSNG.Add((short)petFood.bySlot, ngSNG);
                }
            }            
        }
    }

    /// <summary>
    /// Lifts the widget above the pet: y plus 0.9, another 0.4 when the pet's y is above 0.1,
    /// capped at 1.6, and 0.1 nearer on z. A pet at y 0.15 gives 1.45; at y 0.3 it gives 1.6.
    /// </summary>
    private Vector3 GetSNGPosition(Vector3 rootPos)
    {
        Vector3 vPos = rootPos;

        float fPosY = vPos.y + 0.9f;
        if (rootPos.y > 0.1f)
        {
            fPosY += 0.4f;
        }

        if (fPosY > 1.6f)
        {
            fPosY = 1.6f;
        }

        vPos = new Vector3(vPos.x, fPosY, vPos.z - 0.1f);

        return vPos;
    }

    /// <summary>
    /// Destroys every registered status widget object still present and empties the registry.
    /// </summary>
    private void ClearAllPetSNG()
    {
        foreach (NGPetSNG ngPetSNG in dicPetSNG.Values)
        {
            if (ngPetSNG != null)
            {
                UnityEngine.Object.Destroy(ngPetSNG.gameObject);
            }
        }

        dicPetSNG.Clear();
    }

    /*********************
        *	For Friend Room
        *********************/
    public void GoHome()
    {
        // Returns the player to their own room, but only while the room socket is connected;
        // otherwise nothing happens and the friend room stays. It undoes FriendVisit step by step:
        // disposes the visited character, restores the own character and camera, re-equips the
        // player's inventory, removes friend pets and widgets, and ends the fade.
        if (!Managers.Packet.ConnectedSocket((int)eDOMAIN_KIND.ROOM))
        {
            return;
        }

        // bForceDispose is held true only around disposing the visited character.
        EntityMgr.bForceDispose = true;
        if (friendMyself != null)
        {
            friendMyself.Dispose();
        }

        friendMyself = null;
        EntityMgr.bForceDispose = false;

        EntityMyself mainChar = EntityMgr.Instance.GetEntityMySelf();
        if (mainChar != null)
        {
            if (mainChar.entityGO)
            {
                // The collider reference and height are reloaded from the player's own character
                // and family data.
                mainChar.m_Collider = mainChar.entityGO.GetComponent<CapsuleCollider>();
                mainChar.nHeight = (int)Managers.FamilyData.child.ability.GetAbility((int)eCHAR_INFO.Height);
                mainChar.entityGO.transform.position = new Vector3(32f, 0f, 31.99f);

                Event_Script script = mainChar.entityGO.GetComponentInChildren<Event_Script>();
                if (script)
                {
                    script.bFireFX = true;
                }

                if (Camera.main)
                {
                    Vector3 pos = Camera.main.transform.position;
                    Camera.main.transform.position = new Vector3(mainChar.entityGO.transform.position.x, pos.y, pos.z);
                }

                if (UIManager.Inst.ngRoomInput)
                {
                    Vector3 pos = UIManager.Inst.ngRoomInput.transform.position;
                    UIManager.Inst.ngRoomInput.transform.position = new Vector3(mainChar.entityGO.transform.position.x, pos.y, pos.z);

                    UIManager.Inst.ngRoomInput.RoomInputClear();
                }
            }
        }

        // The room picture is restored before the friend flag is cleared.
        EnvHouseCommon.SettingRoomPicture();

        bIsFrienRoom = false;
        SetMainMenu();

        szUserSid = string.Empty;

        EnvHouseCommon.SetMyRankHouse();

        Managers.evnMgr.SettingRoomObject();

        // Re-applies the player's own equipment. Furniture and interior items are placed with the
        // same three-way rule as in FriendVisit but read dwExp as the override id, while other
        // slots go on the character.
        foreach (KeyValuePair<short, EquipItem> slotdata in EntityMgr.Instance.playerInventory.EquipItemList)
        {
            if (EnvHouseCommon.IsFurnitureItem(slotdata.Value.dwItemID) || EnvHouseCommon.IsInteriorMaterialItem(slotdata.Value.dwItemID))
            {
                if (slotdata.Value.dwExp > 0)
                {
                    EnvHouseCommon.EquipSlotItem((UIIconType)slotdata.Key, (int)slotdata.Value.dwExp, slotdata.Value.byValue, slotdata.Value.byLevel, slotdata.Value.dwPosEnchant, slotdata.Value.dwWallColor);
                }
                else if (slotdata.Key == 11) // 11은 바닥창살(여기서 창살을 받아서 보여줌)
                {
                    EnvHouseCommon.EquipSlotItem((UIIconType)slotdata.Key, (int)slotdata.Value.dwItemID, slotdata.Value.byValue, slotdata.Value.byLevel, slotdata.Value.dwPosEnchant, slotdata.Value.dwWallColor);
                }
                else
                {
                    EnvHouseCommon.EquipSlotItem((UIIconType)slotdata.Key, (int)slotdata.Value.dwItemID);
                }
            }
            else if (slotdata.Key == (int)CHAR_EQUIP.FACE)
            {
                // The face slot is left as it is.
                continue;
            }
            else if (EntityMgr.Instance.playerInventory.EquipItemList.ContainsKey(slotdata.Key))
            {
                // A nonzero dwExp is equipped in place of dwItemID, the same override pattern the
                // furniture branch uses.
                if (EntityMgr.Instance.playerInventory.EquipItemList[slotdata.Key].dwExp != 0)
                {
                    mainChar.gen.EquipItem(slotdata.Key, (int)EntityMgr.Instance.playerInventory.EquipItemList[slotdata.Key].dwExp);
                }
                else
                {
                    mainChar.gen.EquipItem(slotdata.Key, (int)EntityMgr.Instance.playerInventory.EquipItemList[slotdata.Key].dwItemID);
                }
            }
        }

        EnvHouseCommon.UpdateFurnitureEffect();

        // Friend pets and widgets are destroyed before the player's own pets are shown again.
        ClearAllFriendPet();
        ClearAllPetSNG();
        EntityMgr.Instance.petContainer.ReActiveAllObjects();

        EntityPet myPet = EntityMgr.Instance.GetEntityPet();
        if (myPet != null)
        {
            myPet.ReActiveModel();
        }

        if (UIManager.Inst.ngStatus)
        {
            UIManager.Inst.ngStatus.SetFriendRoom(bIsFrienRoom);
        }
        // The fade is ended here directly; friend visits end it in PlayerShapeDone instead.
        UIManager.Inst.ngEventFade.SceneChangeEnd();

        // After returning, the player's own room invite list is requested again.
        PacketHandler.Instance.SendInviteRoomList(Managers.FamilyData.Userid, Managers.FamilyData.child.name);
    }

    public void Update()
    {
    }

    /// <summary>
    /// Called by the character generator each time a load finishes. The first call after a visit
    /// starts equips the visited character's items, sets the completion count and starts the scaled
    /// idle animation. Every call then checks whether all worn items have reported, and rebuilds
    /// dicFriendCloth.
    /// </summary>
    private void LoadComplete()
    {
        // Each callback adds one; the first call overwrites the total below.
        this.nEquipCount++;
        if (this.bFirstLoad)
        {
            this.bFirstLoad = false;
            byte itemType = 0;
            int equipsCount = 0, worn = 0;
            SimpleItemData[] itemArray = this.data.equipItem;
            // Album items are used when the shown daughter name matches the album packet;
            // otherwise the normal visit's items are used.
            if (this.szDaughterName == this.dataInAlbum.szDName)
            {
                itemArray = this.dataInAlbum.equipItem;
            }
            foreach (SimpleItemData simpleItemData in itemArray)
            {
                int itemID;
                // A positive dwINFO replaces the item id.
                if (0 < simpleItemData.dwINFO)
                {
                    itemID = (int)simpleItemData.dwINFO;
                }
                else
                {
                    itemID = simpleItemData.dwItemID;
                }

                if (itemID == 0)
                {
                    continue;
                }
                itemType = TableHelper.GetItemType(itemID);
                // Types 1 and 2 are not equipped on the character.
                if (itemType == 2 || itemType == 1)
                {
                    continue;
                }
                if (itemType == 7)
                {
                    this.friendMyself.gen.currentUnderIdx = itemID;
                }
                this.friendMyself.gen.EquipItem((short)itemType, itemID);
                // Types 7, 3, 4, 8 and 32 each report back through this callback once loaded and
                // are counted as worn.
                if (itemType == 7 || itemType == 3 || itemType == 4 || itemType == 8 || itemType == 32)
                    worn++;     // 입는 옷: 다 읽히면 알려 온다
                if (itemType == 8 || itemType == 32)
                {
                    equipsCount++;
                    this.bDress = true;
                }
            }
            this.nEquipCount = (this.bDress ? 3 : 1) - worn;  // 입은 옷이 다 읽히면 끝난다 (아무것도 입지 않았으면 지금; 가구는 입지 않는다)
            // Example: dressed (threshold 3) with 3 worn items sets the count to 0, so three more
            // callbacks reach 3; with nothing worn and no dress the count is 1 and the check below
            // passes at once.
            this.scale = EntityPlayer.GetEntityScaleState(this.nHeight, this.nWeight);
            // The idle clip's bones and the model's scale are adjusted to the visited character's
            // measurements before the clip is added and played.
            EntityMgr.Instance.charcterAnimationMgr.boneScaler.SetBoneScale(this.nHeight, CharacterCommon.idleClip, this.scale, this.dwChest);
            EntityMgr.Instance.charcterAnimationMgr.boneScaler.SetGameObjectScale(this.nHeight, this.friendMyself.gen.character, this.scale);
            this.friendMyself.gen.character.animation.AddClip(CharacterCommon.idleClip, CharacterCommon.szPlayerIdleAnimation);
            this.friendMyself.gen.character.animation.Play(CharacterCommon.szPlayerIdleAnimation);
        }
        // Finishes once the count reaches 3 when dressed, or 1 otherwise.
        if (this.bDress)
        {
            if (this.nEquipCount >= 3)
            {
                this.PlayerShapeDone();
            }
        }
        else if (this.nEquipCount >= 1)
        {
            this.PlayerShapeDone();
        }

        // Rebuilt from scratch on every callback from the same item array chosen above.
        dicFriendCloth.Clear();
        foreach (SimpleItemData simpleItemData in (this.szDaughterName == this.dataInAlbum.szDName ? this.dataInAlbum.equipItem : this.data.equipItem))
        {
            int itemID;
            if (0 < simpleItemData.dwINFO)
            {
                itemID = (int)simpleItemData.dwINFO;
            }
            else
            {
                itemID = simpleItemData.dwItemID;
            }

            if (itemID == 0)
            {
                continue;
            }
            short itemType = TableHelper.GetItemType(itemID);
            if (itemType == 7 || itemType == 3 || itemType == 4 || itemType == 8 || itemType == 32)
            {
                dicFriendCloth[itemType] = itemID;
            }
        }
    }

    /// <summary>
    /// Final step of a visit: shows pet status widgets, then ends the room change fade.
    /// </summary>
    private void PlayerShapeDone()
    {
        InitSNGFood();

        UIManager.Inst.ngEventFade.SceneChangeEnd();
    }

    /// <summary>
    /// Shows exactly one of the two menus: the room menu at home and the friend menu during a
    /// visit.
    /// </summary>
    public void SetMainMenu()
    {
        if (UIManager.Inst.ngRoomMenu)
        {
            UIManager.Inst.ngRoomMenu.gameObject.SetActive(this.bIsFrienRoom == false);
        }

        if (UIManager.Inst.ngFriendMenu)
        {
            UIManager.Inst.ngFriendMenu.gameObject.SetActive(this.bIsFrienRoom == true);
        }
    }

    /*****************************
     * room change link
     *****************************/
    public void StartFade(int troom)
    {
        // Starts the fade with resource unloading, marks the room as moving and stores the target;
        // gameroom must already be set, as both parser methods do.
        UIManager.Inst.ngEventFade.bUnloadResource = true;
        UIManager.Inst.ngEventFade.SceneChangeStart();
        this.gameroom.bIsRoomMove = true;
        this.nTargetMoveRoom = troom;
    }

    /// <summary>
    /// Dispatches on the target stored by StartFade.
    /// </summary>
    public void MoveRoom()
    {
        if (this.nTargetMoveRoom == (int)RoomType.My)
        {
            this.GoHome();
        }
        else if (this.nTargetMoveRoom == (int)RoomType.Friend)
        {
            this.FriendVisit();
        }
        else if (this.nTargetMoveRoom == (int)RoomType.FriendInAlbum)
        {
            this.FriendVisitInAlbum();
        }

        // Flowers are refreshed for every target, including an unrecognized one.
        EnvHouseCommon.HouseFlowerChange(true);

        // Resetting to 0 keeps a later call from repeating the same move.
        this.nTargetMoveRoom = 0;
    }

    /// <summary>
    /// 액자 사진 표시
    /// </summary>
    /// <param name="szUserID">UserID</param>
    private void ChangePicture(string szUserID)
    {
		// Every material on the Picture_01 object whose name contains Picture_01 gets the
		// account's profile texture as its main texture; a missing object or renderer leaves the
		// frame unchanged.
		GameObject obj = GameObject.Find("Picture_01");
        if (obj)
        {
            MeshRenderer mr = obj.GetComponent<MeshRenderer>();
            if (mr)
            {
                foreach (Material mat in mr.materials)
                {
                    if (mat)
                    {
                        if (mat.name.Contains("Picture_01"))
                        {
                            Texture texPicture = KakaoManager.Instance.GetProfileImg(szUserID);
                            mat.SetTexture("_MainTex", texPicture);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds either the send or the receive help list from the packet; each sender gets one
    /// three-byte entry, and a sender listed twice keeps the last entry's bytes.
    /// </summary>
    public void ParserHelpList(revPck_ResultHelpList pck, bool bSend)
    {
        if(bSend)
        {
            dicSendHelpList.Clear();
            foreach (HelpAC item in pck.HelpList)
            {
                // Each new entry starts as three zero bytes.
                if (!dicSendHelpList.ContainsKey(item.strSenderAccount))
                    dicSendHelpList.Add(item.strSenderAccount, new List<byte>(new byte[3]));

                dicSendHelpList[item.strSenderAccount][0] = item.byType1;
                dicSendHelpList[item.strSenderAccount][1] = item.byType2;
                dicSendHelpList[item.strSenderAccount][2] = item.byType3;
            }
        }
        else
        {
            dicRevHelpList.Clear();
            foreach (HelpAC item in pck.HelpList)
            {
                if (!dicRevHelpList.ContainsKey(item.strSenderAccount))
                    dicRevHelpList.Add(item.strSenderAccount, new List<byte>(new byte[3]));

                dicRevHelpList[item.strSenderAccount][0] = item.byType1;
                dicRevHelpList[item.strSenderAccount][1] = item.byType2;
                dicRevHelpList[item.strSenderAccount][2] = item.byType3;
            }
        }
    }

    /// <summary>
    /// Writes the type into the first zero slot for the account; when all three are nonzero the
    /// type is dropped.
    /// </summary>
    public void AddSendHelpList(string strAccount, byte type)
    {
        if (!dicSendHelpList.ContainsKey(strAccount))
            dicSendHelpList.Add(strAccount, new List<byte>(new byte[3]));

        for (int i = 0; i < 3; ++i)
        {
            if (dicSendHelpList[strAccount][i] == 0)
            {
                dicSendHelpList[strAccount][i] = type;
                break;
            }
        }
    }

    /// <summary>
    /// Marks a receive slot by adding 100 to its value. slot is 1-based, so 1 to 3 map to indices 0
    /// to 2.
    /// </summary>
    public void UpdateRevHelpList(string strAccount, byte slot)
    {
        if (!dicRevHelpList.ContainsKey(strAccount))
            dicRevHelpList.Add(strAccount, new List<byte>(new byte[3]));

        // byte arithmetic wraps, so slot 0 becomes 255 and is rejected by the range check.
        slot -= 1;
        if (slot < 0 || slot > 2)
            return;

        // Values already at 100 or above are left alone, so marking twice adds 100 only once: 2
        // becomes 102, and a sum below 200 always fits in a byte.
        if (dicRevHelpList[strAccount][slot] < 100)
            dicRevHelpList[strAccount][slot] += 100;
    }

    /// <summary>
    /// Same first-free-slot rule as AddSendHelpList, applied to the receive list.
    /// </summary>
    public void AddRevHelpList(string strAccount, byte type)
    {
        if (!dicRevHelpList.ContainsKey(strAccount))
            dicRevHelpList.Add(strAccount, new List<byte>(new byte[3]));

        for (int i = 0; i < 3; ++i)
        {
            if (dicRevHelpList[strAccount][i] == 0)
            {
                dicRevHelpList[strAccount][i] = type;
                break;
            }
        }
    }

    /// <summary>
    /// Never returns null; an unknown account is added with three zero bytes as a side effect, and
    /// the returned list is the stored one, so changes to it show in dicSendHelpList.
    /// </summary>
    public List<byte> GetSendHelpList(string strAccount)
    {
        if (!dicSendHelpList.ContainsKey(strAccount))
            dicSendHelpList.Add(strAccount, new List<byte>(new byte[3]));

        return dicSendHelpList[strAccount];
    }
}
