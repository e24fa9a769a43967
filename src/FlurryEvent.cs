/// <summary>
/// Names of the events timed with FlurryAPI.
/// </summary>
public class FlurryEvent
{
    public const string EnterShopEvent = "EnterShop";
}
