// Stand-in for the iOS StoreKit plug-in: a product's price as the App Store gives it. Nothing on this
// machine sells through StoreKit, so no product is ever made.
public class StoreKitProduct
{
    public string price;
    public string currencyCode;
    public string currencySymbol;
}
