/*
 * Hazine entry type for a formula's hazine list; all of its state and behaviour come from
 * BaseHazineBusiness.
 */
using EntityCache.Business.Accounting.Tolid.Base;
using PacketParser.Entities.Interfaces.Accounting.Tolid.Base;

namespace EntityCache.Business.Accounting.Tolid;
public class TolidFormulaHazineBusiness : BaseHazineBusiness, IBaseHazineBusiness
{
    public TolidFormulaHazineBusiness(string contextGuid) : base(contextGuid) { }
}
