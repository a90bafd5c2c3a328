/*
 * Plain data row for an export line that can point at a formula through TolidFormulaGuid and
 * TolidFormulaIndex, as ITolidFormulaRelation requires; construction only forwards contextGuid to
 * BaseExportBusiness.
 */
using System;
using EntityCache.Business.Accounting.Tolid.Base;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Tolid;
using Serilog;

namespace EntityCache.Business.Accounting.Tolid
{
    public class TolidExportBusiness : BaseExportBusiness, ITolidFormulaRelation
    {
        #region Properties
        public decimal Price { get; set; }
        public string Serial { get; set; }
        public decimal? V2Qt { get; set; }
        public decimal? V2Price { get; set; }
        /// <summary>
        /// Nullable, so a row can exist with no formula Guid; TolidFormulaIndex has no such state
        /// and reads 0 until set.
        /// </summary>
        public Guid? TolidFormulaGuid { get; set; }
        public short TolidFormulaIndex { get; set; }
        #endregion

        public TolidExportBusiness(string contextGuid) : base(contextGuid)
        {
        }
    }
}
