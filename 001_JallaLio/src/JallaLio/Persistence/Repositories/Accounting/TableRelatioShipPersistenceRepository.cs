/*
 * Passes a ContextHolder to the table relationship repository base and adds no behaviour of its
 * own.
 */
using JallaLio.Model;

namespace JallaLio.Persistence.Repositories.Accounting
{
    class TableRelatioShipPersistenceRepository : TableRelatioShipPersistenceRepositoryBase
    {
        #region constructor
        public TableRelatioShipPersistenceRepository(ContextHolder db) : base(db)
        {
        }
        #endregion
    }
}
