namespace PacketParser
{
    /// <summary>
    /// Kinds of read that the web API clients make; callers pass them to HttpHelpers.GetFromApi
    /// as a short.
    /// </summary>
    public enum HttpRequestActions : short
    {
        Unknown,
        ReadRequest,
        PaginationRequest
    }
}
