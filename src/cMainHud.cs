/*
 * Game-wide entry point for the top HUD. Open creates a cMainHudView, and every other HUD call
 * forwards to that view, so Open has to run before any of them. The two market handlers switch
 * between the coins and gems markets. They record in previousState the screen the player came
 * from, and they pick how to reach the target market from cGame's current state.
 */
using UnityEngine;

public class cMainHud : Singleton<cMainHud>
{
    cMainHudView mainHudView;
    /// <summary>
    /// The market handlers set this just before they change state; states they don't handle leave
    /// it unchanged.
    /// </summary>
    public GameState previousState;

    public void Open()
    {
        mainHudView = new cMainHudView();
        mainHudView.Open();
    }

    public void PlayInitialAnimation()
    {

    }

    public void ActiveMainHud()
    {
        mainHudView.ActiveMainHud();
    }

    public void DeavtiveMainHud()
    {
        mainHudView.DeavtiveMainHud();
    }

    public void ActiveBackground()
    {
        mainHudView.ActivateBackground();
    }

    public void UpdateUserData()
    {
        mainHudView.LoadData();
    }

    /// <summary>
    /// Same as UpdateUserData: both re-read trophies, coins and gems into the HUD texts.
    /// </summary>
    public void LoadData()
    {
        mainHudView.LoadData();
    }

    /// <summary>
    /// The view's counters assume the player's totals already include the change they animate.
    /// </summary>
    public void AddCoinsAnimation(int coins, float time, float startDelay = 0.0f)
    {
        mainHudView.AddCoinsAnimation(coins, time, startDelay);
    }

    public void AddGemsAnimation(int gems, float time, float startDelay = 0.0f)
    {
        mainHudView.AddGemsAnimation(gems, time, startDelay);
    }

    public void DeductCoinsAnimation(int coins, float time, float startDelay = 0.0f)
    {
        mainHudView.DeductCoinsAnimation(coins, time, startDelay);
    }

    public void DeductGemsAnimation(int gems, float time, float startDelay = 0.0f)
    {
        mainHudView.DeductGemsAnimation(gems, time, startDelay);
    }

    public void UpdateGemsAnimation(int coins)
    {
        
    }

    /// <summary>
    /// From room selection, the sets market or chat, gameState becomes CoinsMarket, and the current
    /// screen opens the coins market once its own animation completes. From the gems market, the
    /// switch goes through that market's coins button instead.
    /// </summary>
    public void CoinsMarketPressed()
    {
        if (cGame.Instance.gameState == GameState.RoomSelection)
        {
            previousState = cGame.Instance.gameState;
            cGame.Instance.gameState = GameState.CoinsMarket;
            cRoomSelection.Instance.OpenMenuOnAnimationComplete(cCoinsMarket.Instance.Open);
        }
        else if (cGame.Instance.gameState == GameState.GemsMarket)
        {
            previousState = cGame.Instance.gameState;
            cGame.Instance.gameState = GameState.CoinsMarket;
            cGemsMarket.Instance.CoinsButtonClicked();
        }
        else if (cGame.Instance.gameState == GameState.SetsMarket)
        {
            previousState = cGame.Instance.gameState;
            cGame.Instance.gameState = GameState.CoinsMarket;
            cMarket.Instance.OpenMenuOnAnimationComplete(cCoinsMarket.Instance.Open);
        }
        else if (cGame.Instance.gameState == GameState.MainMarket)
        {
            previousState = cGame.Instance.gameState;
            // In the main market gameState isn't changed here; the main market opens its coins
            // view itself.
            cMainMarket.Instance.OpenCoinMarket();
        }
        else if(cGame.Instance.gameState == GameState.Chat)
        {
            previousState = cGame.Instance.gameState;
            cGame.Instance.gameState = GameState.CoinsMarket;
            cChat.Instance.OpenMenuOnAnimationComplete(cCoinsMarket.Instance.Open);
        }
    }

    /// <summary>
    /// Mirrors CoinsMarketPressed with the two markets swapped: from the coins market its gems
    /// button is used, and the main market opens its gems view without a state change here.
    /// </summary>
    public void GemsMarketPressed()
    {
        if (cGame.Instance.gameState == GameState.RoomSelection)
        {
            previousState = cGame.Instance.gameState;
            cGame.Instance.gameState = GameState.GemsMarket;
            cRoomSelection.Instance.OpenMenuOnAnimationComplete(cGemsMarket.Instance.Open);
        }
        else if (cGame.Instance.gameState == GameState.CoinsMarket)
        {
            previousState = cGame.Instance.gameState;
            cGame.Instance.gameState = GameState.GemsMarket;
            cCoinsMarket.Instance.GemsButtonClicked();
        }
        else if (cGame.Instance.gameState == GameState.SetsMarket)
        {
            previousState = cGame.Instance.gameState;
            cGame.Instance.gameState = GameState.GemsMarket;
            cMarket.Instance.OpenMenuOnAnimationComplete(cGemsMarket.Instance.Open);
        }
        else if (cGame.Instance.gameState == GameState.MainMarket)
        {
            previousState = cGame.Instance.gameState;
            cMainMarket.Instance.OpenGemsMarket();
        }
        else if(cGame.Instance.gameState == GameState.Chat)
        {
            previousState = cGame.Instance.gameState;
            cGame.Instance.gameState = GameState.GemsMarket;
            cChat.Instance.OpenMenuOnAnimationComplete(cGemsMarket.Instance.Open);
        }
    }

    public void ShowReward(int rewardValue, bool isCoinsReward, string rewardText, float speed = 0.07f, bool moveToHudNotAvatar = true, bool doPlayAnimation = true)
    {
        mainHudView.ShowReward(rewardValue, isCoinsReward, rewardText, speed, moveToHudNotAvatar, doPlayAnimation);
    }

    public void Close()
    {

    }
}
