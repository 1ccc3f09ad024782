/*
 * Per-entry references for a gem item; id is the value eGemMarketItem passes when buying.
 */
using UnityEngine;
using UnityEngine.UI;

public class rGemMarketItem : MonoBehaviour
{
    public int id;
    public Image saleImage;
    public GameObject bgGlow;
    public Image bgGemIcon;
    public Text price;
    public Text title;
    public Text Amount;
}
