/*
 * Sells ten consumable products through Unity IAP and turns each completed purchase into a grant
 * on _gameManager plus two analytics calls. Start builds the product catalogue and initializes
 * Unity Purchasing with this object as its listener. OnInitialized stores the controller and
 * extension provider in static fields, and IsInitialized gates GetPrice, BuyProductID and
 * RestorePurchase on both being set. A purchase starts in BuyProductID and finishes in
 * ProcessPurchase, which maps the product ID to coins, a Halloween item or ad removal.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class InAppPurchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static, so an initialized store survives this component being destroyed and recreated; a new
    /// instance's InitializePurchasing then returns early.
    /// </summary>
    private static IStoreController storeController;
    private static IExtensionProvider extensionProvider;

    public GameManager _gameManager;
    /// <summary>
    /// Each string serves as the catalogue ID and as the store-specific ID on both the Apple App
    /// Store and Google Play.
    /// </summary>
    public const string productId1 = "skater_iap_01";
    public const string productId2 = "skater_iap_02";
    public const string productId3 = "skater_iap_03";
    public const string productId4 = "skater_iap_04";
    public const string productId5 = "skater_iap_05";
    public const string productId6 = "skater_iap_06";
    public const string productId7 = "skater_iap_07";
    public const string productId8 = "skater_iap_08";
    public const string productId9 = "skater_iap_09";
    public const string productId10 = "skater_iap_10";

    /// <summary>
    /// Localized price labels in product order; GetPrice fills indices 0 to 8, so at least nine
    /// entries are needed.
    /// </summary>
    public Text[] price;

    void Start()
    {
        InitializePurchasing();
    }

    private bool IsInitialized()
    {
        return storeController != null && extensionProvider != null;
    }

    /// <summary>
    /// Does nothing before initialization completes, so the labels only update on a call made after
    /// OnInitialized. Only the first nine products get a label.
    /// </summary>
    public void GetPrice()
    {
        if (IsInitialized())
        {
            Product product = storeController.products.WithID(productId1);
            price[0].text = product.metadata.localizedPriceString;

            product = storeController.products.WithID(productId2);
            price[1].text = product.metadata.localizedPriceString;

            product = storeController.products.WithID(productId3);
            price[2].text = product.metadata.localizedPriceString;

            product = storeController.products.WithID(productId4);
            price[3].text = product.metadata.localizedPriceString;

            product = storeController.products.WithID(productId5);
            price[4].text = product.metadata.localizedPriceString;

            product = storeController.products.WithID(productId6);
            price[5].text = product.metadata.localizedPriceString;

            product = storeController.products.WithID(productId7);
            price[6].text = product.metadata.localizedPriceString;

            product = storeController.products.WithID(productId8);
            price[7].text = product.metadata.localizedPriceString;

            product = storeController.products.WithID(productId9);
            price[8].text = product.metadata.localizedPriceString;
        }
    }

    /// <summary>
    /// Returns early once initialized, so repeated calls are harmless. Every product is registered
    /// as Consumable, so each one can be bought again.
    /// </summary>
    public void InitializePurchasing()
    {

        if (IsInitialized())
        {
            return;
        }
        var module = StandardPurchasingModule.Instance();
        var builder = ConfigurationBuilder.Instance(module);

        builder.AddProduct(productId1, ProductType.Consumable, new IDs()
        {
            { productId1, AppleAppStore.Name },
            { productId1, GooglePlay.Name },
        });
        builder.AddProduct(productId2, ProductType.Consumable, new IDs()
        {
            { productId2, AppleAppStore.Name },
            { productId2, GooglePlay.Name },
        });
        builder.AddProduct(productId3, ProductType.Consumable, new IDs()
        {
            { productId3, AppleAppStore.Name },
            { productId3, GooglePlay.Name },
        });
        builder.AddProduct(productId4, ProductType.Consumable, new IDs()
        {
            { productId4, AppleAppStore.Name },
            { productId4, GooglePlay.Name },
        });
        builder.AddProduct(productId5, ProductType.Consumable, new IDs()
        {
            { productId5, AppleAppStore.Name },
            { productId5, GooglePlay.Name },
        });
        builder.AddProduct(productId6, ProductType.Consumable, new IDs()
        {
            { productId6, AppleAppStore.Name },
            { productId6, GooglePlay.Name },
        });
        builder.AddProduct(productId7, ProductType.Consumable, new IDs()
        {
            { productId7, AppleAppStore.Name },
            { productId7, GooglePlay.Name },
        });
        builder.AddProduct(productId8, ProductType.Consumable, new IDs()
        {
            { productId8, AppleAppStore.Name },
            { productId8, GooglePlay.Name },
        });
        builder.AddProduct(productId9, ProductType.Consumable, new IDs()
        {
            { productId9, AppleAppStore.Name },
            { productId9, GooglePlay.Name },
        });
        builder.AddProduct(productId10, ProductType.Consumable, new IDs()
        {
            { productId10, AppleAppStore.Name },
            { productId10, GooglePlay.Name },
        });

        // The result arrives later in OnInitialized or OnInitializeFailed, and IsInitialized stays
        // false until OnInitialized runs.
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Only starts the purchase; the grant happens later in ProcessPurchase. Unknown IDs,
    /// unavailable products and an uninitialized store only log a message. Any exception is caught
    /// and logged, not thrown to the caller.
    /// </summary>
    public void BuyProductID(string productId)
    {
        try
        {
            if (IsInitialized())
            {
                Product product = storeController.products.WithID(productId);

                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    storeController.InitiatePurchase(product);
                }
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else
            {
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }
        catch (Exception e)
        {
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }

    /// <summary>
    /// Apple platforms need an explicit restore call; on other platforms this only logs a message.
    /// The callback reports whether the restore request ran, and any restored transactions arrive
    /// through ProcessPurchase.
    /// </summary>
    public void RestorePurchase()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)

        {
            Debug.Log("RestorePurchases started ...");

            var apple = extensionProvider.GetExtension<IAppleExtensions>();

            apple.RestoreTransactions((result) =>
            {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    /// <summary>
    /// Unity Purchasing calls this once the catalogue is ready; from this point on IsInitialized
    /// returns true.
    /// </summary>
    public void OnInitialized(IStoreController sc, IExtensionProvider ep)
    {
        Debug.Log("OnInitialized : PASS");

        storeController = sc;
        extensionProvider = ep;
    }

    /// <summary>
    /// Leaves the static fields null, so every later store call fails the IsInitialized check.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason reason)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + reason);

    }

    /// <summary>
    /// Returning Complete tells the store the grant is done, so the transaction is finished and not
    /// delivered again. An ID missing from the switch is still completed, with no grant.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        // The index passed to both PaymentCheck calls equals the product number minus one; for
        // example, productId4 sends 3.
        switch (args.purchasedProduct.definition.id)
        {
            case productId1:
                // The coin packs for products 1 to 4 give 500, 3000, 7000 and 20000 coins.
                _gameManager.BuyCoin(500);
                _gameManager._flurryManager.PaymentCheck(0);
                _gameManager._appsflyerManager.PaymentCheck(0);
                break;
            case productId2:
                _gameManager.BuyCoin(3000);
                _gameManager._flurryManager.PaymentCheck(1);
                _gameManager._appsflyerManager.PaymentCheck(1);
                break;
            case productId3:
                _gameManager.BuyCoin(7000);
                _gameManager._flurryManager.PaymentCheck(2);
                _gameManager._appsflyerManager.PaymentCheck(2);
                break;
            case productId4:
                _gameManager.BuyCoin(20000);
                _gameManager._flurryManager.PaymentCheck(3);
                _gameManager._appsflyerManager.PaymentCheck(3);
                break;
            case productId5:
                // Products 5 to 9 pass HalloweenItemBuy an item index equal to the product number
                // minus five.
                _gameManager.HalloweenItemBuy(0);
                _gameManager._flurryManager.PaymentCheck(4);
                _gameManager._appsflyerManager.PaymentCheck(4);
                break;
            case productId6:
                _gameManager.HalloweenItemBuy(1);
                _gameManager._flurryManager.PaymentCheck(5);
                _gameManager._appsflyerManager.PaymentCheck(5);
                break;
            case productId7:
                _gameManager.HalloweenItemBuy(2);
                _gameManager._flurryManager.PaymentCheck(6);
                _gameManager._appsflyerManager.PaymentCheck(6);
                break;
            case productId8:
                _gameManager.HalloweenItemBuy(3);
                _gameManager._flurryManager.PaymentCheck(7);
                _gameManager._appsflyerManager.PaymentCheck(7);
                break;
            case productId9:
                _gameManager.HalloweenItemBuy(4);
                _gameManager._flurryManager.PaymentCheck(8);
                _gameManager._appsflyerManager.PaymentCheck(8);
                break;
            case productId10:
                _gameManager.NoAds();
                _gameManager._flurryManager.PaymentCheck(9);
                _gameManager._appsflyerManager.PaymentCheck(9);
                break;
        }

        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Only logs the failure; no grant is made.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));
    }
}
