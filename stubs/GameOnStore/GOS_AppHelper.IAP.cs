// Stand-in for the GameOnStore SDK (the game's server and store SDK, not available here): in-app billing.
// Nothing is ever paid: a purchase answers Failed, unless a test's own code sets TestPays.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public partial class GOS_AppHelper
{
    public enum PurchaseResult
    {
        Complete,
        Cancel,
        Failed,
        SignatureInvalid,
        NotInitialized
    }

    /// <summary>
    /// Test-only switch: when true, IAP_BuyProductID answers Complete. Only tests set it.
    /// </summary>
    public static bool TestPays = false;

    public Action OnNonConsumItemLoaded;

    private int transactionCount = 0;

    public void IAP_Init(Dictionary<string, bool> products, Action<PurchaseResult, Product> onUnfinishedPurchase)
    {
        Debug.Log("[GOS] IAP_Init " + ((products == null) ? 0 : products.Count) + " products");
        Later(() =>
        {
            if (OnNonConsumItemLoaded != null)
                OnNonConsumItemLoaded();
        });
    }

    public void IAP_BuyProductID(string productId, Action<PurchaseResult, Product> onComplete)
    {
        Debug.Log("[GOS] IAP_BuyProductID " + productId + (TestPays ? " (test pays)" : " (unpaid)"));
        Later(() =>
        {
            if (!TestPays)
            {
                onComplete(PurchaseResult.Failed, null);
                return;
            }
            ++transactionCount;
            onComplete(PurchaseResult.Complete, new Product(new ProductDefinition(productId), "test-transaction-" + transactionCount));
        });
    }

    public void IAP_FinishPurchase(string productId)
    {
        Debug.Log("[GOS] IAP_FinishPurchase " + productId);
    }

    /// <summary>
    /// Nothing was ever bought here, so there is nothing to restore.
    /// </summary>
    public void IAP_RestorePurchase(Action<PurchaseResult, Product> onComplete)
    {
        Debug.Log("[GOS] IAP_RestorePurchase");
        Later(() => onComplete(PurchaseResult.Failed, null));
    }
}
