using UnityEngine;

public class kChessSet
{
    /// <summary>
    /// Energy of a set that never runs down; the market shows it as UNLIMITED.
    /// </summary>
    public const int kInfiniteEnergy = 99999;
}
