/*
 * Runs DataManager.Init and walks every TableDataID. It counts the tables that loaded, expecting
 * 28, and requires rows in each of them except ProjectSetting. It checks the review URL and the
 * Japanese app title, then clears and reloads the idol skin table to show that a reload doesn't
 * add a group's skins twice.
 */
using System;
using Xunit;

public class DataTests
{
    [Fact]
    public void InitLoadsEveryTableWithRows()
    {
        var data = new DataManager();
        data.Init();

        int loaded = 0;
        foreach (TableDataID id in Enum.GetValues(typeof(TableDataID)))
        {
            if (data.GetTable(id) == null)
                continue;
            loaded++;
            // ProjectSetting is not held to a row count; its Setting is checked after the loop.
            if (id != TableDataID.ProjectSetting)
                Assert.True(data.GetCount(id) > 0, id + " has no rows");
        }
        Assert.Equal(28, loaded);
        Assert.NotEmpty(((ProjectSetting)data.GetTable(TableDataID.ProjectSetting)).Setting.ReviewURL);
        Assert.NotEqual(string.Empty, data.GetStrInfoText(StableKey.AppTitle, LanguageType.Jpn));

        // Cleared and loaded again, the skin table holds each group's skins once.
        var skins = (IdolShapeInfoTable)data.GetTable(TableDataID.IdolShapeInfo);
        int count = skins.GetShape(1).Count;
        skins.Clear();
        Assert.Empty(skins.GetShape(1));
        Assert.True(skins.Load("Tables/IdolShapeInfoTable"));
        Assert.Equal(count, skins.GetShape(1).Count);
    }
}
