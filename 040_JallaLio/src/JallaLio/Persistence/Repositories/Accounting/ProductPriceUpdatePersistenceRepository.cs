/*
 * Runs the stored procedure sp_ProductPriceUpdate_InsertBatch on a context taken from the shared
 * context holder. It reports the outcome through a ReturnedSaveFuncInfo instead of throwing.
 */
using JallaLio.Model;
using EntityCache.Business.Global;
using PacketParser.BusinessLayer;
using PacketParser.Global;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting;
using System;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Base;
using PacketParser.Entities;
using Serilog;
using System.Data.SqlClient;
using EntityCache.Business.Accounting;
using JallaLio.DataLayer;
    
namespace JallaLio.Persistence.Repositories.Accounting
{
    internal class ProductPriceUpdatePersistenceRepository : ProductPriceUpdatePersistenceRepositoryBase
    {
        public override async Task<ReturnedSaveFuncInfo> InsertBatchAsync(CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                var context = await dbContext.GetContextAsync(tranName);

                // No parameter list is passed (null), so the procedure runs with nothing but the
                // transaction and token. Its non-query result is added to res.
                res.AddReturnedValue(await context.ExecuteNoneQueryAsync("sp_ProductPriceUpdate_InsertBatch", null, tranName, token, "", CommandType.StoredProcedure));
            }
            catch (Exception e)
            {
                // Any exception is logged and added to res, so callers must check the returned
                // info for errors rather than catch.
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }
            return res;
        }

        public ProductPriceUpdatePersistenceRepository(ContextHolder db) : base(db)
        {
        }
    }
}
