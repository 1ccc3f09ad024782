using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's place in the level table of the economy sheet: row n-1 is level n, and its
/// TotalXPRequired is the total XP at which level n is complete.
/// </summary>
public class cLevelProgression : Singleton<cLevelProgression>
{
	/// <summary>
	/// The XP span of the player's current level, the level bar's full length.
	/// </summary>
	public int XPForLevel()
	{
		return CurrentLevel().XPPerLevel;
	}

	/// <summary>
	/// The XP still to go before the next level; 0 once the last level is complete.
	/// </summary>
	public int XPRequiredForNextLevel()
	{
		return Mathf.Max(0, CurrentLevel().TotalXPRequired - Singleton<cPlayer>.Instance.GetXP());
	}

	/// <summary>
	/// Raises the level once for every level the XP has completed, up to the last row, then keeps
	/// the rank in step and plays the level-up sound. Calling it again without new XP does nothing.
	/// </summary>
	public void CheckForLevelUp()
	{
		cPlayer player = Singleton<cPlayer>.Instance;
		List<mLevel> levels = Singleton<cEconomyReader>.Instance.LevelProgressList;
		bool leveledUp = false;
		while (player.GetLevel() < levels.Count && XPRequiredForNextLevel() == 0)
		{
			player.LevelUp();
			leveledUp = true;
		}
		if (leveledUp)
		{
			player.player.Rank = player.GetPlayerRank(player.GetLevel());
			Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.LevelUpSfx);
		}
	}

	mLevel CurrentLevel()
	{
		return Singleton<cEconomyReader>.Instance.LevelProgressList[Singleton<cPlayer>.Instance.GetLevel() - 1];
	}
}
