/*
 * A Unity Purchasing backend for DDDStoreManager. Init registers every item that has a Google Play
 * id and starts initialization; the callbacks store the controller and push localized titles,
 * descriptions and prices into the manager. Buy allows one purchase at a time through
 * isPurchasing, which ProcessPurchase and OnPurchaseFailed clear after mapping the store product
 * id back to an item. Buy and Restore need OnInitialized to have run first, since they use the
 * stored controller and extension provider.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class DDDStoreUIAP : DDDStoreBase, IStoreListener
{
    private IStoreController m_StoreController; // The Unity Purchasing system.
    private IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    public override void Init(DDDItemBase[] items)
    {
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        foreach (DDDItemBase p in items)
        {
            // Items with an empty Google Play id are not registered with Unity Purchasing at all.
            if (p.idGooglePlay != string.Empty)
            {
                builder.AddProduct(p.id, p.type, new IDs
        {
          { p.idGooglePlay, GooglePlay.Name }
        });

                builder.Configure<IGooglePlayConfiguration>().SetPublicKey("YOUR_GOOGLE_PLAY_PUBLIC_KEY");
            }
        }

        Debug.Log("[DDDSTORE]: initialization");

        UnityPurchasing.Initialize(this, builder);
    }

    public override void Buy(DDDItemBase item, Action<DDDItemBase> onDone, Action<DDDItemBase> onFail)
    {
        // A call made while another purchase is pending returns at once, without running base.Buy
        // or either callback.
        if (isPurchasing)
        {
            return;
        }

        isPurchasing = true;

        base.Buy(item, onDone, onFail);

        // Fetch the currency Product reference from Unity Purchasing
        Product product = m_StoreController.products.WithID(item.id);

        // If the look up found a product for this device's
        // store and that product is ready to be sold ...
        if (product != null && product.availableToPurchase)
        {
            Debug.Log("[DDDSTORE]: initiating purchase of " + product.definition.id);
            // then ask Unity Purchasing to purchase the product.
            m_StoreController.InitiatePurchase(product);
        }
        // Otherwise ...
        else
        {
            Debug.LogError("[DDDSTORE]: cant buy product");
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        InitializeFailed();

        Debug.Log("[DDDSTORE]: Billing failed to initialize!");
        switch (error)
        {
            case InitializationFailureReason.AppNotKnown:
                Debug.LogError("[DDDSTORE]: Is your App correctly uploaded on the relevant publisher console?");
                break;
            case InitializationFailureReason.PurchasingUnavailable:
                // Ask the user if billing is disabled in device settings.
                Debug.Log("[DDDSTORE]: Billing disabled!");
                break;
            case InitializationFailureReason.NoProductsAvailable:
                // Developer configuration error; check product metadata.
                Debug.Log("[DDDSTORE]: No products available for purchase!");
                break;
        }
    }

    /// <summary>
    /// Returning Complete tells Unity Purchasing the transaction is finished, so it is not
    /// delivered again.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        Purchase(DDDStoreManager.Instance.FindItemByID(e.purchasedProduct.definition.id));

        isPurchasing = false;

        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// The flag is cleared before the failure is reported, so the failure handler can start a new
    /// purchase.
    /// </summary>
    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        isPurchasing = false;

        PurchaseFailed(DDDStoreManager.Instance.FindItemByID(i.definition.id));
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // These are stored before Initialized runs, so anything triggered by that notification can
        // already buy.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;

        Initialized();

        Debug.Log("[DDDSTORE]: Available items:");

        // Only products available to purchase are logged and copied into the manager; the others
        // get no update here.
        foreach (var item in controller.products.all)
        {
            if (item.availableToPurchase)
            {
                Debug.Log(string.Join(" - ",
                        new[]
                        {
                                item.metadata.localizedTitle,
                                item.metadata.localizedDescription,
                                item.metadata.isoCurrencyCode,
                                item.metadata.localizedPrice.ToString(),
                                item.metadata.localizedPriceString,
                                item.definition.type.ToString()
                        }));
                DDDStoreManager.Instance.UpdateItemInformation(DDDStoreManager.Instance.FindItemByID(item.definition.id), item.metadata.localizedTitle, item.metadata.localizedDescription, item.metadata.localizedPriceString);
            }
        }
    }

    private void OnDeferred(Product item)
    {
        Debug.Log("[DDDSTORE]: Purchase deferred: " + item.definition.id);
    }


    public override bool Restore()
    {
        bool restor = false;

        var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

        // RestoreTransactions reports success or failure through this callback, which sets restor
        // and logs the outcome.
        apple.RestoreTransactions((result) =>
        {
            if (result)
            {
                restor = true;
                Debug.Log("[DDDSTORE]: restoration process succeeded");
            }
            else
            {
                restor = false;
                Debug.Log("[DDDSTORE]: restoration failed");
            }
        });

        return restor;
    }

    IAppleExtensions m_AppleExtensions;
}
