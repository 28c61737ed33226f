/*
 * Connects the game to Unity Purchasing. On Awake it registers a fixed product list with a
 * ConfigurationBuilder and starts initialization. The store then calls OnInitialized, which keeps
 * the controller and extension provider in static fields; every later call checks those fields
 * first. BuyProduct starts a store purchase, and the store reports the result to ProcessPurchase.
 * ProcessPurchase finds the local IAPProduct with the same ID, lets it apply its reward through
 * Consume, and saves user preferences.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPController : MonoBehaviour, IStoreListener
{
    #region Products Definition

    /// <summary>
    /// Static, so the initialized store is shared by all instances and outlives any one of them;
    /// both fields stay null until OnInitialized runs.
    /// </summary>
    private static IStoreController m_StoreController;  // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    private List<IAPProduct> _products = new List<IAPProduct>();

    #endregion

    #region Public Functions

    public IAPProduct GetProduct(string id)
    {
        return _products.Find(x => x.ID.Equals(id));
    }

    public void BuyProduct(string productId)
    {
        // Any exception from the store lookup or from starting the purchase is caught and only
        // logged, so callers get no failure signal.
        try
        {
            if (!IsInitialized())
            {
                Debug.Log("Not initialized");
                return;
            }

            var product = m_StoreController.products.WithID(productId);

            // A purchase starts only for a product the store knows and marks as available; the
            // outcome arrives later through ProcessPurchase or OnPurchaseFailed.
            if (product != null && product.availableToPurchase)
            {
                Debug.Log("Purchasing product: " + productId);
                m_StoreController.InitiatePurchase(product);
            }
            else
                Debug.Log("Product ID: " + productId + " Fail purchasing product");
        }
        catch
        {
            Debug.Log("Fail to purchasing product: " + productId);
        }
    }

    public string GetProductLocalizedPriceString(string productId)
    {
        if (!IsInitialized())
        {
            // An empty string means no price is known; SetLocalizedPrice checks for it and keeps
            // its existing text.
            return "";
        }
        Product product = m_StoreController.products.WithID(productId);
        if (product != null)
        {
            return product.metadata.localizedPriceString;
        }
        return "";
    }

    #endregion

    #region Private Functions
    protected bool IsInitialized()
    {
        return (m_StoreController != null && m_StoreExtensionProvider != null);
    }

    private void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
        // Initialization runs only while the static controller is still null, so a later instance
        // does not register the products a second time.
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }
    #endregion



    #region Initialization

    protected void InitializePurchasing()
    {
        InitializeProducts();
        // Every product must be added to the builder before UnityPurchasing.Initialize, which
        // reports back asynchronously through the IStoreListener methods below.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        foreach (var item in _products)
        {
            builder.AddProduct(item.ID, item.ProductType);
        }

        UnityPurchasing.Initialize(this, builder);
    }

    protected void InitializeProducts()
    {
        // Coin and no-ads products are different classes; each class supplies its own ProductType
        // and Consume behavior.
        _products.Add(new IAPCoinsProduct("mrshot_coins1", 3000));
        _products.Add(new IAPCoinsProduct("mrshot_coins2", 7000));
        _products.Add(new IAPCoinsProduct("mrshot_coins3", 20000));
        _products.Add(new IAPCoinsProduct("mrshot_coins4", 70000));
        _products.Add(new IAPNoAdsProduct("mrshot_noads"));
    }

    #endregion

    /// <summary>
    /// Restore purchases
    /// </summary>
    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("Restoring started...");

             m_StoreExtensionProvider.GetExtension<IAppleExtensions> ().RestoreTransactions((result) => {
                 Debug.Log("Restore continuing: " + result);
             });
        }
        else
        {
            Debug.Log("Restore FAIL. Not supported platform");
        }
    }

    #region interface IStoreListener

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFaile: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        Debug.Log("Zakupiono: " + e.purchasedProduct.definition.id);
        var product = _products.Find(x => x.ID.Equals(e.purchasedProduct.definition.id, System.StringComparison.Ordinal));

        if(product == null)
        {
            Debug.Log("ProcessPurchase: FAIL. Unrecognized product: " + e.purchasedProduct.definition.id);
        }
        else
        {
            // Consume changes player data in memory, so preferences are saved right after it.
            product.Consume();
            Singleton<UserPreferences>.instance.Save();
        }


        // Complete is returned in both branches, which tells the store the transaction is finished
        // even when no local product matched.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("PurchaseFailed. Product: " + product.definition.storeSpecificId + " reason: " + failureReason);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("On Initialized: PASS");
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }
    #endregion


}
