/*
 * Inspector references for the main market. The gems, coins, chat and sets labels each pair with a
 * shadow label, and there is also a free-coins label and its object.
 */
using UnityEngine;
using UnityEngine.UI;

public class rMainMarket : MonoBehaviour
{
    public Text gemsShadow;
    public Text gemsLbl;
    public Text coinsShadow;
    public Text coinsLbl;
    public Text chatShadow;
    public Text chatsLbl;
    public Text setsShadow;
    public Text setsLbl;
    public Text freeCoinsLbl;
    public GameObject freeCoinsObject;
    public Transform parent;
}
