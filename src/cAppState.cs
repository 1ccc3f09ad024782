using UnityEngine;

/// <summary>
/// The scene's start class: opens the game's parts in the order they need each other, then the
/// loading screen and the game. It also owns quitting.
/// </summary>
public class cAppState : Singleton<cAppState>
{
	public void Start()
	{
		// The economy comes first: the prefs seed the inventory from its first chess set, and the
		// player's rank comes from its level table.
		Singleton<cEconomyReader>.Instance.Open();
		Singleton<cMasterPrefs>.Instance.Open();
		Singleton<cPlayer>.Instance.LoadPlayerData();
		Singleton<cChessSet>.Instance.Open();
		// Engine opponents draw their sets from the market's lists, so these load before any match.
		Singleton<cMarket>.Instance.LoadChessSetData();
		Singleton<cMatchMaking>.Instance.LoadProfilePictures();
		Singleton<cGameAudio>.Instance.Open();
		Singleton<cAnalytics>.Instance.Open();
		Singleton<cAds>.Instance.Open();
		Singleton<cMainHud>.Instance.Open();
		Singleton<cTutorial>.Instance.Open();
		Singleton<cInappHelper>.Instance.Open();
		Singleton<cHelpShift>.Instance.Open();
		Singleton<cPlayfabServer>.Instance.Open();
		Singleton<cNetwork>.Instance.Open();
		Singleton<cLoading>.Instance.Open();
		Singleton<cGame>.Instance.Open();
	}

	/// <summary>
	/// The room screen's back action: asks first, and quits on yes.
	/// </summary>
	public void QuitConfirmation()
	{
		Singleton<cCommonDialog>.Instance.ShowConfirmationDialog("QUIT", "Do you want to quit the game?", Quit, null);
	}

	void Quit()
	{
		Application.Quit();
	}
}
