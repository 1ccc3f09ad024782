using UnityEngine;

/// <summary>
/// Button and drag handlers for the chat-pack market, forwarded to the controller.
/// </summary>
public class eChat : MonoBehaviour
{
	public void StartDrag()
	{
		Singleton<cChat>.Instance.StartDrag();
	}

	public void EndDrag()
	{
		Singleton<cChat>.Instance.EndDrag();
	}

	public void BuyClicked()
	{
		Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonPressSfx);
		Singleton<cChat>.Instance.BuyChatPack();
	}

	public void LeftArrowClicked()
	{
		Singleton<cChat>.Instance.LeftArrowClicked();
	}

	public void RightArrowClicked()
	{
		Singleton<cChat>.Instance.RightArrowClicked();
	}

	public void CloseClicked()
	{
		Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.BackButtonSfx);
		Singleton<cChat>.Instance.Close();
	}
}
