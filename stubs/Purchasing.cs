// Replacement for Unity IAP: a billing stand-in that knows the products it is given and answers unpaid.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public enum PurchaseFailureReason { PurchasingUnavailable, ProductUnavailable, PaymentDeclined, Unknown }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    // Store-specific product ids: { storeProductId, storeName, ... }
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> idByStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores)
                idByStore[store] = id;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return idByStore.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public interface IStoreConfiguration
    {
    }

    public interface IGooglePlayConfiguration : IStoreConfiguration
    {
        void SetPublicKey(string key);
    }

    public interface IStoreExtension
    {
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public ProductType type { get; private set; }

        internal ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }
    }

    public class ProductMetadata
    {
        public string localizedTitle { get; internal set; }
        public string localizedDescription { get; internal set; }
        public string isoCurrencyCode { get; internal set; }
        public decimal localizedPrice { get; internal set; }
        public string localizedPriceString { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; private set; }

        // No store to ask: the title is the product id, nothing else is known (no prices).
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            metadata = new ProductMetadata
            {
                localizedTitle = definition.id,
                localizedDescription = "",
                isoCurrencyCode = "",
                localizedPriceString = ""
            };
            // Every product is reported as available to purchase here, while Unity IAP sets this
            // from the store's answer and marks an id that the store does not know as unavailable.
            availableToPurchase = true;
        }
    }

    public class ProductCollection
    {
        public Product[] all { get; private set; }

        internal ProductCollection(Product[] products)
        {
            all = products;
        }

        public Product WithID(string id)
        {
            foreach (Product p in all)
            {
                if (p.definition.id == id)
                    return p;
            }
            return null;
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        internal PurchaseEventArgs(Product product)
        {
            purchasedProduct = product;
        }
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

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        /// <summary>
        /// The store-specific ids in storeIDs are ignored here, whereas Unity IAP uses them to map
        /// the product to each store's own product id.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            definitions.Add(new ProductDefinition(id, type));
            return this;
        }

        public T Configure<T>() where T : IStoreConfiguration
        {
            return (T)(object)new StandInStore();
        }
    }

    public static class UnityPurchasing
    {
        static readonly HashSet<string> paid = new HashSet<string>();

        // For tests only: the one way a product becomes paid.
        internal static void MarkPaid(string productId)
        {
            paid.Add(productId);
        }

        internal static bool IsPaid(string productId)
        {
            return paid.Contains(productId);
        }

        // A new store session starts unpaid.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            paid.Clear();
            // OnInitializeFailed or OnInitialized is called before Initialize returns, unlike
            // Unity IAP, which answers asynchronously once the store responds.
            if (builder.definitions.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            StandInStore store = new StandInStore();
            store.Open(listener, builder.definitions.ConvertAll(d => new Product(d)).ToArray());
            listener.OnInitialized(store, store);
        }
    }

    // The controller, the extensions and the configuration in one object.
    class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions, IGooglePlayConfiguration
    {
        // A store answers after its purchase dialog: this many seconds of game time after the call.
        const float DialogSeconds = 2f;

        IStoreListener listener;

        public ProductCollection products { get; private set; }

        public void Open(IStoreListener storeListener, Product[] items)
        {
            listener = storeListener;
            products = new ProductCollection(items);
        }

        public void InitiatePurchase(Product product)
        {
            GameObject dialog = new GameObject("PurchaseDialog");
            Object.DontDestroyOnLoad(dialog);
            dialog.AddComponent<PurchaseDialog>().StartCoroutine(Answer(product, dialog));
        }

        IEnumerator Answer(Product product, GameObject dialog)
        {
            yield return new WaitForSeconds(DialogSeconds);
            Object.Destroy(dialog);
            if (UnityPurchasing.IsPaid(product.definition.id))
            {
                // The PurchaseProcessingResult returned by the listener is ignored here, whereas
                // in Unity IAP a Pending result keeps the transaction open until it is confirmed.
                listener.ProcessPurchase(new PurchaseEventArgs(product));
                yield break;
            }
            Console.WriteLine("[billing] purchase of " + product.definition.id + " declined: no payment in this build");
            listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return (T)(object)this;
        }

        // Replays only the products that were really paid: normally none.
        public void RestoreTransactions(Action<bool> callback)
        {
            foreach (Product p in products.all)
            {
                if (UnityPurchasing.IsPaid(p.definition.id))
                    listener.ProcessPurchase(new PurchaseEventArgs(p));
            }
            // The callback runs before RestoreTransactions returns and always gets true, whereas
            // Unity IAP reports the result only after the store answers.
            callback(true);
        }

        public void SetPublicKey(string key)
        {
        }
    }

    // The store's purchase dialog while it is open.
    class PurchaseDialog : MonoBehaviour
    {
    }
}
