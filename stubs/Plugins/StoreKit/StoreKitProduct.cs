// Stand-in for the StoreKit plugin (App Store billing): one product as the store lists it.
public class StoreKitProduct
{
    public string title;
    public string price;
    public string currencySymbol;
}
