/*
 * Hazine entry linked to a formula by TolidFormulaGuid, which is nullable, and TolidFormulaIndex,
 * which reads 0 until set; it only adds those two members to BaseHazineBusiness.
 */
using System;
using EntityCache.Business.Accounting.Tolid.Base;
using PacketParser.Entities.Interfaces.Accounting.Tolid;

namespace EntityCache.Business.Accounting.Tolid
{
    public class TolidHazineBusiness : BaseHazineBusiness, ITolidFormulaRelation
    {
        #region Properties

        public Guid? TolidFormulaGuid { get; set; }
        public short TolidFormulaIndex { get; set; }
        
        #endregion

        public TolidHazineBusiness(string contextGuid) : base(contextGuid)
        {
        }
    }
}
