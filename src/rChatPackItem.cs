using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene references for one chat pack of the chat-pack market.
/// </summary>
public class rChatPackItem : MonoBehaviour
{
	public Text title;
	public Text messages;
	public Text price;
	public GameObject coinsIcon;
	public GameObject gemsIcon;
	public GameObject buyButton;
	public GameObject purchased;
}
