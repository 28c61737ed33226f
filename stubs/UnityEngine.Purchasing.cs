// Stand-in for the Unity engine (UnityEngine.Purchasing), written from the project's callers.
// No store can be reached here: every purchase answers unpaid, and a restore finds nothing paid.
// A purchase goes through only where a test calls IStoreListener.ProcessPurchase itself.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing;

public enum ProductType { Consumable, NonConsumable }
public enum PurchaseProcessingResult { Complete }
public enum PurchaseFailureReason { PaymentDeclined }
public enum InitializationFailureReason { PurchasingUnavailable }

public interface IStoreListener
{
    void OnInitializeFailed(InitializationFailureReason error);
    PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
    void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    void OnInitialized(IStoreController controller, IExtensionProvider extensions);
}

public interface IStoreController
{
    ProductCollection products { get; }
    void InitiatePurchase(Product product);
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

public class ProductDefinition
{
    public string id, storeSpecificId;
}

public class ProductMetadata
{
    public string localizedPriceString;
}

public class Product
{
    public ProductDefinition definition = new ProductDefinition();
    public ProductMetadata metadata = new ProductMetadata();
    public bool availableToPurchase = true;

    public Product(string id, string localizedPriceString = "")
    {
        definition.id = definition.storeSpecificId = id;
        metadata.localizedPriceString = localizedPriceString;
    }
}

public class ProductCollection
{
    internal List<Product> all = new List<Product>();

    public Product WithID(string id) => all.Find(x => x.definition.id == id);
}

public class PurchaseEventArgs
{
    public Product purchasedProduct;

    public PurchaseEventArgs(Product purchasedProduct) => this.purchasedProduct = purchasedProduct;
}

public class StandardPurchasingModule
{
    public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
}

public class ConfigurationBuilder
{
    internal List<string> products = new List<string>();

    public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

    public void AddProduct(string id, ProductType type) => products.Add(id);
}

public static class UnityPurchasing
{
    /// <summary>The store's price string for each product id; the host fills it.</summary>
    public static Dictionary<string, string> localizedPrices = new Dictionary<string, string>();

    public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
    {
        Store store = new Store { listener = listener };
        foreach (string id in builder.products)
            store.products.all.Add(new Product(id, localizedPrices.GetValueOrDefault(id, "")));
        listener.OnInitialized(store, store);
    }

    private class Store : IStoreController, IExtensionProvider, IAppleExtensions
    {
        public IStoreListener listener;

        public ProductCollection products { get; } = new ProductCollection();

        public void InitiatePurchase(Product product)
        {
            Debug.Log("[store] " + product.definition.id + ": not paid");
            listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }

        public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;

        public void RestoreTransactions(Action<bool> callback) => callback(true);
    }
}
