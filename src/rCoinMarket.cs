/*
 * Inspector references for the coin market screen: item entries, decorations, a light, and sprite
 * arrays for sale banners and coin icons.
 */
using UnityEngine;
using UnityEngine.UI;

public class rCoinMarket : MonoBehaviour
{
    public rCoinMarketItem[] coinMarketItems;
    public GameObject stars;
    public GameObject logo;
    public GameObject coinItems;
    public Sprite[] saleBanners;
    public Sprite[] coinIcons;
    public GameObject coinslight;
}
