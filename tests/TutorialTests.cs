using UnityEngine;
using Xunit;

/// <summary>The tutorial game from a first start: welcome, layout, the scripted moves, the mate.</summary>
public class TutorialTests : GameTest
{
	static cChessBoard Board => cGame.Instance.chessBoard;

	/// <summary>Shown, it pops in mirrored (y scale -1) for three seconds.</summary>
	static Transform ClockStartsPopup => Object.FindObjectOfType<rTutorial>().clockStartsPopup;

	/// <summary>From a first start up to the player's first move, the hand pointing at e7.</summary>
	void PlayToThePlayersFirstMove()
	{
		StartGame(tutorialDone: false);
		Tap("eTutorial.WelcomeColliderClicked");
		RunUntil(() => cTutorial.Instance.tutorialSteps == 3);
		Tap("eTutorial.GameMode2DClicked");
		Tap("eTutorial.GameModeOkButtonClicked");
		RunUntil(() => cTutorial.Instance.tutorialSteps == 5);
	}

	/// <summary>From a first start up to the three-seconds panel, the trainer's second move made.</summary>
	void PlayToTheMatingStep()
	{
		PlayToThePlayersFirstMove();
		Assert.Equal(0, Board.PieceAt("f2"));
		Tap("cChessBoard.SquareTapped e7");
		Tap("cChessBoard.SquareTapped e5");
		RunUntil(() => cTutorial.Instance.tutorialSteps == 7);
		Assert.Equal(0, Board.PieceAt("g2"));
		Assert.True(OnScreen("You Get <color=#00cff1ff>3</color> Seconds To Make A Move Before Your<Color=#FFE31AFF> Clock</Color> Starts"));
		Tap("eTutorial.ThreeSecondsColliderClicked", 0.5f);
	}

	[Fact]
	public void TheTutorialEndsWithTheMateAndIsNotShownAgain()
	{
		PlayToTheMatingStep();
		Run(4.5f);
		Assert.Equal(-1f, ClockStartsPopup.localScale.y);

		// A wrong move is undone; from the second one the hint is offered.
		for (int i = 0; i < 2; i++)
		{
			Tap("cChessBoard.SquareTapped d7", 0.1f);
			Tap("cChessBoard.SquareTapped d6", 3f);
			Assert.Equal(-1, Board.PieceAt("d7"));
			Assert.Equal(0, Board.PieceAt("d6"));
			Assert.Equal(1, Board.PieceAt("g4"));
		}
		Assert.True(OnScreen("Stuck? Press The <color=#E252EEFF>Hint</color> Button On the Top"));
		Tap("eHud.ShowHintClicked");
		Tap("cChessBoard.SquareTapped h4");
		Assert.Equal(1, PlayerPrefs.GetInt(kMasterPrefs.KEY_IS_TUTORIAL_COMPLETED));

		RunUntil(() => OnScreen("You Are Ready,\n Go Make Me Proud") && OnScreen("Let's Play"));
		Tap("eMatchMaking.CloseButtonClicked");
		Assert.True(OnScreen("YOU ARE READY, <color=#00cff1ff> CHOOSE A ROOM TO PLAY </color>"));
		RunUntil(() => cGame.Instance.gameState == GameState.RoomSelection);
		Assert.False(cTutorial.Instance.isTutorialMode);

		Restart();
		Assert.Equal(GameState.RoomSelection, cGame.Instance.gameState);
	}

	[Fact]
	public void AHandMovedToANewSquareRestsOnceHidden()
	{
		PlayToThePlayersFirstMove();
		cTutorial.Instance.tutorialView.ActivateHand(new Vector3(66f, -136f, 0f));
		cTutorial.Instance.tutorialView.DeactivateHand();
		Transform hand = Object.FindObjectOfType<rTutorial>().hand;
		Vector3 rest = hand.localEulerAngles;
		for (int step = 0; step < 30; step++)
		{
			Run(0.1f);
			Assert.Equal(rest, hand.localEulerAngles);
		}
	}

	[Fact]
	public void AMoveWithinTheAllowanceKeepsTheClockPopupAway()
	{
		PlayToTheMatingStep();
		Tap("cChessBoard.SquareTapped d8", 0.1f);
		Tap("cChessBoard.SquareTapped h4", 5f);
		Assert.Equal(1f, ClockStartsPopup.localScale.y);
		Assert.True(OnScreen("Well Done!!!"));
	}
}
