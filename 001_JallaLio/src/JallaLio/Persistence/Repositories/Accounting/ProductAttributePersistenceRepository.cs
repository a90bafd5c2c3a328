/*
 * Reads every product attribute value from the sp_Acc_ProductAttributeValue_GetAll stored
 * procedure and turns each row into a ProductAttributeValueReportBusiness. GetAllValueAsync gets a
 * context from dbContext, reads the result rows and passes each one to LoadData, which copies the
 * columns that are not null. Both methods turn the two known cancel or closed-connection messages
 * into OperationCanceledException, and they log any other exception before rethrowing it. The
 * context is disposed here only when no transaction name is given.
 */
using EntityCache.Business.Accounting.ProductAttrebutes;
using EntityCache.Business.Global;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting
{
    class ProductAttributePersistenceRepository : ProductAttributeBasePersistenceRepository
    {
        #region -- Constructor -- 

        public ProductAttributePersistenceRepository(ContextHolder db) : base(db) { }
        #endregion

        /// <summary>
        /// Returns null if the repository is disposed or the token is cancelled part-way through.
        /// An empty result set gives an empty list, not null.
        /// </summary>
        public override async Task<IEnumerable<ProductAttributeValueReportBusiness>> GetAllValueAsync(CancellationToken token, string tranName)
        {
            // When tranName names an open transaction, the context belongs to that transaction and
            // stays open for the caller. With a null or empty name, the finally block disposes it.
            var useConnection = await dbContext.GetContextAsync(tranName, 60000);
            try
            {
                List<ProductAttributeValueReportBusiness> list = new List<ProductAttributeValueReportBusiness>();
                using (DbDataReader dr = await useConnection.ExecuteReaderAsync("sp_Acc_ProductAttributeValue_GetAll", null, tranName,
                 token, CommandType.StoredProcedure))
                {
                    while (await dr.ReadAsync(token))
                    {
                        list.Add(LoadData(dr));
                        // This check runs after each row is added, so a cancel seen here throws
                        // away the rows already read and returns null rather than a partial list.
                        if (IsDisposed || token.IsCancellationRequested)
                        {
                            return null;
                        }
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
                // Provider errors raised when the command is cancelled, or the connection is
                // closed under it, are reported as cancellation and are not logged.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }

                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await useConnection.DisposeAsync();
                }
            }
        }
        /// <summary>
        /// Columns holding DBNull leave the matching property at its default. The row's Guid
        /// becomes ValueGuid and AttributeGuid becomes MasterGuid. A missing column or a failed
        /// cast throws and is logged by the same catch path.
        /// </summary>
        private ProductAttributeValueReportBusiness LoadData(DbDataReader dr)
        {
            try
            {
                ProductAttributeValueReportBusiness item = new ProductAttributeValueReportBusiness(ContextGuid);

                if (dr["Guid"] != DBNull.Value) item.ValueGuid = (Guid)dr["Guid"];
                if (dr["AttributeGuid"] != DBNull.Value) item.MasterGuid = (Guid)dr["AttributeGuid"];
                if (dr["AttributeName"] != DBNull.Value) item.AttributeName = dr["AttributeName"].ToString();
                if (dr["Value"] != DBNull.Value) item.Value = dr["Value"].ToString();

                return item;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }

                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
    }
}
