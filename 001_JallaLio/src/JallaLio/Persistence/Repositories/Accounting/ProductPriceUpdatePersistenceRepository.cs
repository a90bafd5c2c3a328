/*
 * Runs the sp_ProductPriceUpdate_InsertBatch stored procedure and reports the outcome in a
 * ReturnedSaveFuncInfo instead of throwing.
 */
using JallaLio.Model;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting;
using System;
using System.Data;



namespace JallaLio.Persistence.Repositories.Accounting
{
    class ProductPriceUpdatePersistenceRepository : ProductPriceUpdatePersistenceRepositoryBase
    {
        #region -- Constructor -- 

        public ProductPriceUpdatePersistenceRepository(ContextHolder db) : base(db) { }
        #endregion



        /// <summary>
        /// Any exception, including one thrown while getting the context, is logged and added to
        /// res rather than passed on. Callers must therefore check the returned info for errors. On
        /// success, res holds whatever ExecuteNoneQueryAsync returned.
        /// </summary>
        public override async System.Threading.Tasks.Task<ReturnedSaveFuncInfo> InsertBatchAsync(System.Threading.CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                var useConnection = await dbContext.GetContextAsync(tranName, 60000);
                res.AddReturnedValue(await useConnection.ExecuteNoneQueryAsync("sp_ProductPriceUpdate_InsertBatch", null, tranName,
                    token, "", commandType: CommandType.StoredProcedure));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }
    }
}
