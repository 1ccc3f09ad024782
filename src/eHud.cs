/*
 * Button handlers for the in-game HUD that forward to cHud or cSettings. Each plays the button
 * sound first except the hint and hide-chat handlers, which play none here.
 */
using UnityEngine;

public class eHud : MonoBehaviour 
{
	public void LeaveGameClicked()
    {
        cGameAudio.Instance.PlaySFX(kAudio.SFX.ButtonPressSfx);
        cHud.Instance.ResignGame();
    }

    public void SettingsClicked()
    {
        cGameAudio.Instance.PlaySFX(kAudio.SFX.ButtonPressSfx);
        cSettings.Instance.Open(true);
    }

    public void ShowHintClicked()
    {
        cHud.Instance.Hint();
    }

    public void UndoMoveClicked()
    {
        cGameAudio.Instance.PlaySFX(kAudio.SFX.ButtonPressSfx);
        cHud.Instance.UndoMove();
    }

    public void ChatClicked()
    {
        cGameAudio.Instance.PlaySFX(kAudio.SFX.ButtonPressSfx);
        cHud.Instance.ShowChatMessages();
    }

    public void HideChat()
    {
        cHud.Instance.HideChatMessages();
    }
}
