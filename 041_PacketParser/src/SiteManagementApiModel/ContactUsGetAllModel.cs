using PacketParser.Entities;

namespace PacketParser.SiteManagementApiModel
{
    /// <summary>
    /// What the contact-message list asks the site-management service for: the messages of one form (Type).
    /// </summary>
    public class ContactUsGetAllModel
    {
        public TypeContact Type { get; set; }
    }
}
