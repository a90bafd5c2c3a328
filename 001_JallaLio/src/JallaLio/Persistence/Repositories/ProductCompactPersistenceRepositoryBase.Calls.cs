/*
 * Each price setter takes the context for tranName, builds the procedure's parameters from the
 * percents on its model, runs the procedure through ExecuteScalarAsync and returns the scalar as
 * an int. The context is disposed in finally only when tranName is empty, so a caller's
 * transaction keeps its context open and commits the change itself. The three one-line members
 * only reshape arguments and forward them.
 */
using EntityCache.Business;
using EntityCache.Models.Accounting.Prd;
using JallaLio.Model;
using PacketParser.BusinessLayer;
using PacketParser.Settings.Accounting.UserSettings.Model;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    /// <summary>
    /// IProductCompactRepository's members in the form EntityCache calls them, handed to the members of this
    /// version (code lookup with an optional status, group update by lists, price report by its config), and
    /// the two price setters, which run the server's stored procedures.
    /// </summary>
    internal abstract partial class ProductCompactPersistenceRepositoryBase
    {
        /// <summary>
        /// The cast to bool? makes the call bind to the overload with a nullable status instead of
        /// calling this method again.
        /// </summary>
        public Task<ProductCompactBusiness> GetAsync(Guid? depotGuid, string code, bool status, CancellationToken token, string tranName)
            => GetAsync(depotGuid, code, (bool?)status, token, tranName);

        /// <summary>
        /// The argument order is swapped: the single group becomes a one-item list passed first and
        /// the products come second, so group G with products [a, b] becomes ([G], [a, b]);
        /// tryCount is not passed on.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> UpdateGroupOfProductsAsync(List<Guid> lstprd, Guid groupGuid, short tryCount, CancellationToken token, string tranName)
            => UpdateGroupOfProductsAsync(new List<Guid> { groupGuid }, lstprd, token, tranName);

        /// <summary>
        /// refId and isKardexMeyar are carried over unchanged as the config's RefrencedId and
        /// IsKardexMeyar.
        /// </summary>
        public Task<IEnumerable<ProductPriceReportBusiness>> GetAllProductPriceModelAsync(int refId, bool isKardexMeyar, CancellationToken token, string tranName)
            => GetAllProductPriceModelAsync(new ProductPriceReportConfig { RefrencedId = refId, IsKardexMeyar = isKardexMeyar }, token, tranName);

        /// <summary>Raises the sale prices of the group's products by the given percents; the procedure's count comes back.</summary>
        public async Task<int> IncreasPricesAsync(ProductSetSellPricesIncrease sellPrices, Guid prdGroupGuid, short tryCount, CancellationToken token, string tranName)
        {
            // Taken before the try so the finally block always has a context to dispose.
            var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                // The parameter names must match those the procedure declares: eight sale-level
                // percents, the rounding value and the group that limits which products change.
                var ps = new List<SqlParameter>
                {
                    new SqlParameter("@sell1", sellPrices.Sell1Percent_Increase),
                    new SqlParameter("@sell2", sellPrices.Sell2Percent_Increase),
                    new SqlParameter("@sell3", sellPrices.Sell3Percent_Increase),
                    new SqlParameter("@sell4", sellPrices.Sell4Percent_Increase),
                    new SqlParameter("@sell5", sellPrices.Sell5Percent_Increase),
                    new SqlParameter("@sell6", sellPrices.Sell6Percent_Increase),
                    new SqlParameter("@sell7", sellPrices.Sell7Percent_Increase),
                    new SqlParameter("@sell8", sellPrices.Sell8Percent_Increase),
                    new SqlParameter("@KasreRial", sellPrices.KasreRial_Increase),
                    new SqlParameter("@GuidGroup", prdGroupGuid),
                };
                // The procedure's first scalar is read as an int and returned as the count.
                return await db.ExecuteScalarAsync<int>("SP_PRODUCTS_Increase_SELLPRICE", ps, tranName, token).ConfigureAwait(false);
            }
            finally
            {
                // Disposed only when this call owns the context; a named transaction's context
                // stays with its owner.
                if (string.IsNullOrEmpty(tranName)) await db.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>Sets the sale prices of the products under refrenceId (StimulQuery) from the given percents.</summary>
        public async Task<int> SetPricesAsync(ProductSetSellPrices sellPrices, int refrenceId, short tryCount, CancellationToken token, string tranName)
        {
            var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                // Built as in IncreasPricesAsync, except that @RefrenceId replaces the group Guid,
                // so the products are those whose rows are stored under that id.
                var ps = new List<SqlParameter>
                {
                    new SqlParameter("@sell1", sellPrices.Sell1Percent),
                    new SqlParameter("@sell2", sellPrices.Sell2Percent),
                    new SqlParameter("@sell3", sellPrices.Sell3Percent),
                    new SqlParameter("@sell4", sellPrices.Sell4Percent),
                    new SqlParameter("@sell5", sellPrices.Sell5Percent),
                    new SqlParameter("@sell6", sellPrices.Sell6Percent),
                    new SqlParameter("@sell7", sellPrices.Sell7Percent),
                    new SqlParameter("@sell8", sellPrices.Sell8Percent),
                    new SqlParameter("@KasreRial", sellPrices.KasreRial),
                    new SqlParameter("@RefrenceId", refrenceId),
                };
                // The procedure runs inside the named transaction when one is given.
                return await db.ExecuteScalarAsync<int>("sp_Products_SetSellPrice", ps, tranName, token).ConfigureAwait(false);
            }
            finally
            {
                // As in IncreasPricesAsync, only a context owned by this call is disposed here.
                if (string.IsNullOrEmpty(tranName)) await db.DisposeAsync().ConfigureAwait(false);
            }
        }
    }
}
