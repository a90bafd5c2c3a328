/*
 * Loads every product price row from sp_ProductPrices_GetAll into ProductDecimalRelationBusiness
 * items, adding details from the decimal records. GetAllAsync fetches all DecimalBusiness records
 * once and passes that list to LoadData for each row. LoadData copies the columns, looks up the
 * row's decimal to get its display name and last price, and may fill a non-positive amount from
 * the row's JSON metadata. Cancel messages become OperationCanceledException, other errors are
 * logged and rethrown, and the context is disposed only when no transaction name is given.
 */
using EntityCache.Business.Accounting;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.MetaData;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting
{
    class ProductPricesPersistenceRepository : ProductDecimalRelationPersistenceBaseRepository
    {
        #region -- Constructor -- 

        public ProductPricesPersistenceRepository(ContextHolder db) : base(db) { }
        #endregion

        /// <summary>
        /// Returns null if the repository is disposed or the token is cancelled; the check runs
        /// before each row is mapped, so no partial list is returned.
        /// </summary>
        public override async Task<IEnumerable<ProductDecimalRelationBusiness>> GetAllAsync(CancellationToken token, string tranName)
        {
            var useConnection = await dbContext.GetContextAsync(tranName, 60000);
            try
            {
                // Loaded once before reading, so each row's decimal lookup runs against this
                // in-memory list rather than a query per row.
                var decimalList = await DecimalBusiness.GetAllAsync(ContextGuid, true, token, tranName);
                List<ProductDecimalRelationBusiness> list = new List<ProductDecimalRelationBusiness>();
                DbDataReader dr = await useConnection.ExecuteReaderAsync("sp_ProductPrices_GetAll", null, tranName,
                 token, CommandType.StoredProcedure);
                while (await dr.ReadAsync(token))
                {
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return null;
                    }
                    list.Add(LoadData(dr, decimalList));
                }
                dr.Close();
                return list;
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
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await useConnection.DisposeAsync();
                }
            }
        }
        /// <summary>
        /// Columns holding DBNull leave defaults, so a row without a decimal keeps DecimalGuid as
        /// Guid.Empty and Amount as 0.
        /// </summary>
        private ProductDecimalRelationBusiness LoadData(DbDataReader dr, IEnumerable<DecimalBusiness> decimalList)
        {
            try
            {
                ProductDecimalRelationBusiness item = new ProductDecimalRelationBusiness(ContextGuid);

                if (dr["ProductGuid"] != DBNull.Value) item.ProductGuid = (Guid)dr["ProductGuid"];
                if (dr["ProductCode"] != DBNull.Value) item.ProductCode = dr["ProductCode"].ToString();
                if (dr["ProductName"] != DBNull.Value) item.ProductName = dr["ProductName"].ToString();
                if (dr["VahedName"] != DBNull.Value) item.ProductVahed = dr["VahedName"].ToString();
                if (dr["DecimalGuid"] != DBNull.Value) item.DecimalGuid = (Guid)dr["DecimalGuid"];
                if (dr["Amount"] != DBNull.Value) item.Amount = (decimal)dr["Amount"];
                if (dr["BuyLast"] != DBNull.Value) item.LastBuy = (decimal)dr["BuyLast"];
                if (dr["GroupGuid"] != DBNull.Value) item.ProductGroupGuid = (Guid)dr["GroupGuid"];

                if (decimalList != null && decimalList.Any())
                {
                    // SingleOrDefault throws if more than one decimal has the row's DecimalGuid;
                    // that exception reaches the catch below, where it is logged and rethrown.
                    var res = decimalList?.SingleOrDefault(q => q.Guid == item.DecimalGuid);
                    if (res != null)
                    {
                        // Example: a decimal with Name "A" and Country "B" gives DecimalName "A
                        // (B)".
                        item.DecimalName = res.Name + " (" + res.Country + ")";
                        item.DecimalPrice = res.LastPrice;
                    }
                }

                // The fallback runs only when the stored Amount is zero or negative and the row
                // has a decimal. It uses DecimalQuantity from ProductDecimalMetaData only when the
                // metadata names the same decimal and holds a positive quantity. Example: Amount 0
                // with metadata giving the same Guid and quantity 2.5 yields Amount 2.5. A
                // quantity of 0 or a different Guid leaves Amount at 0.
                if (item.Amount <= 0 && item.DecimalGuid != Guid.Empty)
                {
                    string metaData = "";
                    if (dr["ProductDecimalMetaData"] != DBNull.Value) metaData = dr["ProductDecimalMetaData"].ToString();
                    if (!string.IsNullOrEmpty(metaData))
                    {
                        var decMeta = metaData.FromJson<ProductDecimalMetaData>();
                        if (decMeta?.DecimalGuid != null && decMeta.DecimalGuid != Guid.Empty)
                        {
                            if( decMeta?.DecimalQuantity>0)
                            {
                                if(decMeta.DecimalGuid== item.DecimalGuid)
                                {
                                    item.Amount = decMeta.DecimalQuantity;
                                }
                            }
                        }
                    }
                }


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
