namespace PacketParser.Entities.Interfaces
{
    /// <summary>
    /// Use For SITE ONLY
    /// </summary>
    interface IWooPendingRequest
    {
        /// <summary>
        /// Pending request for a site; it is not public.
        /// </summary>
        string UserName { get; set; }
        string Password { get; set; }
        int Id { get; set; }
        WooRequestType RequestType { get; set; }
    }

}
