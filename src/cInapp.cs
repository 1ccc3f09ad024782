/*
 * Wraps Unity Purchasing for the game. Initialize builds a store configuration from the given
 * products and starts asynchronous setup, and OnInitialized or OnInitializeFailed reports the
 * result. Purchase starts a store transaction, whose outcome comes back through ProcessPurchase or
 * OnPurchaseFailed. Each processed receipt is handed to cInappHelper and sent to cPlayfabServer
 * for validation. The price and Amazon user lookups return an empty string until setup has
 * finished.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections.Generic;

public class kInapps 
{
    public const string kPublicKey = "";
}

public class cInapp : Singleton<cInapp>, IStoreListener
{
    /// <summary>
    /// Static, so the controller stored by OnInitialized is shared by every instance; IsInitialized
    /// needs both fields set.
    /// </summary>
    private static IStoreController storeController;          // The Unity Purchasing system.
    private static IExtensionProvider iStoreExtensionProvider;      // The store-specific Purchasing subsystems.

    private bool m_PurchaseInProgress;

    public void Open()
    {

    }
    
    public void Close()
    {

    }
    
    private bool IsInitialized()
    {
        return storeController != null && iStoreExtensionProvider != null;
    }

    public void Initialize(List<ProductDefinition> prods)
    {
        // Once OnInitialized has stored both fields, further calls do nothing.
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProducts(prods);
        // Setup is asynchronous: this object later receives OnInitialized or OnInitializeFailed,
        // so a purchase can't start right after this returns.
        UnityPurchasing.Initialize(this, builder);
    }



    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
        iStoreExtensionProvider = extensions;
    }
    
    
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.LogError(" FAIL to Initialized. " + error);
    }

    /// <summary>
    /// A purchase starts only when setup is done and the product exists and is available; otherwise
    /// an error is logged. The outcome arrives later in ProcessPurchase or OnPurchaseFailed.
    /// </summary>
    public void Purchase(string productId)
    {
        if (IsInitialized())
        {

            Product product = storeController.products.WithID(productId);
            if (product != null && product.availableToPurchase)
            {
                storeController.InitiatePurchase(product);
            }
            else
            {
                Debug.LogError(productId + " : FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }

        // Otherwise ...
        else
        {

            Debug.LogError(productId + " FAIL. Not initialized.");
        }
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        Product product = args.purchasedProduct;
        mStoreRecipt reciept = cInappHelper.Instance.GetStoreReciept(product.receipt);
        reciept.CurrencyCode = args.purchasedProduct.metadata.isoCurrencyCode;
        // localizedPrice is scaled to minor units and the cast drops any fraction, so 4.99 becomes
        // 499.
        reciept.PurchasePrice = (uint)(args.purchasedProduct.metadata.localizedPrice * 100);
        reciept.ProductID = args.purchasedProduct.definition.id;
        cInappHelper.Instance.AddPendingPurchase(reciept);
        cPlayfabServer.Instance.ValidateIAP(reciept);
        // Complete ends the transaction at the store straight away; from here, the pending entry
        // and the ValidateIAP call above carry the purchase.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        cInappHelper.Instance.PurchaseFailed(failureReason.ToString());
    }

    public string GetLocalizePriceByProductID(string productID)
    {
        string result = string.Empty;
        if (IsInitialized())
        {
            // The result is the ISO currency code, a space, then the price, such as "USD 4.99"; it
            // stays empty before initialization.
            result = storeController.products.WithID(productID).metadata.isoCurrencyCode.ToString() + " ";
            result += storeController.products.WithID(productID).metadata.localizedPrice.ToString();
        }

        return result;
    }

    public string GetAmazonUserId()
    {
        string result = string.Empty;
        if(IsInitialized())
            result = iStoreExtensionProvider.GetExtension<IAmazonExtensions>().amazonUserId;

        return result;
    }

}
