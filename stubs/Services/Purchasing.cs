// Stand-in for Unity IAP (UnityEngine.Purchasing, the 1.x-4.x IStoreListener API) and the app store
// behind it (Google Play billing; the Apple App Store's restore answers "nothing to restore").
//
// THE PURCHASE CHECK STAYS IN FORCE: the store answers every purchase as unpaid, with
// IStoreListener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined).
// The only way to a paid purchase is the test switch
//     UnityEngine.Purchasing.StoreStandIn.Paid = true;
// which the player program never sets. While it is true, InitiatePurchase answers with
// IStoreListener.ProcessPurchase, the product's receipt set to a Unity IAP style receipt
//     {"Store":"GooglePlay","TransactionID":"...","Payload":"{\"json\":\"{...purchase data...}\",\"signature\":\"...\"}"}
// (Payload is a JSON string holding json + signature, as GUIInAppPurchase.PurchaseVerify reads it; the
// signature is a placeholder, nothing here signs). Engine.Reset sets the switch back to false.
// Initialize answers OnInitialized on the engine's next frame with every product it was given, each
// available to purchase; purchases are answered on the next frame too. Each store event prints one
// "[store stand-in] ..." line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using ServiceStandIns;

namespace UnityEngine.Purchasing
{
    /// <summary>The test switch: false (the default, and after Engine.Reset) answers every purchase unpaid.</summary>
    public static class StoreStandIn
    {
        static StoreStandIn()
        {
            Engine.Resetting += () => Paid = false;
        }

        public static bool Paid { get; set; }
    }

    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public enum ProductType
    {
        Consumable
    }

    public enum InitializationFailureReason
    {
        NoProductsAvailable
    }

    public enum PurchaseFailureReason
    {
        ProductUnavailable,
        PaymentDeclined
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        StandardPurchasingModule() { }

        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    /// <summary>Store-specific ids of one product: store name to id.</summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> byStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (var store in stores) byStore[store] = id;
        }

        internal string For(string store)
        {
            return byStore.TryGetValue(store, out var id) ? id : null;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return byStore.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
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

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }

        public ProductDefinition definition { get; }
        public bool availableToPurchase { get; internal set; }
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        readonly List<Product> products;

        internal ProductCollection(List<Product> products) { this.products = products; }

        public Product WithID(string id)
        {
            return products.Find(p => p.definition.id == id);
        }

        internal bool Contains(Product product) { return products.Contains(product); }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }

        public Product purchasedProduct { get; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        ConfigurationBuilder() { }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // The device is an Android phone, so the Google Play id is the store-specific one.
            string storeId = storeIDs?.For(GooglePlay.Name) ?? id;
            products.RemoveAll(p => p.id == id);
            products.Add(new ProductDefinition(id, storeId, type));
            return this;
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

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var products = new List<Product>();
            foreach (var d in builder.products)
                products.Add(new Product(d) { availableToPurchase = true });
            Debug.Log("[store stand-in] initializing with " + products.Count + " products");
            StandInClock.After(0, () =>
            {
                if (products.Count == 0)
                {
                    Debug.Log("[store stand-in] initialize failed: no products");
                    listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                    return;
                }
                Debug.Log("[store stand-in] initialized");
                listener.OnInitialized(new StoreController(listener, products), new ExtensionProvider());
            });
        }
    }

    class StoreController : IStoreController
    {
        static int orders;

        // Plain \" and \\ escapes only (no \u0022), the way store receipts are written.
        static readonly JsonSerializerOptions json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        static StoreController()
        {
            Engine.Resetting += () => orders = 0;
        }

        readonly IStoreListener listener;

        internal StoreController(IStoreListener listener, List<Product> products)
        {
            this.listener = listener;
            this.products = new ProductCollection(products);
        }

        public ProductCollection products { get; }

        public void InitiatePurchase(Product product)
        {
            if (product == null)
            {
                Debug.Log("[store stand-in] purchase of no product ignored");
                return;
            }
            bool known = products.Contains(product) && product.availableToPurchase;
            bool paid = StoreStandIn.Paid;
            Debug.Log("[store stand-in] purchase requested: " + product.definition.id);
            StandInClock.After(0, () =>
            {
                if (!known)
                {
                    Debug.Log("[store stand-in] purchase failed (product unavailable): " + product.definition.id);
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                }
                else if (!paid)
                {
                    Debug.Log("[store stand-in] purchase declined (unpaid): " + product.definition.id);
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
                else
                {
                    product.receipt = Receipt(product, ++orders);
                    Debug.Log("[store stand-in] purchase paid (test switch): " + product.definition.id);
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
            });
        }

        // A Google Play receipt in Unity IAP's wrapping: Payload is a JSON string of json + signature.
        static string Receipt(Product product, int order)
        {
            string orderId = "GPA.STANDIN-" + order.ToString("D4");
            string token = "standin-token-" + order.ToString("D4");
            string purchaseData = JsonSerializer.Serialize(new Dictionary<string, object>
            {
                ["orderId"] = orderId,
                ["productId"] = product.definition.storeSpecificId,
                ["purchaseTime"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                ["purchaseState"] = 0,
                ["purchaseToken"] = token,
            }, json);
            string signature = Convert.ToBase64String(Encoding.UTF8.GetBytes("stand-in, not signed: " + orderId));
            string payload = JsonSerializer.Serialize(new Dictionary<string, object>
            {
                ["json"] = purchaseData,
                ["signature"] = signature,
            }, json);
            return JsonSerializer.Serialize(new Dictionary<string, object>
            {
                ["Store"] = GooglePlay.Name,
                ["TransactionID"] = token,
                ["Payload"] = payload,
            }, json);
        }
    }

    class ExtensionProvider : IExtensionProvider
    {
        public T GetExtension<T>() where T : IStoreExtension
        {
            if (typeof(T) == typeof(IAppleExtensions)) return (T)(IStoreExtension)new AppleExtensions();
            return default(T);
        }
    }

    class AppleExtensions : IAppleExtensions
    {
        public void RestoreTransactions(Action<bool> callback)
        {
            Debug.Log("[store stand-in] restore transactions: nothing to restore");
            StandInClock.After(0, () => callback?.Invoke(true));
        }
    }
}
