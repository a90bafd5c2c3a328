/*
 * Lets a MoeinBusiness be created without arguments, using Guid.Empty as its context.
 */
using EntityCache.Business.Accounting;

namespace JallaLio.Persistence.Repository.Accounting;

internal class MoeinBusinessWithEmptyConstructor : MoeinBusiness
{
    public MoeinBusinessWithEmptyConstructor() : base(Guid.Empty.ToString())
    {
    }
}
