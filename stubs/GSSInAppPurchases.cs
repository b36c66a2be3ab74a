// Stand-in for the in-app purchase SDK, a billing service that can't be had here: every purchase
// answers unpaid (PurchaseFailed) and a restore finds nothing.
using System;

public interface IGSSInAppPurchases
{
    void PurchaseSuccessful(string sku);
    void PurchaseCanceled(string sku);
    void PurchaseFailed(string sku);
}

public static class GSSInAppPurchases
{
    public static void PurchaseItem(string sku, IGSSInAppPurchases listener)
    {
        Console.WriteLine("[store] " + sku + ": not paid");
        listener.PurchaseFailed(sku);
    }

    public static void restorePurchases(IGSSInAppPurchases listener)
    {
        Console.WriteLine("[store] nothing to restore");
    }
}
