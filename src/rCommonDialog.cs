using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene references for the common dialog; cCommonDialog fills them in.
/// </summary>
public class rCommonDialog : MonoBehaviour
{
	public Text title;
	public Text message;
	public GameObject okButton;
	public GameObject yesButton;
	public GameObject noButton;
}
