/*
 * Builds and animates the settings dialog. Open creates the "Settings" view through the view stack
 * and takes its rSettings reference holder. It then starts the panel at zero scale, fills labels
 * and toggle indicators from cMasterPrefs, and scales the panel up. Each Set method reads one
 * preference and shows or hides its OFF overlay, so it can be called again after that preference
 * changes to refresh the display. Close pops the view off the stack and shrinks it, and the
 * GameObject is destroyed only once the shrink ends. settingsRef and masterPrefs are assigned only
 * in Open, so every other method needs Open to have run first.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class cSettingsView
{

	private rSettings settingsRef;
	private cMasterPrefs masterPrefs;
	public cSettingsView ()
	{
	}

	public void Open (bool isOpenFromGamePlay)
	{
		// cSettings.Close is handed to the view stack as the dismiss callback, so closing from the
		// stack also clears its open flag and plays the exit animation.
		GameObject viewObject = Singleton<cViewStack>.Instance.CreateView ("Settings", Singleton<cSettings>.Instance.Close, ViewScreenType.Dialog, Layer.Medium, false);
		settingsRef = viewObject.GetComponent<rSettings> ();
		// The panel starts at zero scale so the tween in PlayInitialAnimation grows it from
		// nothing to full size.
		settingsRef.parent.localScale = Vector3.zero;

		// masterPrefs has to be set before Initialize, because every Set method it calls reads
		// from it.
		masterPrefs = Singleton<cMasterPrefs>.Instance;
		Initialize (isOpenFromGamePlay);


		PlayInitialAnimation ();
	}


	public void PlayInitialAnimation ()
	{

		// OutBack overshoots scale 1 slightly before settling, which gives a 0.3 second pop-in.
		DOTween.Sequence ().Append (settingsRef.parent.DOScale (Vector3.one, 0.3f).SetEase (Ease.OutBack)).Play ();
	}

	public void Initialize (bool isOpenFromGamePlay)
	{
		settingsRef.musicText.text = "MUSIC";
		settingsRef.vibrationText.text = "VIBRATION";
		settingsRef.sfxText.text = "SFX";
		settingsRef.chatText.text = "CHAT";
		settingsRef.notificationText.text = "NOTIFICATION";
		SetMusic ();
		SetSfx ();
		SetVibration ();
		SetIgnoreChat ();
		SetNotification ();

		// The 2D/3D toggle is shown only when the dialog opens from gameplay. The bottom row is
		// then moved to x = 0, keeping its y and z.
		if (isOpenFromGamePlay) {
			settingsRef.bottomRowElements.localPosition = new Vector3 (0f, settingsRef.bottomRowElements.localPosition.y, settingsRef.bottomRowElements.localPosition.z);
			settingsRef.toggle2D3D.SetActive (true);

			Set2D3DToggle ();
		}
	}

	public void SetMusic ()
	{
		// A true preference hides the OFF overlay and a false one shows it; the other Set methods
		// follow the same pattern.
		if (masterPrefs.Music) {
			settingsRef.musicOFF.SetActive (false);
		} else {
			settingsRef.musicOFF.SetActive (true);
		}
	}

	public void Set2D3DToggle ()
	{
		// The button shows the mode the player can switch to. In 3D it reads "2D MODE" with the 2D
		// image, and otherwise it reads "3D MODE" with the 3D image.
		if (masterPrefs.GameMode3D) {
			settingsRef.toggle2DImage.SetActive (true);
			settingsRef.toggle3DImage.SetActive (false);
			settingsRef.toggle2D3DText.text = "2D MODE";

		} else {
			settingsRef.toggle2DImage.SetActive (false);
			settingsRef.toggle3DImage.SetActive (true);
			settingsRef.toggle2D3DText.text = "3D MODE";

		}
	}

	public void SetSfx ()
	{
		if (masterPrefs.Sfx) {
			settingsRef.sfxOFF.SetActive (false);
		} else {
			settingsRef.sfxOFF.SetActive (true);
		}
	}

	public void SetVibration ()
	{
		if (masterPrefs.Vibration) {
			settingsRef.vibrationOFF.SetActive (false);
		} else {
			settingsRef.vibrationOFF.SetActive (true);
		}
	}

	public void SetIgnoreChat ()
	{
		if (masterPrefs.IgnoreChat) {
			settingsRef.ignoreChatOFF.SetActive (false);
		} else {
			settingsRef.ignoreChatOFF.SetActive (true);
		}
	}

	public void SetNotification ()
	{
		if (masterPrefs.Notification) {
			settingsRef.notificationOFF.SetActive (false);
		} else {
			settingsRef.notificationOFF.SetActive (true);
		}
	}

	public void PlayExitAnimation ()
	{

		// Destruction is appended as a callback so the GameObject survives until the 0.3 second
		// InBack shrink has finished.
		DOTween.Sequence ().Append (settingsRef.parent.DOScale (Vector3.zero, 0.3f).SetEase (Ease.InBack)).AppendCallback (DestryObject).Play ();
	}

	public void Close ()
	{
		// The view leaves the stack at once, while its shrink animation still plays afterwards.
		Singleton<cViewStack>.Instance.PopView (settingsRef.gameObject);
		PlayExitAnimation ();
	}

	void DestryObject ()
	{
		GameObject.Destroy (settingsRef.gameObject);
	}

}
