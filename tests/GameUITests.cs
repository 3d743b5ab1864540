using System.Linq;
using Xunit;

public class GameUITests : SceneTest {
    [Fact]
    public void G17_PickRandomLeavesDistinctNamesOfThePool() {
        UsernameList names = Asset<UsernameList>();

        names.PickRandom(5);
        Assert.Equal(5, names.randomPicks.Distinct().Count());

        names.PickRandom(0);
        Assert.Empty(names.randomPicks);

        names.PickRandom(100000);
        Assert.Equal(names.randomPicks.Count, names.randomPicks.Distinct().Count());
        Assert.Contains("Zymurgy", names.randomPicks);
    }
}
