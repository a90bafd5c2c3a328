/*
 * Wraps an EnBKWebService value from the constructor. BKWebServiceForDisplay returns its
 * Utilities.GetDisplay text on each read, without translation.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.Department
{
    public class BKWebServiceTypeForDisplay
    {
        public EnBKWebService BKWebServiceType { get; set; }
        public string BKWebServiceForDisplay => Utilities.GetDisplay(BKWebServiceType);

        public BKWebServiceTypeForDisplay(EnBKWebService bKWebService)
        {
            BKWebServiceType = bKWebService;
        }
    }
}
