/// <summary>
/// Screens and phases the game moves through; cGame.gameState holds the current one and cViewStack
/// keeps the earlier ones.
/// </summary>
public enum GameState
{
	Loading,
	Tutorial,
	RoomSelection,
	MatchMaking,
	PreGamePlay,
	GamePlay,
	GameOver,
	MainMarket,
	SetsMarket,
	GemsMarket,
	CoinsMarket,
	Chat
}

/// <summary>
/// None must stay 0: cGame's connection fields start at their default and are compared with None.
/// </summary>
public enum GameConnectionState
{
	None = 0,
	Connected,
	Offline,
	Disconnected
}

/// <summary>
/// The numbers are what the economy sheet's rooms column holds.
/// </summary>
public enum GameModeType
{
	None = 0,
	Regular = 1,
	Random = 2,
	Scenario = 3
}

/// <summary>
/// Sent over the network as its number; cNetwork lets a resent move of type 2 (undo) through.
/// </summary>
public enum PlayerMoveType
{
	basic = 0,
	undo = 2
}

public enum ViewScreenType
{
	FullScreenMenu,
	Dialog
}

/// <summary>
/// Each value matches a scene object: LowerLayer, MediumLayer and the top layer.
/// </summary>
public enum Layer
{
	Lower,
	Medium,
	Top
}

public enum DialogButtonType
{
	Ok
}

/// <summary>
/// Banner values count from 1 after None; value n shows the market's saleBanners[n-1].
/// </summary>
public enum IAPBannerType
{
	None = 0,
	Sale,
	BestValue
}

/// <summary>
/// Numbers as the economy sheet holds them; cInappHelper maps them to the store's product types.
/// </summary>
public enum IAPProductType
{
	Consumable = 0,
	NonConsumable,
	Subscription
}

public enum InappType
{
	Coins = 0,
	Gems
}
