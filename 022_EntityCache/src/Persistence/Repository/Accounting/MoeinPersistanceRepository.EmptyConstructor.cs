using EntityCache.Business.Accounting;
using System;

namespace EntityCache.Persistence.Repository.Accounting
{
    internal partial class MoeinPersistanceRepository
    {
        /// <summary>
        /// The row type SQLite-net fills from the Moein queries, which needs a constructor without
        /// arguments; the context comes from the ContextGuid column of each query.
        /// </summary>
        internal class MoeinBusinessWithEmptyConstructor : MoeinBusiness
        {
            public MoeinBusinessWithEmptyConstructor() : base(Guid.Empty.ToString())
            {
            }
        }
    }
}
