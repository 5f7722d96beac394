/*
 * Sets up Unity IAP with one non-consumable ad-removal product and handles the store's callbacks.
 * Start begins initialization, and the store answers through OnInitialized, which keeps the
 * controller and extension provider in static fields. Buying and restoring are refused until both
 * are set. A completed purchase arrives in ProcessPurchase, which sets the ad-removal flag in
 * UserStorage, saves it, raises OnPurchasedNoAds and sends an analytics event.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using UnityEngine.Events;

public class IAPManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// These are static, so a store set up by one instance stays usable after that object is
    /// destroyed, and a later Start skips a second initialization.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    [Header("No Ads")]
    public static string m_sProductNoAds = "com.pelrorel.ninjaslicefruit2_noads";

    public UnityEvent OnPurchasedNoAds;

    private static IAPManager m_instance = null;
    public static IAPManager Instance
    {
        get { return m_instance; }
    }

    #region Unity functions
    void Awake()
    {
        if (m_instance == null)
        {
            m_instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }
    #endregion

    #region IAP Functions
    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        // A product must be added to the builder before Initialize runs, because only registered
        // IDs can be found later by WithID in BuyProductID.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(m_sProductNoAds, ProductType.NonConsumable);        
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// Both buy methods forward to BuyProductID. The product type is fixed when the product is
    /// registered, not by which method is called.
    /// </summary>
    public void BuyConsumable(string strProductID)
    {
        BuyProductID(strProductID);
    }

    public void BuyNonConsumable(string strProductID)
    {
        BuyProductID(strProductID);
    }

    private void BuyProductID(string productId)
    {
        if(IsInitialized())
        {
            // A missing product, or one the store reports as unavailable, is only logged, and the
            // caller gets no failure callback from this path.
            Product product = m_StoreController.products.WithID(productId);
            if(product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("IAP: Purchasing product asychronously: '{0}'", product.definition.id));
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("IAP: BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("IAP: BuyProductID FAIL. Not initialized.");
        }
    }
    #endregion

    #region IStoreListener
    public void RestorePurchases()
    {
        if(!IsInitialized())
        {
            Debug.Log("IAP: RestorePurchases FAIL. Not initialized.");
            return;
        }

        if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("IAP: RestorePurchases started ...");

            // On Apple platforms, restored transactions are delivered again through
            // ProcessPurchase, so ad removal is reapplied there. The result in this callback only
            // reports whether the restore request finished.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

            apple.RestoreTransactions((result) =>
            {
                Debug.Log("IAP: RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("IAP: RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("IAP: OnInitialized - PASS");

        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("IAP: OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // The ordinal comparison needs the ID to match exactly, including case. Any other product
        // is still returned as Complete, with no change of state.
        if (string.Equals(args.purchasedProduct.definition.id, m_sProductNoAds, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("IAP: ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            // The flag is saved before the event fires, so it is already stored even if a listener
            // throws.
            UserStorage.Instance.m_bIsNoAdsPurchased = true;
            UserStorage.Instance.SaveData();

            OnPurchasedNoAds.Invoke();

            AnalyticsManager.Instance.SendEvent(AnalyticEventType.eventBuyItem, "No ADS");
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("IAP: OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }

    #endregion
}
