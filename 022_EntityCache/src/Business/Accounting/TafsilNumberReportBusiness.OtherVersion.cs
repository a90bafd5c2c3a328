/*
 * Extends TafsilNumberBusiness for report rows with a Name and a telephone icon, passing
 * contextGuid to the base constructor.
 */
using PacketParser.UI.Images;

namespace EntityCache.Business.Accounting
{
    public class TafsilNumberReportBusiness:TafsilNumberBusiness
    {
        public string Name { get; set; }

        public byte[] CallIcon => Utilities.ImageResourceManager.Telephone;
        public TafsilNumberReportBusiness(string contextGuid) : base(contextGuid)
        {
        }
    }
}
