using System;
using EntityCache.Business;

namespace JallaLio.Persistence.Repositories.Accounting
{
    /// <summary>
    /// The table-relation queries' projections need a parameterless constructor; this one passes
    /// the empty Guid's string as the context Guid, and the projection then sets the real one.
    /// </summary>
    internal class TableRelationShipBusinessWithEmptyConstructor : TableRelationShipBusiness
    {
        public TableRelationShipBusinessWithEmptyConstructor() : base(Guid.Empty.ToString())
        {
        }
    }
}
