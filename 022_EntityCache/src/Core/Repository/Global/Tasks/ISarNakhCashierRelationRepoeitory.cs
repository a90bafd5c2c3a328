using EntityCache.Business.Global.Tasks;

namespace EntityCache.Core.Repository.Global.Tasks
{
    /// <summary>
    /// Links between a lead (SarNakh) and its cashiers, keyed by the pair of Guids (named as
    /// JallaLio's SarNakhCashierRelationPersistenceRepository names it).
    /// </summary>
    public interface ISarNakhCashierRelationRepoeitory : INoGuidRepository<SarNakhCashierRelationBusiness>
    {
    }
}
