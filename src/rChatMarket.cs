using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene references for the chat-pack market; item i of chatItems shows chat pack i.
/// </summary>
public class rChatMarket : MonoBehaviour
{
	public Transform logo;
	public RectTransform panel;
	public RectTransform center;
	public ScrollRect scrollRect;
	public rChatPackItem[] chatItems;
}
