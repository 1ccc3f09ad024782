// Stand-in for the Vibration plug-in (class Vibration): records each vibration and prints a line.
using System.Collections.Generic;

public static class Vibration
{
    /// <summary>The lengths asked for, in milliseconds.</summary>
    public static List<long> Recorded { get; } = new List<long>();

    public static void Vibrate(long milliseconds)
    {
        Recorded.Add(milliseconds);
        UnityEngine.Debug.Log("Vibration: " + milliseconds + " ms");
    }
}
