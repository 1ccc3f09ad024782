/*
 * Inspector references for the gem market screen: item entries, decorations, a light, and sprite
 * arrays for sale banners and gem icons.
 */
using UnityEngine;
using UnityEngine.UI;

public class rGemMarket : MonoBehaviour
{
    public rGemMarketItem[] gemMarketItems;
    public GameObject logo;
    public GameObject gemItems;
    public GameObject stars;
    public Sprite[] saleBanners;
    public Sprite[] gemsIcon;
    public GameObject gemslight;
}
