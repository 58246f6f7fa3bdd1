// Stands in for Unity IAP (UnityEngine.Purchasing), as InAppPurchaser calls it: a store. Initialize
// answers OnInitialized with the products the builder added, priced from the store's catalogue,
// which the host fills (UnityPurchasing.Catalogue); a product missing from it is not available,
// and with none available Initialize answers OnInitializeFailed(NoProductsAvailable). A purchase
// answers unpaid (OnPurchaseFailed, PaymentDeclined). Only a test's own call to
// StoreController.CompletePaidPurchase makes a payment go through (ProcessPurchase). Restore is the
// Apple store's extension; it answers true with nothing to restore.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }

    public enum InitializationFailureReason { NoProductsAvailable }

    public enum PurchaseProcessingResult { Complete }

    public enum PurchaseFailureReason { ProductUnavailable, PaymentDeclined }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason reason);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }

        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }
    }

    public class ProductMetadata
    {
        internal ProductMetadata(string localizedPriceString)
        {
            this.localizedPriceString = localizedPriceString;
        }

        public string localizedPriceString { get; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata, bool availableToPurchase)
        {
            this.definition = definition;
            this.metadata = metadata;
            this.availableToPurchase = availableToPurchase;
        }

        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        public bool availableToPurchase { get; }
    }

    public class ProductCollection
    {
        private readonly List<Product> all;

        internal ProductCollection(List<Product> all)
        {
            this.all = all;
        }

        // The product with that id, or null.
        public Product WithID(string id) => all.Find(p => p.definition.id == id);

        internal bool AnyAvailable => all.Exists(p => p.availableToPurchase);
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; }
    }

    // A product's id in each store, filled by a collection initializer: { id, storeName }.
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Dictionary<string, string> idByStore = new Dictionary<string, string>();

        public void Add(string id, string storeName)
        {
            idByStore[storeName] = id;
        }

        internal string For(string storeName) => idByStore.TryGetValue(storeName, out string id) ? id : null;

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => idByStore.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class StandardPurchasingModule
    {
        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();

        // The store this device buys from: Apple's on iPhone and Mac, Google Play otherwise.
        internal string StoreName =>
            Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer
                ? AppleAppStore.Name
                : GooglePlay.Name;
    }

    public class ConfigurationBuilder
    {
        internal readonly StandardPurchasingModule module;
        internal readonly List<(string id, ProductType type, IDs storeIDs)> products =
            new List<(string id, ProductType type, IDs storeIDs)>();

        private ConfigurationBuilder(StandardPurchasingModule module)
        {
            this.module = module;
        }

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder(module);

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products.Add((id, type, storeIDs));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // The store's catalogue: the id the store knows a product by (its store-specific id) to
        // its price string. Filled by the host.
        public static Dictionary<string, string> Catalogue = new Dictionary<string, string>();

        // The controller of the last successful Initialize, for a test to reach.
        public static StoreController Controller { get; private set; }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            string store = builder.module.StoreName;
            var products = new List<Product>();
            foreach (var (id, type, storeIDs) in builder.products)
            {
                string storeId = storeIDs?.For(store) ?? id;
                bool listed = Catalogue != null && Catalogue.TryGetValue(storeId, out _);
                string price = listed ? Catalogue[storeId] : "";
                products.Add(new Product(new ProductDefinition(id, storeId, type), new ProductMetadata(price), listed));
            }
            var collection = new ProductCollection(products);
            if (!collection.AnyAvailable)
            {
                Controller = null;
                Debug.Log("Store (" + store + "): none of " + products.Count + " products in the catalogue");
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            Controller = new StoreController(listener, collection, store);
            Debug.Log("Store (" + store + "): initialized with " + products.Count + " products");
            listener.OnInitialized(Controller, new ExtensionProvider());
        }
    }

    public class StoreController : IStoreController
    {
        private readonly IStoreListener listener;
        private readonly string store;

        internal StoreController(IStoreListener listener, ProductCollection products, string store)
        {
            this.listener = listener;
            this.products = products;
            this.store = store;
        }

        public ProductCollection products { get; }

        // The player is asked to pay and does not: the purchase fails.
        public void InitiatePurchase(Product product)
        {
            if (product == null || !product.availableToPurchase)
            {
                Debug.Log("Store (" + store + "): purchase of " + product?.definition.id + " failed, product unavailable");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                return;
            }
            Debug.Log("Store (" + store + "): purchase of " + product.definition.storeSpecificId + " ("
                      + product.metadata.localizedPriceString + ") not paid, payment declined");
            listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }

        // For a test only: the payment for that product goes through and the game is told to
        // deliver it. Nothing in the store calls this.
        public PurchaseProcessingResult CompletePaidPurchase(string productId)
        {
            Product product = products.WithID(productId);
            if (product == null || !product.availableToPurchase)
                throw new ArgumentException("product not in the store: " + productId);
            Debug.Log("Store (" + store + "): purchase of " + product.definition.storeSpecificId + " ("
                      + product.metadata.localizedPriceString + ") paid");
            return listener.ProcessPurchase(new PurchaseEventArgs(product));
        }
    }

    internal sealed class ExtensionProvider : IExtensionProvider, IAppleExtensions
    {
        public T GetExtension<T>() => this is T extension ? extension : default;

        // The store keeps no record of earlier payments, so there is never anything to restore.
        public void RestoreTransactions(Action<bool> callback)
        {
            Debug.Log("Store (" + AppleAppStore.Name + "): restore finished, nothing to restore");
            callback?.Invoke(true);
        }
    }
}
