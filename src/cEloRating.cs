using UnityEngine;

/// <summary>
/// Trophies as an Elo rating: the change is K times how far the result is from the expected score,
/// so beating a stronger opponent wins more and losing to a weaker one costs more.
/// </summary>
public class cEloRating : Singleton<cEloRating>
{
	const float K_FACTOR = 32f;

	/// <summary>
	/// The trophies won (playerWon) or lost, as a non-negative amount; callers add the sign.
	/// </summary>
	public int TrophiesCalculate(int playerTrophies, int opponentTrophies, bool playerWon)
	{
		float expectedScore = 1f / (1f + Mathf.Pow(10f, (opponentTrophies - playerTrophies) / 400f));
		float actualScore = playerWon ? 1f : 0f;
		return Mathf.RoundToInt(K_FACTOR * Mathf.Abs(actualScore - expectedScore));
	}
}
