// Stand-in for the StoreKit plug-in's product (iOS in-app purchase): the price fields the store
// table refreshes its rows from.
/// <summary>An App Store product as StoreKit reports it.</summary>
public class StoreKitProduct
{
    public string price;
    public string currencyCode;
    public string currencySymbol;
}
