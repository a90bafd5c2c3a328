/*
 * Saves a batch of web products to the local cache in one named transaction, then rebuilds their
 * search index in that same transaction. Each step runs only while no earlier step has reported an
 * error. The transaction is settled in finally, based on the error flag, and every non-null input
 * product gets a save response that shares the batch's outcome.
 */
using EntityCache.Mapping.BusinessMappers;
using EntityCache.WebService.Repository;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    public partial class ProductBusiness
    {
        /// <summary>
        /// Stores products received from the web service in one transaction (insert or update),
        /// rebuilds their search index in the same transaction, and returns one save response per
        /// product. timeetInMilisecond bounds the index rebuild; zero or less keeps its default.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<List<SaveResponse>>> SaveRangeAsync(string contextGuid, short tryCount,
            IEnumerable<WebProduct> listObject, CancellationToken cancellationToken, bool waitForIndexing, int timeetInMilisecond, EnSystem enSystem)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<List<SaveResponse>> { value = new List<SaveResponse>() };
            // Null entries are dropped. Null or empty input returns an empty response list and
            // opens no transaction.
            var items = listObject?.Where(q => q != null).ToList();
            if (items == null || items.Count == 0)
                return ret;
            // A fresh Guid name ties the save, the mapping and the index rebuild to this
            // transaction alone.
            var tranName = Guid.NewGuid().ToString();
            var transactionHasBeenCreated = false;
            try
            {
                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                // The flag is set only after the begin call returns, so finally never settles a
                // transaction that was not started.
                transactionHasBeenCreated = true;
                if (!ret.HasError)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IProduct.SaveRangeAsync(items, cancellationToken, tranName));
                if (!ret.HasError)
                {
                    var products = await ProductMapper.Instance.MapListAsync(contextGuid, items, new List<ProductBusiness>(), tranName, cancellationToken);
                    ret.AddReturnedValue(timeetInMilisecond > 0
                        ? await ProductWebServiceRepository.UpdateFullTextSearchIndex(contextGuid, products, tryCount, tranName, cancellationToken, waitForIndexing, timeetInMilisecond)
                        : await ProductWebServiceRepository.UpdateFullTextSearchIndex(contextGuid, products, tryCount, tranName, cancellationToken, waitForIndexing));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"system:{enSystem}");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // TransactionDestiny gets ret.HasError, so any earlier error is passed along when
                // the transaction is settled.
                if (transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError, true));
            }
            // The message is read after the transaction is settled, so an error from settling it
            // also counts as a failure in every response.
            var message = ret.ErrorMessage;
            // Every product gets the same success flag and message, with zero as its first
            // argument.
            ret.value.AddRange(items.Select(q => new SaveResponse(0, q.Guid, DateTime.Now, !ret.HasError, message, message) { HostRefrenced = q.HostRefrenced }));
            return ret;
        }
    }
}
