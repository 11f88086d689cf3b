/*
 * Wraps Unity IAP in a lazily created plain singleton that acts as its own store listener. Init
 * registers every ProductName enum name as a non-consumable product and starts asynchronous
 * initialization. The SDK then calls either OnInitialized, which keeps the controller and
 * extensions and refreshes an open store window, or OnInitializeFailed. Purchases and price
 * lookups made before initialization only retry Init, and completed purchases become flags saved
 * in the AppConst.GameGlobalFile data.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPManager : IStoreListener
{
    private static IAPManager m_Instance;
    public static IAPManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new IAPManager();
            }
            return m_Instance;
        }
    }
    private IStoreController m_Controller;
    private IExtensionProvider m_Extensions;
    /// <summary>
    /// Set only by the SDK callbacks; BuyProduct and GetProdectPrice check it before touching
    /// m_Controller, which stays null until OnInitialized.
    /// </summary>
    private bool m_Inited;
    public void Init()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        var names = Enum.GetNames(typeof(ProductName));
        for (int i = 0; i < names.Length; i++)
        {
            builder.AddProduct(names[i], ProductType.NonConsumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_Controller = controller;
        m_Extensions = extensions;
        m_Inited = true;
        // The store window may have drawn "Loading" prices before initialization finished, so it
        // is refreshed if it is currently visible.
        Window_Store store = WindowManager.Instance.GetWindow<Window_Store>(WindowName.Window_Store);
        if (store != null && store.gameObject.activeInHierarchy)
        {
            store.RefreshPrice();
        }
    }
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        m_Inited = false;
    }
    public void RestoreTransaction()
    {
        m_Extensions.GetExtension<IAppleExtensions>().RestoreTransactions((result) =>
        {
            if (result)
            {
                UIRoot.Instance.ShowFloat(LanguageID.TxtRestoreSuccess);
            }
            else
            {
                UIRoot.Instance.ShowFloat(LanguageID.TxtRestoreFailed);
            }
        });
    }
    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        AdManager.Instance.DelayPause(5);
        UIRoot.Instance.HideLoading();
    }
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        // Returning Complete tells the store the transaction is finished right after the flag is
        // saved, so it is not delivered again as pending.
        ProcessPurchase(e.purchasedProduct.definition.id);
        AdManager.Instance.DelayPause(5);
        UIRoot.Instance.HideLoading();
        return PurchaseProcessingResult.Complete;
    }
    private void ProcessPurchase(string productID)
    {
        // Enum.Parse throws for an id that is not a ProductName member; the ids come from the
        // names registered in Init.
        ProductName productName = (ProductName)Enum.Parse(typeof(ProductName), productID);
        if (productName == ProductName.donthomework_getallhints)
        {
            GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeyGetHint, true.ToString());
            UIRoot.Instance.ShowFloat(LanguageID.BtnGetHint);
        }
        else if (productName == ProductName.donthomework_removead)
        {
            GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeyRemoveAD, true.ToString());
            UIRoot.Instance.ShowFloat(LanguageID.BtnRemoveAD);
        }
    }
    public void BuyProduct(string productID)
    {
        // A purchase requested before initialization is dropped after Init is restarted, and the
        // player has to request it again.
        if (!m_Inited)
        {
            Init();
            return;
        }
        m_Controller.InitiatePurchase(productID);
    }
    public string GetProdectPrice(string productID)
    {
        if (!m_Inited)
        {
            Init();
            return "Loading";
        }
        var products = m_Controller.products.all;
        for (int i = 0; i < products.Length; i++)
        {
            if (products[i].definition.id.Equals(productID))
            {
                return products[i].metadata.localizedPriceString;
            }
        }
        // Also returned when initialization succeeded but no product has this id.
        return "Loading";
    }
}
