using EntityCache.Business.Accounting.Bill;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Hotel
{
    /// <summary>
    /// A facility that a query projection can create (the placement's facilities); the projection
    /// sets ContextGuid itself.
    /// </summary>
    internal class FacilitiesBusinessWithEmptyConstructor : FacilitiesBusiness
    {
        public FacilitiesBusinessWithEmptyConstructor() : base(null) { }
    }
}
