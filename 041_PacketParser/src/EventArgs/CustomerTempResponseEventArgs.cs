using PacketParser.Entities;
using System;

namespace PacketParser.EventArgs
{
    /// <summary>
    /// Answer to a temporary save or a commit; waiters match it on RequestedCustomerGuid.
    /// </summary>
    public class CustomerTempResponseEventArgs : BaseEventArgs
    {
        public CustomerSaveResponse CustomerSaveResponse { get; set; }
        public Guid RequestedCustomerGuid { get; set; }

        public override string ToString()
        {
            return Json.ToStringJson(this);
        }
    }
}
