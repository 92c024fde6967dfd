/*
 * These tests read the game's tables from the shipped table bundle. The constructor makes a
 * Managers object, has its table load the bundle, then loads every level from 0 up to
 * MaxLevelCount. The tests then query TableHelper and StringDefine, including ids with no row.
 */
using System.IO;
using UnityEngine;
using Xunit;

// Job 2:3: the game's tables, read from the shipped table bundle (Data/Web/.../AssetBundles/TblData) as the loader reads them.
public class TableTests : GameTest
{
	public TableTests()
	{
		new GameObject("Manager").AddComponent<Managers>();
		Managers.table.InitTableData(AssetBundle.CreateFromFile(Path.Combine(Application.dataPath, "Data", "Web", "PrincessMakerAndroid", "adreno", "AssetBundles", "TblData.assetbundle")));
		// Every level is loaded here, because a lookup can only find rows from levels that were
		// loaded.
		for (int level = 0; level < Managers.table.MaxLevelCount; level++)
			Managers.table.TBL_LOAD(level);
	}

	[Fact]
	public void TableHelperGivesZoneSceneAndItemPrice()
	{
		Assert.Equal("MyRoom", TableHelper.GetSceneName((short)2));
		Assert.Equal(10, TableHelper.GetZoneId("pmo_field_east"));
		Assert.Equal(500, TableHelper.GetItemPrice(21041));
		Assert.All(TableHelper.GetStoreTabType(4), row => Assert.Equal(4, row.bItemTapType));
		Assert.Contains(TableHelper.GetStoreTabType(4), row => row.dwItemIndex == 2005004);
	}

	[Fact]
	public void StringDefineReadsTheStringTable()
	{
		Assert.Equal("확인", StringDefine.Get(14));
		Assert.Equal("O", StringDefine.BloodName(3));
	}

	[Fact]
	public void UnknownIdsGiveEmptyAnswers()
	{
		// An unknown id gives an empty string or 0, not an exception.
		Assert.Equal(string.Empty, StringDefine.Get(999999));
		Assert.Equal(string.Empty, TableHelper.GetSceneName((short)999));
		Assert.Equal(0, TableHelper.GetItemPrice(1));
	}
}
