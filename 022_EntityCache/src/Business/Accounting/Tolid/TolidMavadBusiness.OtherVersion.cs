/*
 * Mavad row that stores its own price, the V2 values and a row sum, and links to a formula through
 * ITolidFormulaRelation.
 */
using EntityCache.Business.Accounting.Tolid.Base;
using PacketParser.Entities.Interfaces.Accounting.Tolid;
using PacketParser.Entities.Interfaces.Accounting.Tolid.Base;
using System;

namespace EntityCache.Business.Accounting.Tolid;
public class TolidMavadBusiness : BaseMavadBusiness, ITolidFormulaRelation
{
    public decimal? V2Qt { get; set; }
    public decimal? V2Price { get; set; }
    public decimal? RowSum { get; set; }
    /// <summary>
    /// The new keyword hides the base Price, so code holding a BaseMavadBusiness reference reads
    /// the base member, not this stored value.
    /// </summary>
    public new decimal Price { get; set; }
    #region interfaces
    public Guid? TolidFormulaGuid { get; set; }
    public short TolidFormulaIndex { get; set; }

    #endregion
    public TolidMavadBusiness(string contextGuid) : base(contextGuid) { }
}
