using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene references for the loading screen; cLoading fills them in.
/// </summary>
public class rLoading : MonoBehaviour
{
	public Transform logo;
	public Text loadingText;
}
