/*
 * Per-entry references for a coin item; id is the value eCoinMarketItem passes when buying.
 */
using UnityEngine;
using UnityEngine.UI;

public class rCoinMarketItem : MonoBehaviour
{
    public int id;
    public Image saleImage;
    public GameObject bgGlow;
    public Image bgCoinIcon;
    public Text price;
    public Text title;
    public Text Amount;
}
