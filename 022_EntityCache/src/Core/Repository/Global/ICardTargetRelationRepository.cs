using EntityCache.Business.Global;

namespace EntityCache.Core.Repository.Global
{
    /// <summary>
    /// Links of cards to their targets.
    /// </summary>
    public interface ICardTargetRelationRepository : INoGuidRepository<CardTargetRelationBusiness>
    {
    }
}
