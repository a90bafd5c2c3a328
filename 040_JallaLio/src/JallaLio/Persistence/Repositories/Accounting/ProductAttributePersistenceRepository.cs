/*
 * Reads every product attribute value from the accounting database with the stored procedure
 * sp_Acc_ProductAttributeValue_GetAll. Each row becomes a report object that holds the value, its
 * attribute's Guid and its attribute's name. The read stops early and returns null if the
 * repository is disposed or the token is cancelled. The context is disposed afterwards only when
 * no transaction name was given.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.ProductAttrebutes;
using JallaLio.Model;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Serilog;

namespace JallaLio.Persistence.Repositories.Accounting
{
   internal class ProductAttributePersistenceRepository : ProductAttributeBasePersistenceRepository
    {
        public ProductAttributePersistenceRepository(ContextHolder db)
            : base(db)
        {
        }
        /// <summary>
        /// Callers must handle a null result, which is returned on disposal or cancellation, as
        /// well as a list that may be empty.
        /// </summary>
        public override async Task<IEnumerable<ProductAttributeValueReportBusiness>> GetAllValueAsync(CancellationToken token, string tranName)
        {
            var dbContext = await this.dbContext.GetContextAsync(tranName);
            try
            {
                List<ProductAttributeValueReportBusiness> result = new List<ProductAttributeValueReportBusiness>();
                using var dr = await dbContext.ExecuteReaderAsync("sp_Acc_ProductAttributeValue_GetAll", null, tranName, token: token);
                while (await dr.ReadAsync())
                {

                    result.Add(LoadData(dr));
                    // The check runs after each row is added, so at least one row is read before
                    // it can stop. On stopping, the rows read so far are dropped rather than
                    // returned.
                    if (IsDisposed || token.IsCancellationRequested)
                        return null;
                }
                dr.Close();
                return result;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                // A named transaction's context stays open; only an unnamed one is disposed.
                if (string.IsNullOrEmpty(tranName))
                    await dbContext.DisposeAsync();
            }

        }
        /// <summary>
        /// DBNull columns leave their properties at default. The row's Guid goes to ValueGuid and
        /// AttributeGuid goes to MasterGuid.
        /// </summary>
        ProductAttributeValueReportBusiness LoadData(DbDataReader dr)
        {
            try
            {
                ProductAttributeValueReportBusiness productAttr = new ProductAttributeValueReportBusiness(ContextGuid);
                if (dr["Guid"] != DBNull.Value)
                {
                    productAttr.ValueGuid = (Guid)dr["Guid"];
                }
                if (dr["AttributeGuid"] != DBNull.Value)
                {
                    productAttr.MasterGuid = (Guid)dr["AttributeGuid"];
                }
                if (dr["AttributeName"] != DBNull.Value)
                {
                    productAttr.AttributeName = dr["AttributeName"].ToString();
                }
                if (dr["Value"] != DBNull.Value)
                {
                    productAttr.Value = dr["Value"].ToString();
                }
                return productAttr;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
    }

}
