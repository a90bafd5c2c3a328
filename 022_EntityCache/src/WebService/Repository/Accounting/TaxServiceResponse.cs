using PacketParser.Entities;

namespace EntityCache.WebService.Repository.Accounting
{
    /// <summary>
    /// One notification of the tax service (login, invoice sending or tracking) that
    /// TaxServiceWebServiceRepository raises through OnTaxResponse for the user interface.
    /// </summary>
    public class TaxServiceResponse
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public EnNotification Type { get; set; }
    }
}
