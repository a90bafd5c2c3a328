using EntityCache.Business.Accounting.Hotel;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Hotel
{
    /// <summary>
    /// A customer-receipt link that a query projection can create; the projection sets ContextGuid itself.
    /// </summary>
    internal class CustomerReciptBusinessWithEmptyConstructor : CustomerReceiptRelationBusiness
    {
        public CustomerReciptBusinessWithEmptyConstructor() : base(null) { }
    }
}
