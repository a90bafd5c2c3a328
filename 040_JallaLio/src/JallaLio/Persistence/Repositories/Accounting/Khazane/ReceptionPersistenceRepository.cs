/*
 * Runs sp_Acc_Reception_UpdateCustomerFullName to change the name stored for a tafsil identifier,
 * always within a caller-supplied transaction. The method returns a ReturnedSaveFuncInfo
 * describing the result rather than throwing for database errors.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using AccountingSourceV10.BaseService;
using AccountingSourceV10.Persistence.Repositories.Accounting.Khazane;
using JallaLio.Model;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Khazane;
using EntityCache.Core;
using System.Data;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using Persistence_Model;
using EntityCache.Core.Repository.Accounting.Details;
using System.Data.SqlClient;
using System.Collections.Generic;
using PacketParser;

namespace JallaLio.Persistence.Repositories.Accounting.Khazane
{
    internal class ReceptionPersistenceRepository : ReceptionPersistenceRepositoryBase
    {
        /// <summary>
        /// Passes the context holder and the cheque repository straight to the base class; this
        /// class keeps no state of its own.
        /// </summary>
        public ReceptionPersistenceRepository(ContextHolder dbContext, IReceptionCheckRepository chequeRepo) : base(dbContext, chequeRepo) { }

        public override async Task<ReturnedSaveFuncInfo> UpdateCustomerFullNameAsync(Guid tafsilGuid, string name, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("tranName");
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var q = await dbContext.GetContextAsync(tranName, 60000, "UpdateCustomerFullNameAsync");
                var lst = new List<SqlParameter>()
                {
                    new SqlParameter("@TafsilGuid", tafsilGuid),
                    new SqlParameter("@Name", name)
                };

                res.AddReturnedValue(await q.ExecuteNoneQueryAsync("sp_Acc_Reception_UpdateCustomerFullName", lst, tranName, token,"",  CommandType.StoredProcedure, 30, "UpdateCustomerFullNameAsync"), ReturnedState.SaveFailed, "UpdateCustomerFullNameAsync");


            }
            catch(Exception ex)
            {
                Serilog.Log.Error(ex, "");
                 // From here on, failures become entries in res rather than exceptions, so callers
                 // must inspect the returned object to learn whether the update happened.
                 res.AddReturnedValue(ex, "", "UpdateCustomerFullNameAsync");
            }
            return res;
        }

	}
}
