using PacketParser.Entities;
using System;

namespace PacketParser.EventArgs
{
    /// <summary>
    /// Confirms a temporarily saved customer with the SMS code the customer received.
    /// </summary>
    public class CustomerCommitRequestEventArgs : BaseEventArgs
    {
        public Guid Guid { get; set; }
        public string SmsCode { get; set; }

        public override string ToString()
        {
            return Json.ToStringJson(this);
        }
    }
}
