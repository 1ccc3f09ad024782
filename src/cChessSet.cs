/*
 * Keeps the player's active chess set and its per-game hint and undo counters. Open must run
 * first, because it caches the cMasterPrefs instance that most methods read, then
 * SetCurrentChessSet loads the set whose ID cMasterPrefs holds. Set records come from the
 * cMasterPrefs inventory, while catalogue values come from cEconomyReader.ChessSetsList. Any
 * lookup by ID scans its list and falls back to slot 0 when nothing matches. Energy changes go
 * back through cMasterPrefs.UpdateChessSet with the record's slot, while hint and undo counts live
 * only in this object.
 */
using System.Collections.Generic;
using UnityEngine;

//stores and provides chesseSet data
public class cChessSet : Singleton<cChessSet>
{
	private cMasterPrefs masterPrefInstance;

	private int currentChessSetIndex;
	private mChessSet currentChessSet;

	//hint & undo count
	private int hintCount;
    private int undoCount;

	private int currentChessSetID = (int)ChessSetID.Default;

	public void Open(){
		masterPrefInstance = Singleton<cMasterPrefs>.Instance;
		currentChessSetIndex = 0;
        SetCurrentChessSet();
    }

    public void Close(){

    }

    /// <summary>
    /// Re-reads the chosen set ID and fetches its inventory record, then refills both counters from
    /// that set's Hint and Undo, so any set change also resets them. cPlayer.SetChessSet runs only
    /// after the new record is in place.
    /// </summary>
    public void SetCurrentChessSet(){

		currentChessSetID = masterPrefInstance.CurrentChessSetID;
        currentChessSet = GetCurrentChessSet();
		
		hintCount = currentChessSet.Hint;
		undoCount = currentChessSet.Undo;

        Singleton<cPlayer>.Instance.SetChessSet();
		
		Debug.Log(hintCount + " :: " + undoCount);  
    }

	/// <summary>
	/// An ID that is not in the inventory yields the record in slot 0.
	/// </summary>
	public mChessSet GetCurrentChessSet(){

		int currentSetIndex = GetChessSetIndex(currentChessSetID);
		
		return masterPrefInstance.ChessInventory[currentSetIndex];
	}

	public void AddChessSetToInventory(mChessSet chessSet){
		masterPrefInstance.AddChessSet(chessSet);
	}

	public void RemoveChessSet(mChessSet chessSet){
		masterPrefInstance.RemoveChessSet(chessSet);
	}

	public List<mChessSet> GetChessSetInventory(){
		return masterPrefInstance.ChessInventory;
	}

	public bool IsChesssetPurchased(int chessSetID){
		return masterPrefInstance.IsChessSetPurchased(chessSetID);
	}

	public mChessSet GetChessSetFromInventory(int chessSetID){
		return masterPrefInstance.GetChessSetFromInventory(chessSetID);
	}

	//hint
    public int GetHintCount()
    {
		return hintCount;
    }

	public int GetMaxHintCount(){
		return currentChessSet.Hint;
	}

    /// <summary>
    /// Refills the counter to the set's Hint. ConsumeHint then stops at 0: with Hint 3, three calls
    /// reach 0 and a fourth leaves it at 0.
    /// </summary>
    public void ResetHintCount()
    {
        hintCount = currentChessSet.Hint;
    }

    public void ConsumeHint()
    {
    	if(hintCount > 0)
    	{
    		hintCount--;
    	}

    }

	//energy
	public void RechargeChessSet(int chessSetID){
		// Restores the given set's energy to MaxEnergy and writes the record back to the same
		// slot. An unknown ID recharges slot 0.
		int index = GetChessSetIndex(chessSetID);
		mChessSet chessSet = masterPrefInstance.ChessInventory[index];
		chessSet.Energy = chessSet.MaxEnergy;
		masterPrefInstance.UpdateChessSet(chessSet,index);
	}

	public int GetEnergy(){
		return currentChessSet.Energy;
	}

	public void ConsumeEnergy(){
		// Infinite energy is never decremented, and zero never goes negative.
		if( currentChessSet.Energy > 0 && currentChessSet.Energy != kChessSet.kInfiniteEnergy){
			currentChessSet.Energy--;
			// The slot is looked up again, since a lookup of another set (a recharge, say) moves
			// currentChessSetIndex.
			masterPrefInstance.UpdateChessSet(currentChessSet,GetChessSetIndex(currentChessSetID));
		}
	}

	//CheckMate Bonus
	public int GetCheckMateBonus(){
		// With CheckMateBonus 2 and no per-point value loaded from the economy file, the fallback
		// 500 gives 1000 coins.
		return currentChessSet.CheckMateBonus * Singleton<cEconomyReader>.Instance.CheckMateBonusCoinsPerPoint;
	}

	//extra time
	public int GetBaseMoveTime(){
		return currentChessSet.BaseExtraTime;
	}

	public int GetExtraMoveTime(){
		return currentChessSet.BonusExtraTime;
	}

	/// <summary>
	/// These ID overloads read the economy catalogue and never the inventory. An unknown ID reads
	/// the first catalogue entry.
	/// </summary>
	public int GetBaseMoveTime(int chessSetID){
		int index = GetChessSetIndexFromEconomy(chessSetID);
		return Singleton<cEconomyReader>.Instance.ChessSetsList[index].BaseExtraTime;
	}

	public int GetExtraMoveTime(int chessSetID){
		int index = GetChessSetIndexFromEconomy(chessSetID);
		return Singleton<cEconomyReader>.Instance.ChessSetsList[index].BonusExtraTime;
	}

	//undo
	public int GetUndoCount()
    {
		return undoCount;
    }

	public int GetMaxUndoCount(){
		return currentChessSet.Undo;
	}


    /// <summary>
    /// Refills the undo counter to the set's Undo. ConsumeUndo counts down and never goes below 0.
    /// </summary>
    public void ResetUndoCount()
    {
        undoCount = currentChessSet.Undo;
    }

    public void ConsumeUndo()
    {
    	if(undoCount > 0)
    	{
    		undoCount--;
    	}
    }
	#region GetIndex
	/// <summary>
	/// Returns the first slot whose SetID matches, or 0 when none does. Callers cannot tell the
	/// no-match 0 from a real match in slot 0.
	/// </summary>
	private int GetChessSetIndex(int chessSetID){
		List<mChessSet> chessSetInventory = masterPrefInstance.ChessInventory;
		mChessSet chessSet = null;
		for(int i = 0; i < chessSetInventory.Count; i++){
			chessSet = chessSetInventory[i];
			if(chessSet.SetID == chessSetID){
				// Side effect: a successful lookup also moves currentChessSetIndex.
				currentChessSetIndex = i;
				return i;
			}
		}
		return 0;
	}

	/// <summary>
	/// Same scan over the economy catalogue, but it leaves currentChessSetIndex alone.
	/// </summary>
	private int GetChessSetIndexFromEconomy(int chessSetID){
		List<mChessSet> chessSetInventory = Singleton<cEconomyReader>.Instance.ChessSetsList;
		mChessSet chessSet = null;
		for(int i = 0; i < chessSetInventory.Count; i++){
			chessSet = chessSetInventory[i];
			if(chessSet.SetID == chessSetID){
				return i;
			}
		}
		return 0;
	}

	public string GetChessSetName(int id){
		int index = GetChessSetIndexFromEconomy(id);
		return Singleton<cEconomyReader>.Instance.ChessSetsList[index].Name;
	}
	#endregion

	/// <summary>
	/// Returns the position of the first standard set whose UnlockedLevel exceeds level, or the
	/// list count if none does. With unlock levels 1, 3, 5 and level 4, the loop passes 1 and 3 and
	/// stops at 5, returning 2.
	/// </summary>
	public int GetStandardUnlockedChessSetIndex(int level){
		List<mChessSet> standardList = Singleton<cMarket>.Instance.standardSetList;
		int index = 0;
		for(; index < standardList.Count ; index++){
			if(standardList[index].UnlockedLevel > level){
				break;
			}
		}

		return index;
	}

}

/// <summary>
/// Cast from the number in a chess-set row's first column, so Standard is 0, Premium 1 and Country
/// 2.
/// </summary>
public enum SetType{
	Standard,Premium,Country
}

public enum CostType{ Coins,Gems}

/// <summary>
/// Plain record of one chess set, filled from a row by cEconomyReader.LoadChessSets. Energy is the
/// only field cChessSet changes afterwards.
/// </summary>
public class mChessSet
{
	private SetType _setType;
    private int _setID;
    private string _name;
	private int _cost;
	private int _unlockedLevel;
    private int _baseExtraTime;
	private int _bonusExtraTime;
    private int _undo;
    private int _hint;
    private int _checkMateBonus;
 	private int _energy;
	private int _maxEnergy;
	private int _rechargeCost;
	private CostType _costType;
	private CostType _rechargeCostType;

    private bool _isChessSetPurchased;

	public string Name {
		get {
			return _name;
		}
		set {
			_name = value;
		}
	}
	public SetType SetType {
		get {
			return _setType;
		}
		set {
			_setType = value;
		}
	}
	public int SetID {
		get {
			return _setID;
		}
		set {
			_setID = value;
		}
	}
	public int Cost {
		get {
			return _cost;
		}
		set {
			_cost = value;
		}
	}
	public int UnlockedLevel {
		get {
			return _unlockedLevel;
		}
		set {
			_unlockedLevel = value;
		}
	}
	public int BaseExtraTime {
		get {
			return _baseExtraTime;
		}
		set {
			_baseExtraTime = value;
		}
	}
	public int BonusExtraTime {
		get {
			return _bonusExtraTime;
		}
		set {
			_bonusExtraTime = value;
		}
	}
	public int Undo {
		get {
			return _undo;
		}
		set {
			_undo = value;
		}
	}
	public int Hint {
		get {
			return _hint;
		}
		set {
			_hint = value;
		}
	}
	public int CheckMateBonus {
		get {
			return _checkMateBonus;
		}
		set {
			_checkMateBonus = value;
		}
	}
	public int Energy {
		get {
			return _energy;
		}
		set {
			_energy = value;
		}
	}
	public int MaxEnergy {
		get {
			return _maxEnergy;
		}
		set {
			_maxEnergy = value;
		}
	}
	public int RechargeCost {
		get {
			return _rechargeCost;
		}
		set {
			_rechargeCost = value;
		}
	}
	public CostType CostType {
		get {
			return _costType;
		}
		set {
			_costType = value;
		}
	}
	public CostType RechargeCostType {
		get {
			return _rechargeCostType;
		}
		set {
			_rechargeCostType = value;
		}
	}
	public bool IsChessSetPurchased {
		get {
			return _isChessSetPurchased;
		}
		set {
			_isChessSetPurchased = value;
		}
	}
}

/// <summary>
/// Default is 1 and each later name is one more than the one before it, so Standard1 is 2. These
/// values are what SetID is compared with.
/// </summary>
public enum ChessSetID{
	Default = 1,
	Standard1,
	Standard2,
	Standard3,
	Standard4,
	Standard5,
	Standard6,
	Standard7,
	CRC1,
	CRC2,
	CRC3,
	CRC4,
	CRC5,
	MK1,
	MK2,
	MK3,
	WarChess,
	TimeLapse,
	Kamikaze,
	UncertainSquare,
	MistakenIdentity,
	Shrink,
	Royal1,
	Royal2,
	Royal3,
	Igor,
	Fusion,
	Wild,
	Glass,
	Grassland_Skirmish,
	Jurassic_World,
	Trickster,
	Saucer,
	Indiana_Jones,
	Embedded,
	Relativity,
	Memento
}
