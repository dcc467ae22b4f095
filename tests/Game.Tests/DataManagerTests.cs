/*
 * Checks DataManager's badge bands at their edges: a score equal to a band's upper bound stays in
 * that band, and anything just above it moves to the next.
 */
using Xunit;

public class DataManagerTests : EngineTest
{
    [Fact]
    public void BadgeThresholdsIncludeTheUpperEdgeOfEachBand()
    {
        DataManager dm = DataManager.Instance;
        Assert.Equal(BadgeType.None, dm.GetBadgeType(400));
        // Bronze starts just above 400 and runs up to 600 inclusive.
        Assert.Equal(BadgeType.Bronze, dm.GetBadgeType(400.5f));
        Assert.Equal(BadgeType.Bronze, dm.GetBadgeType(600));
        Assert.Equal(BadgeType.Sliver, dm.GetBadgeType(800));
        Assert.Equal(BadgeType.Gold, dm.GetBadgeType(950));
        // 950 is still Gold, so Diamond begins above it.
        Assert.Equal(BadgeType.Diamond, dm.GetBadgeType(951));
    }
}
