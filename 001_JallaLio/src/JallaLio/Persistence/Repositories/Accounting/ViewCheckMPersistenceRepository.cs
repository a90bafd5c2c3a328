/*
 * Declares, in this part of a partial class, a constructor that hands the ContextHolder to
 * ViewCheckMBasePersistenceRepository, which provides the inherited repository behaviour.
 */
using Newtonsoft.Json;
using PacketParser.BusinessLayer.Models;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq.Expressions;

namespace JallaLio.Persistence.Repositories.Accounting
{
    #region ViewCheckMRepository
    internal partial class ViewCheckMPersistenceRepository : ViewCheckMBasePersistenceRepository
    {
        public ViewCheckMPersistenceRepository(ContextHolder db) : base(db)
        {
        }
    }
    #endregion
}
