using System.Collections.Generic;
using System.Globalization;
using Xunit;

public class DataTests : GameTest
{
	[Fact]
	public void TablesLoadFromTheBundleWithQuotedFieldsAndBothKeys()
	{
		Play.Boot();
		Assert.True(DataManager.HasDoneResource);
		// A quoted field keeps its commas, and the fields after it stay in their columns.
		TemplateShop bombs = CsvManager.Instance.GetData<TemplateShop>("40000");
		Assert.Equal("Bombs blow up walls, towers and defenders", bombs.explain);
		Assert.Equal((int)MoneyType.MT_Diamond, bombs.type);
		// A troop's levels are one group of the double-key table, keyed by level.
		Assert.Equal(3, CsvDoubleKeyManager.Instance.GetDataByType<TemplateMilitary>(10010002).Count);
		Assert.Equal(12, CsvDoubleKeyManager.Instance.GetData<TemplateMilitary>(10010002, 2).maxDamage);
		// An empty cell that DataManager reads through empty2number is 0.
		Assert.Equal(0, CsvDoubleKeyManager.Instance.GetData<RoomDatas>(1, 20001).bulletId);
		// A missing key is null, as LevelManager.UnlockCondition and the level lock expect.
		Assert.Null(CsvManager.Instance.GetData<TemplateCastleMap>("1079"));
		Assert.Null(CsvDoubleKeyManager.Instance.GetData<EffectProp>(30001, 4));
	}

	// A phone set to a comma-decimal language reads the tables' dot decimals the same.
	[Fact]
	public void DotDecimalsReadTheSameUnderACommaDecimalCulture()
	{
		CultureInfo before = CultureInfo.CurrentCulture;
		CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		comma.NumberFormat.NumberDecimalSeparator = ",";
		comma.NumberFormat.NumberGroupSeparator = ".";
		CultureInfo.CurrentCulture = comma;
		try
		{
			Play.Boot();
		}
		finally
		{
			CultureInfo.CurrentCulture = before;
		}
		Assert.Equal(1.5f, CsvDoubleKeyManager.Instance.GetData<TemplateMilitary>(10010001, 1).attackRange);
		Assert.Equal(1.2f, CsvDoubleKeyManager.Instance.GetData<TemplateMilitary>(10010002, 1).attackInterval);
	}

	// Every map the game can enter names only rows that exist; a missing one throws mid-level
	// (ModelCastle, ModelInventory, UIGame's boss bar, the star rewards, the prop bar).
	[Fact]
	public void EveryEnterableMapNamesRowsThatExist()
	{
		Play.Boot();
		CsvManager csv = CsvManager.Instance;
		CsvDoubleKeyManager dk = CsvDoubleKeyManager.Instance;
		List<string> mapIds = new List<string>();
		foreach (int first in new int[] { 1000, 2000 })
		{
			for (int id = first; csv.GetData<TemplateCastleMap>(id.ToString()) != null; id++)
				mapIds.Add(id.ToString());
		}
		for (int type = 1; type <= 2; type++)
		{
			for (int difficult = 1; difficult <= 2; difficult++)
				mapIds.AddRange(ActivityConfig.Instance().get(type, difficult, "mapId").Split('<'));
		}
		Assert.True(mapIds.Count > 12);
		foreach (string mapId in mapIds)
		{
			TemplateCastleMap map = csv.GetData<TemplateCastleMap>(mapId);
			string[] ids = map.buildingId.ToStringArray();
			Assert.Equal(ids.Length, map.gridX.ToIntArray().Length);
			Assert.Equal(ids.Length, map.gridY.ToIntArray().Length);
			int defenders = 0;
			foreach (string id in ids)
			{
				int n = int.Parse(id);
				if (ConstantFun.IsDefenseMilitary(n))
				{
					Assert.NotNull(dk.GetData<TemplateMilitary>(n, 1));
					defenders++;
					continue;
				}
				Assert.True(ConstantFun.IsNormalRoom(n) ? csv.GetData<TemplateRoom>(id) != null : csv.GetData<TemplateDefense>(id) != null, mapId + " " + id);
				RoomDatas data = dk.GetData<RoomDatas>(map.buildDataId, n);
				Assert.True(data.bulletId == 0 || csv.GetData<TemplateBullet>(data.bulletId.ToString()) != null);
			}
			Assert.True(defenders > 0, mapId);
			int[] inventory = map.inventory.ToIntArray();
			for (int i = 0; i < inventory.Length; i += 2)
				Assert.True(ConstantFun.IsMilitary(inventory[i]) && dk.GetData<TemplateMilitary>(inventory[i], 1) != null, mapId);
			Assert.True(map.reward1 != "" && map.reward2 != "" && map.reward3 != "", mapId);
			if (map.propCount != "")
				Assert.Equal(dk.GetCsv<EffectProp>().Count * 2, map.propCount.ToIntArray().Length);
		}
	}
}
