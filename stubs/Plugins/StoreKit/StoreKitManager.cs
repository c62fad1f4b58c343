// Stand-in for the StoreKit plugin (App Store billing): the store's answers as events; nothing is ever paid unless a test sets it.
using System;
using System.Collections.Generic;

public class StoreKitManager
{
    public static event Action<List<StoreKitProduct>> productListReceived;
    public static event Action<string, string, int> purchaseSuccessful;
    public static event Action<string> purchaseCancelled;
    public static event Action<string> purchaseFailed;

    internal static void OnProductListReceived(List<StoreKitProduct> products)
    {
        if (productListReceived != null) productListReceived(products);
    }

    internal static void OnPurchaseFailed(string error)
    {
        if (purchaseFailed != null) purchaseFailed(error);
    }

    /// <summary>For tests only: the store reports a purchase as paid.</summary>
    public static void SetPurchaseForTest(string productIdentifier, string receipt, int quantity)
    {
        if (purchaseSuccessful != null) purchaseSuccessful(productIdentifier, receipt, quantity);
    }
}
