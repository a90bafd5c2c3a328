/*
 * Hazine entry that can point at a formula through a nullable TolidFormulaGuid and a short index,
 * as ITolidFormulaRelation requires; everything else comes from BaseHazineBusiness.
 */
using EntityCache.Business.Accounting.Tolid.Base;
using PacketParser.Entities.Interfaces.Accounting.Tolid;
using PacketParser.Entities.Interfaces.Accounting.Tolid.Base;
using System;

namespace EntityCache.Business.Accounting.Tolid;
public class TolidHazineBusiness : BaseHazineBusiness, ITolidFormulaRelation
{
    public Guid? TolidFormulaGuid { get; set; }
    public short TolidFormulaIndex { get; set; }
    public TolidHazineBusiness(string contextGuid) : base(contextGuid) { }
}
