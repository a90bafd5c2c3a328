using PacketParser.Entities;

namespace PacketParser.SiteManagementApiModel
{
    /// <summary>
    /// What the news list asks the site-management service for: the items of one kind (news, article, popup...).
    /// </summary>
    public class NewsGetAllModel
    {
        public NewsType Type { get; set; }
    }
}
