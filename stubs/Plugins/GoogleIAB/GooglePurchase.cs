// Stand-in for the Google In-App Billing plug-in: a purchase the billing stand-in made.
public class GooglePurchase
{
    public string orderId;
    public string productId;
    public string purchaseToken;

    public override string ToString() { return "<GooglePurchase> " + productId + " " + orderId; }
}
