/*
 * Holds how much of a priced item is linked to a product, derives a sell price from it, and
 * replaces the whole stored set of such links in one save. Reads go straight to the context's
 * cache repository. SaveRangeAsync lets one caller at a time through a static semaphore, then
 * opens its own transaction when given no name. It then clears all stored links, saves the list,
 * and pushes each product's sell price into that product's last-buy value. It finishes by handing
 * the transaction and its error state to ClsCache.TransactionDestiny.
 */
using EntityCache.Business.Products;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting
{
    public class ProductDecimalRelationBusiness : IProductDecimalRelation, IHasContext
    {
        /// <summary>
        /// A single static gate shared by every context, so only one SaveRangeAsync runs at any
        /// moment across the process.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        public Guid ProductGuid { set; get; }
        public Guid DecimalGuid { set; get; }
        public Guid ProductGroupGuid { set; get; }
        private decimal _amount;
        public decimal Amount
        {
            get { return _amount; }
            // Rounds to three places with Math.Round's default midpoint-to-even rule, so 1.2345 is
            // stored as 1.234.
            set { _amount = Math.Round(value, 3); }
        }
        public string ProductCode { set; get; }
        public string ProductName { set; get; }
        public string ProductVahed { set; get; }
        public string DecimalName { set; get; }
        public decimal DecimalPrice { set; get; }
        public decimal LastBuy { set; get; }
        /// <summary>
        /// Absolute gap between the computed sell price and LastBuy; with DecimalPrice 10, Amount
        /// 2.5 and LastBuy 30, the sell price is 25 and this gives 5.
        /// </summary>
        public decimal Varriance { get { return Math.Abs(DecimalSellPrice - LastBuy); } }
        public decimal DecimalSellPrice { get { return DecimalPrice * Amount; } }
        public string ContextGuid { get; set; }
        public ProductDecimalRelationBusiness(string contextGuid)
        {
            this.ContextGuid = contextGuid;
        }
        public static Task<IEnumerable<ProductDecimalRelationBusiness>> GetAllAsync(string contextGuid, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ProductPrices.GetAllAsync(token, tranName);
        }
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(string contextGuid, List<ProductDecimalRelationBusiness> list, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            // A null or empty name means this call owns the transaction, so it makes a fresh Guid
            // name to begin it and later finish it.
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            bool transactionHasBeenCreated = false;
            try
            {
                // Waits up to 60000 ms for the semaphore, and the using block keeps the guard for
                // the whole save.
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, true, "ProductPricesBusiness/SaveRangeAsync", 60000, token))
                {
                    if (dis.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    if (autoTran)
                    {
                        ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, 60000));
                    }

                    // Also set when the caller supplied the transaction, but finally only acts
                    // when autoTran is true.
                    transactionHasBeenCreated = true;

                    if (ret.HasError)
                        return ret;

                    // All stored links are replaced by the list before any product is updated,
                    // within the same transaction.
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ProductPrices.RemoveRangeAsync(token, tranName));
                    if (ret.HasError)
                        return ret;
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ProductPrices.SaveRangeAsync(list, 1, token, tranName));
                    if (ret.HasError)
                        return ret;
                    // Runs only after the list is saved, so these updates belong to the same
                    // transaction.
                    foreach (ProductDecimalRelationBusiness p in list)
                    {
                        if (p != null)
                        {
                            // The first failing update returns at once, leaving later products
                            // unchanged and HasError set for the finally block.
                            ret.AddReturnedValue(await ProductPriceRelationBusiness.UpdateLastBuyAsync(contextGuid, p.ProductGuid, Math.Round(p.DecimalSellPrice, 3), token, tranName));
                            if (ret.HasError)
                                return ret;
                        }
                    }
                }

            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddErrorTokenIsCancelled();
            }
            finally
            {
                // Finishes only a transaction this call began; a caller-named transaction is left
                // for the caller to complete.
                if (autoTran && transactionHasBeenCreated)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
                }
            }


            return ret;
        }
    }
}
