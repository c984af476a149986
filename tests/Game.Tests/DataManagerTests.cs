using UnityEngine;
using Xunit;

public class DataManagerTests : SceneTest
{
	static DataManager Make()
	{
		DataManager dm = null;
		Load(0, () => { GameObject go = Engine.Make("DataManager", typeof(DataManager)); go.tag = "dataManager"; dm = go.GetComponent<DataManager>(); });
		return dm;
	}

	[Fact]
	public void SavedProgressKeepsBestGarlicSkipsAndErases()
	{
		DataManager dm = Make();
		// Awake granted the unplayed level 1 a skip.
		Assert.True(dm.lvlIsSkiped(1));
		Assert.Equal(2, dm.freeSkips());

		dm.saveGarlic(1, 3);
		dm.saveGarlic(1, 2);
		Assert.Equal(3, dm.loadGarlic(1));
		dm.saveGarlic(1, 9);
		Assert.Equal(DataConst.MAX_GARLIC, dm.loadGarlic(1));
		// Finishing the skipped level 1 freed its slot and skipped level 2.
		Assert.False(dm.lvlIsSkiped(1));
		Assert.True(dm.lvlIsSkiped(2));
		Assert.True(dm.isLevelAval(2));
		Assert.False(dm.isLevelAval(3));

		dm.saveSkip(5); dm.saveSkip(6); dm.saveSkip(7);
		Assert.Equal(0, dm.freeSkips());
		Assert.False(dm.lvlIsSkiped(7));
		dm.eraseSkip(5);
		Assert.Equal(1, dm.freeSkips());

		dm.setCheckpoint(1);
		Assert.Equal(DataConst.CHECK_START - 1, dm.availableCheck());
		Assert.Equal(DataConst.MAX_GARLIC - DataConst.GARLIC_OFFSET, dm.garlicCount());
		// A checkpoint spent in a level never completed is given back by the erase too.
		dm.setCheckpoint(5);

		dm.eraseData();
		Assert.Equal(0, dm.loadGarlic(1));
		Assert.Equal(DataConst.CHECK_START, dm.availableCheck());
		Assert.Equal(DataConst.SKIP_SIZE, dm.freeSkips());
		Assert.False(dm.isLevelAval(2));
	}
}
