// Stand-in for the Google In-App Billing plug-in: a product and its price string.
public class GoogleSkuInfo
{
    public string productId;
    public string price;

    public override string ToString() { return "<GoogleSkuInfo> " + productId + " " + price; }
}
