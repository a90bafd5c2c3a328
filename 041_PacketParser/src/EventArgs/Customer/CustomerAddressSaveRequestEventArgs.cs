/*
 * Event arguments for saving a customer address: the request carries the address and the response
 * reports whether the save succeeded.
 */
using System;

namespace PacketParser.EventArgs.Customer
{
    public class CustomerAddressSaveRequestEventArgs:BaseEventArgs
    {
        public PacketParser.Entities.WebCustomerAddress CustomerAddress { get; set; }
    }
    public class CustomerAddressSaveResponseEventArgs : BaseEventArgs
    {
        public bool Success { get; set; }
    }
}
