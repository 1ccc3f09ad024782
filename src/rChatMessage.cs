/*
 * Holds the Text reference for one chat message entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class rChatMessage : MonoBehaviour 
{
    public Text chatMessageText;
}
