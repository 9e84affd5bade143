using System;
using UnityEngine;
using GooglePlayBilling;

/// <summary>
/// Android side of the CStoreKitBase adapter, forwarding to Google Play billing. Each product is
/// sold under its E_PRODUCT_ID name in lower case; coin packs are consumable. The billing answer
/// sets the purchase state that the menu polls; a paid product is credited through
/// CProductStore.NotifyProductPurshaced before the state turns OK.
/// </summary>
public class CStoreKitAndroid : CStoreKitBase
{
    CProductStore product_store = new CProductStore();
    ScGameMenu game_ctrl;
    bool products_retrived;
    E_PURSHACE_STAT purshace_stat;
    E_PRODUCT_ID last_purshaced_id;

    public CStoreKitAndroid()
        : base()
    {
        foreach (E_PRODUCT_ID id in Enum.GetValues(typeof(E_PRODUCT_ID)))
        {
            product_store.AddProduct(id, id.ToString().ToLower(), id <= E_PRODUCT_ID.PRODUCT_ID_COIN_LEVELF);
        }
    }

    public override void OnAwake() { }
    public override void OnStart() { }

    public override void OnEnable()
    {
        BillingService.purchaseSucceededEvent += OnPurchaseSucceeded;
        BillingService.purchaseFailedEvent += OnPurchaseFailed;
    }

    public override void OnDisable()
    {
        BillingService.purchaseSucceededEvent -= OnPurchaseSucceeded;
        BillingService.purchaseFailedEvent -= OnPurchaseFailed;
    }

    public override void SetGameCtrlScript(MonoBehaviour script)
    {
        game_ctrl = (ScGameMenu)script;
    }

    public override bool IsProductsRetrived()
    {
        return products_retrived;
    }

    public override void GetProductData()
    {
        foreach (string sku in product_store.GetRegisteredProductIds())
        {
            product_store.FindProduct(sku).SetFormattedPrice(BillingService.GetPrice(sku));
        }
        products_retrived = true;
    }

    public override void RestorePreviousProducts()
    {
        foreach (string sku in BillingService.GetPurchasedSkus())
        {
            game_ctrl.SetPreviousProductPurshace(product_store.FindProduct(sku).id);
        }
    }

    public override E_PURSHACE_STAT GetPurshaceStat()
    {
        return purshace_stat;
    }

    /// <summary>
    /// The answer comes through OnPurchaseSucceeded or OnPurchaseFailed; true means the request
    /// was made.
    /// </summary>
    public override bool BuyProduct(E_PRODUCT_ID id)
    {
        last_purshaced_id = id;
        BillingService.Purchase(product_store.GetProductIdentifier(id));
        return true;
    }

    public override E_PRODUCT_ID GetLastPurshacedItemID()
    {
        return last_purshaced_id;
    }

    public override CProductStore GetProductStore()
    {
        return product_store;
    }

    public override void SetPurshaceStat(E_PURSHACE_STAT stat)
    {
        purshace_stat = stat;
    }

    public override string GetFormattedPrice(E_PRODUCT_ID id)
    {
        return product_store.products[(int)id].formatted_price;
    }

    void OnPurchaseSucceeded(string sku)
    {
        product_store.NotifyProductPurshaced(product_store.FindProduct(sku).id);
        purshace_stat = E_PURSHACE_STAT.PURSHACE_STAT_OK;
    }

    void OnPurchaseFailed(string error)
    {
        Debug.Log("purchase failed: " + error);
        purshace_stat = E_PURSHACE_STAT.PURSHACE_STAT_FAIL;
    }
}
