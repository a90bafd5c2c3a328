/*
 * Runs two barcode stored procedures against the context that dbContext returns for a transaction
 * name. FillBarcodesAsync fills barcodes and reports success or failure inside a
 * ReturnedSaveFuncInfo instead of throwing. GetAllConflictsAsync streams the conflict rows through
 * LoadData into BarcodeModel objects and rethrows its errors, after logging them. Both use a
 * 30-second command timeout.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Data;
using PacketParser.BusinessLayer.Models.Product;
#nullable disable

namespace JallaLio.Persistence.Repositories.Accounting
{
    /// <summary>
    /// barCodePersistence Repository
    /// </summary>
    internal class BarcodePersistenceRepository : BarcodePersistenceRepositoryBase
    {
        public BarcodePersistenceRepository(ContextHolder context) : base(context)
        {
        }

        /// <summary>
        /// Never throws for database errors: each outcome, whether the procedure's return, a
        /// cancellation flag or the exception, ends up in the returned object, so callers must
        /// inspect it.
        /// </summary>
        public async override Task<ReturnedSaveFuncInfo> FillBarcodesAsync(CancellationToken token, string tranName)
        {

            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {

                // The context is fetched inside the try, so a failure to obtain it is also
                // captured in the result rather than thrown.
                var cntx = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

                res.AddReturnedValue(await cntx.ExecuteNoneQueryAsync("sp_Acc_Barcode_FillBarcode", null, tranName, token, "", System.Data.CommandType.StoredProcedure, 30).ConfigureAwait(false));
            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }

            return res;
        }

        public async override Task<IEnumerable<BarcodeModel>> GetAllConflictsAsync(CancellationToken token, string tranName)
        {
            var cntx = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                List<BarcodeModel> list = new List<BarcodeModel>();
                // The empty-parameter procedure is read row by row; each row becomes one model
                // through LoadData.
                using (var dr =await cntx.ExecuteReaderAsync("sp_Acc_Barcode_GetAllConflict", null, tranName, token, System.Data.CommandType.StoredProcedure, 30).ConfigureAwait(false))
                {
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        // A disposed repository or a cancelled token mid-read yields null instead
                        // of a partial list, so callers must handle null separately from an empty
                        // list.
                        if (IsDisposed || token.IsCancellationRequested)
                        {

                            return null;

                        }
                        list.Add(LoadData(dr));
                    }
                    dr.Close();
                    return list;
                }

            }

            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Driver errors with these exact messages are turned into a bare
                // OperationCanceledException, which drops the original exception and skips
                // logging.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);

                throw;
            }
            finally
            {
                // Without a transaction name the context was opened only for this call and is
                // released here; with a name it is left open for later calls in the same
                // transaction.
                if (string.IsNullOrEmpty(tranName))
                {
                    await cntx.DisposeAsync().ConfigureAwait(false);
                }
            }


        }

        /// <summary>
        /// Converts the current reader row; a DBNull column is skipped, so that property keeps the
        /// model's default.
        /// </summary>
        private BarcodeModel LoadData(System.Data.Common.DbDataReader dr)
        {
            try
            {
                BarcodeModel b = new BarcodeModel();
                // The casts unbox directly, so each column must come back with the exact runtime
                // type, for example Ordinal as Int16. A mismatch, or a missing column name,
                // throws, and the catch logs it and rethrows.
                if (dr["Barcode"] != System.DBNull.Value) b.BarCode = dr["Barcode"].ToString();
                if (dr["PrdGuid"] != System.DBNull.Value) b.PrdGuid = (Guid)dr["PrdGuid"];
                if (dr["CreateDate"] != System.DBNull.Value) b.CreateDate = (DateTime)dr["CreateDate"];
                if (dr["DepotGuid"] != System.DBNull.Value) b.DepotGuid = (Guid?)dr["DepotGuid"];
                if (dr["Description"] != System.DBNull.Value) b.Description = dr["Description"].ToString();
                if (dr["Name"] != System.DBNull.Value) b.Name = dr["Name"].ToString();
                if (dr["Price"] != System.DBNull.Value) b.Price = (decimal)dr["Price"];
                if (dr["Quantity"] != System.DBNull.Value) b.Quantity = (decimal)dr["Quantity"];
                if (dr["Type"] != System.DBNull.Value) b.Type = (BarcodePriceType)dr["Type"];
                if (dr["Ordinal"] != System.DBNull.Value) b.Ordinal = (short)dr["Ordinal"];
                if (dr["PriceTypeGuid"] != System.DBNull.Value) b.PriceTypeGuid = (Guid?)dr["PriceTypeGuid"];
                if (dr["ProductName"] != System.DBNull.Value) b.ProductName = dr["ProductName"].ToString();

                return b;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

    }
}
