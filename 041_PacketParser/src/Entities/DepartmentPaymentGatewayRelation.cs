/*
 * Links a record identifier to payment gateway metadata and a bank identifier. Each member carries
 * a PersianName display label, and GuidBank starts as Guid.Empty until it is assigned.
 */
namespace PacketParser.Entities;

using System;
using static PacketParser.PersianNameAttribute;

[PersianName("رابطه درگاه پرداخت")]
public class DepartmentPaymentGatewayRelation
{
    [PersianName("شناسه")]
    public Guid Guid { get; set; }
    [PersianName("متادیتا درگاه پرداخت")]
    public WebPaymentGatewayValueMetadata? PaymentGatewayValueMetadata { get; set; }
    [PersianName("شناسه بانک")]
    public Guid GuidBank { get; set; } = Guid.Empty;
}
