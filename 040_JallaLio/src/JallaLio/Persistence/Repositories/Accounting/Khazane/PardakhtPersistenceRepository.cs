/*
 * Runs sp_Acc_Pardakht_UpdateCustomerFullName to set a new name for the given tafsil identifier,
 * always inside an existing named transaction. The outcome is reported through a
 * ReturnedSaveFuncInfo instead of by throwing.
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
using System.Data.SqlClient;
using System.Collections.Generic;
using PacketParser;

namespace JallaLio.Persistence.Repositories.Accounting.Khazane
{
    internal class PardakhtPersistenceRepository : PardakhtPersistenceRepositoryBase
    {
        public PardakhtPersistenceRepository(ContextHolder context) : base(context) { }

	    /// <summary>
	    /// tranName is required. A null or empty name throws ArgumentNullException before the try
	    /// block, so that exception reaches the caller while every later failure is caught. The
	    /// context obtained here is never disposed by this method.
	    /// </summary>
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

                // The procedure's result is added to res together with ReturnedState.SaveFailed
                // and the method name, so the caller reads success or failure from res.
                res.AddReturnedValue(await q.ExecuteNoneQueryAsync("sp_Acc_Pardakht_UpdateCustomerFullName", lst, tranName, token, "",  CommandType.StoredProcedure, 30, "UpdateCustomerFullNameAsync"), ReturnedState.SaveFailed, "UpdateCustomerFullNameAsync");


            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                // A caught exception is logged and stored in res, and the method still returns
                // normally with that result.
                res.AddReturnedValue(ex, "", "UpdateCustomerFullNameAsync");
            }
            return res;
        }

	}
}
