/*
 * Drives the tutorial overlay's on-screen animations. Open instantiates the "Tutorial" prefab
 * under the view stack's top layer and caches its references, so it must run before any other
 * method. Each step slides or pops its panel in and out with DOTween sequences, and the exit
 * sequences call back into the cTutorial singleton so it can advance. Looping attention effects
 * (button wiggles, pulsing circles, the pointing hand) and the move/game countdown run as
 * coroutines on tutorialInstance, so they must also be stopped through it; their Coroutine and
 * Sequence fields serve as "is running" handles.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class cTutorialView : MonoBehaviour
{
    private GameObject tutorial;
    private rTutorial tutorialRefs;
    /// <summary>
    /// Set once the undo circle pulse starts and cleared by DisableAnimatedCircle; it keeps
    /// repeated enable calls from restarting the pulse.
    /// </summary>
    private bool isUndoEnabled;
    /// <summary>
    /// Makes the hint button pop in only on the first EnableHintsButton call; nothing in this class
    /// clears it.
    /// </summary>
    private bool isHintsEnabled;
    private bool isHintsCircleEnabled;
    private bool isUndoAnimationRunning;
    /// <summary>
    /// Lets DisableActivateThreeSecondsToMoveObject run its exit sequence and StartPlayerTimer once
    /// per component instance; nothing here resets it.
    /// </summary>
    private bool alreadyDisabled = false;


    /// <summary>
    /// Game clock in seconds (180 shows as three minutes). It only drains once playerMoveTime has
    /// reached zero. Being public, inspector values may replace these defaults.
    /// </summary>
    public float playerGameTime = 180;
    /// <summary>
    /// Free move allowance in seconds, drained first in 0.05 s steps. The fill bar divides it by
    /// maxPlayerMoveTime, so with a base time of 3 and 1.5 s left the bar is half full.
    /// </summary>
    public float playerMoveTime = 3;
    /// <summary>
    /// Read from cChessSet in Open. It sets the fill denominator, the delay before the clock-starts
    /// popup, and the numbers in two messages.
    /// </summary>
    private int maxPlayerMoveTime = 3;
    /// <summary>
    /// Loop condition for PlayerTimerCoroutine; StartPlayerTimer sets it before starting the loop
    /// and StopPlayerTimer clears it.
    /// </summary>
    public bool isTimerStart = false;
    /// <summary>
    /// Read only once, when ActivateClockStartsPopup's delay ends; a move after that point has no
    /// effect on the popup.
    /// </summary>
    private bool playerDidMove;

    /// <summary>
    /// A null handle means the loop is not running. The enable methods check for null so they never
    /// start a second copy.
    /// </summary>
    private Coroutine animationCircleCoroutine;
    private Coroutine animationCircleOnHintCoroutine;
    private Coroutine playerTimerCoroutine;
    private Coroutine undoButtonAnimationCoroutine;
    private Coroutine hintButtonAnimationCoroutine;

    /// <summary>
    /// Killed before each replacement so two speech-bubble pops never fight over the same scale.
    /// </summary>
    private Sequence generalTextAnimation;
    private Sequence undoCircleSequence;
    private Sequence hintsAnimation;
    private Sequence hintsCircleSequence;

    private cTutorial tutorialInstance;

    /// <summary>
    /// Localize fills these, overwriting any inspector values.
    /// </summary>
    public string howWouldYouLike;
    public string threeSecondsToMove;
    public string clockStart;
    public string canYouCheckmate;
    public string undoToTryAgain;
    public string letsUseHint;
    public string notTheCheckmateMove;
    public string findTheCheckmateMove;

    public string gameMode2DSelect;
    public string gameMode3DSelect;
    public string firstMoveString;
    public string secondMoveString;

    /// <summary>
    /// Because setting transform.parent keeps the world position, the local position and scale are
    /// reset so the overlay sits at the layer origin at unit size. Localize runs last because two
    /// messages need the move time read just before it.
    /// </summary>
    public void Open() {
        tutorial = (GameObject)Instantiate(Resources.Load("Tutorial"));
        tutorial.transform.parent = Singleton<cViewStack>.Instance.topLayer;
        tutorial.transform.localPosition = Vector3.zero;
        tutorial.transform.localScale = Vector3.one;
        tutorialRefs = tutorial.GetComponent<rTutorial>();
        tutorialInstance = Singleton<cTutorial>.Instance;
        maxPlayerMoveTime = Singleton<cChessSet>.Instance.GetBaseMoveTime();
        Localize();
    }

    /// <summary>
    /// Assigns fixed English text to every message field; the color tags rely on rich text in the
    /// UI Text components.
    /// </summary>
    public void Localize() {
        howWouldYouLike = "How Would You Prefer To See The Board";
        // The move time is baked into the text when it is built. If maxPlayerMoveTime changes later,
        // Localize has to run again.
        threeSecondsToMove = "You Get <color=#00cff1ff>" + maxPlayerMoveTime + "</color> Seconds To Make A Move Before Your<Color=#FFE31AFF> Clock</Color> Starts";
        clockStart = "AFTER " + maxPlayerMoveTime + " SECONDS YOUR <Color=#FFE31AFF>CLOCK</Color> STARTS";
        canYouCheckmate = "Psst, You Have A <color=#00cff1ff>Checkmate Move?</color>";
        undoToTryAgain = "Undo To Try Again";
        letsUseHint = "Stuck? Press The <color=#E252EEFF>Hint</color> Button On the Top";
        notTheCheckmateMove = "Not The Checkmate Move\n <color=#00cff1ff>Try Again</color>";
        findTheCheckmateMove = "Find the <color=#00cff1ff>checkmate move</color>";
        gameMode2DSelect = "Ah, Old School..";
        gameMode3DSelect = "Polished And Perfect";
        firstMoveString = "Here, Let Me Move This Pawn";
        secondMoveString = "I Feel Out Of Ideas Today...";
    }

    /// <summary>
    /// Each piece starts off-screen: title at y 600, trainer at x -600, bubble at scale zero, tap
    /// prompt at y -600. The sequence waits 0.6 s, plays the swash, then drops the title while the
    /// trainer slides in (joined, 0.4 s). After that the bubble pops and the prompt rises to y
    /// -450, about 1.6 s in total.
    /// </summary>
    public void ActivateWelcomeObject() {
        tutorialRefs.expectingYouText.text = "I am <Color=#00CFF1FF>" + tutorialInstance.trainerName + "</color>, Let's Bring The Board Out!";
        tutorialRefs.welcomeToText.text = "WELCOME TO";
        tutorialRefs.speedChessText.text = "SPEED CHESS";
        tutorialRefs.tapToContinue.text = "Tap To Continue";

        tutorialRefs.WelcomeTextObject.localPosition = new Vector3(0, 600, 0);
        tutorialRefs.trainerJoe.localPosition = new Vector3(-600, 0f, 0f);
        tutorialRefs.expectingYouObject.localScale = Vector3.zero;
        tutorialRefs.tapToContinue.transform.localPosition = new Vector3(0, -600, 0);
        tutorialRefs.Welcome.SetActive(true);

        DOTween.Sequence()
                  .AppendInterval(0.6f)
                  .AppendCallback(PlaySwashSound)
                  .Append(tutorialRefs.WelcomeTextObject.DOLocalMoveY(0, 0.3f))
                  .Join(tutorialRefs.trainerJoe.DOLocalMoveX(10, 0.4f).SetEase(Ease.OutBack))
                .Append(tutorialRefs.expectingYouObject.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack))
                .Append(tutorialRefs.tapToContinue.transform.DOLocalMoveY(-450, 0.3f)).Play();
    }

    /// <summary>
    /// Turns off the welcome collider before animating so another tap cannot start a second exit.
    /// All four parts leave together, the longest taking 0.3 s, and DeactivateWelcomeObject runs
    /// when they finish.
    /// </summary>
    public void DisableWelcomeObject() {
        tutorialRefs.welcomeCollider.SetActive(false);
        DOTween.Sequence()
          .AppendCallback(PlaySwashSound)
          .Append(tutorialRefs.WelcomeTextObject.DOLocalMoveY(600, 0.2f))
          .Join(tutorialRefs.trainerJoe.DOLocalMoveX(-600, 0.2f))
          .Join(tutorialRefs.expectingYouObject.DOScale(Vector3.zero, 0.2f))
          .Join(tutorialRefs.tapToContinue.transform.DOLocalMoveY(-600, 0.3f))
          .AppendCallback(DeactivateWelcomeObject)
          .Play();
    }

    /// <summary>
    /// Runs as the last step of the welcome exit sequence, so cTutorial is told only after
    /// everything is off-screen.
    /// </summary>
    public void DeactivateWelcomeObject() {
        tutorialRefs.Welcome.SetActive(false);
        tutorialInstance.WelcomeDisableAnimmationCompleted();
    }


    /// <summary>
    /// The glow starts on whichever mode cMasterPrefs already holds, and the panel pops from scale
    /// zero in 0.3 s.
    /// </summary>
    public void ActivateChooseLayout() {
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonPressSfx);
        ShowGeneralText(howWouldYouLike);
        ToggleViewModeButtonGlow(Singleton<cMasterPrefs>.Instance.GameMode3D);

        tutorialRefs.viewMode.SetActive(true);
        tutorialRefs.viewMode.transform.localScale = Vector3.zero;

        DOTween.Sequence()
          .Append(DOTween.Sequence()
          .Append(tutorialRefs.viewMode.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack)))
          .Play();
    }

    /// <summary>
    /// Shrinks the panel in 0.2 s, holds 0.5 s, then notifies cTutorial, so the next step begins
    /// about 0.7 s after the call. The panel stays active at scale zero.
    /// </summary>
    public void DisableChooseLayout() {
        HideGeneralText();
        DOTween.Sequence()
          .Append(DOTween.Sequence()
          .Append(
          tutorialRefs.viewMode.transform.DOScale(Vector3.zero, 0.2f).SetEase(Ease.InBack)))
          .AppendInterval(0.5f)
          .AppendCallback(tutorialInstance.ChooseLayoutDisableAnimationCompleted)
          .Play();

    }

    /// <summary>
    /// Hides the whole ChooseLayout root and reports through the generic AnimationCompleted
    /// callback.
    /// </summary>
    private void DeactivateChooseLayout() {
        tutorialRefs.ChooseLayout.SetActive(false);
        tutorialInstance.AnimationCompleted();
    }

    /// <summary>
    /// Uses the texts built by Localize, so the move time shown is the one read in Open. The panel
    /// slides in from x -600 in 0.2 s; after a 0.5 s pause the countdown digit pops in.
    /// </summary>
    public void ActivateThreeSecondsToMoveObject() {
        tutorialRefs.threeSecondsToMoveText.text = threeSecondsToMove;
        tutorialRefs.clockStartsText.text = clockStart;
        tutorialRefs.threeSecondsToMove.localPosition = new Vector3(-600, 0, 0);
        tutorialRefs.moveTimeText.transform.localScale = Vector3.zero;
        tutorialRefs.threeSecondsPopup.transform.localScale = Vector3.zero;
        tutorialRefs.threeSecondsPopup.gameObject.SetActive(true);
        tutorialRefs.ThreeSecondsToMove.SetActive(true);

        DOTween.Sequence()
          .Append(DOTween.Sequence()
          .Append(tutorialRefs.threeSecondsToMove.DOLocalMoveX(0, 0.2f))
          .AppendInterval(0.5f)
          .Append(tutorialRefs.moveTimeText.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack)))
          .Play();

        ShowGeneralText(threeSecondsToMove);
    }

    public void PlayPopupSound() {
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonPressSfx);
    }

    public void PlaySwashSound()  {
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.SwashSfx);
    }
    /// <summary>
    /// Slides the text out while moving the timer to its fixed in-game position over 0.4 s. Because
    /// StartPlayerTimer is appended after both, the countdown begins only once the timer has
    /// arrived.
    /// </summary>
    public void DisableActivateThreeSecondsToMoveObject()
    {

        if (!alreadyDisabled)
        {
            alreadyDisabled = true;
            DOTween.Sequence().Append(
               DOTween.Sequence()
               .Append(tutorialRefs.threeSecondsTextTranstorm.DOLocalMoveX(-600, 0.2f))
               .Join(tutorialRefs.timerTransform.DOLocalMove(new Vector3(-163.12f, -381.24f, 0), 0.4f))).AppendCallback(StartPlayerTimer).Play();
        }
    }
    /// <summary>
    /// Hides the panel and stops the countdown loop. The remaining times are kept, not reset.
    /// </summary>
    public void DeactivateActivateThreeSecondsToMoveObject() {
        tutorialRefs.ThreeSecondsToMove.SetActive(false);
        StopPlayerTimer();
    }

    /// <summary>
    /// With a base move time of 3 it waits 4 s: PlayerTimerCoroutine waits 1 s before its first
    /// step and then drains the 3 s allowance, so the popup comes when the game clock begins. It is
    /// started without a stored handle, so StopPlayerTimer does not cancel it; only playerDidMove
    /// suppresses it.
    /// </summary>
    public IEnumerator ActivateClockStartsPopup() {

        yield return new WaitForSeconds(maxPlayerMoveTime + 1);
        if (!playerDidMove) {
            tutorialRefs.clockStartsPopup.transform.localScale = Vector3.zero;
            tutorialRefs.clockStartsPopup.gameObject.SetActive(true);

            // The popup grows to a negative y scale, so it shows flipped vertically. Alongside it
            // the game-time label pulses to 1.1 and back (two yoyo loops of 0.2 s), the popup
            // holds 3 s, then it shrinks in 0.3 s.
            DOTween.Sequence()
              .Append(
              DOTween.Sequence()
              .Append(
              DOTween.Sequence()
              .AppendCallback(PlayPopupSound)
              .Append(tutorialRefs.clockStartsPopup.transform.DOScale(new Vector3(1, -1, 1), 0.5f).SetEase(Ease.OutBack))
              .Join(
              tutorialRefs.playerGameTime.transform.DOScale(new Vector3(1.1f, 1.1f, 1), 0.2f).SetLoops(2, LoopType.Yoyo)
              ).AppendInterval(3))
              .Append(tutorialRefs.clockStartsPopup.transform.DOScale(Vector3.zero, 0.3f))).Play();
        }
    }

    public void PlayerDidMove() {
        playerDidMove = true;
    }

    /// <summary>
    /// The panel slides in over 0.2 s, and the exit is scheduled at once.
    /// DisableTutorialCompletedObject's 3 s wait counts from this call, so the panel leaves at 3.0
    /// s and cTutorial hears of it at about 3.2 s.
    /// </summary>
    public void ActivateTutorialCompletedObject() {
        ActivateDarkBg();
        tutorialRefs.tutorialCompletedObject.localPosition = new Vector3(-600, 0, 0);
        tutorialRefs.tutorialCompletedText.text = "YOU ARE READY, <color=#00cff1ff> CHOOSE A ROOM TO PLAY </color>";
        tutorialRefs.tutorialCompletedObject.gameObject.SetActive(true);
        DOTween.Sequence()
          .Append(
          DOTween.Sequence()
          .Append(tutorialRefs.tutorialCompletedObject.DOLocalMoveX(0, 0.2f))
          )
          .Play();
        DisableTutorialCompletedObject();
    }

    private void DisableTutorialCompletedObject() {
        DOTween.Sequence()
          .AppendInterval(3)
          .Append(tutorialRefs.tutorialCompletedObject.DOLocalMoveX(-600, 0.2f))
          .AppendCallback(DeactivateTutorialCompletedObject)
          .Play();
    }

    /// <summary>
    /// Only reports completion; the panel is left off-screen at x -600 and still active.
    /// </summary>
    private void DeactivateTutorialCompletedObject() {
        tutorialInstance.TutorialCompleted();
    }



    /// <summary>
    /// Repeated calls replay the pop-in, but the handle check keeps the wiggle loop from being
    /// started twice.
    /// </summary>
    public void EnableUndoButton() {
        tutorialInstance.gameHudRefs.undoBtn.transform.localScale = Vector3.zero;
        tutorialInstance.gameHudRefs.undoBtn.gameObject.SetActive(true);

        DOTween.Sequence()
          .Append(
          DOTween.Sequence().Append(tutorialInstance.gameHudRefs.undoBtn.transform.DOScale(Vector3.one, 0.2f)
          .SetEase(Ease.OutBack))
          )
          .Play();

        if (undoButtonAnimationCoroutine == null) {
            isUndoAnimationRunning = true;
            undoButtonAnimationCoroutine = tutorialInstance.StartCoroutine(UndoButtonAnimationCoroutine());
        }
    }

    /// <summary>
    /// Each of the 7 rounds tilts to +10 degrees, swings to -10 and returns to 0 in 0.2 s, so one
    /// burst lasts 1.4 s. A new burst is built after each 1.2 s wait, and undoRotation keeps only
    /// the newest one.
    /// </summary>
    private IEnumerator UndoButtonAnimationCoroutine() {
        while (true) {
            yield return new WaitForSeconds(1.2f);
            undoRotation = DOTween.Sequence();

            for (int i = 0; i < 7; i++) {
                undoRotation.Append(tutorialInstance.gameHudRefs.undoBtn.transform.DORotate(Vector3.forward * 10, 0.05f).SetEase(Ease.Linear))
                    .Append(tutorialInstance.gameHudRefs.undoBtn.transform.DORotate(Vector3.back * 10, 0.1f).SetEase(Ease.Linear))
                    .Append(tutorialInstance.gameHudRefs.undoBtn.transform.DORotate(Vector3.forward * 0, 0.05f).SetEase(Ease.Linear));
            }
            undoRotation.Play();
        }
    }
    private Sequence undoRotation;
    /// <summary>
    /// The coroutine is stopped before the kill so no new burst can be created afterwards. The
    /// rotation is then zeroed because a killed tween leaves the button at whatever tilt it had
    /// reached.
    /// </summary>
    public void StopUndoAnimation() {
        if (undoButtonAnimationCoroutine != null) {
            tutorialInstance.StopCoroutine(undoButtonAnimationCoroutine);
            undoButtonAnimationCoroutine = null;
        }
        isUndoAnimationRunning = false;

        if (undoRotation != null) {
            undoRotation.Kill();
        }
        tutorialInstance.gameHudRefs.undoBtn.transform.localRotation = Quaternion.Euler(0, 0, 0);
    }

    /// <summary>
    /// Only shrinks the button to zero; it stays active and keeps wiggling until StopUndoAnimation
    /// is called.
    /// </summary>
    public void DisableUndoButton() {
        DOTween.Sequence()
          .Append(
          DOTween.Sequence().Append(tutorialInstance.gameHudRefs.undoBtn.transform.DOScale(Vector3.zero, 0.2f)
          .SetEase(Ease.InBack))
          ).Play();
    }

    /// <summary>
    /// Passing doShake as false shows the button without the wiggle loop. A later call with the
    /// default can still start the wiggle, since the loop check is separate from the pop-in guard.
    /// </summary>
    public void EnableHintsButton(bool doShake = true) {
        if (!isHintsEnabled) {
            isHintsEnabled = true;
            tutorialInstance.gameHudRefs.hintBtn.transform.localScale = Vector3.zero;
            tutorialInstance.gameHudRefs.hintBtn.gameObject.SetActive(true);
            DOTween.Sequence()
              .Append(
              DOTween.Sequence().Append(tutorialInstance.gameHudRefs.hintBtn.transform.DOScale(Vector3.one, 0.2f)
              .SetEase(Ease.OutBack))
              )
              .Play();
        }

        if (hintButtonAnimationCoroutine == null && doShake) {

            hintButtonAnimationCoroutine = tutorialInstance.StartCoroutine(HintButtonAnimationCoroutine());
        }
    }

    /// <summary>
    /// Same 1.4 s burst of seven wiggles as the undo button, repeated after each 1.2 s wait;
    /// hintsAnimation holds only the newest burst.
    /// </summary>
    private IEnumerator HintButtonAnimationCoroutine() {
        while (true) {
            yield return new WaitForSeconds(1.2f);
            hintsAnimation = DOTween.Sequence();

            for (int i = 0; i < 7; i++) {
                hintsAnimation.Append(tutorialInstance.gameHudRefs.hintBtn.transform.DORotate(Vector3.forward * 10, 0.05f).SetEase(Ease.Linear))
                    .Append(tutorialInstance.gameHudRefs.hintBtn.transform.DORotate(Vector3.back * 10, 0.1f).SetEase(Ease.Linear))
                    .Append(tutorialInstance.gameHudRefs.hintBtn.transform.DORotate(Vector3.forward * 0, 0.05f).SetEase(Ease.Linear));
            }
            hintsAnimation.Play();
        }
    }

    /// <summary>
    /// Besides stopping the wiggle and zeroing the tilt, this also stops and hides the pulsing
    /// circle on the hint button.
    /// </summary>
    public void StopHintsAnimation() {
        if (hintButtonAnimationCoroutine != null) {
            tutorialInstance.StopCoroutine(hintButtonAnimationCoroutine);
            hintButtonAnimationCoroutine = null;
        }

        if (hintsAnimation != null) {
            hintsAnimation.Kill();
        }

        tutorialInstance.gameHudRefs.hintBtn.transform.localRotation = Quaternion.Euler(0, 0, 0);
        DisableAnimatedCircleOnHint();
    }

    public void EnableAnimatedCicleOnUndo() {
        if (!isUndoEnabled) {
            isUndoEnabled = true;
            tutorialInstance.gameHudRefs.animatedCircle.gameObject.SetActive(true);
            if (animationCircleCoroutine == null) {
                animationCircleCoroutine = tutorialInstance.StartCoroutine(AnimatedCircleCoroutine());
            }
        }
    }

    /// <summary>
    /// One pulse grows the circle to full scale in 1 s and fades it out in 0.5 s, which matches the
    /// 1.5 s wait. After the wait the scale returns to 0.5 and alpha to 1, so each later pulse
    /// starts half-size and opaque; the first starts from whatever scale the circle already had.
    /// </summary>
    private IEnumerator AnimatedCircleCoroutine() {
        while (true) {
            undoCircleSequence = DOTween.Sequence();
            DOTween.Sequence()
                .Append(tutorialInstance.gameHudRefs.animatedCircle.DOScale(Vector3.one, 1f))
                        .Append(tutorialInstance.gameHudRefs.animatedCicleImage.DOFade(0, 0.5f)).Play();
            undoCircleSequence.Play();
            yield return new WaitForSeconds(1.5f);

            tutorialInstance.gameHudRefs.animatedCircle.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            tutorialInstance.gameHudRefs.animatedCicleImage.color = new Color(1, 1, 1, 1);
        }
    }

    /// <summary>
    /// Clears the flag and stops the loop, but leaves the circle object active and lets an
    /// in-flight pulse finish.
    /// </summary>
    public void DisableAnimatedCircle() {
        isUndoEnabled = false;
        if (animationCircleCoroutine != null) {
            tutorialInstance.StopCoroutine(animationCircleCoroutine);
            animationCircleCoroutine = null;
        }
    }

    public void EnableAnimatedCicleOnHint() {
        if (!isHintsCircleEnabled) {
            isHintsCircleEnabled = true;
            tutorialInstance.gameHudRefs.animatedCircleOnHint.gameObject.SetActive(true);
            if (animationCircleOnHintCoroutine == null) {
                animationCircleOnHintCoroutine = tutorialInstance.StartCoroutine(AnimatedCircleOnHintCoroutine());
            }
        }
    }

    /// <summary>
    /// Same 1.5 s grow-and-fade pulse as the undo circle, applied to the circle on the hint button.
    /// </summary>
    private IEnumerator AnimatedCircleOnHintCoroutine() {
        while (true) {
            hintsCircleSequence = DOTween.Sequence();
            DOTween.Sequence()
                .Append(tutorialInstance.gameHudRefs.animatedCircleOnHint.DOScale(Vector3.one, 1f))
                        .Append(tutorialInstance.gameHudRefs.animatedCicleImageOnHint.DOFade(0, 0.5f)).Play();
            hintsCircleSequence.Play();
            yield return new WaitForSeconds(1.5f);

            tutorialInstance.gameHudRefs.animatedCircleOnHint.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            tutorialInstance.gameHudRefs.animatedCicleImageOnHint.color = new Color(1, 1, 1, 1);
        }
    }

    /// <summary>
    /// Unlike DisableAnimatedCircle, this also deactivates the circle object.
    /// </summary>
    public void DisableAnimatedCircleOnHint() {
        isHintsCircleEnabled = false;

        tutorialInstance.gameHudRefs.animatedCircleOnHint.gameObject.SetActive(false);

        if (animationCircleOnHintCoroutine != null) {
            tutorialInstance.StopCoroutine(animationCircleOnHintCoroutine);
            animationCircleOnHintCoroutine = null;
        }
    }

    /// <summary>
    /// The bubble grows to a negative x scale, so it shows mirrored horizontally. With a delay of
    /// 0.5 it stays invisible for 0.5 s and is full size at 0.9 s. The text is set immediately,
    /// before the pop.
    /// </summary>
    public void ShowGeneralText(string text, float delay = 0) {
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.SpeechBubble);
        tutorialRefs.generalTextTransform.gameObject.SetActive(true);
        tutorialRefs.generalTextTransform.localScale = Vector3.zero;
        tutorialRefs.generalText.text = text;

        if (generalTextAnimation != null) {
            generalTextAnimation.Kill();
        }

        generalTextAnimation = DOTween.Sequence();
        generalTextAnimation
          .AppendInterval(delay).Append(tutorialRefs.generalTextTransform.DOScale(new Vector3(-1, 1, 1), 0.4f).SetEase(Ease.OutBack))
          .Play();
    }

    /// <summary>
    /// Replays the pop without changing the text or playing the sound. It does not activate the
    /// bubble, so it only shows if the bubble is already active.
    /// </summary>
    public void AnimateGeneralText() {
        if (generalTextAnimation != null) {
            generalTextAnimation.Kill();
        }

        tutorialRefs.generalTextTransform.localScale = Vector3.zero;

        generalTextAnimation = DOTween.Sequence();
        generalTextAnimation
          .Append(tutorialRefs.generalTextTransform.DOScale(new Vector3(-1, 1, 1), 0.4f).SetEase(Ease.OutBack))
          .Play();
    }

    /// <summary>
    /// Deactivates the bubble immediately without killing its tween; the next ShowGeneralText
    /// resets the scale anyway.
    /// </summary>
    public void HideGeneralText() {
        tutorialRefs.generalTextTransform.gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs at the end of the three-seconds exit sequence. isTimerStart must be true before the
    /// coroutine starts because its loop tests it.
    /// </summary>
    public void StartPlayerTimer() {

        tutorialRefs.darkBg.gameObject.SetActive(false);
        tutorialRefs.threeSecondsCollider.SetActive(false);
        isTimerStart = true;
        DOTween.Sequence()
          .Append(
          DOTween.Sequence()
          .Append(tutorialRefs.threeSecondsPopup.transform.DOScale(Vector3.zero, 0.3f)))
          .Play();

        ShowGeneralText(canYouCheckmate);

        playerTimerCoroutine = tutorialInstance.StartCoroutine(PlayerTimerCoroutine());
        // The clock-starts popup comes when the move allowance has drained, unless a move came first.
        tutorialInstance.StartCoroutine(ActivateClockStartsPopup());
    }

    /// <summary>
    /// After one silent second and a tick, every 0.05 s step subtracts a fixed 0.05 whatever time
    /// really passed. The move allowance drains first and the digit shows its truncated value (2.95
    /// shows 2). When it reaches zero the digit shrinks away and later steps drain the game clock.
    /// The loop stops once the truncated game time is 0, so at 0.99 s.
    /// </summary>
    private IEnumerator PlayerTimerCoroutine() {

        yield return new WaitForSeconds(1);
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.TickSfx);

        while (isTimerStart) {
            yield return new WaitForSeconds(0.05f);
            if (playerMoveTime > 0) {
                playerMoveTime -= 0.05f;
                tutorialRefs.PlayerTurnTimeLeft.fillAmount = playerMoveTime / maxPlayerMoveTime;
                tutorialRefs.moveTimeText.text = ((int)playerMoveTime).ToString();
                if (playerMoveTime <= 0f) {
                    DOTween.Sequence()
                      .Append(
                      DOTween.Sequence()
                      .Append(tutorialRefs.moveTimeText.transform.DOScale(Vector3.zero, 0.2f).SetEase(Ease.InBack)))
                      .Play();
                }
            } else {
                playerGameTime -= 0.05f;
                tutorialRefs.playerGameTime.text = Utils.CovertTime((int)playerGameTime, false);
            }
            if ((int)playerGameTime == 0) {
                StopPlayerTimer();
            }
        }
    }

    /// <summary>
    /// Stops the loop but keeps both times, so a later StartPlayerTimer resumes from the same
    /// values.
    /// </summary>
    public void StopPlayerTimer() {
        isTimerStart = false;
        if (playerTimerCoroutine != null) {
            tutorialInstance.StopCoroutine(playerTimerCoroutine);
            playerTimerCoroutine = null;
        }
    }

    /// <summary>
    /// After a 3 s pause the dark background appears and the banner pops in 0.3 s. The blade fades
    /// in over 0.05 s and moves to (-10, 110) over 0.07 s at the same time. It holds 1.2 s and
    /// shrinks in 0.2 s, about 4.7 s in all before the completion callback.
    /// </summary>
    public void CheckmateAnimation() {

        tutorialRefs.checkMate.gameObject.SetActive(true);
        tutorialRefs.checkMate.localScale = Vector3.zero;

        DOTween.Sequence()
          .Append(DOTween.Sequence()
          .AppendInterval(3)
          .AppendCallback(ActivateDarkBg)
          .Append(tutorialRefs.checkMate.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack))
          .Join(tutorialRefs.bladeImage.DOFade(1f, 0.05f))
          .Join(tutorialRefs.blade.DOLocalMove(new Vector3(-10, 110, 0), 0.07f).SetEase(Ease.InQuart))
          .AppendInterval(1.2f)
          .Append(tutorialRefs.checkMate.DOScale(Vector3.zero, 0.2f).SetEase(Ease.OutBack))
          .AppendCallback(CheckmateAnimationCompleted))
         .Play();
    }

    private void ActivateDarkBg() {
        tutorialRefs.darkBg.gameObject.SetActive(true);
    }

    /// <summary>
    /// Clears the dark background that the checkmate sequence turned on, then hands control back to
    /// cTutorial.
    /// </summary>
    private void CheckmateAnimationCompleted() {
        tutorialRefs.darkBg.gameObject.SetActive(false);
        tutorialInstance.CheckmateAnimationCompleted();
    }

    /// <summary>
    /// Picks the 3D or 2D glow from the current GameMode3D preference; glowPosition is a local
    /// position under that glow's parent.
    /// </summary>
    public void ActivatePieceGlow(Vector3 glowPosition) {
        if (Singleton<cMasterPrefs>.Instance.GameMode3D) {
            tutorialRefs.pieceGlow.transform.localPosition = glowPosition;
            tutorialRefs.pieceGlow.transform.localScale = Vector3.zero;
            tutorialRefs.pieceGlow.gameObject.SetActive(true);

            DOTween.Sequence()
              .Append(
              DOTween.Sequence().Append(tutorialRefs.pieceGlow.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack))).Play();
        } else {
            tutorialRefs.pieceGlow2D.transform.localPosition = glowPosition;
            tutorialRefs.pieceGlow2D.transform.localScale = Vector3.zero;
            tutorialRefs.pieceGlow2D.gameObject.SetActive(true);
            DOTween.Sequence()
              .Append(
              DOTween.Sequence().Append(tutorialRefs.pieceGlow2D.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack))).Play();

        }
    }

    /// <summary>
    /// Asks the board to place the glow texture on square "e7", then scales the returned object to
    /// 1.87 and lifts it 0.11 local units.
    /// </summary>
    public void AddPieceGlowInSprite() {
        GameObject circle = Singleton<cGame>.Instance.chessBoard.SetSpriteOnPiece(tutorialRefs.pieceGlowTexture, "e7");
        circle.transform.localScale = new Vector3(1.87f, 1.87f, 1f);
        circle.transform.localPosition = new Vector3(0, 0.11f, 0);
    }

    /// <summary>
    /// Hides both glows, since the caller may not know which mode created one.
    /// </summary>
    public void DeactivatePieceGlow() {
        tutorialRefs.pieceGlow.gameObject.SetActive(false);
        tutorialRefs.pieceGlow2D.gameObject.SetActive(false);
    }

    /// <summary>
    /// The pop-in takes 0.2 s and the wiggle loop waits 0.3 s, so rocking starts only after the
    /// hand is full size. handSequence gets an empty sequence first so DeactivateHand always has
    /// something to kill.
    /// </summary>
    public void ActivateHand(Vector3 handPosition) {
        tutorialRefs.hand.gameObject.SetActive(true);
        tutorialRefs.hand.localPosition = handPosition;
        tutorialRefs.hand.transform.localScale = Vector3.zero;
        // Kills any running hand sequence and its loop before a new pointer appears at the new
        // position.
        if (handSequence != null) {
            handSequence.Kill();
        }
        if (handAnimationCoroutine != null) {
            tutorialInstance.StopCoroutine(handAnimationCoroutine);
        }

        handSequence = DOTween.Sequence();
        DOTween.Sequence()
          .Append(
          DOTween.Sequence().Append(tutorialRefs.hand.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack))
          ).Play();

        handAnimationCoroutine = tutorialInstance.StartCoroutine(HandAnimationCoroutine());
    }
    private Coroutine handAnimationCoroutine;

    private Sequence handSequence;

    /// <summary>
    /// One cycle rotates to 0 degrees in 1 s, holds 0.6 s and rotates back to -45 in 1 s. That is
    /// 2.6 s, matching the wait, so cycles run back to back without overlap.
    /// </summary>
    public IEnumerator HandAnimationCoroutine() {
        yield return new WaitForSeconds(0.3f);
        while (true) {
            handSequence = DOTween.Sequence();
            handSequence.Append(tutorialRefs.hand.DORotate(new Vector3(0, 0, 0), 1).SetEase(Ease.OutBack))
                .AppendInterval(0.6f)
                .Append(tutorialRefs.hand.DORotate(new Vector3(0, 0, -45), 1).SetEase(Ease.OutBack)
                ).Play();
            yield return new WaitForSeconds(2.6f);
        }

    }

    /// <summary>
    /// Exactly one of the two glows is left on.
    /// </summary>
    public void ToggleViewModeButtonGlow(bool isGameMode3D) {
        if (isGameMode3D) {
            tutorialRefs.mode3DBtnGlow.SetActive(true);
            tutorialRefs.mode2DBtnGlow.SetActive(false);
        } else {
            tutorialRefs.mode3DBtnGlow.SetActive(false);
            tutorialRefs.mode2DBtnGlow.SetActive(true);
        }
    }

    /// <summary>
    /// The rotation is reset to -45, the pose each cycle ends on, so the next ActivateHand starts
    /// from a consistent angle. It also hides both piece glows.
    /// </summary>
    public void DeactivateHand() {
        tutorialRefs.hand.gameObject.SetActive(false);
        if (handSequence != null) {
            handSequence.Kill();
        }
        tutorialRefs.hand.localRotation = Quaternion.Euler(0, 0, -45);
        if (handAnimationCoroutine != null) {
            tutorialInstance.StopCoroutine(handAnimationCoroutine);
        }

        DeactivatePieceGlow();
    }

    /// <summary>
    /// Hides only the three-seconds panel and the speech bubble; other panels and loops are left as
    /// they are.
    /// </summary>
    public void DisableEverythingExceptTutorialObject() {
        tutorialRefs.ThreeSecondsToMove.SetActive(false);
        tutorialRefs.generalTextTransform.gameObject.SetActive(false);
    }

    /// <summary>
    /// Destroys the overlay made in Open. Coroutines started on tutorialInstance are not stopped
    /// here, so the Stop methods must be called first.
    /// </summary>
    public void Close() {
        Destroy(tutorial);
    }
}
