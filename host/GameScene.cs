using UnityEngine;

/// <summary>
/// The engine's part of scene "New1": the objects the game finds by name or tag, the start class,
/// and which components the game's prefabs hold beside the ones the code asks for (button
/// handlers sit beside their reference holders). Used by the host and the tests alike.
/// </summary>
public static class GameScene
{
	public const string Name = "New1";

	public static void Register()
	{
		Resources.DeclarePrefab("Chessboard", typeof(cChessBoard), typeof(cChessBoardView));
		Resources.DeclareCompanions(typeof(rRoomSelection), typeof(eRoomSelection));
		Resources.DeclareCompanions(typeof(rRoomInfo), typeof(eRoomInfo));
		Resources.DeclareCompanions(typeof(rMainHud), typeof(eMainHud));
		Resources.DeclareCompanions(typeof(rMainMarket), typeof(eMainMarket));
		Resources.DeclareCompanions(typeof(rMarket), typeof(eMarket));
		Resources.DeclareCompanions(typeof(rMarketItem), typeof(eMarketItem));
		Resources.DeclareCompanions(typeof(rCoinMarket), typeof(eCoinMarketItem));
		Resources.DeclareCompanions(typeof(rCoinMarketItem), typeof(eCoinMarketItem));
		Resources.DeclareCompanions(typeof(rGemMarket), typeof(eGemMarketItem));
		Resources.DeclareCompanions(typeof(rGemMarketItem), typeof(eGemMarketItem));
		Resources.DeclareCompanions(typeof(rPreviewMarket), typeof(ePreviewMarketSet));
		Resources.DeclareCompanions(typeof(rChatMarket), typeof(eChat));
		Resources.DeclareCompanions(typeof(rMatchMaking), typeof(eMatchMaking));
		Resources.DeclareCompanions(typeof(rHud), typeof(eHud));
		Resources.DeclareCompanions(typeof(rGameOver), typeof(eGameOver));
		Resources.DeclareCompanions(typeof(rSettings), typeof(eSettings));
		Resources.DeclareCompanions(typeof(rPlayer), typeof(ePlayer));
		Resources.DeclareCompanions(typeof(rTutorial), typeof(eTutorial));
		UnityEngine.SceneManagement.SceneManager.RegisterScene(Name, Build);
	}

	public static void Build()
	{
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();

		GameObject canvas = new GameObject("Canvas");
		foreach (string layer in new[] { "LowerLayer", "MediumLayer", "TopLayer" })
			new GameObject(layer).transform.SetParent(canvas.transform, false);

		GameObject network = new GameObject("Network");
		network.tag = "PhotonView";
		rNetwork networkRefs = network.AddComponent<rNetwork>();
		networkRefs.photonViewRef = network.AddComponent<PhotonView>();
		networkRefs.photonRef = network.AddComponent<cPhoton>();
		networkRefs.photonPlayerRef = network.AddComponent<cPhotonPlayer>();

		new GameObject("AppState").AddComponent<cAppState>();
	}
}
