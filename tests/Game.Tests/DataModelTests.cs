/*
 * Checks the game's data classes against the real tables in the TblData asset bundle instead of
 * built fixtures. The constructor, which xUnit runs before each test of this class, adds a
 * Managers component, loads the bundle into Managers.table and calls TBL_LOAD for every level
 * below MaxLevelCount. The config test works on files in dataDir. BuffIconTests, a separate class,
 * sorts buffData values without these tables.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The game's data model over the shipped tables: dialogs (1:32), abilities (1:33), friends and ranks (1:34),
// pet records (3:23), notice/popup XML (3:70), the local config (0:15) and the legacy menu names (3:48).
public class DataModelTests : GameTest
{
	public DataModelTests()
	{
		new GameObject("Manager").AddComponent<Managers>();
		Managers.table.InitTableData(AssetBundle.CreateFromFile(Path.Combine(Application.dataPath, "Data", "Web", "PrincessMakerAndroid", "adreno", "AssetBundles", "TblData.assetbundle")));
		for (int level = 0; level < Managers.table.MaxLevelCount; level++)
			Managers.table.TBL_LOAD(level);
	}

	[Fact]
	public void DialogStoreGroupsRowsByType()
	{
		// SetData must run before GetData; a dialog type with no rows gives an empty list rather
		// than null.
		DialogDefine.SetData();
		List<Dialog> town = DialogDefine.GetData("Scene_Town");
		Assert.NotEmpty(town);
		Assert.All(town, d => Assert.Equal("Scene_Town", d.szDialogType));
		Assert.Empty(DialogDefine.GetData("No_Such_Dialog"));
	}

	[Fact]
	public void AbilitiesKeepTheirTypesAndAdd()
	{
		var ability = new Ability();
		// Adding 5 to 40 gives 45 and 250 to 15000 gives 15250; an index never set, such as 5,
		// gives null.
		ability.SetAbility(10, (short)40);
		ability.SetAbility(73, 15000);
		ability.AddAbility(10, 5);
		ability.AddAbility(73, 250);
		Assert.Equal((short)45, ability.GetAbility(10));
		Assert.Equal(15250, ability.GetAbility(73));
		Assert.Null(ability.GetAbility(5));
		Assert.Equal(GameText(10001), Ability.GetAbilityString(1));
	}

	[Fact]
	public void TheEquippedPetsOptionRaisesAnAbilityLimit()
	{
		// The EntityMgr component supplies playerInventory; the pet goes into slot 2 to match
		// FamilyData.byEquipPetSlot, and before that the limit is 0.
		var entities = new GameObject("EntityMgr").AddComponent<EntityMgr>();
		Assert.Equal(0, Ability.GetAbilityLimit(11));
		Managers.FamilyData.byEquipPetSlot = 2;
		entities.playerInventory.PetItemList[2] = new EquipItem { sSlot = 2, dwItemID = 7000001, byLevel = 1 };
		Assert.Equal(5, Ability.GetAbilityLimit(11));		// pet level 1: option 1, attack-skill limit +5
		Assert.Equal(0, Ability.GetAbilityLimit(12));
		Assert.Equal(0, Ability.GetAbilityLimit(1));		// not a limited ability
	}

	[Fact]
	public void FriendListAndMyWeeklyRank()
	{
		new GameObject("UIManager").AddComponent<UIManager>();
		var friends = new FriendsData();
		var pck = new revPck_FriendList();
		foreach (var (id, score) in new[] { ("amy", 300), ("ben", 100) })
			pck.FriendInfoList.Add(new revPck_FriendList.FriendInfo { strAccount = id, weeklyScore = score, familyGrade = 1 });
		friends.ParserFriendList(pck);
		Assert.Equal(2, friends.dicAppFriendData.Count);
		// UpdateMyPoint brings the "me" entry's score from FamilyData.WeeklyScore, and the list
		// ends highest first: amy 300, me 200, ben 100.
		friends.listRankData.AddRange(friends.dicAppFriendData.Values);
		Managers.FamilyData.Userid = "me";
		Managers.FamilyData.WeeklyScore = 200;
		friends.listRankData.Add(new FriendData { szUserID = "me" });
		friends.UpdateMyPoint();
		Assert.Equal(new[] { "amy", "me", "ben" }, friends.listRankData.ConvertAll(f => f.szUserID));
		// Grade 99 gives the name of family table row 1.
		Assert.Equal(Managers.table.m_tbl_Family[1].szFamilyName, friends.GetStringGrade(99));
	}

	[Fact]
	public void PetRecordReadsItsTables()
	{
		// Item 7000001 supplies the name from the item table and the LandPet type. The
		// two-argument constructor builds an egg whose icon name is "50010".
		var pet = new PetData(new EquipItem { dwItemID = 7000001, byLevel = 2, sSlot = 3, byAbilIndex1 = 1, sAblity1 = 20 }, 1, 0.5f, 0.25f, 1);
		Assert.Equal(Managers.table.m_tbl_Item[7000001].szName, pet.szName);
		Assert.Equal(ePetType.LandPet, pet.petType);
		Assert.Equal(20, pet.sAbil_1);
		var egg = new PetData(1, 0);
		Assert.Equal(ePetType.Egg, egg.petType);
		Assert.Equal("50010", egg.szIconName);
	}

	[Fact]
	public void PopupXmlLoadsAndChecksItsWindow()
	{
		// The first two popups' start and end span the present, and the third's end has passed, so
		// only FLAG separates the first two.
		string xml = "<ROOT><POPUP><FLAG>3</FLAG><NO>2</NO><DATESTART>200001010000</DATESTART><DATEEND>209912312359</DATEEND><IMAGE>a.png</IMAGE></POPUP>"
			+ "<POPUP><FLAG>2</FLAG><NO>1</NO><DATESTART>200001010000</DATESTART><DATEEND>209912312359</DATEEND></POPUP>"
			+ "<POPUP><FLAG>1</FLAG><NO>3</NO><DATESTART>200001010000</DATESTART><DATEEND>200101010000</DATEEND></POPUP></ROOT>";
		XmlClass.PopupData data = XmlClass.Loader.Load<XmlClass.PopupData>(xml);
		Assert.Equal(3, data.listPopup.Count);
		Assert.True(data.listPopup[0].Check());		// Android only, in its window
		Assert.False(data.listPopup[1].Check());	// iPhone only
		Assert.False(data.listPopup[2].Check());	// out of its window
		// CompareNo orders by NO, so the popup numbered 1 comes first although it was second in
		// the XML.
		data.listPopup.Sort(XmlClass.Popup.CompareNo);
		Assert.Equal(1, data.listPopup[0].No);
	}

	[Fact]
	public void ConfigKeepsValuesAndReadsTheAdminFlag()
	{
		// Each Set writes through to pmoconfig.config as "key|value", and a missing key returns
		// the default passed in.
		ConfigMgr.SetString("Version", "7");
		ConfigMgr.SetInt("Sound", 3);
		Assert.Equal("7", ConfigMgr.GetString("Version", ""));
		Assert.Equal(3, ConfigMgr.GetInt("Sound", 0));
		Assert.Equal(9, ConfigMgr.GetInt("Missing", 9));
		Assert.Contains("Version|7", File.ReadAllText(Path.Combine(dataDir, "pmoconfig.config")));
		// The flags are separated by "|": AdminLogin sets bAdminSessionPort and IgnoreNotice sets
		// bIgnoreWebNotice. Reading again after the file is deleted clears the admin flag.
		File.WriteAllText(Path.Combine(dataDir, "AdminLogin.config"), "AdminLogin|IgnoreNotice");
		ConfigMgr.ReadAdminSession();
		Assert.True(ConfigMgr.bAdminSessionPort);
		Assert.True(ConfigMgr.bIgnoreWebNotice);
		File.Delete(Path.Combine(dataDir, "AdminLogin.config"));
		ConfigMgr.ReadAdminSession();
		Assert.False(ConfigMgr.bAdminSessionPort);
	}

	[Fact]
	public void LegacyMainMenuNamesEverySubMenu()
	{
		// aSubMenuName holds one name per eSubMenu member, indexed by the member's integer value.
		Assert.Equal(System.Enum.GetValues(typeof(UIMainMenu.eSubMenu)).Length, UIMainMenu.aSubMenuName.Length);
		Assert.Equal("쿠폰입력", UIMainMenu.aSubMenuName[(int)UIMainMenu.eSubMenu.Coupon]);
		Assert.Equal("Facebook", UIMainMenu.aSubMenuName[(int)UIMainMenu.eSubMenu.Facebook]);
	}
}

// 2:56: the buff icons' data and their sort (condition icons first, by type; table buffs after them).
public class BuffIconTests : GameTest
{
	[Fact]
	public void BuffIconsSortByTypeAndNameTheConditions()
	{
		// The list starts as stress, disease, love, so the comparer has to reorder it to disease,
		// love, stress. Each of these condition icons has index -1.
		var list = new System.Collections.Generic.List<buffData>
		{
			new buffData(1, 1, BuffIcon.eStressState), new buffData(1, 1, BuffIcon.eDiseaseState), new buffData(1, 1, BuffIcon.eLoveState),
		};
		list.Sort(new BuffIconComparer());
		Assert.Equal(new[] { "질병", "연애", "스트레스" }, list.ConvertAll(b => b.name));
		Assert.True(list.TrueForAll(b => b.index == -1));
	}
}
