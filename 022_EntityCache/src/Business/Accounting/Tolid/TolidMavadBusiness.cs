/*
 * Mavad row that keeps a settable price, nullable V2 quantity and price, an optional row sum, and
 * the formula link required by ITolidFormulaRelation.
 */
using System;
using EntityCache.Business.Accounting.Tolid.Base;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Tolid;
using Serilog;

namespace EntityCache.Business.Accounting.Tolid
{
    public class TolidMavadBusiness : BaseMavadBusiness, ITolidFormulaRelation
    {
        #region Properties

        public decimal? V2Qt { get; set; }
        public decimal? V2Price { get; set; }

        public decimal? RowSum { get; set; }

        /// <summary>
        /// Declaring Price here hides the base member rather than overriding it, so reads through a
        /// BaseMavadBusiness reference bypass this settable value.
        /// </summary>
        public decimal Price { get; set; }
        
        #endregion

        #region Constructors

        public Guid? TolidFormulaGuid { get; set; }
        public short TolidFormulaIndex { get; set; }
        public TolidMavadBusiness(string contextGuid) : base(contextGuid)
        {
        }

        #endregion
    }
}
