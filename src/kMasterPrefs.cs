/*
 * Defines the constants cMasterPrefs relies on: not-loaded markers for its cached fields, the
 * string keys under which each value is saved in player prefs, and defaults for first reads. The
 * key strings are what is actually written, so changing one makes data saved under the old string
 * unreachable. The chess set and chat pack keys are prefixes that get a list index appended.
 */
using UnityEngine;

/// <summary>
/// constants for all keys of perfrences
/// </summary>
public class kMasterPrefs
{
	/// <summary>
	/// cMasterPrefs getters treat these values as not loaded, so a saved value equal to one of them
	/// is fetched again on every access.
	/// </summary>
	public const int INT_NOT_INITILIZED = -1;
	public const float FLOAT_NOT_INITILIZED = -1f;
	public const string STRING_NOT_INITILIZED = "STRING_NOT_INITILIZED";

	// keys
	public const string KEY_PLAYER_ID = "KEY_PLAYER_ID";
	public const string KEY_PLAYER_NAME = "KEY_PLAYER_NAME";
	public const string KEY_PLAYER_RANK = "KEY_PLAYER_RANK";

	public const string KEY_TOTAL_COINS = "KEY_TOTAL_COINS";
	public const string KEY_CURRENT_CHESS_SET_ID = "KEY_CURRENT_CHESS_SET_ID";

	public const string KEY_OPP_PROFILE_PIC_INDEX = "KEY_OPP_PROFILE_PIC_INDEX";
	public const string KEY_TOTAL_GEMS = "KEY_TOTAL_GEMS";

	public const string KEY_HACK_ATTEMPTED = "KEY_HACK_ATTEMPTED";

	public const string KEY_PLAYER_XP = "KEY_PLAYER_XP";
	public const string KEY_PLAYER_TROPHIES = "KEY_PLAYER_TROPHIES";
	public const string KEY_PLAYER_LEVEL = "KEY_PLAYER_LEVEL";

	public const string KEY_GAMES_WON = "KEY_GAMES_WON";
	public const string KEY_GAMES_LOST = "KEY_GAMES_LOST";
	public const string KEY_CHAMPIONSHIPS_WON = "KEY_CHAMPIONSHIPS_WON";
	public const string KEY_TOURNAMENTS_WON = "KEY_TOURNAMENTS_WON";
	/// <summary>
	/// The stored string is KEY_TOTAL_GAMES, not the constant's name, so winning-coin totals are
	/// saved under that string.
	/// </summary>
	public const string KEY_TOTAL_WINNING_COINS = "KEY_TOTAL_GAMES";
	public const string KEY_TOTAL_AI_GAMES = "KEY_TOTAL_AI_GAMES";

	public const string KEY_WINNING_STREAK = "KEY_WINNING_STREAK";

	public const string KEY_CHECK_MATE_WINS	= "KEY_CHECK_MATE_WINS";

	public const string KEY_PICTURE_URL = "KEY_PICTURE_URL";

	public const string KEY_CHESS_SET_COUNT = "KEY_CHESS_SET_COUNT";
	/// <summary>
	/// Each chess set key is a prefix with the list index appended, as in KEY_CHESS_SET_NAME0 for
	/// the first set. KEY_CHESS_SET_COUNT bounds how many indices are read.
	/// </summary>
	public const string KEY_CHESS_SET_ID = "KEY_CHESS_SET_ID";
	public const string KEY_CHESS_SET_TYPE = "KEY_CHESS_SET_TYPE";
	public const string KEY_CHESS_SET_NAME = "KEY_CHESS_SET_NAME";
	public const string KEY_CHESS_SET_COST = "KEY_CHESS_SET_COST";
	public const string KEY_CHESS_SET_UNLOCKED_LEVEL = "KEY_CHESS_SET_UNLOCKED_LEVEL";
	public const string KEY_CHESS_SET_BASE_EXTRA_TIME = "KEY_CHESS_SET_BASE_EXTRA_TIME";
	public const string KEY_CHESS_SET_BONUS_EXTRA_TIME = "KEY_CHESS_SET_BONUS_EXTRA_TIME";
	public const string KEY_CHESS_SET_UNDO = "KEY_CHESS_SET_UNDO";
	public const string KEY_CHESS_SET_HINT = "KEY_CHESS_SET_HINT";
	public const string KEY_CHESS_SET_CHECK_MATE_BONUS = "KEY_CHESS_SET_CHECK_MATE_BONUS";
	public const string KEY_CHESS_SET_ENERGY = "KEY_CHESS_SET_ENERGY";
	public const string KEY_CHESS_SET_MAX_ENERGY = "KEY_CHESS_SET_MAX_ENERGY";
	public const string KEY_CHESS_SET_RECHARGE_COST = "KEY_CHESS_SET_RECHARGE_COST";
	public const string KEY_CHESS_SET_COST_TYPE = "KEY_CHESS_SET_COST_TYPE";
	public const string KEY_CHESS_SET_RECHARGE_COST_TYPE = "KEY_CHESS_SET_RECHARGE_COST_TYPE";

	/// <summary>
	/// This bool flag decides whether the five receipt keys below are read back at all.
	/// </summary>
	public const string KEY_PENDING_PURCHASE_AVAILABLE	= "KEY_PENDING_PURCHASE_AVAILABLE";
	public const string KEY_RECIPT_IAP					= "KEY_RECIPT_IAP";
	public const string KEY_SIGNATURE_IAP 				= "KEY_SIGNATURE_IAP";
	public const string KEY_CURRENCY_CODE_IAP 			= "KEY_CURRENCY_CODE_IAP";
	public const string KEY_PURCHASE_PRICE_IAP 			= "KEY_PURCHASE_PRICE_IAP";
	public const string KEY_PRODUCT_ID_IAP 				= "KEY_PRODUCT_ID_IAP";

	//Deaults
	public const int DEFAULT_VALUE_ONE = 1;
	public const int DEFAULT_VALUE_ZERO = 0;
	public const int DEFAULT_VALUE_NEGATIVE_ONE = -1;
	/// <summary>
	/// This is the starting trophy count for a player with nothing saved.
	/// </summary>
	public const int DEFAULT_VALUE_TROPHIES = 1200;
	/// <summary>
	/// ID of the set a new player starts with.
	/// </summary>
	public const int DEFAULT_CHESS_SET_ID = 1;
	public const int DEFAULT_CHESS_SET_INDEX = 0;

	/// <summary>
	/// This is the prefix for a generated name, as in Guest_12345678.
	/// </summary>
	public const string DEFAULT_GUEST = "Guest_";

	/// <summary>
	/// Music, sound effects, vibration, notifications and 3D mode read as on when unset, while
	/// ignore-chat reads as off.
	/// </summary>
	public const string KEY_MUSIC = "KEY_MUSIC";
	public const string KEY_SFX = "KEY_SFX";
	public const string KEY_VIBRATION = "KEY_VIBRATION";

	public const string KEY_IGNORE_CHAT = "KEY_IGNORE_CHAT";
	public const string KEY_NOTIFICATION = "KEY_NOTIFICATION";
	public const string KEY_GAME_MODE_3D = "KEY_GAME_MODE_3D";

	public const string KEY_IS_TUTORIAL_COMPLETED = "KEY_IS_TUTORIAL_COMPLETED";

	public const string KEY_FACEBOOK_REWARD_ON_LOGIN = "KEY_FACEBOOK_REWARD_ON_LOGIN";

	/// <summary>
	/// The pack's list index is appended to this key, and KEY_CHAT_PACK_COUNT limits how many
	/// indices are read.
	/// </summary>
	public const string KEY_CHAT_PACK_ID = "KEY_CHAT_PACK_ID";
	public const string KEY_CHAT_PACK_COUNT = "KEY_CHAT_PACK_COUNT";

}
