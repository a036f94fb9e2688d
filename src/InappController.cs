/*
 * Connects the game to Unity IAP. Start calls Init once, which registers five consumable gem packs
 * and one non-consumable VIP product and passes this object to UnityPurchasing.Initialize as the
 * store listener. OnInitialized stores the controller and extension provider in static fields, and
 * the static entry points Buy, ConsumedProduct and RestorePurchases check IsInitialized before
 * they use them. A purchase started by Buy comes back asynchronously to ProcessPurchase.
 * ProcessPurchase checks the receipt with CrossPlatformValidator and, on success, passes the
 * product id to BuySuccess, which raises GameManager.totalGem or sets GameManager.isVip. The
 * object keeps itself alive across scenes and destroys any later copy.
 */
using System.Collections.Generic;                                                     
using UnityEngine;                                                                     
using UnityEngine.Purchasing;
public class InappController: MonoBehaviour, IStoreListener
{                                                                                      
    //key in-app
    public const string item_80diamond = "com.welritec.superheroes.junior.80diamond";
    /// <summary>
    /// These ids and the 80-gem id above must match the product ids registered with the stores.
    /// Init registers these same constants and BuySuccess matches on them, so changing one here
    /// changes both registration and the reward lookup.
    /// </summary>
    public const string item_450diamond = "com.welritec.superheroes.junior.450diamond";
    public const string item_1000diamond = "com.welritec.superheroes.junior.1000diamond";
    public const string item_2200diamond = "com.welritec.superheroes.junior.2200diamond";
    public const string item_5000diamond = "com.welritec.superheroes.junior.5000diamond";
    public const string item_Vip = "com.welritec.superheroes.junior.vip";

    /// <summary>
    /// Set by the first Awake and used to detect duplicate instances.
    /// </summary>
    static InappController singleton;
    static bool created;

    /// <summary>
    /// These are static so they outlive this component and scene loads. Both stay null until
    /// OnInitialized runs, and IsInitialized tests exactly that.
    /// </summary>
    public static IStoreController m_StoreController;          // The Unity Purchasing system.
    public static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    public static bool _isInit = false;
    private static System.Action<bool> purchaseCallback;
    private static Dictionary<string, int> productAmounts;

    void Awake()
    {
        // A later copy, for example from reloading the scene that holds this object, destroys
        // itself. The first instance stays as the only store listener.
        if (singleton != null)
        {
            Destroy(gameObject);
            return;
        }
        singleton = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        // The store references are static, so a new instance created after a successful
        // initialization skips Init. Init also returns early by itself once IsInitialized is true.
        if (m_StoreController == null)
        {
            Init();
        }
    }

    public void Init()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized()) { return; }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        //Add inapp
        builder.AddProduct(item_80diamond, ProductType.Consumable);
        builder.AddProduct(item_450diamond, ProductType.Consumable);
        builder.AddProduct(item_1000diamond, ProductType.Consumable);
        builder.AddProduct(item_2200diamond, ProductType.Consumable);
        builder.AddProduct(item_5000diamond, ProductType.Consumable);
        // VIP is NonConsumable, so the store keeps it for restore. The gem packs are Consumable
        // and can be bought again.
        builder.AddProduct(item_Vip, ProductType.NonConsumable);

        // Initialization is asynchronous and ends in OnInitialized or OnInitializeFailed on this
        // object. Until then, Buy and RestorePurchases only log and return.
        UnityPurchasing.Initialize(this, builder);
    }

    public static bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return (m_StoreController != null) && (m_StoreExtensionProvider != null);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // This only logs. The static references stay null, so a later Init call can try again.
        UnityEngine.Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public static void RestorePurchases()
    {

        if (!IsInitialized())
        {
            UnityEngine.Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }
        // Restore is only attempted on iOS and macOS players, through IAppleExtensions. Other
        // platforms just log.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            UnityEngine.Debug.Log("RestorePurchases started ...");
            var appleExtensions = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

            appleExtensions.RestoreTransactions((bool result) =>
            {
                // The message is built on every callback, whatever the result is.
                MobileNativeMessage m = new MobileNativeMessage("Successful", "Your in-app purchases restore completed!");
                UnityEngine.Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            UnityEngine.Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    // Triggered by action buyer 
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        bool validPurchase = true;

        // The validator is built from the Google Play and Apple tangle data plus the app's bundle
        // identifier. A receipt that fails these checks makes Validate throw.
        var validator = new UnityEngine.Purchasing.Security.CrossPlatformValidator(UnityEngine.Purchasing.Security.GooglePlayTangle.Data(), UnityEngine.Purchasing.Security.AppleTangle.Data(), Application.bundleIdentifier);

        try
        {
            UnityEngine.Purchasing.Security.IPurchaseReceipt[] receipts = validator.Validate(e.purchasedProduct.receipt);
            Debug.Log("Receipt is valid. Contents:");
            foreach (UnityEngine.Purchasing.Security.IPurchaseReceipt purchaseReceipt in receipts)
            {
                Debug.Log(purchaseReceipt.productID);
                Debug.Log(purchaseReceipt.purchaseDate);
                Debug.Log(purchaseReceipt.transactionID);
            }
        }
        catch (UnityEngine.Purchasing.Security.IAPSecurityException)
        {
            // Only IAPSecurityException marks the purchase invalid. Any other exception from
            // Validate is not caught here and leaves ProcessPurchase.
            validPurchase = false;
        }

        if (validPurchase)
        {
            // The reward is looked up by the generic definition id, not the store-specific id, so
            // it matches the constants above.
            BuySuccess(e.purchasedProduct.definition.id);
        }
        else
        {
            MobileNativeMessage m;
            // A Vietnamese system language gets a Vietnamese message. Every other language gets
            // the English default.
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Vietnamese:
                    {
                        m = new MobileNativeMessage("Không thành công!", "Có vẻ bạn đang cố gắng thanh toán bằng một phương thức không hợp lệ!!!");
                        break;
                    }
                default:
                    {
                        m = new MobileNativeMessage("Error", "Payment failed!");
                        break;
                    }
            }
        }

        // Complete is returned for valid and invalid receipts alike. It tells Unity IAP the
        // transaction is finished, so the purchase is not delivered to ProcessPurchase again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. 
        UnityEngine.Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }

    /// <summary>
    /// Starts a store purchase for a product id such as item_450diamond. Nothing is granted here;
    /// the reward comes later through ProcessPurchase.
    /// </summary>
    public static void Buy(string productId)
    {
        if (IsInitialized())
        {
            // Look up the Product reference with the general product identifier and the Purchasing system's products collection.
            Product product = m_StoreController.products.WithID(productId);
            // WithID returns null for ids that were not registered in Init. availableToPurchase is
            // false for products the store did not offer.
            if (product != null && product.availableToPurchase)
            {
                UnityEngine.Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                UnityEngine.Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            UnityEngine.Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }
    /// <summary>
    /// Follows the same path as Buy, with the same checks, the same log texts and an
    /// InitiatePurchase call for the product.
    /// </summary>
    public static void ConsumedProduct(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // Look up the Product reference with the general product identifier and the Purchasing system's products collection.
            Product product = m_StoreController.products.WithID(productId);
            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                UnityEngine.Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
                UnityEngine.Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }

        // Otherwise ...
        else
        {
            UnityEngine.Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    /// <summary>
    /// Adds the pack's gem count to GameManager.totalGem. For example, buying item_450diamond with
    /// totalGem at 100 leaves 550. Ids that match no case change nothing. The new value is only
    /// written to storage when SaveGameController.SaveAllGame runs, which happens on pause or quit.
    /// </summary>
    static void BuySuccess(string inAppID)
    {
        switch (inAppID)
        {
            case item_80diamond:
                GameManager.totalGem += 80;
                break;
            case item_450diamond:
                GameManager.totalGem += 450;
                break;
            case item_1000diamond:
                GameManager.totalGem += 1000;
                break;
            case item_2200diamond:
                GameManager.totalGem += 2200;
                break;
            case item_5000diamond:
                GameManager.totalGem += 5000;
                break;
            case item_Vip:
                // When VIP arrives and the flag is still false, the flag is set. If isVip is
                // already true, a Notifice prefab is loaded from Resources at (0, 2, 0) with type
                // 3 instead.
                if (!GameManager.isVip)
                {
                    GameManager.isVip = true;
                }
                else
                {
                    // Show notifice 
                    GameObject obj = Instantiate(Resources.Load("Notifice"), new Vector3(0, 2, 0), Quaternion.identity) as GameObject;
                    obj.GetComponent<Notifice>().type = 3;
                }
                break;
        }
    }
}
