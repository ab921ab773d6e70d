// Stand-in for UnityEngine.Purchasing (Unity IAP), the billing service: it answers unpaid — every purchase fails unless a test's own call sets StandInStore.NextPurchaseSucceeds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable = 0,
        NonConsumable = 1,
        Subscription = 2,
    }

    public class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    // Store name -> the product's id in that store.
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> m_Dic = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores)
                m_Dic[store] = id;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return m_Dic.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }

        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }
    }

    public class ProductMetadata
    {
        // The project's prices are in yen.
        public string isoCurrencyCode { get { return "JPY"; } }
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }

        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
        // Every configured product can be bought; the payment is what fails.
        public bool availableToPurchase { get { return true; } }
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();

        public Product WithID(string id)
        {
            return all.FirstOrDefault(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown,
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown,
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending,
    }

    public interface IExtensionProvider
    {
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule s_Instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return s_Instance;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            // The modules passed in are ignored, whereas in Unity the module decides which store
            // the builder talks to.
            return new ConfigurationBuilder();
        }

        // The stand-in store stands for Google Play: its id there is the store-specific id.
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string storeSpecificId = storeIDs.Where(p => p.Key == GooglePlay.Name).Select(p => p.Value).FirstOrDefault() ?? id;
            products.Add(new ProductDefinition(id, storeSpecificId, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // Initialisation succeeds at once.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var controller = new StandInStore.Controller(listener);
            controller.products.all.AddRange(builder.products.Select(d => new Product(d)));
            // OnInitialized runs before Initialize returns, whereas Unity calls it later and
            // asynchronously; any state a caller sets after calling Initialize is therefore still
            // unset when the listener runs here.
            listener.OnInitialized(controller, controller);
        }
    }

    // Stand-in API that is not Unity's.
    public static class StandInStore
    {
        // Set by a test: the next purchase is paid (used once, then back to false).
        public static bool NextPurchaseSucceeds;

        // Product ids (definition.id) of every purchase asked for, in order.
        public static List<string> Purchases { get; } = new List<string>();

        static StandInStore()
        {
            StandIn.Resetting += () => { NextPurchaseSucceeds = false; Purchases.Clear(); };
        }

        internal class Controller : IStoreController, IExtensionProvider
        {
            readonly IStoreListener m_Listener;

            public Controller(IStoreListener listener)
            {
                m_Listener = listener;
            }

            public ProductCollection products { get; } = new ProductCollection();

            // Answers at once: OnPurchaseFailed(PaymentDeclined), or ProcessPurchase with a plain JSON receipt
            // shaped like Unity's ({"Store","TransactionID","Payload"}, the payload like Google Play's {"json","signature"}).
            public void InitiatePurchase(Product product)
            {
                Purchases.Add(product.definition.id);
                if (!NextPurchaseSucceeds)
                {
                    m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                NextPurchaseSucceeds = false;
                string transactionId = Guid.NewGuid().ToString();
                string json = JsonConvert.SerializeObject(new { orderId = transactionId, productId = product.definition.storeSpecificId, purchaseState = 0 });
                string payload = JsonConvert.SerializeObject(new { json = json, signature = "" });
                product.receipt = JsonConvert.SerializeObject(new { Store = "StandIn", TransactionID = transactionId, Payload = payload });
                // The listener's return value is ignored: answering Pending changes nothing here,
                // whereas Unity keeps the purchase and hands it back until ConfirmPendingPurchase
                // is called.
                m_Listener.ProcessPurchase(new PurchaseEventArgs(product));
            }

            // Nothing is kept for later: the stand-in hands no purchase back.
            public void ConfirmPendingPurchase(Product product)
            {
            }
        }
    }
}
