// Stand-in for the app store's in-app purchase SDK (App Store / Google Play billing) that the store
// window buys gem packs through. No store is reached: it records each purchase asked for and
// answers it unpaid. Only a test's own call (PayNextPurchase) makes the next purchase paid.
using System.Collections.Generic;

public static class AppStore
{
    /// <summary>The product ids of the purchases asked for, oldest first.</summary>
    public static readonly List<string> s_purchases = new List<string>();

    private static string s_next_receipt;

    /// <summary>For a test: the next purchase is paid and gives this receipt.</summary>
    public static void PayNextPurchase(string receipt) { s_next_receipt = receipt; }

    /// <summary>Asks the store to buy a product: its receipt when paid, null when unpaid.</summary>
    public static string Purchase(string product_id)
    {
        s_purchases.Add(product_id);
        string receipt = s_next_receipt;
        s_next_receipt = null;
        return receipt;
    }
}
