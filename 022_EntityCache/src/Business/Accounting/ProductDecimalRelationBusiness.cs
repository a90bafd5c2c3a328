/*
 * Links a product to a decimal entry with a rounded amount, deriving a sell price and its gap from
 * the last buy price. Static helpers read every stored row or replace them all. SaveRangeAsync
 * lets one caller at a time through a process-wide semaphore, may open its own transaction,
 * deletes the existing rows, then saves the given list. Its finally block hands any transaction it
 * opened to ClsCache.TransactionDestiny along with the error flag.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Entities;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;

using Serilog;
using Log = Serilog.Log;

namespace EntityCache.Business.Accounting
{
    public class ProductDecimalRelationBusiness : IProductDecimalRelation, IHasContext
    {
        /// <summary>
        /// Static with a count of 1, so every SaveRangeAsync call in the process, whatever its
        /// context, waits for the one before it.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        private decimal _amount;
        public Guid ProductGuid { get; set; }
        public Guid DecimalGuid { get; set; }
        public Guid ProductGroupGuid { get; set; }
        public decimal Amount { get => _amount;
            set {
                // Rounds to three decimals before storing, e.g. 2.34567 becomes 2.346.
                _amount = (decimal)(double)Math.Round(value, 3);
            }
        }
        public string ProductCode { get; set; }
        public string ProductName { get; set; }
        public string ProductVahed { get; set; }
        public string DecimalName { get; set; }
        public decimal DecimalPrice { get; set; }
        public decimal LastBuy { get; set; }
        /// <summary>
        /// Example: DecimalPrice 10, Amount 2.5 and LastBuy 30 give a sell price of 25 and a
        /// Varriance of 5.
        /// </summary>
        public decimal Varriance => Math.Abs(DecimalSellPrice - LastBuy);
        public decimal DecimalSellPrice => DecimalPrice * Amount;
        public string ContextGuid { get; set; }

        public ProductDecimalRelationBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        public static async Task<IEnumerable<ProductDecimalRelationBusiness>> GetAllAsync(string contextGuid,CancellationToken token = default, string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.ProductPrices.GetAllAsync(token, tranName);
        }

        public  static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(string contextGuid,List<ProductDecimalRelationBusiness> list, CancellationToken token = default, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            // With no transaction name given, the method opens and ends its own transaction; with
            // a name, it joins the caller's and leaves it open.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }

            var transactionHasBeenCreated = false;
            try
            {
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, true, "ProductPricesBusiness" + "/" + nameof(SaveRangeAsync), token: token))
                {
                    if (dis.Token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                    if (autoTran) ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName), memberName: nameof(SaveRangeAsync)); //ایجاد سند اتوماتیک برای جلوگیری از ثبت ناقص اطلاعات
                    transactionHasBeenCreated = true;
                    if (ret.HasError) return ret;

                    // Every existing row is removed first, so the list replaces the whole set, and
                    // an empty list leaves no rows.
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ProductPrices.RemoveRangeAsync(token, tranName), memberName: nameof(SaveRangeAsync));
                    if (ret.HasError) return ret;

                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ProductPrices.SaveRangeAsync(list, 1, token, tranName), memberName: nameof(SaveRangeAsync));
                    if (ret.HasError) return ret;

                }
            }
            catch (Exception ext)
            {
                Log.Error(ext, "");
                // Any exception is logged and marked as an error on ret, so the finally block sees
                // HasError as true.
                ret.AddErrorTokenIsCancelled();
            }
            finally
            {
                // Only a transaction this call opened is ended here.
                if (autoTran && transactionHasBeenCreated)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid,tranName, ret.HasError, true));
                }
            }

            return ret;
        }

    }
}
