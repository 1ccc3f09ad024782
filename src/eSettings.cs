/*
 * Button handlers for the settings dialog. Each handler plays the button-press sound and then
 * calls the matching cSettings singleton method, so the click sound always comes before the state
 * change. Toggling and closing happen through cSettings, while this component only relays UI
 * events to it.
 */
using UnityEngine;

public class eSettings : MonoBehaviour
{

	public void ToggleMusic ()
	{
		Singleton<cGameAudio>.Instance.PlaySFX (kAudio.SFX.ButtonPressSfx);
		Singleton<cSettings>.Instance.ToggleMusic ();
	}

	public void ToggleSfx ()
	{
		Singleton<cGameAudio>.Instance.PlaySFX (kAudio.SFX.ButtonPressSfx);
		Singleton<cSettings>.Instance.ToggleSfx ();
	}

	public void ToggleVibration ()
	{
		Singleton<cGameAudio>.Instance.PlaySFX (kAudio.SFX.ButtonPressSfx);
		Singleton<cSettings>.Instance.ToggleVibration ();
	}

	public void ToggleIgnoreChat ()
	{
		Singleton<cGameAudio>.Instance.PlaySFX (kAudio.SFX.ButtonPressSfx);
		Singleton<cSettings>.Instance.ToggleIgnoreChat ();
	}

	public void ToggleNotification ()
	{
		Singleton<cGameAudio>.Instance.PlaySFX (kAudio.SFX.ButtonPressSfx);
		Singleton<cSettings>.Instance.ToggleNotification ();
	}


	public void Toggle2D3D ()
	{
		Singleton<cGameAudio>.Instance.PlaySFX (kAudio.SFX.ButtonPressSfx);
		Singleton<cSettings>.Instance.Toggle2D3D ();
	}

	public void CloseClicked ()
	{
		Singleton<cGameAudio>.Instance.PlaySFX (kAudio.SFX.ButtonPressSfx);
		// Closing goes through cSettings rather than the view directly, so its own close handling
		// runs.
		Singleton<cSettings>.Instance.Close ();
	}

}
