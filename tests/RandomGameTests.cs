using System.Linq;
using Xunit;

public class RandomGameTests
{
    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    public void EachTypeGivesSixteenPiecesWithOneKingOnTheBackRank(int type)
    {
        for (int n = 0; n < 50; n++)
        {
            sbyte[] side = cRandomGame.Instance.GetRandomGameWithType(type);
            Assert.Equal(16, side.Length);
            Assert.Single(side, p => p == 6);
            Assert.InRange(System.Array.IndexOf(side, (sbyte)6), 2, 5);
            Assert.All(side, p => Assert.InRange(p, 1, 6));
        }
    }

    [Fact]
    public void TheStringFormReadsBack()
    {
        string written = cRandomGame.Instance.GetRandomGameString(1);
        sbyte[] read = cRandomGame.Instance.GetRandomGameArray(written);
        Assert.Equal(written, string.Join(",", read.Select(p => p.ToString())));
    }
}
