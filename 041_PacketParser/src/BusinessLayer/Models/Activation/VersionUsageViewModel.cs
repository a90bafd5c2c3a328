/*
 * Carries a single LkSerial value for version-usage data.
 */
namespace PacketParser.BusinessLayer.Models.Activation
{
    public class VersionUsageViewModel
    {
        public long LkSerial { get; set; }
    }
}
