namespace PacketParser
{
    /// <summary>
    /// Where a web API reads the keys of a request from (see HttpHelpers.GetFromApi): the request
    /// headers or the query string of the address.
    /// </summary>
    public enum ReadKeyType
    {
        FromHeader,
        FromUrl
    }
}
