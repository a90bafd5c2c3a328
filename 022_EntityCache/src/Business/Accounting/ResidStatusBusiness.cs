/*
 * Holds one record of name, description, status, guid and modification time, bound to the cache
 * context whose key is given to the constructor. It implements the accounting and marker
 * interfaces so that shared code can handle it like other context-bound entities.
 */
using System;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.BusinessLayer;
using System.Data.SqlClient;
using Dapper;
using System.Threading;
using PacketParser.Entities;
using EntityCache.Core;
using PacketParser.Entities.Interfaces;

namespace EntityCache.Business.Accounting
{
    /// <summary>
    /// Contains a row of ResidStatus table
    /// </summary>
    public class ResidStatusBusiness : Serializable<ResidStatusBusiness>, IResidStatus, IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasContext
    {
        public Guid Guid { get; set; }
        
        public DateTime Modified { get; set; }

        public string Name { get; set; }

        public bool Status { get; set; }

        public string Description { get; set; }

        public string ContextGuid { get; set; }

        /// <summary>
        /// Static, so this single-slot gate is shared by every instance in the process rather than
        /// by each context.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);


        #region Constructors

        #region ConstructorsWithDependencyInjection

        public ResidStatusBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        #endregion

        #endregion



    }
}
