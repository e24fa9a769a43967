/// <summary>
/// The player's currencies: coins, gems and gold (which buys draw keys). Each is a row of
/// playerResourcesTabel named after the member.
/// </summary>
public enum StoreType
{
    Coin,
    Gem,
    Gold,
}
