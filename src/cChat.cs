/*
 * Runs the chat-pack shop screen. Open builds the pack list from economy data and marks free or
 * already bought packs, and the view's selected index picks the pack to buy with gems or coins.
 * Update must be called each frame so the scroll snaps while the screen is open. Closing runs a
 * stored callback, or returns to the previous screen, once ExitAnimationComplete is called.
 */
using UnityEngine;
using System.Collections.Generic;

public class cChat : Singleton<cChat>
{
    private cChatView chatView;
    private bool isOpen;

    public List<mChat> chatDataList;

    public cChat()
    {

    }

    public void Open()
    {
        chatView = new cChatView();
        isOpen = true;
        LoadChatData();
        chatView.Open();
    }

    public void LoadChatData()
    {
        chatDataList = new List<mChat>();
        // The list holds the same objects as the economy list, so setting IsPurchased changes them
        // there too; a pack is owned if it costs 0 or its id is in the saved purchases.
        foreach(mChat chat in Singleton<cEconomyReader>.Instance.ChatPackList)
        {
            if (chat.Price == 0 || Singleton<cMasterPrefs>.Instance.PurchasedChatPacks.Contains(chat.ChatPackID))
            {
                chat.IsPurchased = true;
            }
            chatDataList.Add(chat);
        }
    }

    public void BuyChatPack()
    {
        mChat chat = chatDataList[chatView.selectedChatIndex];
        if(!chat.IsPurchased)
        {
            // PriceType 1 is paid in gems and 0 in coins; any other value, or an owned pack, does
            // nothing. Example: a 50-gem pack with 40 gems in hand skips the purchase and opens
            // the gems market instead.
            if(chat.PriceType == 1)
            {
                if(chat.Price <= Singleton<cPlayer>.Instance.GetGems())
                {
                    Singleton<cPlayer>.Instance.DeductGems(chat.Price);
                    Singleton<cMainHud>.Instance.DeductGemsAnimation(chat.Price, 1f, 0);
                    // The pack id is saved, so the next LoadChatData marks it owned.
                    Singleton<cMasterPrefs>.Instance.AddChatPack(chat.ChatPackID);
                    chat.IsPurchased = true;
                    Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.BuyWithGemsSfx);
                    chatView.ChatPackPurchased();
                }
                else
                {
                    Singleton<cAnalytics>.Instance.LogEvent(kAnalytics.kGemsMarketOpenWithSender, kAnalytics.kDialog);
                    Singleton<cMainHud>.Instance.GemsMarketPressed();
                }
            }
            else if(chat.PriceType == 0)
            {
                if(chat.Price <= Singleton<cPlayer>.Instance.GetCoins())
                {
                    Singleton<cPlayer>.Instance.DeductCoins(chat.Price);
                    Singleton<cMainHud>.Instance.DeductCoinsAnimation(chat.Price, 1f, 0);
                    Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.BuyWithCoinsSfx);
                    Singleton<cMasterPrefs>.Instance.AddChatPack(chat.ChatPackID);
                    chat.IsPurchased = true;
                    chatView.ChatPackPurchased();
                }
                else
                {
                    Singleton<cAnalytics>.Instance.LogEvent(kAnalytics.kCoinsMarketOpenWithSender, kAnalytics.kDialog);
                    Singleton<cMainHud>.Instance.CoinsMarketPressed();
                }
            }
        }
    }

    public void Update()
    {
        if(isOpen)
        {
            chatView.SnapScrollItems();
        }
    }

    public void StartDrag()
    {
        chatView.StartDrag();
    }

    public void EndDrag()
    {
        chatView.EndDrag();
    }

    public void LeftArrowClicked()
    {
        // The arrows keep the selected index between 0 and the last list index.
        if(chatView.selectedChatIndex > 0)
        {
            chatView.MoveToPreviousItem();
        }
    }

    public void RightArrowClicked()
    {
        if(chatView.selectedChatIndex < chatDataList.Count - 1)
        {
            chatView.MoveToNextItem();
        }
    }

    public delegate void CallBackDelegate();
    CallBackDelegate CallBack;
    public void OpenMenuOnAnimationComplete(CallBackDelegate CallBack)
    {
        // Stored for ExitAnimationComplete, which runs it instead of going back a screen.
        this.CallBack = CallBack;
        Close();
    }

    public void ExitAnimationComplete()
    {
        if (CallBack != null)
        {
            CallBack();
        }
        else
        {
            Singleton<cViewStack>.Instance.OpenPreviousScreen();
        }
        // Cleared so a later close without a callback falls back to the previous screen.
        CallBack = null;
    }

    public void Close()
    {
        // Stops Update from snapping the scroll.
        isOpen = false;
        chatView.Close();
    }
}
