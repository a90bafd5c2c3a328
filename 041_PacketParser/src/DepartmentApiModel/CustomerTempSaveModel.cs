using PacketParser.Entities;

namespace PacketParser.DepartmentApiModel
{
    /// <summary>
    /// Body of a temporary customer registration posted to the web API: the customer to keep
    /// until its code is confirmed, and the address the request came from.
    /// </summary>
    public class CustomerTempSaveModel
    {
        public WebCus Customer { get; set; }
        public string ClientIp { get; set; }
    }
}
