/*
 * Controller for the settings screen. Open builds a new cSettingsView each time, and each toggle
 * flips one cMasterPrefs flag and then asks the view to redraw that control. Toggles use
 * settingView without a check, so Open must run before any of them. Switching between 2D and 3D
 * also tells cGame to convert and then closes the screen.
 */
using UnityEngine;
using DG.Tweening;

public class cSettings : Singleton<cSettings> {
	
	private cSettingsView settingView;
	private bool isOpen = false;
	private bool isGameMode3D;

	public cSettings()
	{
		
	}
	
	public void Open(bool isOpenFromGamePlay)
	{		
		settingView = new cSettingsView();
		isOpen = true;

		isGameMode3D = Singleton<cMasterPrefs>.Instance.GameMode3D; 

		settingView.Open(isOpenFromGamePlay);
	}
	
	public void ToggleMusic()
	{
		// Music also mutes or unmutes playback at once; the other toggles here only store the
		// preference and redraw.
		Singleton<cMasterPrefs>.Instance.Music =  !Singleton<cMasterPrefs>.Instance.Music;
		if(Singleton<cMasterPrefs>.Instance.Music)
		{
			Singleton<cGameAudio>.Instance.UnMuteMusic();
		}
		else
		{
			Singleton<cGameAudio>.Instance.MuteMusic();
		}
		      	
		settingView.SetMusic();		
	}
	
	public void ToggleSfx()
	{
		Singleton<cMasterPrefs>.Instance.Sfx = !Singleton<cMasterPrefs>.Instance.Sfx;
		settingView.SetSfx();
	}
	
	public void ToggleVibration()
	{
		Singleton<cMasterPrefs>.Instance.Vibration = !Singleton<cMasterPrefs>.Instance.Vibration;		
		settingView.SetVibration();
	}

	public void ToggleIgnoreChat()
	{
		Singleton<cMasterPrefs>.Instance.IgnoreChat = !Singleton<cMasterPrefs>.Instance.IgnoreChat;		
		settingView.SetIgnoreChat();
	}

	public void ToggleNotification()
	{
		Singleton<cMasterPrefs>.Instance.Notification = !Singleton<cMasterPrefs>.Instance.Notification;
		settingView.SetNotification();
	}

	public void Toggle2D3D()
	{
		Singleton<cMasterPrefs>.Instance.GameMode3D = !Singleton<cMasterPrefs>.Instance.GameMode3D;
		settingView.Set2D3DToggle();
		// The conversion runs after the preference has already been flipped and the view updated.
		Singleton<cGame>.Instance.Change2D3DConvertion(false);
		Close();
	}
	
	public void Close()
	{
		// Guards against closing before any view exists or closing the same view twice.
		if(isOpen)
		{			
			isOpen = false;
			settingView.Close();
		}
	}
}
