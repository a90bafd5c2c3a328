namespace PacketParser.SiteManagementApiModel
{
    /// <summary>
    /// What the link list asks the site-management service for: all links, or only the enabled ones.
    /// </summary>
    public class HyperLinkGetAllModel
    {
        public bool JustActive { get; set; }
    }
}
