using UnityEngine;

/// <summary>
/// Small helpers shared by the views.
/// </summary>
public static class Utils
{
	/// <summary>
	/// A clock label as cHud.ConvertTime makes it: 125 gives "02:05"; with withHours, "00:02:05".
	/// A negative time shows as zero.
	/// </summary>
	public static string CovertTime(int timeLeft, bool withHours)
	{
		if (timeLeft < 0)
			timeLeft = 0;
		int hours = timeLeft / 3600;
		int minutes = withHours ? (timeLeft % 3600) / 60 : timeLeft / 60;
		int seconds = timeLeft % 60;
		string timeString = minutes.ToString("00") + ":" + seconds.ToString("00");
		if (withHours)
			timeString = hours.ToString("00") + ":" + timeString;
		return timeString;
	}

	/// <summary>
	/// A guest name as cMasterPrefs makes the player's: the guest prefix and eight digits.
	/// </summary>
	public static string GetRandomGuestName()
	{
		return kMasterPrefs.DEFAULT_GUEST + Random.Range(10000000, 99999999).ToString();
	}
}
