/*
 * Click handler for a chat line: during matchmaking it shows chatMessage on the matchmaking
 * screen, otherwise on the game HUD.
 */
using UnityEngine;
using UnityEngine.UI;

public class eChatMessage : MonoBehaviour 
{
    public string chatMessage;
    public Text chatMessageText;

    public void ChatMessageClicked()
    {
        if (cGame.Instance.gameState == GameState.MatchMaking)
        {
            cMatchMaking.Instance.ShowPlayerChatMessage(chatMessage);
        }
        else
        {
            cHud.Instance.ShowPlayerChatMessage(chatMessage);
        }
    }
}
