// Stand-in for the Facebook SDK's FBResult: the answer to a Facebook call (sign-in here).
// Only the member the game reads.

/// <summary>The answer to a Facebook call; Error is null when the call went through.</summary>
public class FBResult
{
    public string Error;
}
