/*
 * Holds integer constants in two groups of four; each _LAST value repeats a key from the first
 * group, except BOOL_KEY_LAST, which is distinct.
 */
using UnityEngine;

public class kPlayerPrefs
{
    #region Constants and Static Readonly
    public const int INT_KEY = 102319876;
    public const int STRING_KEY = 910867680;
    public const int FLOAT_KEY = 976438078;
    public const int BOOL_KEY = 876540201;

    public const int INT_KEY_LAST = 910867680;
    public const int STRING_KEY_LAST = 976438078;
    public const int FLOAT_KEY_LAST = 102319876;
    public const int BOOL_KEY_LAST = 163820382;
    #endregion
}
