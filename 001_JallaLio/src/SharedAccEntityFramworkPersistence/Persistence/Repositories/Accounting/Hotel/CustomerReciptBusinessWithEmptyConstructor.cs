using EntityCache.Business.Accounting.Hotel;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Hotel
{
    /// <summary>
    /// Business types that a query projection can create; the projection sets ContextGuid itself.
    /// </summary>
    internal class CustomerReciptBusinessWithEmptyConstructor : CustomerReciptBusiness
    {
        public CustomerReciptBusinessWithEmptyConstructor() : base(null) { }
    }

    internal class CustomerReceiptRelationBusinessWithEmptyConstructor : CustomerReceiptRelationBusiness
    {
        public CustomerReceiptRelationBusinessWithEmptyConstructor() : base(null) { }
    }
}
