// Stand-in for the engine's in-app purchasing module (UnityEngine.Purchasing): initialises with the products asked
// for; a purchase is unpaid (OnPurchaseFailed) unless a test's own call set StandardPurchasingModule.TestPaid, and
// then ProcessPurchase gets a Google Play receipt. Answers come in the loop.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, PaymentDeclined }

    public class ProductDefinition
    {
        public string id { get; }
        public ProductType type { get; }
        public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
    }

    /// <summary>Every product here costs the same plain price; the store console that would set prices is absent.</summary>
    public class ProductMetadata
    {
        public string localizedPriceString { get; } = "$0.99";
        public string localizedTitle { get; }
        public decimal localizedPrice { get; } = 0.99m;
        public string isoCurrencyCode { get; } = "USD";
        internal ProductMetadata(string title) { localizedTitle = title; }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        /// <summary>
        /// Always true in this stub, whereas Unity IAP sets it from what the store reports for the
        /// product.
        /// </summary>
        public bool availableToPurchase => true;
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }
        internal Product(ProductDefinition definition) { this.definition = definition; metadata = new ProductMetadata(definition.id); }
    }

    public class ProductCollection
    {
        readonly List<Product> products;
        internal ProductCollection(IEnumerable<ProductDefinition> definitions) { products = definitions.Select(d => new Product(d)).ToList(); }
        public Product[] all => products.ToArray();
        public Product WithID(string id) => products.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }
    public interface IAmazonExtensions : IStoreExtension { string amazonUserId { get; } }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        /// <summary>Stand-in-only switch: purchases are paid while a test's own call has set it. Nothing else sets it.</summary>
        public static bool TestPaid;

        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        ConfigurationBuilder() { }
        /// <summary>
        /// The modules are ignored here, whereas in Unity IAP the module passed in chooses the
        /// store.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProducts(IEnumerable<ProductDefinition> products)
        {
            foreach (var p in products)
                if (!this.products.Any(q => q.id == p.id)) this.products.Add(p);
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var definitions = builder.products.ToList();
            InLoop.Post(() =>
            {
                if (definitions.Count == 0) listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                else listener.OnInitialized(new StoreController(listener, definitions), new Extensions());
            });
        }
    }

    class Extensions : IExtensionProvider, IAmazonExtensions
    {
        /// <summary>No Amazon account here.</summary>
        public string amazonUserId => "";
        public T GetExtension<T>() where T : IStoreExtension => this is T t ? t : default;
    }

    class StoreController : IStoreController
    {
        readonly IStoreListener listener;
        bool busy;

        public StoreController(IStoreListener listener, List<ProductDefinition> definitions)
        {
            this.listener = listener;
            products = new ProductCollection(definitions);
        }

        public ProductCollection products { get; }

        public void InitiatePurchase(Product product)
        {
            if (busy)
            {
                InLoop.Post(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.ExistingPurchasePending));
                return;
            }
            busy = true;
            InLoop.Post(() =>
            {
                busy = false;
                if (product == null || products.WithID(product.definition.id) != product)
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                else if (!StandardPurchasingModule.TestPaid)
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                else
                {
                    StoreReceipts.Issue(product);
                    Debug.Log("Store: paid purchase of " + product.definition.id);
                    // The returned result is ignored in this stub, which has no
                    // ConfirmPendingPurchase; in Unity IAP a Pending result leaves the purchase
                    // unfinished until that call confirms it.
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
            });
        }
    }
}
