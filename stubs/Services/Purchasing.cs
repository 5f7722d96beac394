// Stand-in for UnityEngine.Purchasing (Unity IAP) on an unpaid store: every purchase fails
// (OnPurchaseFailed) unless a test's own call lets the next one through, and then ProcessPurchase runs.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum PurchaseProcessingResult { Complete, Pending }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IPurchasingModule { }
    public interface IStoreExtension { }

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
        void InitiatePurchase(Product product);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public string storeSpecificId { get; internal set; }
        public ProductType type { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public bool availableToPurchase { get; internal set; }
    }

    public class ProductCollection
    {
        internal readonly List<Product> m_listProducts = new List<Product>();
        public Product WithID(string id) { return m_listProducts.Find(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> m_listProducts = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule module) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            m_listProducts.Add(new ProductDefinition { id = id, storeSpecificId = id, type = type });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        static bool s_bLetNextThrough;

        internal static void Forget() { s_bLetNextThrough = false; }

        /// <summary>Test call only: the next purchase goes through as if paid.</summary>
        public static void LetNextPurchaseThroughForTest() { s_bLetNextThrough = true; }

        internal static bool TakePayment()
        {
            bool b = s_bLetNextThrough;
            s_bLetNextThrough = false;
            return b;
        }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StoreController c = new StoreController(listener);
            foreach (ProductDefinition d in builder.m_listProducts)
            {
                // Every product is marked available to buy, whatever the store would say.
                c.products.m_listProducts.Add(new Product { definition = d, availableToPurchase = true });
            }
            // The listener is called back before Initialize returns; the real Unity IAP answers
            // later, after it has contacted the store.
            listener.OnInitialized(c, c);
        }
    }

    class StoreController : IStoreController, IExtensionProvider, IAppleExtensions
    {
        readonly IStoreListener m_pListener;
        public ProductCollection products { get; } = new ProductCollection();

        public StoreController(IStoreListener listener) { m_pListener = listener; }

        public void InitiatePurchase(Product product)
        {
            if (UnityPurchasing.TakePayment())
            {
                // The result ProcessPurchase returns is ignored here, so Pending changes nothing;
                // the real Unity IAP keeps a pending purchase open until it is confirmed.
                m_pListener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            }
            else
            {
                Console.WriteLine("[store] purchase of " + product.definition.id + " not paid");
                m_pListener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }

        public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }

        // The unpaid store has nothing to restore.
        public void RestoreTransactions(Action<bool> callback) { callback(false); }
    }
}
