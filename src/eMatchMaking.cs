/*
 * Button handlers on the matchmaking screen. Each one passes the click to cMatchMaking, and the
 * close button also plays the back sound.
 */
using UnityEngine;

public class eMatchMaking : MonoBehaviour
{
	public void CloseButtonClicked()
	{
		Singleton<cGameAudio>.Instance.PlaySFX (kAudio.SFX.BackButtonSfx);
		Singleton<cMatchMaking>.Instance.CloseMatchMaking ();
	}

	public void ChatButtonClicked()
	{
		Singleton<cMatchMaking>.Instance.OpenChatDialog ();
	}

	public void CloseChatDialog()
	{
		Singleton<cMatchMaking>.Instance.CloseChatDialog ();

	}
}
