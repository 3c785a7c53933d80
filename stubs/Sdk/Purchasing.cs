// Stand-in for Unity IAP, legacy IStoreListener API (UnityEngine.Purchasing, UnityEngine.Purchasing.Security),
// and for the GooglePlayTangle/AppleTangle classes its obfuscator generates. The stand-in store has no price
// list and answers every purchase unpaid (PaymentDeclined) unless a test's own call sets StandInStore.StandInPays.
// The receipt validator has no keys and refuses every receipt; the tangles hold no key data.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Lets the game's purchase code run with no store: UnityPurchasing.Initialize builds a
    /// StandInStore from the products that ConfigurationBuilder.AddProduct gathered and hands it to
    /// the listener as both the controller and the extension provider, within the same call rather
    /// than later as Unity IAP does. InitiatePurchase also answers within the call, through
    /// OnPurchaseFailed or ProcessPurchase.
    /// </summary>
    public enum ProductType { Consumable, NonConsumable }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { ProductUnavailable, PaymentDeclined }

    public static class GooglePlay { public const string Name = "GooglePlay"; }
    public static class AppleAppStore { public const string Name = "AppleAppStore"; }

    public interface IPurchasingModule { }
    public interface IStoreConfiguration { }
    public interface IStoreExtension { }

    public interface IGooglePlayConfiguration : IStoreConfiguration
    {
        void SetPublicKey(string key);
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static StandardPurchasingModule instance;

        public static StandardPurchasingModule Instance()
        {
            if (instance == null)
                instance = new StandardPurchasingModule();
            return instance;
        }
    }

    /// <summary>Store-specific ids of one product: store name -> id in that store.</summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> ids = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores)
                ids[store] = id;
        }

        internal string IdIn(string store, string fallback)
        {
            string id;
            return ids.TryGetValue(store, out id) ? id : fallback;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return ids.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class ConfigurationBuilder
    {
        class GooglePlayConfiguration : IGooglePlayConfiguration
        {
            public string publicKey;
            public void SetPublicKey(string key) { publicKey = key; }
        }

        readonly GooglePlayConfiguration googlePlay = new GooglePlayConfiguration();
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        ConfigurationBuilder() { }

        /// <summary>
        /// The modules are ignored, unlike Unity IAP, where they pick the store; here the store is
        /// always the one named by StandInStore.StoreName.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public T Configure<T>() where T : IStoreConfiguration
        {
            if (googlePlay is T)
                return (T)(object)googlePlay;
            throw new ArgumentException("The stand-in store has no configuration " + typeof(T).Name);
        }

        /// <summary>
        /// The product type is ignored, unlike Unity IAP, which keeps it on the definition; a later
        /// add with the same id replaces the earlier one.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products.RemoveAll(p => p.id == id);
            products.Add(new ProductDefinition(id, storeIDs == null ? id : storeIDs.IdIn(StandInStore.StoreName, id)));
            return this;
        }
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id, string storeSpecificId)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
        }

        public string id { get; private set; }
        internal string storeSpecificId { get; private set; }
    }

    public class ProductMetadata
    {
        internal ProductMetadata(string title, string description, string currencyCode, decimal price, string priceString)
        {
            localizedTitle = title;
            localizedDescription = description;
            isoCurrencyCode = currencyCode;
            localizedPrice = price;
            localizedPriceString = priceString;
        }

        public string localizedTitle { get; private set; }
        public string localizedDescription { get; private set; }
        public string isoCurrencyCode { get; private set; }
        public decimal localizedPrice { get; private set; }
        public string localizedPriceString { get; private set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata, bool availableToPurchase)
        {
            this.definition = definition;
            this.metadata = metadata;
            this.availableToPurchase = availableToPurchase;
        }

        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; private set; }
        public string receipt { get; internal set; }
        internal string transactionID;
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] all) { this.all = all; }

        public Product[] all { get; private set; }

        internal Product WithID(string id)
        {
            return all.FirstOrDefault(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }

        public Product purchasedProduct { get; private set; }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            StandInStore store = new StandInStore(listener, builder.products);
            listener.OnInitialized(store, store);
        }
    }

    /// <summary>
    /// The store behind UnityPurchasing: it knows the registered products but no prices (a null localized price), and it takes no
    /// payment. Every purchase fails with PaymentDeclined unless StandInPays is set (only a test's own call
    /// sets it); then the purchase goes to ProcessPurchase with a receipt. Nothing has been bought before,
    /// so there is nothing to restore.
    /// </summary>
    public class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        public const string StoreName = GooglePlay.Name;

        public static bool StandInPays;

        readonly IStoreListener listener;
        int lastTransaction;

        internal StandInStore(IStoreListener listener, List<ProductDefinition> definitions)
        {
            this.listener = listener;
            // Each product is available, titled with its id, priced 0 with a null price string,
            // where Unity IAP takes the metadata from the store's catalogue.
            products = new ProductCollection(definitions.Select(d =>
                new Product(d, new ProductMetadata(d.id, "", "USD", 0m, null), true)).ToArray());
        }

        public ProductCollection products { get; private set; }

        public void InitiatePurchase(string productId)
        {
            Product product = products.WithID(productId);
            if (product == null)
            {
                listener.OnPurchaseFailed(new Product(new ProductDefinition(productId, productId),
                    new ProductMetadata("", "", "", 0m, ""), false), PurchaseFailureReason.ProductUnavailable);
                return;
            }
            if (!StandInPays)
            {
                Debug.Log("Store: purchase of " + productId + " declined (the stand-in store takes no payment)");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            lastTransaction++;
            product.transactionID = "STANDIN." + lastTransaction;
            product.receipt = "{\"Store\":\"" + StoreName + "\",\"TransactionID\":\"" + product.transactionID
                + "\",\"Payload\":{\"productId\":\"" + product.definition.storeSpecificId + "\"}}";
            PurchaseProcessingResult result = listener.ProcessPurchase(new PurchaseEventArgs(product));
            Debug.Log("Store: purchase " + product.transactionID + " of " + productId + " paid, " + result);
        }

        /// <summary>
        /// Only logs; in Unity IAP this finishes the pending transaction with the store.
        /// </summary>
        public void ConfirmPendingPurchase(Product product)
        {
            Debug.Log("Store: purchase " + product.transactionID + " of " + product.definition.id + " confirmed");
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            if (this is T)
                return (T)(object)this;
            throw new ArgumentException("The stand-in store has no extension " + typeof(T).Name);
        }

        /// <summary>
        /// Answers false at once, where Unity IAP asks the App Store and reports the outcome later.
        /// </summary>
        public void RestoreTransactions(Action<bool> callback)
        {
            callback(false);
        }
    }
}

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message) { }
    }

    public interface IPurchaseReceipt
    {
        string transactionID { get; }
        string productID { get; }
        DateTime purchaseDate { get; }
    }

    /// <summary>Unity's checks a receipt's signature with the store keys; this stand-in has no keys and refuses every receipt.</summary>
    public class CrossPlatformValidator
    {
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            throw new IAPSecurityException("Receipt refused: the validator has no store keys");
        }
    }

    /// <summary>In Unity this class is generated with the obfuscated Google Play key. Here: no key data.</summary>
    public class GooglePlayTangle
    {
        public static byte[] Data() { return new byte[0]; }
    }

    /// <summary>In Unity this class is generated with the obfuscated Apple root certificate. Here: no key data.</summary>
    public class AppleTangle
    {
        public static byte[] Data() { return new byte[0]; }
    }
}
