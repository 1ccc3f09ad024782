/*
 * Inspector references for the chess-set market. Each of its four tabs (standard, premium, country
 * and my sets) has active and disabled tab objects with matching texts, a scroller, a content
 * container and a top bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class rMarket : MonoBehaviour
{
    public Transform topTaps;
    public Text standardText;
    public Text standardDisabledText;
    public Text premiumText;
    public Text premiumDisabledText;
    public Text countryText;
    public Text countryDisabledText;
    public Text mySetsText;
    public Text mySetsDisabledText;
    public GameObject standardTabActive;
    public GameObject standardTabDisabled;

    public GameObject countryTabActive;
    public GameObject countryTabDisabled;
    public GameObject premiumTabActive;
    public GameObject premiumTabDisabled;
    public GameObject mySetsTabActive;
    public GameObject mySetsTabDisabled;

    /// <summary>
    /// Parent object that groups the four scrollers.
    /// </summary>
    public GameObject allScrollersContainer;
    public GameObject standardSetsScroller;
    public GameObject countrySetsScroller;

    public GameObject premiumSetsScroller;
    public GameObject mySetsScroller;

    public Transform standardSetsContainer;
    public Transform countrySetsContainer;

    public Transform premiumSetsContainer;
    public Transform mySetsContainer;

    /// <summary>
    /// Item templates for the standard, premium and country lists.
    /// </summary>
    public GameObject standardSetItem;
    public GameObject premiumSetItem;
    public GameObject countrySetItem;

    /// <summary>
    /// Parent object that groups the four top bars.
    /// </summary>
    public GameObject topsBarsContainer;
    public GameObject standardTopBar;
    public GameObject premiumTopBar;
    public GameObject countryTopBar;
    public GameObject mySetsTopBar;
    public GameObject instantGlow;
}
