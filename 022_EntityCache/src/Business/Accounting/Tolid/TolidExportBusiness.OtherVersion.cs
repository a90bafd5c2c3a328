/*
 * Holds the values of one export row: a price, a serial, nullable V2 quantity and price, and the
 * formula link that ITolidFormulaRelation asks for. Everything else, including the context Guid
 * handling, comes from BaseExportBusiness.
 */
using EntityCache.Business.Accounting.Tolid.Base;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Tolid;
using System;

namespace EntityCache.Business.Accounting.Tolid;
public class TolidExportBusiness : BaseExportBusiness, PacketParser.Entities.Interfaces.Accounting.Tolid.ITolidFormulaRelation
{
    public decimal Price { get; set; }

    public string Serial { get; set; }

    public decimal? V2Qt { get; set; }
    public decimal? V2Price { get; set; }

    #region interface
    public Guid? TolidFormulaGuid { get; set; }
    public short TolidFormulaIndex { get; set; }

    #endregion
    public TolidExportBusiness(string contextGuid) : base(contextGuid)
    {
    }
}
