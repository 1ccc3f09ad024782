/*
 * Per-cell references for one chess-set market entry. It derives from TableViewCell so that a
 * Tacticsoft table view can use it as a cell. setId identifies the set for the buy, recharge, use
 * and preview handlers in eMarketItem.
 */
using Tacticsoft;
using UnityEngine;
using UnityEngine.UI;

public class rMarketItem : TableViewCell
{
    //common
    public int setId;
    /// <summary>
    /// This field hides the inherited Object.name, so name on an rMarketItem reference means this
    /// Text, not the object's name.
    /// </summary>
    public Text name;
    public Image image;
    public Image premiumSetImage;
    public Image nonPremiumSetImage;
    public Text level;

    /// <summary>
    /// Images and texts for the four set bonuses: hints, extra time, undo and checkmate.
    /// </summary>
    public Image activeHints;
    public Image activeTime;
    public Image activeUndo;
    public Image activeCheckMate;
    public Text hintsText;
    public Text timeText;
    public Text undoText;
    public Text checkMateText;

    /// <summary>
    /// Labels for the buy, owned and recharge states.
    /// </summary>
    public Text itemBuyText;
    public Text itemOwnedText;
    public Text itemRechargeText;

    public GameObject mySetsItems;
    public GameObject otherItems;
    public GameObject buybutton;
    public GameObject ownedbutton;
    public GameObject lockState;
    public GameObject unlockState;
    public Text buyValue;

    public Text unlockValue;
    public Text rechargeValue;
    /// <summary>
    /// Battery display parts: red and yellow cell objects, a green cells image, and the current
    /// charge text.
    /// </summary>
    public GameObject battryRedCell;
    public GameObject battryYellowCell;
    public Image battryGreenCells;
    public Text currentCharging;
    /// <summary>
    /// Separate small coin and gem icons for the buy price and the recharge price.
    /// </summary>
    public GameObject buySmallCoinIcon;
    public GameObject buySmallGemIcon;
    public GameObject rechargeSmallCoinIcon;
    public GameObject rechargeSmallGemIcon;
    public GameObject ActivateState;
    public GameObject activateButton;
    public GameObject ActiveGlow;
    public Transform Bettry;
    public GameObject recharge;
    //Preloaded set price
    public GameObject premiumSetElements;
    public GameObject nonPremiumSetsElements;
    public GameObject hintsObject;
    public GameObject additionalTimeObject;
    public GameObject undoObject;
    public GameObject checkmateBonusObject;
    /// <summary>
    /// Glow object used for the purchase animation.
    /// </summary>
    public GameObject purchasedGlow;//for animationn
    public Transform magnifingGlass;
    public GameObject imageShine;
}
