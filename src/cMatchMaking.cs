/*
 * Drives the matchmaking screen. Open registers for the opponent-picture download event, sets the
 * game state, creates a fresh view and starts a coroutine. The coroutine waits until MatchFound
 * and AnimationCompleted have both been called and at least minTime seconds have passed, then
 * plays the exit animations. ExitAnimationCompleted moves to the pre-game HUD, and Close clears
 * the flags and the listener for the next round. LoadProfilePictures must run before any picture
 * getter, since they all index the loaded array.
 */
using System.Collections;
using UnityEngine;

public class cMatchMaking : Singleton<cMatchMaking>
{
    /// <summary>
    /// Open and ShowResult each replace this with a new view; every other method acts on whichever
    /// view was created last.
    /// </summary>
    cMatchMakingView matchMakingView;

    /// <summary>
    /// The wait loop needs both flags set, and Close resets them so the next Open starts unmatched.
    /// </summary>
    bool isMatchFound = false;
    bool isAnimationCompleted = false;
    /// <summary>
    /// Both values count whole seconds, because the wait loop pauses one second per pass.
    /// </summary>
    int minTime = 3;
    int waitAfterMatchFound = 1;

    public Texture[] profilePictures;
    /// <summary>
    /// This is 0 for the silhouette, or the stored rotating index otherwise.
    /// GetCurrentOpponentProfilePicture reads it.
    /// </summary>
    int profilePictureIndex = 0;
    /// <summary>
    /// ShowResult sets this and Close clears it; while it is set the close button stays hidden and
    /// closing stops the delayed sound.
    /// </summary>
    bool isShowingResult = false;

    string kProfileicturesPath = "ProfilePictures";

    public void Open()
    {
        // Close removes this listener, so pairing each Open with one Close keeps a single
        // registration.
        Singleton<cFacebook>.Instance.opponentProfilePictureDownloaded.AddListener(OpponentProfilePictureDownloaded);
        Singleton<cGame>.Instance.gameState = GameState.MatchMaking;
        matchMakingView = new cMatchMakingView();
        matchMakingView.Open();
        StartCoroutine(MatchMakingCoroutine());
    }

    public void LoadProfilePictures()
    {
        // The array follows the load order of the folder, and the getters treat index 0 and the
        // last index as special pictures.
        profilePictures = Resources.LoadAll<Texture>(kProfileicturesPath);

        // A stored 0 means no start index has been picked yet. The integer Random.Range excludes
        // its upper bound, so 10 pictures give a start between 1 and 9.
        if (Singleton<cMasterPrefs>.Instance.OpponentRandomProfilePicIndex == 0)
        {
            Singleton<cMasterPrefs>.Instance.OpponentRandomProfilePicIndex = Random.Range(1, profilePictures.Length);
        }
    }

    public void ShowResult()
    {
        // This reuses the matchmaking screen without the wait coroutine or the download listener.
        isShowingResult = true;
        Singleton<cGame>.Instance.gameState = GameState.MatchMaking;
        matchMakingView = new cMatchMakingView();
        matchMakingView.ShowResult();
    }

    IEnumerator MatchMakingCoroutine()
    {
        int time = 0;

        // Time counts completed one-second passes. If the match and animation finish by 1.5 s, the
        // loop still runs three passes, about 3 s, before it exits.
        while (!isMatchFound || time < minTime || !isAnimationCompleted)
        {
            time++;
            yield return new WaitForSeconds(1);
        }

        yield return new WaitForSeconds(waitAfterMatchFound);
        matchMakingView.PlayExitAnimations();
    }

    public Texture GetNextOpponentProfilePictureAndSetName(bool isSilhouette)
    {
        // A silhouette opponent gets picture 0 and a random guest name, and the stored index does
        // not move.
        if (!isSilhouette)
        {
            // The stored index moves forward one per opponent and wraps to 1 at the last picture,
            // which skips the silhouette and Trainer Joe. With 10 pictures, index 9 wraps to 1.
            Singleton<cMasterPrefs>.Instance.OpponentRandomProfilePicIndex++;
            profilePictureIndex = Singleton<cMasterPrefs>.Instance.OpponentRandomProfilePicIndex;

            if (profilePictureIndex >= profilePictures.Length - 1)
            {
                Singleton<cMasterPrefs>.Instance.OpponentRandomProfilePicIndex = 1;
                profilePictureIndex = Singleton<cMasterPrefs>.Instance.OpponentRandomProfilePicIndex;
            }

            // Names share the picture index, so OpponentsNameList needs an entry for every index
            // up to Length minus 2.
            Singleton<cPlayer>.Instance.opponent.Name = Singleton<cEconomyReader>.Instance.OpponentsNameList[profilePictureIndex];
        }
        else
        {
            profilePictureIndex = 0;
            Singleton<cPlayer>.Instance.opponent.Name = Utils.GetRandomGuestName();
        }

        return profilePictures[profilePictureIndex];
    }

    public Texture GetSilhouettePicture()
    {
        return profilePictures[0];
    }

    public Texture GetTrainerJoePicture()
    {
        return profilePictures[profilePictures.Length-1];
    }

    public Texture GetCurrentOpponentProfilePicture()
    {
        return profilePictures[profilePictureIndex];
    }

    public void AnimationCompleted()
    {
        isAnimationCompleted = true;
    }

    public void MatchFound()
    {
        isMatchFound = true;
        matchMakingView.MatchFound();
        // Half the bet prize is deducted, and the int cast truncates it, so a prize of 25 deducts
        // 12.
        Singleton<cMainHud>.Instance.DeductCoinsAnimation((int)(Singleton<cPlayer>.Instance.GetBetPrize() * 0.5f), 1f, 0);
    }

    public void OpponentProfilePictureDownloaded()
    {
        matchMakingView.LoadOpponentProfilePictureAndName();
    }

    public void CloseMatchMaking()
    {
        // In tutorial mode the screen closes before leaving the game, and the tutorial-complete
        // panel then completes the tutorial.
        if (Singleton<cTutorial>.Instance.isTutorialMode)
        {
            Close();
            Singleton<cGame>.Instance.LeaveGame();
            Singleton<cTutorial>.Instance.tutorialView.ActivateTutorialCompletedObject();
        }
        else
        {
            // Only a result screen can have a delayed sound pending, so it is stopped only in that
            // case.
            if (isShowingResult)
            {
                Singleton<cGameAudio>.Instance.StopPlaySoundAfterTimeCoroutine();
            }
            Singleton<cGame>.Instance.LeaveGame();
            Singleton<cViewStack>.Instance.OpenPreviousScreen();
            Close();
        }
    }

    public void OpenChatDialog()
    {
        matchMakingView.OpenChatDialog();
    }

    public void CloseChatDialog()
    {
        matchMakingView.CloseChatDialog();
    }

    public void ShowPlayerChatMessage(string chatMessage)
    {
        // The input dialog closes first. The message then shows locally before it is sent to the
        // game.
        CloseChatDialog();
        matchMakingView.ShowPlayerChatMessage(chatMessage);
        Singleton<cGame>.Instance.SendPlayerChatMessage(chatMessage);
    }

    public void ShowOpponentChatMessage(string chatMessage)
    {
        // With IgnoreChat set, opponent messages are dropped without being displayed.
        if (!Singleton<cMasterPrefs>.Instance.IgnoreChat)
        {
            matchMakingView.ShowOpponentChatMessage(chatMessage, false);
        }
    }

    public void ActivateCloseBtn()
    {
        // A result screen never shows the close button.
        if (!isShowingResult)
        {
            matchMakingView.ActivateCloseBtn();
        }
    }

    public void DisableCloseBtn()
    {
        matchMakingView.DisableCloseBtn();
    }

    public void ExitAnimationCompleted()
    {
        // Switches from matchmaking to the pre-game HUD, pushing the PreGamePlay state before
        // removing the last stack state, then closes this screen.
        Singleton<cMainHud>.Instance.DeavtiveMainHud();
        Singleton<cGame>.Instance.SetGameStateToPreGamePlay();
        Singleton<cHud>.Instance.ShowMainGameHud();
        Singleton<cViewStack>.Instance.PushGameState(GameState.PreGamePlay);
        Singleton<cHud>.Instance.Initialize();
        Singleton<cHud>.Instance.PlayInitialAnimation();
        Singleton<cViewStack>.Instance.RemoveLastState();
        Close();
    }

    public void Close()
    {
        // Close resets every per-round flag and unhooks the download event, so the next Open
        // starts clean.
        isShowingResult = false;
        Singleton<cFacebook>.Instance.opponentProfilePictureDownloaded.RemoveListener(OpponentProfilePictureDownloaded);
        matchMakingView.Close();
        isMatchFound = false;
        isAnimationCompleted = false;
    }
}
