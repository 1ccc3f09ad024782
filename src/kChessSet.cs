using UnityEngine;

public class kChessSet
{
    /// <summary>
    /// A const is copied into each referencing assembly at compile time, so changing it means
    /// rebuilding those assemblies.
    /// </summary>
    public const int kInfiniteEnergy = 99999;
}
