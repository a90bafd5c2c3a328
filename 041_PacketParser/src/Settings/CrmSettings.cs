/*
 * Holds one CRM value, MaxAliveNotificationSeconds, which defaults to 30000.
 */
using PacketParser.Entities;

namespace PacketParser.Settings
{
    public class CrmSettings : Serializable<CrmSettings>
    {
        public int MaxAliveNotificationSeconds { set; get; } = 30000;
    }
}
