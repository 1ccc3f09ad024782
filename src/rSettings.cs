/*
 * Holds inspector-assigned references to the settings dialog's widgets, which cSettingsView takes
 * with GetComponent and drives.
 */
using UnityEngine;
using UnityEngine.UI;

public class rSettings : MonoBehaviour
{

	public Transform parent;
	/// <summary>
	/// Each OFF object is an overlay shown while its matching preference is false.
	/// </summary>
	public GameObject musicOFF, sfxOFF, vibrationOFF, ignoreChatOFF, notificationOFF;
	public Text version, userId;
	public Transform bottomRowElements;
	public GameObject toggle2D3D, toggle2DImage, toggle3DImage;
	public Text musicText, vibrationText, sfxText, chatText, notificationText, toggle2D3DText;

}
