/*
 * Checks the random sides that cRandomGame builds. Each type code is drawn 200 times so that rare
 * draws are likely to show up. A second test checks that the comma-joined string form parses back
 * to the same codes.
 */
using System.Linq;
using Xunit;

public class RandomGameTests
{
    /// <summary>Material as the board counts it, by code: none, pawn, rook, knight, bishop, queen, king.</summary>
    static readonly int[] Points = { 0, 1, 5, 3, 3, 9, 0 };

    [Theory]
    [InlineData(0, 62)]
    [InlineData(1, 54)]
    [InlineData(2, 54)]
    public void EachTypeGivesSixteenPiecesWithOneKingOnTheBackRankWithinItsPoints(int type, int maximumPoints)
    {
        for (int n = 0; n < 200; n++)
        {
            sbyte[] side = cRandomGame.Instance.GetRandomGameWithType(type);
            Assert.Equal(16, side.Length);
            Assert.Single(side, p => p == 6);
            Assert.InRange(System.Array.IndexOf(side, (sbyte)6), 2, 5);
            // This is checked before the sum below, because Points is indexed by code and a code
            // above 6 would throw. A king is code 6 and adds 0, so eight pawns and a queen total 8
            // + 9 = 17.
            Assert.All(side, p => Assert.InRange(p, 1, 6));
            Assert.InRange(side.Sum(p => Points[p]), 0, maximumPoints);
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
