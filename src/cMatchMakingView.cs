/*
 * Runs the matchmaking screen and the post-match result screen. The class is not a MonoBehaviour,
 * so it starts its coroutines on the cMatchMaking and cMainHud singletons. Open builds the view
 * and starts two loops: a "finding match" status loop and a cycling fake-opponent loop. Both run
 * until isMatchFound is set, which MatchFound does only after the intro tween has raised
 * initialAnimationCompleted. ShowResult first applies the match outcome to the player's coins,
 * trophies and XP, then starts a chain: result sequence, coin counter, coin float text, trophy
 * counter, trophy float text, XP bar fill, then a level-up check. Close kills the tracked tweens
 * and coroutines and destroys the view.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using DG.Tweening;

/// <summary>
/// Holds only view state; the outcome values themselves are applied to cPlayer in ShowResult, and
/// the animation chain reads the snapshot fields below.
/// </summary>
public class cMatchMakingView {

	/// <summary>
	/// Resources folder whose sprites are loaded in Open; GetPieceSprite looks them up by sprite
	/// name, and UpdateOpponentInfoCoroutine shows them in round-robin order.
	/// </summary>
	string kChessSetsSpritesPath = "MatchMaking/ChessSets";
	private rMatchMaking matchMakingRefs;
	/// <summary>
	/// Guard for the SetMatchMakingStatus and UpdateOpponentInfoCoroutine loops. Open and Close set
	/// it false; WaitAfterMatchFoundToCompleteAnimation and ShowResult set it true.
	/// </summary>
	private bool isMatchFound;
	/// <summary>
	/// Raised by SetInitialAnimationFlag at the 3 s mark of the intro sequence;
	/// WaitAfterMatchFoundToCompleteAnimation polls it.
	/// </summary>
	private bool initialAnimationCompleted;
	private GameObject matchMaking;
	private cMatchMaking matchmakingInstance;
	private Sprite[] chessPieces;
	/// <summary>
	/// totalCoins and totalTrophies are read in ShowResult before the outcome is applied, so the
	/// counters animate from the pre-match values.
	/// </summary>
	private int totalCoins;
	private int totalTrophies;
	private int betCoins;
	/// <summary>
	/// Size of the trophy change returned by cEloRating: added on a win, subtracted on a loss.
	/// TrophiesFloatTextAnimation may lower it to totalTrophies.
	/// </summary>
	private int calculatedTrophies;
	/// <summary>
	/// XP granted this match. A loss by disconnect does not assign it, so it keeps its earlier
	/// value; XpLevelAnimation skips everything when it is zero or less.
	/// </summary>
	private int addXp;
	/// <summary>
	/// Kept in a field so Close can kill the result sequence mid-play.
	/// </summary>
	private Sequence showResultInitialSequence;
	/// <summary>
	/// Flight duration, in seconds, of each bet coin in MatchFoundAnimation.
	/// </summary>
	private float coinsAnimationFactor = 0.7f;
	/// <summary>
	/// Handles to the coin and trophy counters started on cMainHud; Close stops them there, because
	/// a coroutine must be stopped on the object that started it.
	/// </summary>
	private Coroutine coinsAnimationCoroutine, trophiesAnimationCoroutine;
	private cGame gameInstance;

	/// <summary>
	/// Each chat bubble keeps its last pop-in sequence so a new message can kill it before starting
	/// another.
	/// </summary>
	private Sequence playerChatMessageSequence;
	private Sequence opponentChatMessageSequence;

	/// <summary>
	/// Entry point for matchmaking. It creates the view and fills the player side, then starts the
	/// status loop and the intro tween; the intro tween starts the opponent-cycling loop.
	/// </summary>
	public void Open() {
		matchmakingInstance = Singleton<cMatchMaking>.Instance;
		gameInstance = Singleton<cGame>.Instance;
		Singleton<cGameAudio>.Instance.FadeMusic (0.4f);
		// CloseMatchMaking is passed to the view stack as the view's close callback.
		matchMaking = Singleton<cViewStack>.Instance.CreateView("MatchMaking", matchmakingInstance.CloseMatchMaking, ViewScreenType.FullScreenMenu, Layer.Medium);
		// Must run before GetPieceSprite on the next lines and before UpdateOpponentInfoCoroutine,
		// since both read chessPieces.
		chessPieces = Resources.LoadAll<Sprite>(kChessSetsSpritesPath);
		matchMakingRefs = matchMaking.GetComponent<rMatchMaking>();
		matchMakingRefs.playerChessPiece.sprite = GetPieceSprite(Singleton<cChessSet>.Instance.GetCurrentChessSet().Name);
		matchMakingRefs.playerChessPiece.SetNativeSize();
		// The room ID indexes titleSprites directly, so every room ID must be a valid index.
		// Tutorial mode always uses entry 0.
		int roomID = Singleton<cRoomSelection>.Instance.GetSelectedRoom().ID;
		if (Singleton<cTutorial>.Instance.isTutorialMode) {
			roomID = 0;
		}
		matchMakingRefs.titleImage.sprite = matchMakingRefs.titleSprites [roomID];
		matchMakingRefs.titleImage.SetNativeSize ();
		// Reset so both matchmaking loops run until MatchFound sets the flag again.
		isMatchFound = false;
		ResetOpponentInfo ();
		// The status loop runs on cMatchMaking, so Close's StopAllCoroutines ends it.
		matchmakingInstance.StartCoroutine(SetMatchMakingStatus());
		PlayInitialAnimations();
		if (Singleton<cTutorial> .Instance.isTutorialMode) {
			SetPlayerDatInTutorial();
		}else{
			SetPlayerData();
		}
	}

	/// <summary>
	/// Builds a new result view, applies the outcome to cPlayer, fills the texts and starts
	/// PlayShowResultAnimation, whose callbacks drive the rest of the counters.
	/// </summary>
	public void ShowResult() {
		gameInstance = Singleton<cGame>.Instance;
		Singleton<cGameAudio>.Instance.FadeMusic (0.4f);
		// On a lost connection the game is closed and the no-internet dialog shown, but the result
		// view is still built below.
		if (gameInstance.PlayerConnection == GameConnectionState.Disconnected) {
			gameInstance.Close();
			gameInstance.ShowNoInternetDialog();
		}
		matchmakingInstance = Singleton<cMatchMaking>.Instance;
		matchMaking = Singleton<cViewStack>.Instance.CreateView("MatchMaking", matchmakingInstance.CloseMatchMaking, ViewScreenType.FullScreenMenu, Layer.Medium);
		matchMakingRefs = matchMaking.GetComponent<rMatchMaking>();
		int roomID = Singleton<cRoomSelection>.Instance.GetSelectedRoom().ID;
		if (Singleton<cTutorial>.Instance.isTutorialMode) {
			roomID = 0;
		}
		matchMakingRefs.titleImage.sprite = matchMakingRefs.titleSprites [roomID];
		matchMakingRefs.titleImage.SetNativeSize ();
		isMatchFound = true;
		matchMakingRefs.doneText.text = "DONE";
		matchMakingRefs.chatText.text = "CHAT";
		matchMakingRefs.rematchText.text = "REMATCH";
		mRoom room = Singleton<cRoomSelection>.Instance.GetSelectedRoom();
		// Snapshot taken before the outcome branches below change cPlayer, so the coroutines count
		// from these values toward the new ones.
		totalCoins = Singleton<cPlayer>.Instance.player.TotalCoins;
		totalTrophies = Singleton<cPlayer>.Instance.player.Trophies;
		betCoins = Singleton<cPlayer>.Instance.GetBetPrize();
		matchMakingRefs.xpBar.minValue = 0;
		// The bar spans one level. Its value is the XP already earned inside that level: with
		// XPForLevel 500 and 200 still required, it sits at 300 of 500. It is read before AddXP
		// below, and XpLevelAnimationCoroutine fills it by addXp.
		matchMakingRefs.xpBar.maxValue = Singleton<cLevelProgression>.Instance.XPForLevel();
		matchMakingRefs.xpBar.value = Singleton<cLevelProgression>.Instance.XPForLevel() - Singleton<cLevelProgression>.Instance.XPRequiredForNextLevel();
		matchMakingRefs.xpBarLevelNo.text = Singleton<cPlayer>.Instance.player.Level.ToString();

		if (gameInstance.matchResult == MatchResult.PlayerWon) {
			Singleton<cPlayer>.Instance.IncrementGamesWon();
			// Passes whether the win was by checkmate plus five times the current chess set's
			// CheckMateBonus to AddDoubleBetCoins.
			Singleton<cPlayer>.Instance.AddDoubleBetCoins(gameInstance.matchResultType == MatchResultType.CheckMate, Singleton<cChessSet>.Instance.GetCurrentChessSet().CheckMateBonus * 5);
			Singleton<cPlayer>.Instance.AddXP(room.WinXP);
			// Trophies are computed from the player's count before AddTrophies changes it.
			int trophies = Singleton<cEloRating>.Instance.TrophiesCalculate(Singleton<cPlayer>.Instance.player.Trophies, Singleton<cPlayer>.Instance.opponent.Trophies, true);
			Singleton<cPlayer>.Instance.AddTrophies(trophies);
			calculatedTrophies = trophies;
			addXp = room.WinXP;
		}else if(gameInstance.matchResult == MatchResult.PlayerLost){
			// A loss by disconnect grants no XP and leaves addXp untouched.
			if (gameInstance.matchResultType != MatchResultType.Disconnected) {
				Singleton<cPlayer>.Instance.AddXP(room.LostXP);
				addXp = room.LostXP;
			}
			// The display starts half a bet higher so DeductCoinsAnimationCoroutine can count down
			// to the real total. With 1000 coins and a 200 bet, the text starts at 1100 and the
			// counter lowers it by 100 back to 1000.
			totalCoins += (int)(betCoins * 0.5f);
			Singleton<cPlayer>.Instance.IncrementGamesLost();
			// As on a win, the trophy change is computed before DeductTrophois applies it.
			int trophies = Singleton<cEloRating>.Instance.TrophiesCalculate(Singleton<cPlayer>.Instance.player.Trophies, Singleton<cPlayer>.Instance.opponent.Trophies, false);
			calculatedTrophies = trophies;
			Singleton<cPlayer>.Instance.DeductTrophois(trophies);
		}else if (gameInstance.matchResult == MatchResult.Draw) {
			Singleton<cPlayer>.Instance.AddXP(room.LostXP);
			addXp = room.LostXP;
			Singleton<cPlayer>.Instance.AddBetCoins();
		}
		// Starting values only; the coroutines started from CoinsAnimation and TrophiesAnimation
		// overwrite these texts.
		matchMakingRefs.coins.text = totalCoins.ToString();
		matchMakingRefs.trophies.text = totalTrophies.ToString();
		SetOpponentData();
		LoadChatData();
		PlayShowResultAnimation();

		if (Singleton<cTutorial> .Instance.isTutorialMode) {
			SetPlayerDatInTutorial();
			Singleton<cTutorial>.Instance.tutorialView.HideGeneralText();
		}else{
			SetPlayerData();
		}
	}
		
	/// <summary>
	/// Places both sides and scales in logo, prize, pieces and info panels together after a 0.5 s
	/// pause, then shows VS. A callback at 0.2 s starts opponent cycling, and one at 3 s marks the
	/// intro complete for MatchFound.
	/// </summary>
	public void PlayInitialAnimations() {		
		matchMakingRefs.playerObject.localPosition = new Vector3(0,35,0);
		matchMakingRefs.opponentObject.localPosition = new Vector3(0,35,0);

		ActivePlayerPiece();
		ActiveOpponentPiece();
		Sequence sequence = DOTween.Sequence();

		sequence
			.AppendInterval(0.5f)
			.Append(matchMakingRefs.logo.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack))
			.Join(matchMakingRefs.prize.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack))
			.Join(matchMakingRefs.playerPiece.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack))
			.Join(matchMakingRefs.playerInfo.DOLocalMoveX(0, 0.3f).SetEase(Ease.OutBack))
			.Join(matchMakingRefs.opponentPiece.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack))
			.Join(matchMakingRefs.opponentInfo.DOLocalMoveX(0, 0.3f).SetEase(Ease.OutBack))
			.AppendCallback(ActiveVSGameObject)
			.Append(matchMakingRefs.vs.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack))
			.InsertCallback(0.2f, UpdateOpponentInfo)
			.InsertCallback (3f, SetInitialAnimationFlag)
			.Play();
	}

	/// <summary>
	/// Resets every result element to a known start, then builds one sequence: the header and
	/// buttons appear, the winner's items pop, three panels slide in one by one, and CoinsAnimation
	/// starts the counter chain.
	/// </summary>
	public void PlayShowResultAnimation() {

		// These off-screen positions and zero scales are the start points of the tweens below;
		// without them a reused view would start from wherever its last animation left it.
		matchMakingRefs.playerPiece.localScale = Vector3.one;
		matchMakingRefs.playerObject.localPosition = new Vector3(-500,250,0);
		matchMakingRefs.logo.localPosition = new Vector3(0,282,0);
		matchMakingRefs.playerInfo.localPosition = Vector3.zero;
		matchMakingRefs.opponentObject.localPosition = new Vector3(500,250,0);
		matchMakingRefs.opponentInfo.localPosition = Vector3.zero;

		matchMakingRefs.playerWinnerItems.transform.localScale = Vector3.zero;
		matchMakingRefs.opponentWinnerItems.transform.localScale = Vector3.zero;

		matchMakingRefs.doneButton.transform.localScale = Vector3.zero;
		matchMakingRefs.chatButton.transform.localScale = Vector3.zero;
		matchMakingRefs.rematchButton.transform.localScale = Vector3.zero;

		matchMakingRefs.coinsObject.localPosition = new Vector3(-500,0,0);
		matchMakingRefs.trophiesObject.localPosition = new Vector3(-500,0,0);
		matchMakingRefs.xpBarObject.localPosition = new Vector3(-500,0,0);
		matchMakingRefs.bgContainer.localScale = Vector3.zero;
		matchMakingRefs.matchmakingStatus.gameObject.SetActive(false);
		matchMakingRefs.resultObjects.gameObject.SetActive(true);
		showResultInitialSequence = DOTween.Sequence();

		showResultInitialSequence
			.AppendInterval(0.3f)
			.Append(matchMakingRefs.logo.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack))
			.Join(matchMakingRefs.playerObject.DOLocalMoveX(0, 0.3f).SetEase(Ease.OutBack))
			.Join(matchMakingRefs.opponentObject.DOLocalMoveX(0, 0.3f).SetEase(Ease.OutBack))
			.Join(matchMakingRefs.chatButton.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack));
			
		// In tutorial mode the done button stays hidden until ShowLetsPlayButton pops it in with
		// new text.
		if (!Singleton<cTutorial> .Instance.isTutorialMode) {
			showResultInitialSequence.Join(matchMakingRefs.doneButton.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack));
		}   
			
		showResultInitialSequence.Join(matchMakingRefs.bgContainer.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack));

		// Only the winning side's items are shown; a draw shows neither.
		if (gameInstance.matchResult == MatchResult.PlayerWon) {
			matchMakingRefs.playerWinnerItems.SetActive(true);
			showResultInitialSequence.Join(matchMakingRefs.playerWinnerItems.transform.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack));
		}else if (gameInstance.matchResult == MatchResult.PlayerLost) {
			matchMakingRefs.opponentWinnerItems.SetActive(true);
			showResultInitialSequence.Join(matchMakingRefs.opponentWinnerItems.transform.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack));
		}

		// The coins, trophies and XP panels slide in one after another, each after a swish sound,
		// then CoinsAnimation fires.
		showResultInitialSequence
			.AppendCallback(PlaySwishSound)
			.Append(matchMakingRefs.coinsObject.DOLocalMoveX(0, 0.3f).SetEase(Ease.OutBack))
			.AppendCallback(PlaySwishSound)
			.Append(matchMakingRefs.trophiesObject.DOLocalMoveX(0, 0.3f).SetEase(Ease.OutBack))
			.AppendCallback(PlaySwishSound)
			.Append(matchMakingRefs.xpBarObject.DOLocalMoveX(0, 0.3f).SetEase(Ease.OutBack))
			.AppendCallback(CoinsAnimation);

		// Absolute start time for the flying coins, each 0.08 s after the last; the first starts
		// at 1.98 s and the tenth at 2.70 s.
		float time = 1.9f;

		if (gameInstance.matchResult == MatchResult.PlayerWon) {
			// The coins panel pulses 18 yoyo loops of 0.075 s each, 1.35 s in all.
			showResultInitialSequence.Append(matchMakingRefs.coinsChildObject.DOScale(new Vector3(1.05f, 1.05f, 1.05f), 0.075f).SetLoops(18,LoopType.Yoyo));
			for (int i = 0; i < matchMakingRefs.winCoins.Length; i++) {
				time += 0.08f;
				// Integer Random.Range excludes the upper bound, so each coin is shifted between
				// -30 and 29 units on x.
				int xOffset = UnityEngine.Random.Range(-30,30);
				matchMakingRefs.winCoins[i].localPosition = new Vector3(matchMakingRefs.avatarEndPoint.localPosition.x + xOffset, matchMakingRefs.avatarEndPoint.localPosition.y, matchMakingRefs.avatarEndPoint.localPosition.z);
				// On a win, coins fly from the avatar point to the coins panel. Each fades in at
				// its start and fades out at +0.33 s, just before its 0.35 s move ends.
				showResultInitialSequence.Insert(time, matchMakingRefs.winCoins[i].DOLocalMove(matchMakingRefs.coinsEndPoint.localPosition,0.35f).SetEase(Ease.InCubic));
				showResultInitialSequence.Insert(time+0.33f, matchMakingRefs.winCoinsImagesList[i].DOFade(0,0.05f).SetEase(Ease.Linear));
				showResultInitialSequence.Insert(time, matchMakingRefs.winCoinsImagesList[i].DOFade(1,0.05f).SetEase(Ease.Linear));
			}
		}else if (gameInstance.matchResult == MatchResult.PlayerLost) {
			showResultInitialSequence.Append(matchMakingRefs.coinsChildObject.DOScale(new Vector3(1.05f, 1.05f, 1.05f), 0.075f).SetLoops(18,LoopType.Yoyo));
			for (int i = 0; i < matchMakingRefs.winCoins.Length; i++) {
				time += 0.08f;
				int xOffset = UnityEngine.Random.Range(-30,30);
				// On a loss the direction is reversed: coins start at the coins panel and fly to
				// the avatar point.
				matchMakingRefs.winCoins[i].localPosition = new Vector3(matchMakingRefs.coinsEndPoint.localPosition.x + xOffset, matchMakingRefs.coinsEndPoint.localPosition.y, matchMakingRefs.coinsEndPoint.localPosition.z);
				showResultInitialSequence.Insert(time, matchMakingRefs.winCoins[i].DOLocalMove(matchMakingRefs.avatarEndPoint.localPosition,0.35f).SetEase(Ease.InCubic));
				showResultInitialSequence.Insert(time, matchMakingRefs.winCoinsImagesList[i].DOFade(1,0.05f).SetEase(Ease.Linear));
				showResultInitialSequence.Insert(time+0.33f, matchMakingRefs.winCoinsImagesList[i].DOFade(0,0.05f).SetEase(Ease.Linear));
			}
		}else if (gameInstance.matchResult == MatchResult.Draw) {
			// A draw has no flying coins; the coins panel grows to 1.3, holds 1.2 s, then returns
			// to 1.
			showResultInitialSequence
				.Append(matchMakingRefs.coinsChildObject.DOScale(new Vector3(1.3f, 1.3f, 1.3f), 0.2f))
				.AppendInterval(1.2f)
				.Append(matchMakingRefs.coinsChildObject.DOScale(new Vector3(1f, 1f, 1f), 0.2f))
				.Play();
		}

		showResultInitialSequence.Play();
	}

	void PlaySwishSound () {
		Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.SwashSfx);
	}

	/// <summary>
	/// Runs when a coin counter finishes. It shows the floating change, then hands off after 0.2 s:
	/// to TrophiesAnimation on a win or loss, or straight to XpLevelAnimation on a draw.
	/// </summary>
	void CoinFloatTextAnimation () {
		matchMakingRefs.coinsAnimatedObject.gameObject.SetActive(true);

		Sequence sequence = DOTween.Sequence();
		if (gameInstance.matchResult == MatchResult.PlayerWon) {
			matchMakingRefs.coinsAnimatedText.text = "+"+ betCoins;
			matchMakingRefs.coinsAnimatedText.color = Color.green;
			sequence.InsertCallback(0.2f, TrophiesAnimation);
		}else if(gameInstance.matchResult == MatchResult.PlayerLost) {
			// The half bet is a float, so an odd bet shows a fraction: a bet of 25 shows "-12.5",
			// while 200 shows "-100".
			matchMakingRefs.coinsAnimatedText.text = "-" + (betCoins * 0.5f);
			matchMakingRefs.coinsAnimatedText.color = Color.red;
			sequence.InsertCallback(0.2f, TrophiesAnimation);
		}else if (gameInstance.matchResult == MatchResult.Draw) {
			matchMakingRefs.coinsAnimatedText.text = "+" + (betCoins * 0.5f);
			matchMakingRefs.coinsAnimatedText.color = Color.green;
			sequence.InsertCallback(0.2f, XpLevelAnimation);
		}
		sequence
			.Append(matchMakingRefs.coinsAnimatedObject.DOLocalMoveY(matchMakingRefs.coinsAnimatedObject.localPosition.y + 22, 1f))
			.Append(matchMakingRefs.coinsAnimatedText.DOFade(0, 0.5f))
			.Play();
	}

	/// <summary>
	/// Writes the final trophy text and floats the change, then starts XpLevelAnimation at 0.3 s.
	/// It runs when a trophy counter ends, or directly when the player had no trophies.
	/// </summary>
	void TrophiesFloatTextAnimation () {
		if (gameInstance.matchResult == MatchResult.PlayerWon) {
			matchMakingRefs.trophiesAnimatedText.text = "+"+ calculatedTrophies;
			matchMakingRefs.trophiesAnimatedText.color = Color.green;
			matchMakingRefs.trophies.text = (totalTrophies + calculatedTrophies).ToString();
		}else if (gameInstance.matchResult == MatchResult.PlayerLost) {
			// Keeps the shown total at zero or above. With 20 trophies and a computed loss of 30,
			// the loss becomes 20, showing "-20" and a total of 0.
			if (totalTrophies - calculatedTrophies <= 0) {
				calculatedTrophies = totalTrophies;
			}
			matchMakingRefs.trophiesAnimatedText.text = "-" + calculatedTrophies;
			matchMakingRefs.trophiesAnimatedText.color = Color.red;
			matchMakingRefs.trophies.text = (totalTrophies - calculatedTrophies).ToString();
		}
		matchMakingRefs.trophiesAnimatedObject.gameObject.SetActive(true);

		Sequence sequence = DOTween.Sequence();
		sequence
			.Append(matchMakingRefs.trophiesChildObject.DOScale(Vector3.one, 0.1f))
			.InsertCallback(0.3f, XpLevelAnimation)
			.Append(matchMakingRefs.trophiesAnimatedObject.DOLocalMoveY(matchMakingRefs.trophiesAnimatedObject.localPosition.y + 22, 1f))
			.Append(matchMakingRefs.trophiesAnimatedText.DOFade(0, 0.5f))
			.Play();
	}

	/// <summary>
	/// Started from the result sequence. In tutorial mode it also shows the opponent's scripted
	/// line, then starts the matching coin counter on cMainHud.
	/// </summary>
	public void CoinsAnimation() {
		
		if (Singleton<cTutorial>.Instance.isTutorialMode) {
			ShowOpponentChatMessage("Haha, I Let You Win This One", false);
		}

		if (gameInstance.matchResult == MatchResult.PlayerWon || gameInstance.matchResult == MatchResult.Draw) {
			Singleton<cGameAudio>.Instance.PlaySoundAfterTime(kAudio.SFX.CoinsSfx, 0, 1.6f, 0.15f);
			coinsAnimationCoroutine = Singleton<cMainHud>.Instance.StartCoroutine(AddCoinsAnimationCoroutine(1.6f, gameInstance.matchResult == MatchResult.Draw));
		}else if(gameInstance.matchResult == MatchResult.PlayerLost) {
			Singleton<cGameAudio>.Instance.PlaySoundAfterTime(kAudio.SFX.CoinsSfx, 0, 1.6f, 0.15f);
			coinsAnimationCoroutine = Singleton<cMainHud>.Instance.StartCoroutine(DeductCoinsAnimationCoroutine(1.6f));
		}
	}

	/// <summary>
	/// Every 0.033 s the count rises by betCoins*0.033/time, which covers a full bet in about
	/// `time` seconds. With a 200 bet and 1.6 s the step is 4.125, so a win takes about 49 ticks
	/// and a draw (half the bet) about 25. On overshoot it writes the exact target and stops; with
	/// a zero bet on a win the loop never runs.
	/// </summary>
	IEnumerator AddCoinsAnimationCoroutine(float time, bool isMatchDraw) {
		float initialCoins = totalCoins;
		float finalCoins;
		if (isMatchDraw) {
			finalCoins = totalCoins + betCoins * 0.5f;
		}else{
			finalCoins = totalCoins + betCoins;	
		}
		float factorBasedOnFPS = 0.033f;
		float coinsBreakDown = (betCoins * factorBasedOnFPS) / time;
		while (initialCoins < finalCoins) {
			yield return new WaitForSeconds(factorBasedOnFPS);
			initialCoins += coinsBreakDown;
			if (initialCoins <= finalCoins) {
				matchMakingRefs.coins.text = ((int)initialCoins).ToString();
			}else{
				matchMakingRefs.coins.text = finalCoins.ToString();
				break;
			}
		}
		CoinFloatTextAnimation();
	}

	/// <summary>
	/// Uses the same rate as the add counter but covers only half a bet. With 1.6 s passed in, the
	/// countdown lasts about 0.8 s.
	/// </summary>
	IEnumerator DeductCoinsAnimationCoroutine(float time) {
		float initialCoins = totalCoins;
		float finalCoins = totalCoins - betCoins * 0.5f;
		float factorBasedOnFPS = 0.033f;
		float coinsBreakDown = (betCoins * factorBasedOnFPS) / time;
		while (initialCoins > finalCoins) {
			yield return new WaitForSeconds(factorBasedOnFPS);
			initialCoins -= coinsBreakDown;
			if (initialCoins > finalCoins) {
				matchMakingRefs.coins.text = ((int)initialCoins).ToString();
			}else{
				matchMakingRefs.coins.text = finalCoins.ToString();
				break;
			}
		}
		CoinFloatTextAnimation();
	}

	/// <summary>
	/// Counts trophies only when the player started with some: up over 1.6 s on a win, down over
	/// 0.8 s on a loss. With no trophies it goes straight to the float text.
	/// </summary>
	public void TrophiesAnimation() {
		if (totalTrophies>0) {
			if (gameInstance.matchResult == MatchResult.PlayerWon) {
				Sequence sequence = DOTween.Sequence();
				sequence.Append(matchMakingRefs.trophiesChildObject.DOScale(new Vector3(1.2f,1.2f,1.2f), 0.1f));
				sequence.Play();
				trophiesAnimationCoroutine = Singleton<cMainHud>.Instance.StartCoroutine(AddTrophiesAnimationCoroutine(1.6f));
			}else if (gameInstance.matchResult == MatchResult.PlayerLost) {
				Sequence sequence = DOTween.Sequence();
				sequence.Append(matchMakingRefs.trophiesChildObject.DOScale(new Vector3(1.2f,1.2f,1.2f), 0.1f));
				sequence.Play();
				trophiesAnimationCoroutine = Singleton<cMainHud>.Instance.StartCoroutine(DeductTrophiesAnimationCoroutine(0.8f));
			}
		}else{
			TrophiesFloatTextAnimation();
		}
	}

	/// <summary>
	/// counter holds the whole-number part. A tick sound plays each time it changes, and the label
	/// shows it. With 1000 trophies, a gain of 20 and 1.6 s, each tick adds 0.4125. A zero gain
	/// skips the loop.
	/// </summary>
	IEnumerator AddTrophiesAnimationCoroutine(float time) {
		int counter = 0;
		float initialTrophies = totalTrophies;
		float finalTrophies = totalTrophies + calculatedTrophies;
		float factorBasedOnFPS = 0.033f;
		float tophiesBreakDown = (calculatedTrophies * factorBasedOnFPS) / time;
		while (initialTrophies < finalTrophies) {
			yield return new WaitForSeconds(factorBasedOnFPS);
			initialTrophies += tophiesBreakDown;
			if ((int)initialTrophies!=counter) {
				counter = (int)initialTrophies;
				Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.PointsCountSingleSfx);
			}
			if (initialTrophies <= finalTrophies) {
				matchMakingRefs.trophies.text = counter.ToString();
			}else{
				matchMakingRefs.trophies.text = finalTrophies.ToString();
				break;
			}
		}
		TrophiesFloatTextAnimation();
	}

	/// <summary>
	/// Also stops at zero trophies; TrophiesFloatTextAnimation then clamps the shown loss to match.
	/// </summary>
	IEnumerator DeductTrophiesAnimationCoroutine(float time) {
		int counter = 0;
		float initialTrophies = totalTrophies;
		float finalTrophies = totalTrophies - calculatedTrophies;
		float factorBasedOnFPS = 0.033f;
		float tophiesBreakDown = (calculatedTrophies * factorBasedOnFPS) / time;
		// The >0 test ends the countdown when trophies reach zero, even if the computed loss was
		// larger.
		while (initialTrophies > finalTrophies && initialTrophies>0) {
			yield return new WaitForSeconds(factorBasedOnFPS);
			initialTrophies -= tophiesBreakDown;
			if ((int)initialTrophies!=counter) {
				counter = (int)initialTrophies;
				Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.PointsCountSingleSfx);
			}
			if (initialTrophies > finalTrophies) {
				matchMakingRefs.trophies.text = counter.ToString();
			}else{
				matchMakingRefs.trophies.text = finalTrophies.ToString();
				break;
			}
		}
		TrophiesFloatTextAnimation();
	}

	/// <summary>
	/// Returning early here also skips the coroutine below, so in tutorial mode the final message
	/// and the Let's Play button depend on addXp being positive.
	/// </summary>
	void XpLevelAnimation() {
		if (addXp<=0) {
			return;
		}
		matchMakingRefs.xpAnimatedText.text = "+"+ addXp;
		matchMakingRefs.xpAnimatedText.color = Color.green;

		Sequence sequence = DOTween.Sequence();
		sequence
			.Append(matchMakingRefs.xpBarChildObject.DOScale(new Vector3(1.2f,1.2f,1.2f), 0.2f))
			.AppendInterval(0.2f)
			.Join(matchMakingRefs.xpBarChildObject.DOScale(Vector3.one, 0.2f))
			.AppendCallback(ActivateXpBarAnimatedText)
			.Append(matchMakingRefs.xpAnimatedObject.DOLocalMoveY(matchMakingRefs.xpAnimatedObject.localPosition.y + 30, 1f))
			.Append(matchMakingRefs.xpAnimatedText.DOFade(0, 0.5f))
			.Play();

		Singleton<cMainHud>.Instance.StartCoroutine(XpLevelAnimationCoroutine(1f));
	}

	void ActivateXpBarAnimatedText () {
		matchMakingRefs.xpAnimatedObject.gameObject.SetActive(true);
	}

	/// <summary>
	/// Raises the bar by addXp over `time` seconds in 0.033 s ticks. The loop tracks a local float,
	/// so it ends on the XP amount even if the slider clamps its value at maxValue. Afterwards the
	/// tutorial ends its scripted flow; otherwise a level-up is checked.
	/// </summary>
	IEnumerator XpLevelAnimationCoroutine(float time) {
		float currentXp = matchMakingRefs.xpBar.value;
		float finalXp = currentXp + addXp;
		float factorBasedOnFPS = 0.033f;
		float xpBreakDown = (addXp * factorBasedOnFPS) / time;
		while (currentXp < finalXp) {
			yield return new WaitForSeconds(factorBasedOnFPS);
			currentXp += xpBreakDown;
			matchMakingRefs.xpBar.value = currentXp;
		}
		if (Singleton<cTutorial>.Instance.isTutorialMode) {
			ShowOpponentChatMessage("You Are Ready,\n Go Make Me Proud", true);
			ShowLetsPlayButton();
		}else{
			Singleton<cLevelProgression>.Instance.CheckForLevelUp();
		}
	}

	public void OpenChatDialog () {
		matchMakingRefs.chat.SetActive(true);
	}

	public void CloseChatDialog () {
		matchMakingRefs.chat.SetActive(false);
	}

	/// <summary>
	/// Relabels the done button and pops it in after 0.5 s with a button sound; in tutorial mode
	/// this is where the done button first appears.
	/// </summary>
	void ShowLetsPlayButton() {
		matchMakingRefs.doneText.text = "Let's Play";
		Sequence sequence = DOTween.Sequence();
		sequence
			.AppendInterval(0.5f)
			.AppendCallback(PlayPopupSound)
			.Append(matchMakingRefs.doneButton.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack));
	}

	public void PlayPopupSound() {
		Singleton<cGameAudio> .Instance.PlaySFX(kAudio.SFX.ButtonPressSfx);
	}

	/// <summary>
	/// Adds one chat cell per message in each free or purchased pack. The first cell reuses the
	/// template object and later ones are clones. With six or fewer messages, the scroller,
	/// scrollbar and dialog shrink by 46 units per row short of seven: four messages take off 138
	/// units. With no unlocked message, the template keeps its old text.
	/// </summary>
	public void LoadChatData() {
		bool isCellOriginal = true;
		int totalUnlockedMessages = 0;
		foreach (mChat chat in Singleton<cEconomyReader>.Instance.ChatPackList) {
			if (chat.Price == 0 || Singleton<cMasterPrefs>.Instance.PurchasedChatPacks.Contains(chat.ChatPackID)) {
				for (int i = 0; i < chat.Messages.Length; i++) {
					totalUnlockedMessages++;
					GameObject chatMessage = null;
					if (isCellOriginal) {
						chatMessage = matchMakingRefs.chatMessageObject;
						isCellOriginal = false;
					}else{
						chatMessage = GameObject.Instantiate(matchMakingRefs.chatMessageObject);
					}
					chatMessage.GetComponent<rChatMessage>().chatMessageText.text = chat.Messages[i];
					chatMessage.GetComponent<eChatMessage>().chatMessage = chat.Messages[i];
					// Assigning parent keeps world transforms, so scale is reset to 1 right after.
					chatMessage.transform.parent = matchMakingRefs.chatContentContainer.transform;
					chatMessage.transform.localScale = Vector3.one;
				}
			}
		}

		if (totalUnlockedMessages <= 6) {
			float yOffset = 46 * (7 - totalUnlockedMessages);
			matchMakingRefs.chatScrollerRect.sizeDelta = new Vector2(matchMakingRefs.chatScrollerRect.sizeDelta.x, matchMakingRefs.chatScrollerRect.sizeDelta.y - yOffset);
			matchMakingRefs.chatScrollBarRect.sizeDelta = new Vector2(matchMakingRefs.chatScrollBarRect.sizeDelta.x, matchMakingRefs.chatScrollBarRect.sizeDelta.y - yOffset);
			matchMakingRefs.chatDialogRect.sizeDelta = new Vector2(matchMakingRefs.chatDialogRect.sizeDelta.x, matchMakingRefs.chatDialogRect.sizeDelta.y - yOffset);
		}
	}

	/// <summary>
	/// Sizes the bubble to the text's preferred width plus 15, then pops it in from zero scale. The
	/// previous pop-in is killed first so quick messages don't fight over the scale.
	/// </summary>
	public void ShowPlayerChatMessage(string chatMessage) {
		matchMakingRefs.playerChatMessageObject.SetActive(true);
		matchMakingRefs.playerChatMessageObject.transform.localScale = Vector3.zero;
		matchMakingRefs.playerChatMessageText.text = chatMessage;
		matchMakingRefs.playerChatMessageBG.sizeDelta = new Vector2(matchMakingRefs.playerChatMessageText.preferredWidth+15, matchMakingRefs.playerChatMessageBG.rect.height);
		if (playerChatMessageSequence != null) {
			playerChatMessageSequence.Kill();
		}
		playerChatMessageSequence = DOTween.Sequence();
		playerChatMessageSequence
			.Append(matchMakingRefs.playerChatMessageObject.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack))
			.Play();
	}

	/// <summary>
	/// The opponent bubble ends at scale (-1,1,1), a horizontal mirror. Multi-line text is centered
	/// and may overflow vertically; the text is shifted right by half its width plus 8 and up 5,
	/// and the background grows to the text height plus 45.
	/// </summary>
	public void ShowOpponentChatMessage(string chatMessage, bool hasMutipleLines = false) {
		matchMakingRefs.opponentChatMessageObject.SetActive(true);
		matchMakingRefs.opponentChatMessageObject.transform.localScale = Vector3.zero;
		matchMakingRefs.opponentChatMessageText.text = chatMessage;
		if (hasMutipleLines) {
			matchMakingRefs.opponentChatMessageText.alignment = TextAnchor.MiddleCenter;
			matchMakingRefs.opponentChatMessageText.verticalOverflow = VerticalWrapMode.Overflow;
			matchMakingRefs.opponentChatMessageText.rectTransform.pivot = new Vector2(0.5f,0.5f);
			matchMakingRefs.opponentChatMessageText.rectTransform.anchoredPosition = new Vector2(matchMakingRefs.opponentChatMessageText.preferredWidth*0.5f+8, matchMakingRefs.opponentChatMessageText.rectTransform.anchoredPosition.y + 5);
			matchMakingRefs.opponentChatMessageBG.sizeDelta = new Vector2(matchMakingRefs.opponentChatMessageText.preferredWidth+12, matchMakingRefs.opponentChatMessageText.preferredHeight + 45);
		}else{
			matchMakingRefs.opponentChatMessageBG.sizeDelta = new Vector2(matchMakingRefs.opponentChatMessageText.preferredWidth+12, matchMakingRefs.opponentChatMessageBG.rect.height);
		}
		if (opponentChatMessageSequence != null) {
			opponentChatMessageSequence.Kill();
		}
		opponentChatMessageSequence = DOTween.Sequence();
		opponentChatMessageSequence
			.Append(matchMakingRefs.opponentChatMessageObject.transform.DOScale(new Vector3(-1,1,1), 0.3f).SetEase(Ease.OutBack))
			.Play();
	}

	/// <summary>
	/// Called by the intro sequence at 0.2 s; the loop runs on cMatchMaking until isMatchFound is
	/// set.
	/// </summary>
	public void UpdateOpponentInfo() {
		matchmakingInstance.StartCoroutine(UpdateOpponentInfoCoroutine());
	}
	public void ActiveVSGameObject() {
		matchMakingRefs.vs.gameObject.SetActive(true);
	}
	
	public void ActivePlayerPiece() {
		matchMakingRefs.playerPiece.gameObject.SetActive(true);
	}

	public void ActiveOpponentPiece() {
		matchMakingRefs.opponentPiece.gameObject.SetActive(true);
	}

	/// <summary>
	/// Hides the bet coins and slides or scales every matchmaking element out over 0.3 s.
	/// ExitAnimationCompleted is called at 0.5 s, after all of them have finished.
	/// </summary>
	public void PlayExitAnimations() {
		matchMakingRefs.playerBetCoins.gameObject.SetActive(false);
		matchMakingRefs.opponentBetCoins.gameObject.SetActive(false);
		Sequence sequence = DOTween.Sequence();
		sequence
			.Append(matchMakingRefs.logo.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack))
			.Join(matchMakingRefs.prize.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack))
			.Join(matchMakingRefs.playerPiece.DOLocalMoveX(-500, 0.3f).SetEase(Ease.InBack))
			.Join(matchMakingRefs.playerInfo.DOLocalMoveX(-500, 0.3f).SetEase(Ease.InBack))
			.Join(matchMakingRefs.vs.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack))
			.Join(matchMakingRefs.opponentPiece.DOLocalMoveX(1000, 0.3f).SetEase(Ease.InBack))
			.Join(matchMakingRefs.opponentInfo.DOLocalMoveX(1000, 0.3f).SetEase(Ease.InBack))
			.InsertCallback(0.5f, matchmakingInstance.ExitAnimationCompleted)
			.Play();
		 Singleton<cGameAudio> .Instance.PlaySFX(kAudio.SFX.SwashSfx);	//to play swash sfx
	}
   
	/// <summary>
	/// Hides the close button, then reveals the match only after the intro tween has finished.
	/// </summary>
	public void MatchFound() {
		DisableCloseBtn ();
		matchmakingInstance.StartCoroutine(WaitAfterMatchFoundToCompleteAnimation());
	}

	/// <summary>
	/// Polls every 0.5 s, so the match is revealed no earlier than the 3 s intro flag. Setting
	/// isMatchFound ends both matchmaking loops.
	/// </summary>
	public IEnumerator WaitAfterMatchFoundToCompleteAnimation() {
		while(!initialAnimationCompleted) {
			yield return new WaitForSeconds(0.5f);
		}
		Singleton<cGameAudio> .Instance.PlaySFX(kAudio.SFX.MatchFoundSfx);
		isMatchFound = true;
	}
	
	void SetInitialAnimationFlag() {
		initialAnimationCompleted = true;
	}
	
	void SetPlayerData() {
		mPlayer player = Singleton<cPlayer>.Instance.player;
		matchMakingRefs.playerName.text = player.Name;
		matchMakingRefs.playerLevel.text = Singleton<cPlayer>.Instance.GetLevel().ToString();
		matchMakingRefs.playerTrophies.text = Singleton<cPlayer>.Instance.GetPlayerTrophies().ToString();
		// With no picture, the player image keeps whatever texture it already had.
		if (player.Picture != null) {
			matchMakingRefs.playerPicture.texture = player.Picture;
		}
	}

	/// <summary>
	/// Uses the tutorial's name and leaves the player picture untouched.
	/// </summary>
	void SetPlayerDatInTutorial() {
		mPlayer player = Singleton<cPlayer>.Instance.player;
		matchMakingRefs.playerName.text = Singleton<cTutorial>.Instance.tutorialPlayerName;
		matchMakingRefs.playerLevel.text = Singleton<cPlayer>.Instance.GetLevel().ToString();
		matchMakingRefs.playerTrophies.text = Singleton<cPlayer>.Instance.GetPlayerTrophies().ToString();
	}

	public void SetOpponentData() {
		mPlayer opponent = Singleton<cPlayer>.Instance.opponent;
		matchMakingRefs.opponentName.text = opponent.Name;
		matchMakingRefs.opponentLevel.text = opponent.Level.ToString();
		matchMakingRefs.opponentTrophies.text = opponent.Trophies.ToString();
		LoadOpponentProfilePictureAndName();
	}

	/// <summary>
	/// Shows the real picture when the opponent has one. Without one, online mode shows the picture
	/// slot with its current texture; offline mode leaves the last random picture from cycling
	/// visible.
	/// </summary>
	public void LoadOpponentProfilePictureAndName() {
		if (Singleton<cPlayer>.Instance.opponent.Picture != null) {
			matchMakingRefs.opponentPicture.gameObject.SetActive(true);
			matchMakingRefs.opponentRandomPicture.gameObject.SetActive(false);
			matchMakingRefs.opponentPicture.texture = Singleton<cPlayer>.Instance.opponent.Picture;
		}else{
			if (!gameInstance.isOfflineMode) {
				matchMakingRefs.opponentRandomPicture.gameObject.SetActive(false);
				matchMakingRefs.opponentPicture.gameObject.SetActive(true);
			}
		}
	}
    
	public void SetMatchMakingText(string matchStatus) {
		matchMakingRefs.matchmakingStatus.text = matchStatus;
	}
	
	/// <summary>
	/// The VS pulses to 3x and back, the bet piles slide in, and the prize count-up and pile reveal
	/// start. Each bet coin is inserted from 0.6 s, 0.1 s apart, with a 0.7 s flight. The final
	/// callback is appended after those inserts, so AnimationCompleted runs once the last coin
	/// lands.
	/// </summary>
	void MatchFoundAnimation() {
		Sequence sequence = DOTween.Sequence();
		sequence
			.Append(matchMakingRefs.vs.DOScale(new Vector3(3,3,3), 0.1f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo))
			.AppendInterval(0.2f)
			.Append(matchMakingRefs.playerBetCoins.DOLocalMoveX(0, 0.3f).SetEase(Ease.OutBack))
			.Join(matchMakingRefs.opponentBetCoins.DOLocalMoveX(0, 0.3f).SetEase(Ease.OutBack))
			.AppendCallback(StartPrizeCountUpAnimationCoroutine)
			.AppendCallback(ActivateBetCoins);

			float playerAwardCoinTime = 0.5f;
			float opponentAwardCoinTime = 0.5f;

			for (int i = 0; i < matchMakingRefs.playerBetCoinsList.Length; i++) {
				playerAwardCoinTime += 0.1f;
				sequence
					.Insert(playerAwardCoinTime, matchMakingRefs.playerBetCoinsList[i].DOLocalMove(matchMakingRefs.playerCoinsEndPosition.localPosition,coinsAnimationFactor).SetEase(Ease.InBack));
			}
			for (int i = 0; i < matchMakingRefs.opponentBetCoinsList.Length; i++) {
				opponentAwardCoinTime += 0.1f;
				sequence
					.Insert(opponentAwardCoinTime, matchMakingRefs.opponentBetCoinsList[i].DOLocalMove(matchMakingRefs.opponentCoinsEndPosition.localPosition,coinsAnimationFactor).SetEase(Ease.InBack));
			}

			sequence.AppendCallback(AllAnimationsCompleted);
			sequence.Play();
	}

	void ActivateBetCoins() {
		Singleton<cGameAudio> .Instance.PlaySoundAfterTime(kAudio.SFX.CoinsSfx, 0, 1, 0.15f);
		matchmakingInstance.StartCoroutine(ActivateBetCoinsCoroutine());
	}

	/// <summary>
	/// Reveals the piles from the last index down to 0, one every 0.06 s.
	/// </summary>
	IEnumerator ActivateBetCoinsCoroutine() {
		for (int i = matchMakingRefs.betCoinsPiles.Length - 1; i >= 0 ; i--) {
			matchMakingRefs.betCoinsPiles[i].gameObject.SetActive(true);
			yield return new WaitForSeconds(0.06f);
		}
	}

	public void ShowInstantROundGlow() {
		matchMakingRefs.instantRoundGlow.SetActive(true);
	}

	public void HideInstantROundGlow() {
		matchMakingRefs.instantRoundGlow.SetActive(false);
	}
	
	void AllAnimationsCompleted() {
		matchmakingInstance.AnimationCompleted();
	}

	void StartPrizeCountUpAnimationCoroutine() {
		matchMakingRefs.matchmakingStatus.gameObject.SetActive(false);
		matchMakingRefs.prizeText.gameObject.SetActive(true);
		matchmakingInstance.StartCoroutine(PrizeCountUpAnimationCoroutine());
	}

	/// <summary>
	/// Steps are whole coins, (int)(prize*0.033). Each wait is 0.033 s times a tenth of the coin
	/// count. A prize of 1000 with 10 coins rises by 33 every 0.033 s; on overshoot the exact prize
	/// is written.
	/// </summary>
	IEnumerator PrizeCountUpAnimationCoroutine() {
		int coins = 0;
		int prize = Singleton<cPlayer>.Instance.GetBetPrize();
		float factorBasedOnFPS = 0.033f;
		int coinsBreakDown = (int)(prize * factorBasedOnFPS);
		float animationFactor = matchMakingRefs.playerBetCoinsList.Length * 0.1f;
		while (coins < prize) {
			yield return new WaitForSeconds(factorBasedOnFPS*animationFactor);
			coins += coinsBreakDown;
			if (coins <= prize) {
				matchMakingRefs.prizeText.text = "Prize " + coins.ToString();
			}else{
				matchMakingRefs.prizeText.text = "Prize " + prize.ToString();
				break;
			}
		}
	}

	/// <summary>
	/// After 0.5 s, a tick every 0.1 s shows a random picture, the next chess-set sprite in order,
	/// a level from 1 to 9 and trophies from 800 to 1799. When isMatchFound ends the loop, the real
	/// data and piece replace them, a glow flashes for 0.05 s, music fades out and
	/// MatchFoundAnimation starts.
	/// </summary>
	IEnumerator UpdateOpponentInfoCoroutine () {
		int i = 0;
		yield return new WaitForSeconds(0.5f);
		int length = chessPieces.Length;
		while (!isMatchFound) {
			yield return new WaitForSeconds(0.1f);
			Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.TingSfx);
			matchMakingRefs.opponentPieces[0].SetActive(true);
			matchMakingRefs.opponentRandomPicture.texture = GetRandomOpponentProfilePicture();
			matchMakingRefs.opponentPieceImage.sprite = chessPieces[i % length];
			matchMakingRefs.opponentPieceImage.SetNativeSize ();
			i++;
			matchMakingRefs.opponentLevel.text = UnityEngine.Random.Range(1,10).ToString();
			matchMakingRefs.opponentTrophies.text = UnityEngine.Random.Range(800,1800).ToString();
		}
		SetOpponentData();
		matchMakingRefs.instantGlow.SetActive(true);
		string opponentPieceSprite = Singleton<cChessSet>.Instance.GetChessSetName(Singleton<cPlayer>.Instance.opponent.ChessSetID);
		matchMakingRefs.opponentPieceImage.sprite = GetPieceSprite(opponentPieceSprite);
		matchMakingRefs.opponentPieceImage.SetNativeSize ();
		MatchFoundAnimation();
		Singleton<cGameAudio>.Instance.FadeMusic (0.0f);
		yield return new WaitForSeconds(0.05f);
		matchMakingRefs.instantGlow.SetActive(false);
	}
	
	/// <summary>
	/// Chooses uniformly from cMatchMaking's profile pictures; integer Random.Range excludes
	/// Length, so the index stays valid.
	/// </summary>
	Texture GetRandomOpponentProfilePicture() {
		int index = UnityEngine.Random.Range(0, matchmakingInstance.profilePictures.Length);	
		return matchmakingInstance.profilePictures[index];
	}

	/// <summary>
	/// Linear search by sprite name; with no match it returns a new empty Sprite rather than null.
	/// </summary>
	Sprite GetPieceSprite(string name) {
		for (int i = 0; i < chessPieces.Length; i++) {
			if (chessPieces[i].name.Equals(name)) {
				return chessPieces[i];
			}
		}
		return new Sprite();
	}
	
	/// <summary>
	/// Every 0.5 s the suffix cycles through ".", ".." and "..."; once isMatchFound is set, the
	/// status changes to the final text.
	/// </summary>
	IEnumerator SetMatchMakingStatus() {
		int i=0;
		string matchFinding;
		if (Singleton<cTutorial> .Instance.isTutorialMode) {
			matchFinding = "Randomizing For Fun";
		}else{
			matchFinding = "Finding Match";
		}		string dots = string.Empty;
		while(!isMatchFound) {
			yield return new WaitForSeconds(0.5f);
			if(i%3 == 0) {
				dots = ".";
			}else if(i%3 == 1) {
				dots = "..";
			}else if(i%3 == 2) {
				dots = "...";
			}
			i++;
			SetMatchMakingText(matchFinding+dots);
		}
		if (Singleton<cTutorial> .Instance.isTutorialMode) {
			matchFinding = "Let's Go!";
		}else{
			matchFinding = "Match Found";
		}
		SetMatchMakingText(matchFinding);
	}
	
	/// <summary>
	/// Clears the opponent texts so nothing from a previous match shows before cycling starts.
	/// </summary>
	public void ResetOpponentInfo() {
		matchMakingRefs.opponentName.text = string.Empty;
		matchMakingRefs.opponentLevel.text = string.Empty;
		matchMakingRefs.opponentTrophies.text = string.Empty;
	}

	public void ActivateCloseBtn () {
		Sequence sequence = DOTween.Sequence();
		sequence.Append(matchMakingRefs.closeBtn.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack));
		sequence.Play();
	}

	public void DisableCloseBtn () {
		Sequence sequence = DOTween.Sequence ();
		sequence.Append (matchMakingRefs.closeBtn.transform.DOScale (Vector3.zero, 0.05f).SetEase (Ease.OutBack));
		sequence.Play ();
	}

	/// <summary>
	/// Kills the result sequence, then stops the two tracked counters on cMainHud. After popping
	/// the view it stops every coroutine on cMatchMaking, including the status, cycling, prize and
	/// pile loops. isMatchFound is reset before the view is destroyed.
	/// </summary>
	public void Close() {
		if (showResultInitialSequence != null) {
			showResultInitialSequence.Kill();
		}
		if (coinsAnimationCoroutine != null) {
			Singleton<cMainHud>.Instance.StopCoroutine(coinsAnimationCoroutine);
		}
		if (trophiesAnimationCoroutine != null) {
			Singleton<cMainHud>.Instance.StopCoroutine(trophiesAnimationCoroutine);
		}
		Singleton<cViewStack>.Instance.PopView(matchMaking);
		matchmakingInstance.StopAllCoroutines();
		isMatchFound = false;
		GameObject.Destroy(matchMaking);
	}
}
