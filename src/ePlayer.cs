/*
 * The profile close button plays a press sound, then closes the profile through cPlayer.
 */
using UnityEngine;

public class ePlayer : MonoBehaviour
{
	public void CloseButtonClicked ()
	{
		Singleton<cGameAudio>.Instance.PlaySFX (kAudio.SFX.ButtonPressSfx);
		Singleton<cPlayer>.Instance.Close ();
	}
}
