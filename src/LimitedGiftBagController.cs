/// <summary>
/// The limited gift bag: its product on the IAP list (the list's first product).
/// </summary>
public class LimitedGiftBagController
{
    public static string productID = "gift_bag";
}
