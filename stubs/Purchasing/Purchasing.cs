// Plain stand-in for Unity IAP (billing is not rebuilt: purchases answer unpaid), not Unity's code.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable
    }

    public enum PurchaseFailureReason
    {
        ProductUnavailable,
        PaymentDeclined
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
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
        void InitiatePurchase(string productId);
    }

    public interface IExtensionProvider
    {
    }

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

    public class ProductDefinition
    {
        public readonly string id;
        public readonly ProductType type;

        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }
    }

    public class ProductMetadata
    {
        /// <summary>Always empty: there are no store prices here.</summary>
        public readonly string localizedPriceString = string.Empty;
    }

    public class Product
    {
        public readonly ProductDefinition definition;
        public readonly ProductMetadata metadata = new ProductMetadata();

        public Product(string id, ProductType type)
        {
            definition = new ProductDefinition(id, type);
        }
    }

    public class ProductCollection
    {
        readonly List<Product> all = new List<Product>();

        internal void Add(Product p)
        {
            all.Add(p);
        }

        /// <summary>The product with that id, null for an id that was not added.</summary>
        public Product WithID(string id)
        {
            return all.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public readonly Product purchasedProduct;

        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly ProductCollection products = new ProductCollection();

        public static ConfigurationBuilder Instance(IPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            if (products.WithID(id) == null)
                products.Add(new Product(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>Initialises at once: listener.OnInitialized is called before this returns.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            listener.OnInitialized(new StoreController(listener, builder.products), new ExtensionProvider());
        }
    }

    class ExtensionProvider : IExtensionProvider
    {
    }

    /// <summary>
    /// The store. Every purchase answers unpaid (OnPurchaseFailed) unless a test called
    /// PayNextPurchase first; an id that was not added always fails with ProductUnavailable.
    /// </summary>
    public class StoreController : IStoreController
    {
        static bool payNext;
        readonly IStoreListener listener;
        readonly ProductCollection collection;

        static StoreController()
        {
            Host.Resetting += () => payNext = false;
        }

        internal StoreController(IStoreListener listener, ProductCollection collection)
        {
            this.listener = listener;
            this.collection = collection;
        }

        public ProductCollection products
        {
            get { return collection; }
        }

        /// <summary>
        /// For tests only: the next InitiatePurchase call (whatever its id) is the one that pays;
        /// for an added id it calls ProcessPurchase once. Host.Reset clears it.
        /// </summary>
        public static void PayNextPurchase()
        {
            payNext = true;
        }

        public void InitiatePurchase(string productId)
        {
            bool pay = payNext;
            payNext = false;
            Product product = collection.WithID(productId);
            if (product == null)
                listener.OnPurchaseFailed(new Product(productId, ProductType.Consumable),
                    PurchaseFailureReason.ProductUnavailable);
            else if (pay)
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            else
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }
    }
}
