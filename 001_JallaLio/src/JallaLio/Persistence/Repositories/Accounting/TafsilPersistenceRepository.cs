/*
 * Passes the ContextHolder through to the tafsil repository base, and every query and behaviour
 * comes from that base class.
 */
using JallaLio.Model;
using JallaLio.Persistence.Repositories.Accounting.TafsilPersistanceRepo;

namespace JallaLio.Persistence.Repositories.Accounting
{
    class TafsilPersistenceRepository : TafsilPersistenceRepositoryBase
    {
        #region constructor
        public TafsilPersistenceRepository(ContextHolder db) : base(db)
        {
        }
        #endregion
    }
}
