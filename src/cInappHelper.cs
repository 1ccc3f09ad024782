using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using Facebook.MiniJSON;

/// <summary>
/// Glue between the coin and gem shops, the store (cInapp) and the receipt check (cPlayfabServer).
/// Coins or gems are granted only in PurchaseSuccess, which only a validated receipt reaches.
/// </summary>
public class cInappHelper : Singleton<cInappHelper>
{
	/// <summary>
	/// Sets up the store with the bundle names of every coin and gem pack.
	/// </summary>
	public void Open()
	{
		List<ProductDefinition> products = new List<ProductDefinition>();
		foreach (mInapp item in AllPacks())
		{
			products.Add(new ProductDefinition(item.BundleName, (ProductType)(int)item.ProductType));
		}
		cInapp.Instance.Initialize(products);
	}

	public void Purchase(string bundleName)
	{
		cInapp.Instance.Purchase(bundleName);
	}

	public string GetLocalisedItemPrice(string bundleName)
	{
		return cInapp.Instance.GetLocalizePriceByProductID(bundleName);
	}

	/// <summary>
	/// The store's receipt carries a Payload whose json and signature are what the receipt check
	/// needs.
	/// </summary>
	public mStoreRecipt GetStoreReciept(string storeReceipt)
	{
		mStoreRecipt reciept = new mStoreRecipt();
		Dictionary<string, object> receiptData = Json.Deserialize(storeReceipt) as Dictionary<string, object>;
		Dictionary<string, object> payload = Json.Deserialize((string)receiptData["Payload"]) as Dictionary<string, object>;
		reciept.Receipt = (string)payload["json"];
		reciept.Signature = (string)payload["signature"];
		return reciept;
	}

	public void AddPendingPurchase(mStoreRecipt reciept)
	{
		Singleton<cMasterPrefs>.Instance.PendingPurchase = reciept;
	}

	/// <summary>
	/// Grants the pack whose bundle name the receipt names, clears the pending receipt and shows
	/// the reward.
	/// </summary>
	public void PurchaseSuccess(mStoreRecipt reciept)
	{
		Singleton<cMasterPrefs>.Instance.PendingPurchase = null;
		mInapp item = GetPack(reciept.ProductID);
		if (item == null)
			return;

		bool isCoins = item.IAPType == InappType.Coins;
		if (isCoins)
		{
			Singleton<cPlayer>.Instance.AddCoins(item.Amount);
			Singleton<cMainHud>.Instance.AddCoinsAnimation(item.Amount, 1f, 1f);
		}
		else
		{
			Singleton<cPlayer>.Instance.AddGems(item.Amount);
			Singleton<cMainHud>.Instance.AddGemsAnimation(item.Amount, 1f, 1f);
		}
		Singleton<cMainHud>.Instance.ShowReward(item.Amount, isCoins, "PURCHASED");
		Singleton<cAnalytics>.Instance.LogTransaction(item.BundleName, item.Price, reciept.Receipt, reciept.Signature);
	}

	public void PurchaseFailed(string message)
	{
		Singleton<cMasterPrefs>.Instance.PendingPurchase = null;
		Singleton<cCommonDialog>.Instance.Show("Purchase failed", message, DialogButtonType.Ok, null);
	}

	public string GetInappType(string productId)
	{
		mInapp item = GetPack(productId);
		return item == null ? string.Empty : item.IAPType.ToString();
	}

	mInapp GetPack(string bundleName)
	{
		return AllPacks().Find(item => item.BundleName == bundleName);
	}

	List<mInapp> AllPacks()
	{
		List<mInapp> packs = new List<mInapp>(Singleton<cEconomyReader>.Instance.CoinMarketItems);
		packs.AddRange(Singleton<cEconomyReader>.Instance.GemsMarketItems);
		return packs;
	}
}
