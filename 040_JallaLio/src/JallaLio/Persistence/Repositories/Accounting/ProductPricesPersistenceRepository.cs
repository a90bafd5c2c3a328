/*
 * Reads every product-price row from sp_ProductPrices_GetAll and maps each row to a
 * ProductDecimalRelationBusiness. GetAllAsync loads the DecimalBusiness list once before reading.
 * LoadData then copies each non-null column and, when a decimal with the row's DecimalGuid exists,
 * adds its display name and last price. A context obtained for an empty tranName is disposed after
 * the read, while one tied to a named transaction is left open for the caller. Errors are logged
 * and rethrown.
 */
using JallaLio.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using System.Data.SqlClient;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting;
using EntityCache.Business.Accounting;
using JallaLio.DataLayer;

namespace JallaLio.Persistence.Repositories.Accounting
{
    internal class ProductPricesPersistenceRepository : ProductDecimalRelationPersistenceBaseRepository
    {
        public override async Task<IEnumerable<ProductDecimalRelationBusiness>> GetAllAsync(CancellationToken token, string tranName)
        {
            var context = await dbContext.GetContextAsync(tranName);
            // The direct cast throws InvalidCastException if the holder returns a context of
            // another type; the exception is raised before the try, so it is not logged here.
            var db = (Acc_ModelContext)context;
            try
            {
                // Loaded once up front so that LoadData can resolve every row's DecimalGuid in
                // memory instead of running one query per row.
                var decimalList = await DecimalBusiness.GetAllAsync(ContextGuid);
                var res = new List<ProductDecimalRelationBusiness>();

                DbDataReader dr =
                    await db.ExecuteReaderAsync("sp_ProductPrices_GetAll", null, tranName,
                                                token, CommandType.StoredProcedure);

                while (await dr.ReadAsync())
                    res.Add(LoadData(dr, decimalList));
                dr.Close();

                return res;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            finally
            {
                // Only contexts created outside a named transaction are disposed. A transaction's
                // context must stay usable for later calls in the same transaction.
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync();
            }
        }

        public ProductPricesPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        private ProductDecimalRelationBusiness LoadData(System.Data.Common.DbDataReader dr, IEnumerable<DecimalBusiness> decimalList)
        {
            try
            {
                var res = new ProductDecimalRelationBusiness(ContextGuid);

                // Each column is copied only when it is not DBNull, so a missing value leaves that
                // property at its default.
                if (dr["ProductGuid"] != DBNull.Value)
                    res.ProductGuid = (Guid)dr["ProductGuid"];

                if (dr["ProductCode"] != DBNull.Value)
                    res.ProductCode = (dr["ProductCode"]).ToString();

                if (dr["ProductName"] != DBNull.Value)
                    res.ProductName = (dr["ProductName"]).ToString();
                if (dr["VahedName"] != DBNull.Value) // UnitName
                    res.ProductVahed = (dr["VahedName"]).ToString();

                if (dr["DecimalGuid"] != DBNull.Value)
                    res.DecimalGuid = (Guid)dr["DecimalGuid"];

                if (dr["Amount"] != DBNull.Value)
                    res.Amount = (decimal)dr["Amount"];


                if (dr["BuyLast"] != DBNull.Value)
                    res.LastBuy = (decimal)dr["BuyLast"];

 
                if (dr["GroupGuid"] != DBNull.Value)
                    res.ProductGroupGuid = (Guid)dr["GroupGuid"];

                if (decimalList != null && decimalList.Any())
                {
                    // SingleOrDefault throws if two decimals share the same Guid. The catch below
                    // logs and rethrows that exception, which fails the whole GetAllAsync call.
                    var dec = decimalList?.SingleOrDefault(q => q.Guid == res.DecimalGuid);

                    if (dec != null)
                    {
                        // For example, Name "A" and Country "B" give the display name "A (B)".
                        res.DecimalName = dec.Name + " (" + dec.Country + ")";
                        res.DecimalPrice = dec.LastPrice;
                    }

                }

                
                return res;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }
    }
}
