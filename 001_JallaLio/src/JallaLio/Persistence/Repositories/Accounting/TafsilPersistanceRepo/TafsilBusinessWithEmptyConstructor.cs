using System;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Coding;

namespace JallaLio.Persistence.Repositories.Accounting.TafsilPersistanceRepo
{
    /// <summary>
    /// Gives the tafsil repositories' query projections a parameterless constructor, so a result
    /// can be built with an object initializer inside the query; the repository sets ContextGuid.
    /// </summary>
    internal class TafsilBusinessWithEmptyConstructor : TafsilBusiness
    {
        public TafsilBusinessWithEmptyConstructor() : base(Guid.Empty.ToString())
        {
        }
    }

    internal class TafsilMicroBusinessWithEmptyConstructor : TafsilMicroBusiness
    {
        public TafsilMicroBusinessWithEmptyConstructor() : base(Guid.Empty.ToString())
        {
        }
    }
}
