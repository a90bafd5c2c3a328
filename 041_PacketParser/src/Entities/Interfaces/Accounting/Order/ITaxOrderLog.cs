/*
 * Declares a tax log entry for an order Guid: nullable send and delivery dates that may stay
 * unset, string reference, result, Uid and order id fields, an insert date and IsSystem.
 */
using System;

namespace PacketParser.Entities.Interfaces.Accounting.Order
{
    public interface ITaxOrderLog: IHasJustGuid
    {
        Guid OrderGuid { get; set; }
        DateTime? TaxSendDate { get; set; }
        string TaxRefrenceNumber { get; set; }
        DateTime? DeliveryDate { get; set; }
        string TaxResultErrorCode { get; set; }
        string TaxResultMessage { get; set; }
        string TaxUid { get; set; }
        string TaxOrderId { get; set; }
        DateTime InsertDate { get; set; }
        bool IsSystem { get; set; }
    }
}
