// Stand-in for Unity IAP (UnityEngine.Purchasing): a billing service that knows the products asked for and answers every purchase unpaid unless a test sets a paid answer.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }

    public enum InitializationFailureReason { PurchasingUnavailable }

    public enum PurchaseFailureReason { PaymentDeclined }

    public enum PurchaseProcessingResult { Complete }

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
        void InitiatePurchase(Product product, string payload);
    }

    public interface IStoreExtension { }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public class StandardPurchasingModule
    {
        private static readonly StandardPurchasingModule _instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance() { return _instance; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        /// <summary>
        /// The product type is not stored in this stub, unlike Unity IAP, whose product definitions
        /// keep it.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            definitions.Add(new ProductDefinition(id, id));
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
        public string storeSpecificId { get; private set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }

        public ProductDefinition definition { get; private set; }
        /// <summary>
        /// Every product reports available in this stub, while Unity IAP reports only products the
        /// store returned.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
        /// <summary>Null until a paid purchase of this product (only a test can make one).</summary>
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        private readonly List<Product> _products = new List<Product>();

        internal ProductCollection(IEnumerable<ProductDefinition> definitions)
        {
            foreach (ProductDefinition d in definitions)
                _products.Add(new Product(d));
        }

        public Product WithID(string id)
        {
            return _products.Find(p => p.definition.id == id);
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

    public static class UnityPurchasing
    {
        /// <summary>
        /// Test switch: while null (the default) every purchase fails as unpaid. A test that sets it
        /// gets paid purchases: the product carries this receipt and goes to ProcessPurchase.
        /// </summary>
        public static string PaidReceiptForTests;

        /// <summary>Initialises at once with the products asked for.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // Initialisation in this stub succeeds synchronously, whereas Unity IAP answers
            // asynchronously and may call OnInitializeFailed.
            listener.OnInitialized(new StoreController(listener, builder.definitions), new ExtensionProvider());
        }

        private class StoreController : IStoreController
        {
            private readonly IStoreListener _listener;

            public StoreController(IStoreListener listener, List<ProductDefinition> definitions)
            {
                _listener = listener;
                products = new ProductCollection(definitions);
            }

            public ProductCollection products { get; private set; }

            public void InitiatePurchase(Product product, string payload)
            {
                string receipt = PaidReceiptForTests;
                if (receipt == null)
                {
                    _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                product.receipt = receipt;
                // The returned result is ignored in this stub, while Unity IAP keeps a purchase
                // pending until Complete is returned or the purchase is confirmed.
                _listener.ProcessPurchase(new PurchaseEventArgs(product));
            }
        }

        private class ExtensionProvider : IExtensionProvider, IAppleExtensions
        {
            public T GetExtension<T>() where T : IStoreExtension
            {
                return (T)(object)this;
            }

            /// <summary>There is never anything to restore.</summary>
            public void RestoreTransactions(Action<bool> callback)
            {
                if (callback != null)
                    callback(true);
            }
        }
    }
}
