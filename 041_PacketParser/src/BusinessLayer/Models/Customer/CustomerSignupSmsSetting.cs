/*
 * Groups a signup SMS on/off flag, its Pattern text and a PayamakSendStatus value.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.Customer
{
    public class CustomerSignupSmsSetting
    {
        public bool Status { get; set; }
        public string Pattern { get; set; }
        public PayamakSendStatus SendStatus { get; set; }
    }
}
