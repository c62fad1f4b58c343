// Stand-in for the StoreKit plugin (App Store billing): a device with no App Store account, which can't pay.
using System.Collections.Generic;

public class StoreKitBinding
{
    public static bool canMakePayments()
    {
        return false;
    }

    /// <summary>No account: the store lists no product.</summary>
    public static void requestProductData(string productIdentifiers)
    {
        StoreKitManager.OnProductListReceived(new List<StoreKitProduct>());
    }

    /// <summary>No account: every purchase fails unpaid.</summary>
    public static void purchaseProduct(string productIdentifier, int quantity)
    {
        StoreKitManager.OnPurchaseFailed("payments are not allowed on this device");
    }
}
