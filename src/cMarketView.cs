/*
 * Runs the chess-set market screen. Open loads the set sprites and label strings, then shows a
 * first tab. SelectTab switches between four scrolling lists with tweened transitions, and points
 * one shared row count and table reference at the chosen list. As the table's data source, the
 * class picks a cell prefab for each tab and fills each row from the cMarket lists or the
 * cChessSet inventory, recording which cell shows which set id. The purchase, recharge and
 * activation handlers look up those recorded cells, animate them in place and then reload the
 * table. Open must run first, because it creates the dictionaries and the screen references that
 * most other members read.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using Tacticsoft;
using UnityEngine;
using UnityEngine.UI;

public class cMarketView : MonoBehaviour, ITableViewDataSource
{
    /// <summary>
    /// Component on the market object passed to Open. It holds the tabs, top bars, scrollers and
    /// glow objects that the animations move.
    /// </summary>
    private rMarket marketRefs;
    private GameObject standardSetItem, premiumSetItem, countrySetItem, mySetItem;
    /// <summary>
    /// The tab whose list is bound now. SelectTab compares against it to skip reselection, and
    /// every per-tab switch in the data-source methods reads it.
    /// </summary>
    private cMarket.Market currentTab;
    /// <summary>
    /// Maps a set id to the shop-tab cell that most recently displayed it. It is shared by the
    /// Standard, Premium and Country tabs, and SetPurchased, ChangeSetStateToPurchased,
    /// SetRecharged and ActivateSet look cells up through it.
    /// </summary>
    private Dictionary<int, rMarketItem> setsRefDict;
    /// <summary>
    /// Maps a set id to a cell on the My Sets tab. AddMyChessSet fills it, and SetRecharged and
    /// ActivateSet read it when My Sets is the current tab.
    /// </summary>
    private Dictionary<int, rMarketItem> mySetsRefDict;

    /// <summary>
    /// The table view of the current tab. SelectTab assigns it, and ReloadData reloads only this
    /// one.
    /// </summary>
    public TableView tableView;
    public TableView standardView;
    public TableView premiumView;
    public TableView countryView;
    public TableView mySetsView;
    public rMarketItem standardCell, premiumCell, countryCell, mySetCell;

    /// <summary>
    /// Row count of the current tab's list, fixed when the tab is selected. If the list grows or
    /// shrinks, the count stays stale until SelectTab runs again for a different tab.
    /// </summary>
    private int noOfRows;
    private string buyText;
    private string ownedText;
    private string rechargeText;
    private string hintText, additionalTimetext, undoText, checkMateText;

    /// <summary>
    /// Cell of the set whose purchase animation is running. It is stored because BattryFill runs as
    /// a parameterless tween callback and needs this cell handed to it.
    /// </summary>
    private rMarketItem purchasedSetRef;

    private string kChessSetsSpritesPath = "Market/ChessSets";
    /// <summary>
    /// All sprites under the ChessSets resources folder. GetChessSetSprite looks them up by set
    /// name.
    /// </summary>
    public Sprite[] chessSetsSprites;
    /// <summary>
    /// True while a tab transition sequence is playing. SelectTab ignores calls until the
    /// sequence's final callback clears it.
    /// </summary>
    private bool blockTab;

    /// <summary>
    /// Entry point for a market object that was just created. The dictionaries are recreated here,
    /// so cell references from an earlier opening are dropped.
    /// </summary>
    public void Open(GameObject market, cMarket.Market type = cMarket.Market.Standard)
    {
        chessSetsSprites = Resources.LoadAll<Sprite>(kChessSetsSpritesPath);
        setsRefDict = new Dictionary<int, rMarketItem>();
        mySetsRefDict = new Dictionary<int, rMarketItem>();
        marketRefs = market.GetComponent<rMarket>();
        LocalizeLabels();
        // Only Premium and Country are passed through. MySets, and any other value, opens the
        // Standard tab instead.
        if (type != cMarket.Market.Premium && type != cMarket.Market.Country)
        {
            type = cMarket.Market.Standard;
        }
        // SelectTab returns early when the requested tab equals currentTab, so whether anything is
        // shown here depends on the field's starting value.
        SelectTab(type);
    }

    /// <summary>
    /// Assigns the fixed tab captions and stores the words that every cell binding later copies
    /// onto its labels. It must run before any row is bound, or those labels get null text.
    /// </summary>
    public void LocalizeLabels()
    {
        marketRefs.standardText.text = "STANDARD";
        marketRefs.premiumText.text = "PREMIUM";
        marketRefs.countryText.text = "COUNTRY";
        marketRefs.mySetsText.text = "MY SETS";
        marketRefs.standardDisabledText.text = "STANDARD";
        marketRefs.premiumDisabledText.text = "PREMIUM";
        marketRefs.countryDisabledText.text = "COUNTRY";
        marketRefs.mySetsDisabledText.text = "MY SETS";
        buyText = "BUY";
        ownedText = "OWNED";
        rechargeText = "RECHARGE";
        hintText = "HINTS";
        additionalTimetext = "ADDITIONAL TIME";
        undoText = "UNDO MOVES";
        checkMateText = "CHECKMATE BONUS";
    }

    /// <summary>
    /// Slides the tab strip in from the left and the scrollers in from the right at the same time.
    /// After both finish, it stretches the top bars container horizontally.
    /// </summary>
    public void PlayInitialAnimations()
    {
        Sequence sequence = DOTween.Sequence();
        marketRefs.allScrollersContainer.transform.localPosition = new Vector3(500, 0, 0);
        marketRefs.topTaps.localPosition = new Vector3(-500, 0, 0);
        // Join starts the 0.5 s scroller move together with the 0.4 s tab move. The following
        // Append waits for the longer of the two, so the bar scale runs from 0.5 s to 0.7 s.
        sequence.Append(marketRefs.topTaps.DOLocalMoveX(0, 0.4f).SetEase(Ease.OutBack)).Join(marketRefs.allScrollersContainer.transform.DOLocalMoveX(0, 0.5f).SetEase(Ease.OutCubic)).Append(marketRefs.topsBarsContainer.transform.DOScaleX(1, 0.2f)).Play();
    }
    /// <summary>
    /// Data-source callback. It returns the count that SelectTab stored, not a live count of the
    /// list.
    /// </summary>
    public int GetNumberOfRowsForTableView(TableView tableView)
    {
        return noOfRows;
    }

    /// <summary>
    /// All rows in one tab share a single height, taken from that tab's prefab.
    /// </summary>
    public float GetHeightForRowInTableView(TableView tableView, int row)
    {
        return GetCellHeight();
    }

    /// <summary>
    /// Picks the current tab's prefab, reuses a pooled cell with the same reuse identifier when one
    /// exists, and otherwise instantiates a copy of the prefab. The cell is rebound every time, so
    /// nothing from its previous row survives unless a binding method leaves a field untouched.
    /// </summary>
    public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
        rMarketItem item = GetCell(row);

        rMarketItem cell = tableView.GetReusableCell(item.reuseIdentifier) as rMarketItem;
        if (cell == null)
            cell = Instantiate(item);
        // Binding also records the cell in setsRefDict or mySetsRefDict. The later animation
        // handlers depend on that record.
        LoadSetItemData(row, cell);
        return cell;
    }

    /// <summary>
    /// Logs the row index each time a row becomes visible. A row going out of view does nothing.
    /// </summary>
    public void TableViewCellVisibilityChanged(int row, bool isVisible)
    {
        if (isVisible)
        {
            Debug.Log(row);
        }
    }

    #region Private_Methods
    /// <summary>
    /// Reads the height from the prefab's RectTransform rather than from a live cell. If currentTab
    /// matches none of the four tabs, the height is 0.
    /// </summary>
    private float GetCellHeight()
    {
        float height = 0;
        if (currentTab == cMarket.Market.Standard)
        {
            height = standardCell.transform.GetComponent<RectTransform>().rect.height;
        }
        else if (currentTab == cMarket.Market.Premium)
        {
            height = premiumCell.transform.GetComponent<RectTransform>().rect.height;
        }
        else if (currentTab == cMarket.Market.Country)
        {
            height = countryCell.transform.GetComponent<RectTransform>().rect.height;
        }
        else if (currentTab == cMarket.Market.MySets)
        {
            // My Sets rows use the standard prefab's height, even though their cells come from
            // mySetCell.
            height = standardCell.transform.GetComponent<RectTransform>().rect.height;
        }
        return height;
    }

    /// <summary>
    /// Returns the prefab for the current tab; row does not affect the choice. A tab outside the
    /// four gives null, and GetCellForRowInTableView then fails when it reads reuseIdentifier.
    /// </summary>
    private rMarketItem GetCell(int row)
    {
        rMarketItem cell = null;
        if (currentTab == cMarket.Market.Standard)
        {
            cell = standardCell;
        }
        else if (currentTab == cMarket.Market.Premium)
        {
            cell = premiumCell;
        }
        else if (currentTab == cMarket.Market.Country)
        {
            cell = countryCell;
        }
        else if (currentTab == cMarket.Market.MySets)
        {
            cell = mySetCell;
        }
        return cell;
    }

    /// <summary>
    /// Dispatches to the binding method for the current tab. The Standard, Premium and Country
    /// bindings read cMarket's lists; My Sets reads the cChessSet inventory.
    /// </summary>
    private void LoadSetItemData(int row, rMarketItem cell)
    {
        if (currentTab == cMarket.Market.Standard)
        {
            LoadStandardSetsItemsData(row, cell);
        }
        else if (currentTab == cMarket.Market.Premium)
        {
            LoadPremiumSetsItemsData(row, cell);
        }
        else if (currentTab == cMarket.Market.Country)
        {
            LoadCountrySetsItemsData(row, cell);
        }
        else if (currentTab == cMarket.Market.MySets)
        {
            LoadMySetsItemsData(row, cell);
        }
    }
    #endregion

    /// <summary>
    /// Order matters here. The outgoing tab's tweens are added to the sequence before currentTab
    /// changes, and the incoming tab's tweens after it, so one sequence plays the old list leaving
    /// and then the new one arriving. The final callback unblocks further tab changes.
    /// </summary>
    public void SelectTab(cMarket.Market tab)
    {
        if (currentTab == tab || blockTab)
        {
            return;
        }
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.SwashSfx);
        // Chess set data is reloaded in cMarket before the row count is taken from its lists
        // below.
        Singleton<cMarket>.Instance.LoadChessSetData();
        blockTab = true;
        Sequence sequence = DOTween.Sequence();
        // Hides the outgoing tab's bar and highlight at once and slides its scroller 700 units
        // left over 0.2 s.
        if (currentTab == cMarket.Market.Standard)
        {
            marketRefs.standardTopBar.SetActive(false);
            marketRefs.standardTabActive.SetActive(false);
            sequence.Append(marketRefs.standardSetsScroller.transform.DOLocalMoveX(-700, 0.2f).SetEase(Ease.Linear));
        }
        else if (currentTab == cMarket.Market.Premium)
        {
            marketRefs.premiumTopBar.SetActive(false);
            marketRefs.premiumTabActive.SetActive(false);
            sequence.Append(marketRefs.premiumSetsScroller.transform.DOLocalMoveX(-700, 0.2f).SetEase(Ease.Linear));
        }
        else if (currentTab == cMarket.Market.Country)
        {
            marketRefs.countryTopBar.SetActive(false);
            marketRefs.countryTabActive.SetActive(false);
            sequence.Append(marketRefs.countrySetsScroller.transform.DOLocalMoveX(-700, 0.2f).SetEase(Ease.Linear));
        }
        else if (currentTab == cMarket.Market.MySets)
        {
            marketRefs.mySetsTopBar.SetActive(false);
            marketRefs.mySetsTabActive.SetActive(false);
            sequence.Append(marketRefs.mySetsScroller.transform.DOLocalMoveX(-700, 0.2f).SetEase(Ease.Linear));
        }

        // currentTab is updated before any row binding can happen, so GetCell and LoadSetItemData
        // already see the new tab.
        currentTab = tab;
        if (tab == cMarket.Market.Standard)
        {
            marketRefs.standardTopBar.transform.localScale = Vector3.zero;
            marketRefs.standardTopBar.SetActive(true);
            // The top bar grows from zero to full size over 0.4 s in its own sequence. It is not
            // part of blockTab's sequence, so it can still be running after tabs are unblocked.
            DOTween.Sequence().Append(marketRefs.standardTopBar.transform.DOScale(Vector3.one, 0.4f)).Play();
            marketRefs.standardTabActive.SetActive(true);
            // The incoming scroller starts 700 units to the right and slides to x 0. Standard and
            // Premium use y -54, Country uses y -54, and My Sets uses y -81.
            marketRefs.standardSetsScroller.transform.localPosition = new Vector3(700, -54, 0);
            marketRefs.standardSetsScroller.SetActive(true);
            // Only the Standard branch adds a 0.2 s gap. When leaving another tab, its list
            // arrives at about 0.4 to 0.6 s, while the other tabs arrive at 0.2 to 0.4 s.
            sequence.AppendInterval(0.2f).Append(marketRefs.standardSetsScroller.transform.DOLocalMoveX(0, 0.2f).SetEase(Ease.Linear));
            standardView.dataSource = this;
            // Standard, Premium and Country take their counts from cMarket's lists. My Sets takes
            // its count from the player's inventory, so the same set can be counted on a shop tab
            // and on My Sets.
            noOfRows = Singleton<cMarket>.Instance.standardSetList.Count;
            tableView = standardView;
        }
        else if (tab == cMarket.Market.Premium)
        {
            marketRefs.premiumTopBar.transform.localScale = Vector3.zero;
            marketRefs.premiumTopBar.SetActive(true);
            DOTween.Sequence().Append(marketRefs.premiumTopBar.transform.DOScale(Vector3.one, 0.4f)).Play();
            marketRefs.premiumTabActive.SetActive(true);
            marketRefs.premiumSetsScroller.transform.localPosition = new Vector3(700, -54, 0);
            marketRefs.premiumSetsScroller.SetActive(true);
            sequence.Append(marketRefs.premiumSetsScroller.transform.DOLocalMoveX(0, 0.2f).SetEase(Ease.Linear));
            premiumView.dataSource = this;
            noOfRows = Singleton<cMarket>.Instance.premiumSetList.Count;
            tableView = premiumView;
        }
        else if (tab == cMarket.Market.Country)
        {
            marketRefs.countryTopBar.transform.localScale = Vector3.zero;
            marketRefs.countryTopBar.SetActive(true);
            DOTween.Sequence().Append(marketRefs.countryTopBar.transform.DOScale(Vector3.one, 0.4f)).Play();
            marketRefs.countryTabActive.SetActive(true);
            marketRefs.countrySetsScroller.transform.localPosition = new Vector3(700, -54, 0);
            marketRefs.countrySetsScroller.SetActive(true);
            noOfRows = Singleton<cMarket>.Instance.countrySetList.Count;
            countryView.dataSource = this;
            tableView = countryView;
            sequence.Append(marketRefs.countrySetsScroller.transform.DOLocalMoveX(0, 0.2f).SetEase(Ease.Linear));
        }
        else if (tab == cMarket.Market.MySets)
        {
            marketRefs.mySetsTopBar.transform.localScale = Vector3.zero;
            marketRefs.mySetsTopBar.SetActive(true);
            DOTween.Sequence().Append(marketRefs.mySetsTopBar.transform.DOScale(Vector3.one, 0.4f)).Play();
            marketRefs.mySetsTabActive.SetActive(true);
            marketRefs.mySetsScroller.transform.localPosition = new Vector3(700, -81, 0);
            marketRefs.mySetsScroller.SetActive(true);
            noOfRows = Singleton<cChessSet>.Instance.GetChessSetInventory().Count;
            mySetsView.dataSource = this;
            tableView = mySetsView;
            sequence.Append(marketRefs.mySetsScroller.transform.DOLocalMoveX(0, 0.2f).SetEase(Ease.Linear));
        }
        // UnblockTab runs only after every appended tween has finished. That means about 0.4 s for
        // most switches and 0.6 s when switching into Standard from another tab.
        sequence.AppendCallback(UnblockTab).Play();
    }

    /// <summary>
    /// Callback at the end of the tab-switch sequence. It lets SelectTab accept calls again.
    /// </summary>
    private void UnblockTab()
    {
        blockTab = false;
    }

    /// <summary>
    /// Binds a Standard row. A purchased entry is replaced by the inventory copy, which holds the
    /// player's energy and state, and the cell then shows the owned layout. An entry that is not
    /// purchased shows either the buy layout or the locked layout, depending on the player's level.
    /// </summary>
    public void LoadStandardSetsItemsData(int row, rMarketItem marketItem)
    {
        mChessSet chessSet = Singleton<cMarket>.Instance.standardSetList[row];
        // The flag is read from the market entry. The inventory copy fetched next then has the
        // flag set to true, so the check at the bottom takes the owned branch for it.
        if (chessSet.IsChessSetPurchased)
        {
            chessSet = Singleton<cChessSet>.Instance.GetChessSetFromInventory(chessSet.SetID);
            chessSet.IsChessSetPurchased = true;
        }
        // A pooled cell can be rebound to a different row, so the id is pointed at the cell bound
        // last. Remove followed by Add overwrites an existing key instead of throwing a
        // duplicate-key error.
        if (!setsRefDict.ContainsKey(chessSet.SetID))
        {
            setsRefDict.Add(chessSet.SetID, marketItem);
        }
        else
        {
            setsRefDict.Remove(chessSet.SetID);
            setsRefDict.Add(chessSet.SetID, marketItem);
        }
        // The small cost icon follows CostType. Gems shows the gem icon; every other cost type
        // shows the coin icon.
        if (chessSet.CostType == CostType.Gems)
        {
            marketItem.buySmallGemIcon.SetActive(true);
            marketItem.buySmallCoinIcon.SetActive(false);
        }
        else
        {
            marketItem.buySmallCoinIcon.SetActive(true);
            marketItem.buySmallGemIcon.SetActive(false);
        }
        marketItem.itemBuyText.text = buyText;
        marketItem.itemOwnedText.text = ownedText;
        marketItem.hintsText.text = hintText;
        marketItem.timeText.text = additionalTimetext;
        marketItem.undoText.text = undoText;
        marketItem.checkMateText.text = checkMateText;
        marketItem.setId = chessSet.SetID;
        marketItem.name.text = chessSet.Name;
        marketItem.level.text = chessSet.UnlockedLevel.ToString();
        marketItem.image.sprite = GetChessSetSprite(chessSet.Name);
        // Each stat maps to a bar at 0.09 per point. For example, Hint 5 fills 0.45 of the bar and
        // Hint 11 fills 0.99. Image.fillAmount is clamped to 1, so 12 or more shows a full bar.
        marketItem.activeHints.fillAmount = chessSet.Hint * 0.09f;
        marketItem.activeTime.fillAmount = chessSet.BonusExtraTime * 0.09f;
        marketItem.activeUndo.fillAmount = chessSet.Undo * 0.09f;
        marketItem.activeCheckMate.fillAmount = chessSet.CheckMateBonus * 0.09f;
        marketItem.otherItems.SetActive(true);
        marketItem.mySetsItems.SetActive(false);
        // SetPurchased shrinks otherItems to zero. A pooled cell that played that animation would
        // stay invisible without this reset.
        marketItem.otherItems.transform.localScale = Vector3.one;
        if (!chessSet.IsChessSetPurchased)
        {
            // A set is buyable once the player's level reaches its UnlockedLevel. For example, at
            // UnlockedLevel 5, a level 5 player sees the buy button and cost, while a level 4
            // player sees the locked state with the cost in unlockValue.
            if (chessSet.UnlockedLevel <= Singleton<cPlayer>.Instance.GetLevel())
            {
                marketItem.lockState.SetActive(false);
                marketItem.unlockState.SetActive(true);
                marketItem.buybutton.SetActive(true);
                marketItem.ownedbutton.SetActive(false);
                marketItem.buyValue.text = chessSet.Cost.ToString();
            }
            else
            {
                marketItem.lockState.SetActive(true);
                marketItem.unlockState.SetActive(false);
                marketItem.unlockValue.text = chessSet.Cost.ToString();
            }
            marketItem.activateButton.SetActive(false);
            marketItem.ActivateState.SetActive(false);
            marketItem.ActiveGlow.SetActive(false);
        }
        else
        {
            // Owned sets show the battery, recharge and activate controls in place of the buy or
            // lock views.
            ActivateMysetItems(chessSet, marketItem);
        }
    }

    /// <summary>
    /// Same binding as the Standard tab, but it reads the premium list. The cost icon is set after
    /// the layout toggles rather than before, which gives the same result.
    /// </summary>
    public void LoadPremiumSetsItemsData(int row, rMarketItem marketItem)
    {
        mChessSet chessSet = Singleton<cMarket>.Instance.premiumSetList[row];
        if (chessSet.IsChessSetPurchased)
        {
            chessSet = Singleton<cChessSet>.Instance.GetChessSetFromInventory(chessSet.SetID);
            chessSet.IsChessSetPurchased = true;
        }
        if (!setsRefDict.ContainsKey(chessSet.SetID))
        {
            setsRefDict.Add(chessSet.SetID, marketItem);
        }
        else
        {
            setsRefDict.Remove(chessSet.SetID);
            setsRefDict.Add(chessSet.SetID, marketItem);
        }
        marketItem.itemBuyText.text = buyText;
        marketItem.itemOwnedText.text = ownedText;
        marketItem.hintsText.text = hintText;
        marketItem.timeText.text = additionalTimetext;
        marketItem.undoText.text = undoText;
        marketItem.checkMateText.text = checkMateText;
        marketItem.image.sprite = GetChessSetSprite(chessSet.Name);
        marketItem.setId = chessSet.SetID;
        marketItem.name.text = chessSet.Name;
        marketItem.level.text = chessSet.UnlockedLevel.ToString();
        marketItem.activeHints.fillAmount = chessSet.Hint * 0.09f;
        marketItem.activeTime.fillAmount = chessSet.BonusExtraTime * 0.09f;
        marketItem.activeUndo.fillAmount = chessSet.Undo * 0.09f;
        marketItem.activeCheckMate.fillAmount = chessSet.CheckMateBonus * 0.09f;
        marketItem.otherItems.SetActive(true);
        marketItem.mySetsItems.SetActive(false);
        marketItem.otherItems.transform.localScale = Vector3.one;
        if (chessSet.CostType == CostType.Gems)
        {
            marketItem.buySmallGemIcon.SetActive(true);
            marketItem.buySmallCoinIcon.SetActive(false);
        }
        else
        {
            marketItem.buySmallCoinIcon.SetActive(true);
            marketItem.buySmallGemIcon.SetActive(false);
        }
        if (!chessSet.IsChessSetPurchased)
        {
            if (chessSet.UnlockedLevel <= Singleton<cPlayer>.Instance.GetLevel())
            {
                marketItem.lockState.SetActive(false);
                marketItem.unlockState.SetActive(true);
                marketItem.buybutton.SetActive(true);
                marketItem.ownedbutton.SetActive(false);
                marketItem.buyValue.text = chessSet.Cost.ToString();
            }
            else
            {
                marketItem.lockState.SetActive(true);
                marketItem.unlockState.SetActive(false);
                marketItem.unlockValue.text = chessSet.Cost.ToString();
            }
            marketItem.activateButton.SetActive(false);
            marketItem.ActivateState.SetActive(false);
            marketItem.ActiveGlow.SetActive(false);
        }
        else
        {
            ActivateMysetItems(chessSet, marketItem);
        }
    }

    /// <summary>
    /// Same binding as the Standard tab, but it reads the country list.
    /// </summary>
    public void LoadCountrySetsItemsData(int row, rMarketItem marketItem)
    {
        mChessSet chessSet = Singleton<cMarket>.Instance.countrySetList[row];
        if (chessSet.IsChessSetPurchased)
        {
            chessSet = Singleton<cChessSet>.Instance.GetChessSetFromInventory(chessSet.SetID);
            chessSet.IsChessSetPurchased = true;
        }
        if (!setsRefDict.ContainsKey(chessSet.SetID))
        {
            setsRefDict.Add(chessSet.SetID, marketItem);
        }
        else
        {
            setsRefDict.Remove(chessSet.SetID);
            setsRefDict.Add(chessSet.SetID, marketItem);
        }
        marketItem.itemBuyText.text = buyText;
        marketItem.itemOwnedText.text = ownedText;
        marketItem.image.sprite = GetChessSetSprite(chessSet.Name);
        marketItem.hintsText.text = hintText;
        marketItem.timeText.text = additionalTimetext;
        marketItem.undoText.text = undoText;
        marketItem.checkMateText.text = checkMateText;
        marketItem.setId = chessSet.SetID;
        marketItem.name.text = chessSet.Name;
        marketItem.level.text = chessSet.UnlockedLevel.ToString();
        marketItem.activeHints.fillAmount = chessSet.Hint * 0.09f;
        marketItem.activeTime.fillAmount = chessSet.BonusExtraTime * 0.09f;
        marketItem.activeUndo.fillAmount = chessSet.Undo * 0.09f;
        marketItem.activeCheckMate.fillAmount = chessSet.CheckMateBonus * 0.09f;
        marketItem.otherItems.SetActive(true);
        marketItem.mySetsItems.SetActive(false);
        marketItem.otherItems.transform.localScale = Vector3.one;
        if (chessSet.CostType == CostType.Gems)
        {
            marketItem.buySmallGemIcon.SetActive(true);
            marketItem.buySmallCoinIcon.SetActive(false);
        }
        else
        {
            marketItem.buySmallCoinIcon.SetActive(true);
            marketItem.buySmallGemIcon.SetActive(false);
        }
        if (!chessSet.IsChessSetPurchased)
        {
            if (chessSet.UnlockedLevel <= Singleton<cPlayer>.Instance.GetLevel())
            {
                marketItem.lockState.SetActive(false);
                marketItem.unlockState.SetActive(true);
                marketItem.buybutton.SetActive(true);
                marketItem.ownedbutton.SetActive(false);
                marketItem.buyValue.text = chessSet.Cost.ToString();
            }
            else
            {
                marketItem.lockState.SetActive(true);
                marketItem.unlockState.SetActive(false);
                marketItem.unlockValue.text = chessSet.Cost.ToString();
            }
            marketItem.activateButton.SetActive(false);
            marketItem.ActivateState.SetActive(false);
            marketItem.ActiveGlow.SetActive(false);
        }
        else
        {
            ActivateMysetItems(chessSet, marketItem);
        }
    }

    /// <summary>
    /// Switches a shop-tab cell to its owned layout, showing energy, the recharge cost and whether
    /// the set is the one currently in use. The set that cChessSet reports as current gets the
    /// active state and glow; every other set gets the activate button.
    /// </summary>
    private void ActivateMysetItems(mChessSet chessSet, rMarketItem marketItem)
    {
        marketItem.mySetsItems.SetActive(true);
        marketItem.otherItems.SetActive(false);
        // An infinite MaxEnergy is shown as UNLIMITED instead of a count.
        if (chessSet.MaxEnergy == kChessSet.kInfiniteEnergy)
        {
            marketItem.currentCharging.text = "UNLIMITED";
        }
        else
        {
            marketItem.currentCharging.text = chessSet.Energy + "/ " + chessSet.MaxEnergy;
        }
        if (chessSet.RechargeCostType == CostType.Gems)
        {
            marketItem.rechargeSmallGemIcon.SetActive(true);
            marketItem.rechargeSmallCoinIcon.SetActive(false);
        }
        else
        {
            marketItem.rechargeSmallCoinIcon.SetActive(true);
            marketItem.rechargeSmallGemIcon.SetActive(false);
        }
        if (chessSet.SetID == Singleton<cChessSet>.Instance.GetCurrentChessSet().SetID)
        {
            marketItem.activateButton.SetActive(false);
            marketItem.ActivateState.SetActive(true);
            marketItem.ActiveGlow.SetActive(true);
        }
        else
        {
            marketItem.activateButton.SetActive(true);
            marketItem.ActivateState.SetActive(false);
            marketItem.ActiveGlow.SetActive(false);
        }
        // The green bar shows the energy ratio. For example, 3 of 10 fills 0.3. Both values are
        // cast to float so the division keeps its fraction.
        marketItem.battryGreenCells.fillAmount = ((float)chessSet.Energy / (float)chessSet.MaxEnergy);
        // With MaxEnergy 10, energy 0 to 2 shows red, 3 to 4 shows red and yellow, and 5 to 9
        // shows neither. Below full, the recharge button appears and the battery is raised to y
        // 74.2. A reused cell may still show another set's cells, so both are cleared first.
        marketItem.battryRedCell.SetActive(false);
        marketItem.battryYellowCell.SetActive(false);
        // If Energy is above MaxEnergy, neither branch runs, and the battery position and recharge
        // button keep whatever the cell held before.
        if (chessSet.Energy<chessSet.MaxEnergy)
        {
            if (chessSet.Energy <= chessSet.MaxEnergy * 0.2f)
            {
                marketItem.battryRedCell.SetActive(true);
            }
            else if (chessSet.Energy <= chessSet.MaxEnergy * 0.4f)
            {
                marketItem.battryYellowCell.SetActive(true);
                marketItem.battryRedCell.SetActive(true);
            }
            marketItem.recharge.SetActive(true);
            marketItem.Bettry.localPosition = new Vector3(marketItem.Bettry.localPosition.x, 74.2f, 0);
        }
        else if(chessSet.Energy == chessSet.MaxEnergy)
        {
            // At full energy, the battery sits at y 12 and the recharge button is hidden.
            marketItem.Bettry.localPosition = new Vector3(marketItem.Bettry.localPosition.x, 12, 0);
            marketItem.recharge.SetActive(false);
        }
        // The recharge label and price are filled on every path, including full energy, where the
        // button is hidden.
        marketItem.itemRechargeText.text = rechargeText;
        marketItem.rechargeValue.text = chessSet.RechargeCost.ToString();
    }

    /// <summary>
    /// Indexes the inventory list by row. It relies on the row count that SelectTab took from the
    /// same list.
    /// </summary>
    public void LoadMySetsItemsData(int row, rMarketItem marketItem)
    {
        mChessSet chessSet = Singleton<cChessSet>.Instance.GetChessSetInventory()[row];
        AddMyChessSet(chessSet, marketItem);
    }

    /// <summary>
    /// Binds a My Sets cell. It works like ActivateMysetItems but also fills the name, stats and
    /// the set picture. Premium sets use a separate picture and element group from all other set
    /// types.
    /// </summary>
    private void AddMyChessSet(mChessSet chessSet, rMarketItem marketItem)
    {
        // Unlike setsRefDict, an existing key is not replaced. The first cell recorded for a set
        // id stays in the dictionary even if a pooled cell later shows that set.
        if (!mySetsRefDict.ContainsKey(chessSet.SetID))
        {
            mySetsRefDict.Add(chessSet.SetID, marketItem);
        }
        marketItem.itemRechargeText.text = rechargeText;
        marketItem.hintsText.text = hintText;
        marketItem.timeText.text = additionalTimetext;
        marketItem.undoText.text = undoText;
        marketItem.checkMateText.text = checkMateText;
        marketItem.setId = chessSet.SetID;
        marketItem.name.text = chessSet.Name;
        marketItem.level.text = chessSet.UnlockedLevel.ToString();
        if (chessSet.SetType == SetType.Premium)
        {
            marketItem.premiumSetImage.sprite = GetChessSetSprite(chessSet.Name);
            marketItem.premiumSetElements.SetActive(true);
            marketItem.nonPremiumSetsElements.SetActive(false);
        }
        else
        {
            marketItem.premiumSetElements.SetActive(false);
            marketItem.nonPremiumSetsElements.SetActive(true);
            marketItem.nonPremiumSetImage.sprite = GetChessSetSprite(chessSet.Name);
        }
        marketItem.activeHints.fillAmount = chessSet.Hint * 0.09f;
        marketItem.activeTime.fillAmount = chessSet.BonusExtraTime * 0.09f;
        marketItem.activeUndo.fillAmount = chessSet.Undo * 0.09f;
        marketItem.activeCheckMate.fillAmount = chessSet.CheckMateBonus * 0.09f;
        marketItem.mySetsItems.SetActive(true);
        marketItem.otherItems.SetActive(false);
        // This tab always prints the raw Energy and MaxEnergy values. The UNLIMITED label is
        // applied only by ActivateMysetItems.
        marketItem.currentCharging.text = chessSet.Energy + "/ " + chessSet.MaxEnergy;
        if (chessSet.RechargeCostType == CostType.Gems)
        {
            marketItem.rechargeSmallGemIcon.SetActive(true);
            marketItem.rechargeSmallCoinIcon.SetActive(false);
        }
        else
        {
            marketItem.rechargeSmallCoinIcon.SetActive(true);
            marketItem.rechargeSmallGemIcon.SetActive(false);
        }
        if (chessSet.SetID == Singleton<cChessSet>.Instance.GetCurrentChessSet().SetID)
        {
            marketItem.activateButton.SetActive(false);
            marketItem.ActivateState.SetActive(true);
            marketItem.ActiveGlow.SetActive(true);
        }
        else
        {
            marketItem.activateButton.SetActive(true);
            marketItem.ActivateState.SetActive(false);
            marketItem.ActiveGlow.SetActive(false);
        }
        // The battery colours, recharge button and position follow the same thresholds and
        // positions as in ActivateMysetItems.
        marketItem.battryGreenCells.fillAmount = ((float)chessSet.Energy / (float)chessSet.MaxEnergy);
        marketItem.battryRedCell.SetActive(false);
        marketItem.battryYellowCell.SetActive(false);
        if (chessSet.Energy < chessSet.MaxEnergy)
        {
            if (chessSet.Energy <= chessSet.MaxEnergy * 0.2f)
            {
                marketItem.battryRedCell.SetActive(true);
            }
            else if (chessSet.Energy <= chessSet.MaxEnergy * 0.4f)
            {
                marketItem.battryYellowCell.SetActive(true);
                marketItem.battryRedCell.SetActive(true);
            }
            marketItem.recharge.SetActive(true);
            marketItem.Bettry.localPosition = new Vector3(marketItem.Bettry.localPosition.x, 74.2f, 0);
        }
        else if (chessSet.Energy == chessSet.MaxEnergy)
        {
            marketItem.Bettry.localPosition = new Vector3(marketItem.Bettry.localPosition.x, 12, 0);
            marketItem.recharge.SetActive(false);
        }

        marketItem.rechargeValue.text = chessSet.RechargeCost.ToString();
    }

    /// <summary>
    /// Plays the purchase animation on the cell currently recorded for the set. The buy view
    /// collapses, the owned view slides in, the stats pulse, and then the battery fills and shakes.
    /// Reloading and switching to the new set happen later, in the coroutine started by BattryFill.
    /// </summary>
    public void SetPurchased(mChessSet chessSet)
    {
        // The Dictionary indexer throws KeyNotFoundException if no shop-tab cell has been bound
        // for this set id.
        rMarketItem marketItem = setsRefDict[chessSet.SetID];
        // The owned view is placed 200 units right of its rest position with an empty battery at y
        // 12. This is the start state that the tweens below animate away from.
        marketItem.mySetsItems.transform.localPosition = new Vector3(200, 0, 0);
        marketItem.Bettry.localPosition = new Vector3(marketItem.Bettry.localPosition.x, 12, 0);
        marketItem.recharge.SetActive(false);
        marketItem.battryGreenCells.fillAmount = 0f;
        marketItem.mySetsItems.SetActive(true);
        marketItem.purchasedGlow.SetActive(true);
        // Each pulse grows to 1.3 times over 0.2 s and returns, because two Yoyo loops take 0.4 s
        // in total. The whole owned panel pulses more gently, to 1.1.
        Vector3 targetScale = new Vector3(1.3f,1.3f,1.3f);
        float duration = 0.2f;
        // Stored before the sequence plays, because the BattryFill callback reads this field
        // instead of a parameter.
        purchasedSetRef = marketItem;
        Sequence mySequence = DOTween.Sequence();
        // Order of the sequence: otherItems shrinks (0.25 s), then the owned view slides to x 0
        // (0.25 s), then every joined pulse starts together at 0.5 s.
        mySequence.Append(marketItem.otherItems.transform.DOScale(Vector3.zero,0.25f).SetEase(Ease.InBack)).Append(marketItem.mySetsItems.transform.DOLocalMoveX(0, 0.25f).SetEase(Ease.OutBack))
            .Append(marketItem.hintsObject.transform.DOScale(targetScale, duration).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo))
            .Join(marketItem.additionalTimeObject.transform.DOScale(targetScale, duration).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo))
            .Join(marketItem.undoObject.transform.DOScale(targetScale, duration).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo))
            .Join(marketItem.checkmateBonusObject.transform.DOScale(targetScale, duration).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo))
            .Join(marketItem.mySetsItems.transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), duration).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo));
        // The set type chooses both the sound and which picture pulses. Premium sets pulse
        // premiumSetElements, and other sets pulse the main image.
        if (chessSet.SetType == SetType.Premium)
        {
            Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.PremiumSetPurchaseSfx);
            mySequence.Join(marketItem.premiumSetElements.transform.DOScale(targetScale, duration).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo));
        }
        else
        {
            Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.RegularSetPurchaseSfx);
            mySequence.Join(marketItem.image.transform.DOScale(targetScale, duration).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo));
        }
        // The callback is appended after the joined pulses. The battery fill therefore starts once
        // the longest pulse ends, at about 0.9 s, and the 0.5 s shake runs alongside the fill
        // coroutine.
        mySequence.Join(marketItem.magnifingGlass.transform.DOScale(targetScale, duration).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo))
            .AppendCallback(BattryFill)
            .Append(marketItem.Bettry.transform.DOShakePosition(0.5f,10f,300,90f,false,true))
            .Play();
        // This sound plays at the same moment as the set-type sound above. Neither one waits for
        // the sequence.
        if (chessSet.CostType == CostType.Gems)
        {
            Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.BuyWithGemsSfx);
        }
        else
        {
            Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.BuyWithCoinsSfx);
        }
    }

    /// <summary>
    /// Tween callback with no arguments. It passes the stored purchased cell to the fill coroutine.
    /// </summary>
    public void BattryFill()
    {
       // The coroutine is hosted on the cMarket singleton rather than on this component.
       Singleton<cMarket>.Instance.StartCoroutine(BettryFillCoroutine(purchasedSetRef));
    }


    /// <summary>
    /// Fills the green battery of the given cell by 0.1 every 0.035 s, so an empty bar takes about
    /// ten steps, roughly 0.35 s. It then flashes the screen glow for 0.05 s and reloads the table.
    /// Only after that does it tell cMarket to use the set.
    /// </summary>
    IEnumerator BettryFillCoroutine(rMarketItem marketItemRef)
    {
        // The loop ends only once fillAmount reaches 1. Image.fillAmount clamps at 1, so the last
        // step stops exactly there.
        while (marketItemRef.battryGreenCells.fillAmount < 1f)
        {
            yield return new WaitForSeconds(0.035f);
            marketItemRef.battryGreenCells.fillAmount += 0.1f;
        }
        marketRefs.instantGlow.SetActive(true);
        yield return new WaitForSeconds(0.05f);
        marketRefs.instantGlow.SetActive(false);
        // Reloading rebinds rows from the updated data, which replaces the animated cell's
        // temporary state.
        ReloadData();
        yield return new WaitForSeconds(0.01f);
        // The set id is read from the cell when the animation ends, so it is whatever set that
        // cell shows at that moment.
        PurchasedSetAnimationCompleted(marketItemRef.setId);
    }

    /// <summary>
    /// Called only at the end of the purchase fill. It switches the player to the newly bought set
    /// through cMarket.
    /// </summary>
    private void PurchasedSetAnimationCompleted(int setId)
    {
        Singleton<cMarket>.Instance.UseChessSet(setId);
    }

    /// <summary>
    /// Changes the buttons from buy to owned on every recorded shop-tab cell whose set is now in
    /// the inventory, then reloads the table so the rows are rebound from data.
    /// </summary>
    public void ChangeSetStateToPurchased()
    {
        foreach (KeyValuePair<int, rMarketItem> entry in setsRefDict)
        {
            if (Singleton<cChessSet>.Instance.IsChesssetPurchased(entry.Key))
            {
                entry.Value.buybutton.SetActive(false);
                entry.Value.ownedbutton.SetActive(true);
            }
        }
        ReloadData();
    }

    /// <summary>
    /// Updates a cell in place after a recharge. The bar is forced to full while the label shows
    /// the Energy the passed set holds. The table reloads only after the battery has dropped back
    /// to y 12.
    /// </summary>
    public void SetRecharged(mChessSet chessSet)
    {
        // On My Sets the tapped cell is in mySetsRefDict, not in the shop tabs' dictionary.
        rMarketItem marketItem = currentTab == cMarket.Market.MySets ? mySetsRefDict[chessSet.SetID] : setsRefDict[chessSet.SetID];
        marketItem.battryYellowCell.SetActive(false);
        marketItem.battryRedCell.SetActive(false);
        marketItem.battryGreenCells.fillAmount = 1f;
        marketItem.currentCharging.text = chessSet.Energy + "/ " + chessSet.MaxEnergy;
        // The 0.5 s OutBack move overshoots slightly before settling at y 12. ReloadData runs as
        // the sequence's final callback.
        DOTween.Sequence().Append(marketItem.Bettry.DOLocalMoveY(12, 0.5f).SetEase(Ease.OutBack)).AppendCallback(ReloadData).Play();
        marketItem.recharge.SetActive(false);
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.SetRechargeSfx);
    }

    /// <summary>
    /// Reloads the table view of the most recently selected tab. It stays null until SelectTab has
    /// selected a tab.
    /// </summary>
    private void ReloadData()
    {
        tableView.ReloadData();
    }

    /// <summary>
    /// The activated set's cell is the tapped one, in the current tab's dictionary; the previous
    /// set's cell is there only if its tab has been shown. The toggles give instant feedback before
    /// the reload rebinds rows from the current set.
    /// </summary>
    public void ActivateSet(int activateSetID, int previousSetID)
    {
        Dictionary<int, rMarketItem> refDict = currentTab == cMarket.Market.MySets ? mySetsRefDict : setsRefDict;
        rMarketItem marketItem = refDict[activateSetID];
        rMarketItem previousSetMarketItem;
        marketItem.ActivateState.SetActive(true);
        marketItem.activateButton.SetActive(false);
        marketItem.ActiveGlow.SetActive(true);
        // Pulses the active state to 1.04 times and back over 0.4 s.
        DOTween.Sequence().Append(marketItem.ActivateState.transform.DOScale(new Vector3(1.04f, 1.04f, 1.04f), 0.2f).SetLoops(2,LoopType.Yoyo)).Play();
        // TryGetValue is used because the previous set may not have a recorded cell, and the
        // indexer would throw.
        if (refDict.TryGetValue(previousSetID, out previousSetMarketItem))
        {
            previousSetMarketItem.ActivateState.SetActive(false);
            previousSetMarketItem.activateButton.SetActive(true);
            previousSetMarketItem.ActiveGlow.SetActive(false);
        }
        ReloadData();
    }

    /// <summary>
    /// Slides the tab strip off to the left, drops the scrollers 900 units down and shrinks the top
    /// bars, all in parallel over 0.2 s. The screen is then torn down.
    /// </summary>
    public void PlayExitAnimation()
    {
        Sequence sequence = DOTween.Sequence();
        sequence.Append(marketRefs.topTaps.DOLocalMoveX(-700, 0.2f).SetEase(Ease.Linear)).
            Join(marketRefs.allScrollersContainer.transform.DOLocalMoveY(-900, 0.2f).SetEase(Ease.Linear))
            .Join(marketRefs.topsBarsContainer.transform.DOScale(Vector3.zero, 0.2f))
            .AppendCallback(ExitAnimationComplete)
            .Play();
    }

    /// <summary>
    /// Runs as the final callback of the exit sequence.
    /// </summary>
    public void ExitAnimationComplete()
    {
        Singleton<cMarket>.Instance.ExitAnimationComplete();
        // cMarket is notified before the market object is destroyed.
        Close();
    }

    private void Close()
    {
        // Destroys the market object that was passed to Open, which contains all the referenced
        // UI.
        Destroy(marketRefs.gameObject);
    }

    /// <summary>
    /// Searches the loaded sprites for one whose name matches the set name exactly. String.Equals
    /// is case-sensitive here.
    /// </summary>
    private Sprite GetChessSetSprite(string name)
    {
        Sprite imageSprite = new Sprite();
        for (int i = 0; i < chessSetsSprites.Length; i++)
        {
            if (name.Equals(chessSetsSprites[i].name))
            {
                return chessSetsSprites[i];
            }
        }
        // When no sprite matches, a new empty Sprite is returned instead of null.
        return imageSprite;
    }

}
