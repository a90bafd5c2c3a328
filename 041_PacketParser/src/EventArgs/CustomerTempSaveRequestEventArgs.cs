using Newtonsoft.Json;
using PacketParser.Entities;

namespace PacketParser.EventArgs
{
    /// <summary>
    /// Temporary save of a customer. The customer travels in the packet body, so TempCustomer is
    /// filled by the receiver and left out of the JSON arguments.
    /// </summary>
    public class CustomerTempSaveRequestEventArgs : BaseEventArgs
    {
        public string ClientIp { get; set; }
        [JsonIgnore]
        public WebCus TempCustomer { get; set; }

        public override string ToString()
        {
            return Json.ToStringJson(this);
        }
    }
}
