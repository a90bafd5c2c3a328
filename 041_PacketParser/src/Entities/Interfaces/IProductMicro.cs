/*
 * Lightweight product view: name, numeric code, amount, unit name, an optional second unit with
 * its quantity, kind, discount, last-price flag and an optional master.
 */
using System;

namespace PacketParser.Entities.Interfaces
{
    public interface IProductMicro : IHasGuid,IHasModified,IHasStatus, IHasJustGuid
    {
        string Name { get; set; }
        long Code { get; set; }
        decimal Amount { get; set; }
        /// <summary>
        /// IdProduct is a string while Code is a long, so the two are kept as separate identifiers.
        /// </summary>
        string IdProduct { get; set; }
        bool Special { get; set; }
        string VahedName { get; set; }
        Guid? V2Guid { get; set; }
        decimal V2Qt { get; set; }
        EnProductKind Kind { get; set; }
        bool IsLastPriceForCustomer { get; set; }
        string Description { get; set; }
        decimal DiscountPercent { get; set; }
        Guid? MasterGuid { get; set; }
    }
}
