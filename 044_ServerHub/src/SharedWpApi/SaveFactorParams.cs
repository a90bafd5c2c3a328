namespace SharedWpApi
{
    /// <summary>
    /// The options a caller hands to WooPendingRequests.SaveFactorAsync with one shop order; the save reads none of
    /// them yet (no part sets one).
    /// </summary>
    public class SaveFactorParams
    {
    }
}
