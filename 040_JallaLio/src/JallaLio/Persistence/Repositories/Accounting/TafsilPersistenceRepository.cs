/*
 * Binds the tafsil persistence base class to this project by passing the ContextHolder through.
 * All behaviour comes from TafsilPersistenceRepositoryBase, and nothing is overridden here.
 */
using JallaLio.Model;
using PacketParser.BusinessLayer;
using PacketParser.Global;
using Acc_ModelContext = JallaLio.Model.Acc_ModelContext;
using System.Data.SqlClient;
using EntityCache.Business.Accounting;
using EntityCache.Business.Global;
using PacketParser.Filters;
using Serilog;

namespace JallaLio.Persistence.Repositories.Accounting
{
    internal class TafsilPersistenceRepository : TafsilPersistanceRepo.TafsilPersistenceRepositoryBase
    {
        public TafsilPersistenceRepository(ContextHolder db) : base(db)
        {
        }
    }
 
    

}
